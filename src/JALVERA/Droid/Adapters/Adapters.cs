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

    /// <summary>The drawer rows: icon and title, the selected entry marked.</summary>
    public class ActionBarMenuListAdapter : BaseAdapter<ActionBarMenuItem>
    {
        private readonly Activity mContext;
        private readonly List<ActionBarMenuItem> mItems;

        public ActionBarMenuListAdapter(Activity pContext, List<ActionBarMenuItem> pItems)
        {
            mContext = pContext;
            mItems = pItems;
        }

        public override int Count => mItems.Count;
        public override ActionBarMenuItem this[int position] => mItems[position];
        public override long GetItemId(int position) => mItems[position].ID;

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
    public class WebLinkListAdapter : BaseAdapter<WebLink>
    {
        private readonly Activity mContext;
        private readonly List<WebLink> mItems;

        public WebLinkListAdapter(Activity pContext, List<WebLink> pItems)
        {
            mContext = pContext;
            mItems = pItems;
        }

        public override int Count => mItems.Count;
        public override WebLink this[int position] => mItems[position];
        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return ListRow.Create(mContext, mItems[position].Name, mItems[position].Description);
        }
    }

    /// <summary>The results: class headers (pinned) and the drugs under them with their doses.</summary>
    public class PinnedClassListAdapter : BaseAdapter<CalcResult>, IPinnedSectionListAdapter
    {
        private const int HeaderViewType = 1;
        private readonly Activity mContext;
        private readonly List<CalcResult> mRows;

        public PinnedClassListAdapter(Activity pContext, CalcResults pResults)
        {
            mContext = pContext;
            mRows = pResults.Rows;
        }

        public override int Count => mRows.Count;
        public override CalcResult this[int position] => mRows[position];
        public override long GetItemId(int position) => position;
        public override int ViewTypeCount => 2;
        public override int GetItemViewType(int position) => mRows[position].IsClassHeader ? HeaderViewType : 0;
        public bool IsItemViewTypePinned(int viewType) => viewType == HeaderViewType;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            CalcResult row = mRows[position];
            return row.IsClassHeader
                ? ListRow.Create(mContext, row.ClassName)
                : ListRow.Create(mContext, row.Drug, row.Route, row.Dose, row.Formula, row.Comments, row.Administration);
        }
    }
}
