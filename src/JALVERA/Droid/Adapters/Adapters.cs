/*
 * Builds list rows in code for the drawer, the link and setting lists, and the dose results. Each
 * row is a horizontal layout of texts from ListRow. The results adapter gives class headers their
 * own view type, which is the one reported as pinned.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using jalvera.droidapp.common.adapters;
using JALVERA.Common.BL;

namespace JALVERA.Droid.Adapters
{
    /// <summary>A list row: one text view a non-empty text.</summary>
    internal static class ListRow
    {
        /// <summary>
        /// Null or empty texts are left out, so a row holds only the texts actually given.
        /// </summary>
        public static LinearLayout Create(Context pContext, params string[] psTexts)
        {
            LinearLayout row = new LinearLayout(pContext);
            foreach (string lsText in psTexts.Where(t => !string.IsNullOrEmpty(t)))
            {
                row.AddView(new TextView(pContext) { Text = lsText });
            }
            return row;
        }
    }

    /// <summary>A list of items, each shown by GetView.</summary>
    public abstract class ItemListAdapter<T> : BaseAdapter<T>
    {
        protected readonly Activity mContext;
        protected readonly List<T> mItems;

        protected ItemListAdapter(Activity pContext, List<T> pItems)
        {
            mContext = pContext;
            mItems = pItems;
        }

        public override int Count => mItems.Count;
        public override T this[int position] => mItems[position];
        /// <summary>
        /// The item id is simply the position.
        /// </summary>
        public override long GetItemId(int position) => position;
    }

    /// <summary>The drawer rows: icon and title, the selected entry marked.</summary>
    public class ActionBarMenuListAdapter : ItemListAdapter<ActionBarMenuItem>
    {
        public ActionBarMenuListAdapter(Activity pContext, List<ActionBarMenuItem> pItems) : base(pContext, pItems) { }

        /// <summary>
        /// A new row is built on each call, and convertView is not reused. The icon follows the
        /// title, and Selected mirrors the entry's isSelected flag.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            LinearLayout row = ListRow.Create(mContext, mItems[position].Title);
            ImageView icon = new ImageView(mContext);
            icon.SetImageResource(mItems[position].IconResource);
            row.AddView(icon);
            row.Selected = mItems[position].isSelected;
            return row;
        }
    }

    /// <summary>Rows of a list page: name and description.</summary>
    public class WebLinkListAdapter : ItemListAdapter<WebLink>
    {
        public WebLinkListAdapter(Activity pContext, List<WebLink> pItems) : base(pContext, pItems) { }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return ListRow.Create(mContext, mItems[position].Name, mItems[position].Description);
        }
    }

    /// <summary>The results: class headers (pinned) and the drugs under them with their doses.</summary>
    public class PinnedClassListAdapter : ItemListAdapter<CalcResult>, IPinnedSectionListAdapter
    {
        /// <summary>
        /// Drug rows use view type 0 and class headers use type 1, giving the two types counted
        /// below.
        /// </summary>
        private const int HeaderViewType = 1;

        public PinnedClassListAdapter(Activity pContext, CalcResults pResults) : base(pContext, pResults.Rows) { }

        public override int ViewTypeCount => 2;
        public override int GetItemViewType(int position) => mItems[position].IsClassHeader ? HeaderViewType : 0;
        public bool IsItemViewTypePinned(int viewType) => viewType == HeaderViewType;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            CalcResult row = mItems[position];
            // A header row shows only the class name. A drug row shows whichever of its six texts
            // are not empty.
            return row.IsClassHeader
                ? ListRow.Create(mContext, row.ClassName)
                : ListRow.Create(mContext, row.Drug, row.Route, row.Dose, row.Formula, row.Comments, row.Administration);
        }
    }
}
