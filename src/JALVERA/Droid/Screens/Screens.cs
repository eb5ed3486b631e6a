/*
 * Builds the app's screens on shared bases: the link screens differ only in the XML file they hand
 * to BaseLinkScreen, and the setting screens only in the key, default and choices they give
 * BaseSettingScreen. PinnedClassScreen takes its inputs as Intent string extras, maps the chosen
 * setting id to a code through classsettings.xml, loads the drug library file named by that code,
 * and keeps the result in JALVERAApp.gblCalcResult before listing it. The two dialog fragments
 * report the choice through RaiseHasChanged as one string: a count of days, or a pipe-joined
 * record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using jalvera.droidapp.local;
using JALVERA.Common.BL;
using JALVERA.Common.BL.Managers;
using JALVERA.Common.BL.PaediatricEmergencies;
using JALVERA.Droid.Activities;
using JALVERA.Droid.Adapters;
using JALVERA.Droid.Helpers;
using JALVERA.Droid.Logic.V0100;
using JALVERA.Droid.Screens.BaseScreens;

namespace JALVERA.Droid.Screens
{
    /// <summary>Support entries; a PDF opens in the app or on the device, as the PDF setting says.</summary>
    public class SupportScreen : BaseLinkScreen
    {
        /// <summary>
        /// Passed with PDFSettings.PrefKey and the app name to ManagerPreference.GetString on every
        /// PDF click, so the preference is read afresh each time.
        /// </summary>
        private readonly string msPDFSetting;

        public SupportScreen(string psAppName, string psSupportFile, int piType, string psPDFSetting) : base(psAppName, psSupportFile)
        {
            msPDFSetting = psPDFSetting;
        }

        protected override void OnItemClick(WebLink pItem)
        {
            // Only a PDF entry whose setting reads "InternalApp" opens inside the app; other
            // types, and any other value such as "ExternalApp", go to base.OnItemClick. The string
            // must match the Name that PDFSettings lists exactly, case included.
            if (pItem.Type == "PDF" && ManagerPreference.GetString(Activity, PDFSettings.PrefKey, msPDFSetting, msAppName) == "InternalApp")
            {
                Intent intent = new Intent(Activity, typeof(BrowserActivity));
                // The link goes under "UrlFileName" and the title under "UrlTitle"; renaming
                // either key here needs the same change where BrowserActivity reads those extras.
                intent.PutExtra("UrlFileName", pItem.Link);
                intent.PutExtra("UrlTitle", pItem.Name);
                StartActivity(intent);
                return;
            }
            base.OnItemClick(pItem);
        }
    }

    public class OtherAppScreen : BaseLinkScreen
    {
        /// <summary>
        /// Each of these link screens differs only in the XML file named to BaseLinkScreen.
        /// </summary>
        public OtherAppScreen(string psAppName, string psAppStoreId, int piType) : base(psAppName, "otherapps.xml") { }
    }

    public class ContributorScreen : BaseLinkScreen
    {
        public ContributorScreen(string psAppName, string psAppStoreId, int piType) : base(psAppName, "contributors.xml") { }
    }

    public class SocialMediaScreen : BaseLinkScreen
    {
        public SocialMediaScreen(string psAppName, int piType) : base(psAppName, "socialmedia.xml") { }
    }

    public class PodcastScreen : BaseLinkScreen
    {
        public PodcastScreen(string psAppName, int piType) : base(psAppName, "podcasts.xml") { }
    }

    public class PDFSettings : BaseSettingScreen
    {
        public const string PrefKey = "PDFSetting";

        public PDFSettings(string psAppName, string psDefaultSetting) : base(psAppName, PrefKey, psDefaultSetting) { }

        protected override List<WebLink> LoadItems()
        {
            // The Names are the setting values; SupportScreen tests for "InternalApp", so renaming
            // that entry changes how PDFs open.
            return new List<WebLink>
            {
                new WebLink { Name = "InternalApp", Description = "Open PDF documents in the app" },
                new WebLink { Name = "ExternalApp", Description = "Open PDF documents in the device's PDF viewer" }
            };
        }
    }

    /// <summary>The drug libraries of XML/classsettings.xml; the Home page reads the chosen name.</summary>
    public class DrugLibrarySettings : BaseSettingScreen
    {
        public DrugLibrarySettings(string psAppName) : base(psAppName, "DrugLibrary", "Default") { }

        protected override List<WebLink> LoadItems()
        {
            using (Stream stream = HelperAssets.GetAssetsStream(Activity, "XML/classsettings.xml"))
            {
                // Each class setting becomes one choice with its Name and Description; ToList runs
                // the Select before the using block closes the stream.
                return ClassSettingManager.PopulateAppClassSettingsFromStream(stream).ClassSettings
                    .Select(c => new WebLink { Name = c.Name, Description = c.Description }).ToList();
            }
        }
    }

    public class WeightSettings : BaseSettingScreen
    {
        public WeightSettings(string psAppName) : base(psAppName, "WeightSetting", "Kgs") { }

        protected override List<WebLink> LoadItems()
        {
            return new List<WebLink> { new WebLink { Name = "Kgs" }, new WebLink { Name = "Lbs" } };
        }
    }

    [Activity(Label = "@string/ApplicationLabel")]
    public class DisclaimerScreen : BrowserActivity
    {
    }

    /// <summary>
    /// The results: the drugs of the chosen library under their class headers, each dose computed from the weight.
    /// </summary>
    [Activity(Label = "@string/ApplicationLabel")]
    public class PinnedClassScreen : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Title = Intent.GetStringExtra("Title");
            string lsDataLocation = Intent.GetStringExtra("DataLocation");
            // Convert.ToInt32 gives 0 for a missing (null) extra and throws FormatException for
            // text that is not a number.
            int liSettings = Convert.ToInt32(Intent.GetStringExtra("Settings"));

            string lsCode;
            // The location is joined to the file name with no separator, so it must end in a
            // slash: "XML/" gives "XML/classsettings.xml".
            using (Stream stream = HelperAssets.GetAssetsStream(this, lsDataLocation + "classsettings.xml"))
            {
                // First throws InvalidOperationException when no class setting has the requested
                // Id.
                lsCode = ClassSettingManager.PopulateAppClassSettingsFromStream(stream).ClassSettings.First(c => c.Id == liSettings).Code;
            }

            DrugLibrary library;
            // The library file is named by the setting's Code in the same folder: code C under
            // "XML/" opens "XML/C.xml".
            using (Stream stream = HelperAssets.GetAssetsStream(this, $"{lsDataLocation}{lsCode}.xml"))
            {
                library = DrugLibraryManager.PopulateDrugLibraryFromStream(stream);
            }

            // The weight extra is converted with the current culture, and null gives 0; the
            // adapter below is handed the same object that is stored in the global.
            JALVERAApp.gblCalcResult = DoseCalculator.Calculate(library, Convert.ToDouble(Intent.GetStringExtra("WeightInKgs")), Intent.GetStringExtra("ClassHeaderName"));
            SetContentView(new ListView(this) { Adapter = new PinnedClassListAdapter(this, JALVERAApp.gblCalcResult) });
        }
    }

    /// <summary>Weeks and days pickers; OK gives the total days.</summary>
    public class WkDayPickerDialogFragment : BaseDialogFragment
    {
        /// <summary>
        /// Upper bound of the weeks picker; with the minimum left at its default of 0, weeks run 0
        /// to 42 and days 0 to 6.
        /// </summary>
        private const int MaxWeeks = 42;
        private readonly int miAgeDays;

        public WkDayPickerDialogFragment(int piAgeDays, string psTitle, string psOkText, string psCancelText) : base(psTitle, psOkText, psCancelText)
        {
            miAgeDays = piAgeDays;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            View view = Activity.LayoutInflater.Inflate(Resource.Layout.WkDayPicker, null);
            NumberPicker weeks = view.FindViewById<NumberPicker>(Resource.Id.pickerWeeks);
            NumberPicker days = view.FindViewById<NumberPicker>(Resource.Id.pickerDays);
            weeks.MaxValue = MaxWeeks;
            // The stored day count is split for the pickers: 100 days shows 14 weeks and 2 days,
            // and OK with no change gives 14 × 7 + 2 = 100 back.
            weeks.Value = miAgeDays / 7;
            days.MaxValue = 6;
            days.Value = miAgeDays % 7;
            return CreateBuilder()
                .SetView(view)
                .SetPositiveButton(msOkText, (sender, e) => RaiseHasChanged((weeks.Value * 7 + days.Value).ToString()))
                .Create();
        }
    }

    /// <summary>A list with the selected one marked; OK gives "type|Id|Name|Code|Description".</summary>
    public class SelectionListDialogFragment : BaseDialogFragment
    {
        private readonly string msType;
        private readonly List<ListItem> mItems;
        private readonly string msSelected;

        public SelectionListDialogFragment(string psType, AppListItems pItems, string psSelected, string psTitle, string psOkText, string psCancelText)
            : base(psTitle, psOkText, psCancelText)
        {
            msType = psType;
            mItems = pItems.ListItems;
            msSelected = psSelected;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // FindIndex gives -1 when no Name equals the selected one, which the builder shows as
            // nothing checked.
            int liChecked = mItems.FindIndex(i => i.Name == msSelected);
            return CreateBuilder()
                .SetSingleChoiceItems(mItems.Select(i => i.Name).ToArray(), liChecked, (sender, e) => liChecked = e.Which)
                .SetPositiveButton(msOkText, (sender, e) =>
                {
                    // With nothing checked, OK raises an empty string; otherwise the fields join
                    // with "|", e.g. type "Age" with Id 2, Name "N", Code "c" and Description "d"
                    // gives "Age|2|N|c|d".
                    ListItem item = liChecked < 0 ? null : mItems[liChecked];
                    RaiseHasChanged(item == null ? string.Empty : $"{msType}|{item.Id}|{item.Name}|{item.Code}|{item.Description}");
                })
                .Create();
        }
    }
}
