namespace jalvera.droidapp.common.adapters
{
    /// <summary>
    /// Lets a list keep rows of chosen view types pinned as section headers.
    /// </summary>
    public interface IPinnedSectionListAdapter : Android.Widget.IListAdapter
    {
        /// <summary>
        /// The function that tell if a view type should be pinned or not
        /// </summary>
        /// <param name="viewType">the item view type id</param>
        /// <returns>true if the view type is pinned</returns>
        bool IsItemViewTypePinned(int viewType);
    }
}
