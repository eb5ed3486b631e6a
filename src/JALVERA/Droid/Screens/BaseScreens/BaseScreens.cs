/*
 * Provides the base pages shown from the drawer and the base dialog. A list page loads its items
 * when its view is created and sends taps to the subclass. A link page opens the tapped link on
 * the device. A setting page stores the tapped entry's name and marks it checked. The dialog
 * reports its outcome through HasChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using JALVERA.Common;
using JALVERA.Common.BL;
using JALVERA.Droid.Adapters;
using JALVERA.Droid.Helpers;

namespace JALVERA.Droid.Screens.BaseScreens
{
    /// <summary>A drawer page showing a list; it is kept across recreation.</summary>
    public abstract class BaseListScreen : Android.Support.V4.App.Fragment
    {
        public bool gbMenuIsActive = true;
        protected readonly string msAppName;
        protected List<WebLink> mItems;
        protected ListView mListView;

        protected BaseListScreen(string psAppName)
        {
            msAppName = psAppName;
            // The fragment instance is kept when the activity is recreated, and the items are
            // reloaded each time the view is created again.
            RetainInstance = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            mItems = LoadItems();
            mListView = new ListView(Activity) { Adapter = new WebLinkListAdapter(Activity, mItems) };
            // The click position indexes mItems, which is the same list the adapter shows.
            mListView.ItemClick += (sender, e) => OnItemClick(mItems[e.Position]);
            return mListView;
        }

        protected abstract List<WebLink> LoadItems();

        protected abstract void OnItemClick(WebLink pItem);
    }

    /// <summary>A page listing the entries of a packaged XML file; tapping one opens its link on the device.</summary>
    public abstract class BaseLinkScreen : BaseListScreen
    {
        private readonly string msFileName;

        protected BaseLinkScreen(string psAppName, string psFileName) : base(psAppName)
        {
            msFileName = psFileName;
        }

        protected override List<WebLink> LoadItems()
        {
            // The file is read from the assets XML folder, and the stream is disposed after it is
            // deserialised.
            using (Stream stream = HelperAssets.GetAssetsStream(Activity, "XML/" + msFileName))
            {
                return ((WebLinks)new XmlSerializer(typeof(WebLinks)).Deserialize(stream)).Entries;
            }
        }

        protected override void OnItemClick(WebLink pItem)
        {
            // The link is handed to the device with a view intent.
            StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(pItem.Link)));
        }
    }

    /// <summary>A setting page: the choice is stored by name under the key in the app-name group.</summary>
    public abstract class BaseSettingScreen : BaseListScreen
    {
        private readonly string msKey;
        private readonly string msDefaultValue;

        protected BaseSettingScreen(string psAppName, string psKey, string psDefaultValue) : base(psAppName)
        {
            msKey = psKey;
            msDefaultValue = psDefaultValue;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            string lsValue = ManagerPreference.GetString(Activity, msKey, msDefaultValue, msAppName);
            // The row whose name equals the stored value, or the default when nothing is stored,
            // is shown as checked.
            mListView.SetItemChecked(mItems.FindIndex(i => i.Name == lsValue), true);
            return view;
        }

        protected override void OnItemClick(WebLink pItem)
        {
            // The entry's name is what gets stored, so the saved choice is found again only while
            // an entry keeps that name.
            ManagerPreference.SetString(Activity, msKey, pItem.Name, msAppName);
            mListView.SetItemChecked(mItems.IndexOf(pItem), true);
        }
    }

    /// <summary>A dialog whose OK raises HasChanged with its value and whose Cancel raises it empty.</summary>
    public abstract class BaseDialogFragment : DialogFragment
    {
        public event EventHandler<MyEventArgs> HasChanged;
        protected readonly string msTitle;
        protected readonly string msOkText;
        protected readonly string msCancelText;

        protected BaseDialogFragment(string psTitle, string psOkText, string psCancelText)
        {
            msTitle = psTitle;
            msOkText = psOkText;
            msCancelText = psCancelText;
        }

        protected void RaiseHasChanged(string psValue)
        {
            HasChanged?.Invoke(this, new MyEventArgs(psValue));
        }

        protected AlertDialog.Builder CreateBuilder()
        {
            // Only Cancel is wired here, and it raises HasChanged with an empty value. Subclasses
            // add the rest and pass their value through RaiseHasChanged.
            return new AlertDialog.Builder(Activity)
                .SetTitle(msTitle)
                .SetNegativeButton(msCancelText, (sender, e) => RaiseHasChanged(string.Empty));
        }
    }
}
