/*
 * Hosts the launcher screen: a navigation drawer whose items each own a FrameLayout container in
 * one layout, with the matching fragment created the first time its item is picked and afterwards
 * only shown or hidden. ListItemClicked handles every selection, whether it comes from the drawer
 * list, the header button, the popup menu, a startup dialog or the back key. It records the
 * selection, loads the fragment, flags which fragment is active, swaps container visibility and
 * refreshes the action bar. The selected position, a startup-check flag and the weight/age input
 * data are saved in the instance bundle and restored on recreation.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using JALVERA.Common;
using JALVERA.Common.BL;
using JALVERA.Droid.Adapters;
using JALVERA.Droid.AL;
using JALVERA.Droid.Helpers;
using JALVERA.Droid.Logic.V0100;
using JALVERA.Droid.Screens;
using JALVERA.Droid.Screens.BaseScreens;
using jalvera.droidapp.common.data;
using jalvera.droidapp.local;
using ActionBarMenu = JALVERA.Common.BL.ActionBarMenu;
using ActionBarMenuItem = JALVERA.Common.BL.ActionBarMenuItem;
using Application = Android.App.Application;
using ConfigChanges = Android.Content.PM.ConfigChanges;
using Debug = System.Diagnostics.Debug;
using Fragment = Android.App.Fragment;

namespace jalvera.droidapp.common.activities
{
    [Activity(Label = "@string/ApplicationLabel", MainLauncher = true)]
    public class HomeActivity : FragmentActivity
    {
        /// <summary>
        /// Set once the startup checks have run; it is saved and restored, so a rotation or
        /// recreation does not repeat the disclaimer or the prompts.
        /// </summary>
        private bool mbHasTestedForDisclaimer;
        /// <summary>
        /// The three setting indexes start at 999, past any drawer position, so they match no menu
        /// ID, click position or container test until PopulateMenu assigns one. PopulateMenu sets
        /// PDF Settings to 6 and Drug Library to 7.
        /// </summary>
        private int miWeightSettingIndex = 999;
        private int miPDFSettingIndex = 999;
        private int miDrugLibrarySettingIndex = 999;
        /// <summary>
        /// Result of the startup checks, compared in OnCreate against each action it can take.
        /// </summary>
        private StartUpChecks.Actions miResult;

        private MyActionBarDrawerToggle m_DrawerToggle;
        /// <summary>
        /// Title of the selected drawer item, reused as the action bar subtitle when the drawer
        /// opens or closes.
        /// </summary>
        private string m_DrawerTitle;

        private DrawerLayout m_Drawer;
        private ListView m_DrawerList;

        private Button myHomeButton;
        /// <summary>
        /// Drawer position of the current screen; GetHeaderText reads it, and it is saved across
        /// recreation.
        /// </summary>
        private int m_DrawerSelectItem = 0;
        /// <summary>
        /// Starts as an empty menu so it is never null before PopulateMenu replaces it in OnCreate.
        /// </summary>
        public ActionBarMenu myActionBarMenu = new ActionBarMenu();

        /// <summary>
        /// One container per drawer screen; all sit in the same layout, and ShowSelectedFragment
        /// makes at most one of them visible.
        /// </summary>
        private FrameLayout myFragmentHome;
        private FrameLayout myFragmentSupport;
        private FrameLayout myFragmentOtherApps;
        private FrameLayout myFragmentInfo;
        private FrameLayout myFragmentSocialMedia;
        private FrameLayout myFragmentRecommendedPodcast;
        private FrameLayout myFragmentSettings;
        private FrameLayout myFragmentPDFSettings;
        private FrameLayout myFragmentDrugLibrarySettings;

        /// <summary>
        /// Passed to the home fragment's constructor and saved as a serializable in the bundle, so
        /// the entered values outlive recreation.
        /// </summary>
        public WeightAgeSettingInputData myWeightAgeSettingInputData = new WeightAgeSettingInputData();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Views can be looked up only after the layout is set; before that FindViewById finds
            // nothing.
            SetContentView(Resource.Layout.HomeLayout);

            m_DrawerTitle = string.Empty;
            m_Drawer = FindViewById<DrawerLayout>(Resource.Id.DrawerLayout);
            m_DrawerList = FindViewById<ListView>(Resource.Id.lstDrawerMenu);

            myFragmentHome = FindViewById<FrameLayout>(Resource.Id.fragmentHome);
            myFragmentSupport = FindViewById<FrameLayout>(Resource.Id.fragmentSupport);
            myFragmentOtherApps = FindViewById<FrameLayout>(Resource.Id.fragmentOtherApps);
            myFragmentInfo = FindViewById<FrameLayout>(Resource.Id.fragmentInfo);
            myFragmentSocialMedia = FindViewById<FrameLayout>(Resource.Id.fragmentSocialMedia);
            myFragmentRecommendedPodcast = FindViewById<FrameLayout>(Resource.Id.fragmentRecommendedPodcast);
            myFragmentSettings = FindViewById<FrameLayout>(Resource.Id.fragmentSettings);
            myFragmentPDFSettings = FindViewById<FrameLayout>(Resource.Id.fragmentPDFSettings);
            myFragmentDrugLibrarySettings = FindViewById<FrameLayout>(Resource.Id.fragmentDrugLibrarySettings);

            // My header HomeButton
            myHomeButton = FindViewById<Button>(Resource.Id.btnHome);
            // The header button always returns to the home screen at position 0.
            myHomeButton.Click += delegate
            {
                ListItemClicked(0);
            };

            // Runs before the menu is built; -1 skips the subtitle, so only the title is set.
            SetActionBarTitle(-1);
            myActionBarMenu = PopulateMenu();

            // On recreation the saved position is applied again before the adapter is attached,
            // restoring title, selection flags and container visibility. SelectedIndex now equals
            // that position, so a later click on the same item only closes the drawer.
            if (savedInstanceState != null)
            {
                Console.WriteLine(
                    ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> GET savedInstanceState");
                mbHasTestedForDisclaimer = savedInstanceState.GetBoolean("HomeHasTestedForDisclaimer");
                m_DrawerSelectItem = savedInstanceState.GetInt("DrawerSelectItem");
                myWeightAgeSettingInputData =
                    (WeightAgeSettingInputData) savedInstanceState.GetSerializable("WeightAgeSettingInputData");


                SetActionBarTitle(m_DrawerSelectItem);
                SetActionItemSelected(m_DrawerSelectItem);
                ShowSelectedFragment(m_DrawerSelectItem);
            }

            // The adapter gets the menu's item list, so click positions are list indexes; they
            // equal the item IDs because PopulateMenu numbers the items in order.
            var menulistAdapter = new ActionBarMenuListAdapter(this, myActionBarMenu.Items);
            m_DrawerList.Adapter = menulistAdapter;
            m_DrawerList.ItemClick += (sender, args) => ListItemClicked(args.Position);

            // enable ActionBar app icon to behave as action to toggle nav drawer
            m_Drawer.SetDrawerShadow(Resource.Drawable.drawer_shadow, (int) GravityFlags.Start);
            // The toggle links the action-bar home icon to the drawer, and its open and close
            // events below refresh the title and subtitle.
            m_DrawerToggle = new MyActionBarDrawerToggle(this, m_Drawer,
                Resource.Drawable.ic_drawer_light,
                Resource.String.drawer_open,
                Resource.String.drawer_close);

            // On close the title is worked out again, since GetHeaderText depends on selection and
            // orientation, and InvalidateOptionsMenu makes OnPrepareOptionsMenu show the action
            // items again.
            m_DrawerToggle.DrawerClosed += (o, args) =>
            {
                ActionBar.Title = GetHeaderText();
                ActionBar.Subtitle = m_DrawerTitle;
                m_Drawer.SetBackgroundResource(Resource.Color.White);
                InvalidateOptionsMenu();
            };

            // On open, InvalidateOptionsMenu makes OnPrepareOptionsMenu hide every action item
            // while the drawer covers the content.
            m_DrawerToggle.DrawerOpened += (o, args) =>
            {
                ActionBar.Title = GetHeaderText();
                ActionBar.Subtitle = m_DrawerTitle;
                InvalidateOptionsMenu();
            };

            // Registers the toggle as the drawer listener so the open and close events above fire.
            m_Drawer.SetDrawerListener(m_DrawerToggle);
            ActionBar.Title = GetHeaderText();

            // Together these let the home icon act as the drawer toggle through
            // OnOptionsItemSelected.
            ActionBar.SetDisplayHomeAsUpEnabled(true);
            ActionBar.SetHomeButtonEnabled(true);

            // Startup checks run once per activity, including across recreation, because this flag
            // is restored from the bundle.
            if (!mbHasTestedForDisclaimer)
            {
                string ApplicationName = "Neonatology Lite";
                // ShowDisclaimer returns one action and each if below tests a different value, so
                // at most one of the disclaimer screen, the review prompts or the social prompt
                // appears.
                miResult = StartUpChecks.ShowDisclaimer(this, "YOUR_APP_STORE_ID", ApplicationName, false, true);

                if (miResult == StartUpChecks.Actions.FirstLoad)
                {
                    var HTMLFileName = "HTML/disclaimer.html";
                    string url = $"file:///android_asset/{HTMLFileName}";

                    try
                    {
                        Intent intent = new Intent(this, typeof(DisclaimerScreen));
                        intent.PutExtra("UrlFileName", url);
                        intent.PutExtra("ApplicationName", ApplicationName);
                        StartActivity(intent);
                    }
                    catch
                    {
                    }
                }

                // First review prompt: the positive and negative choices store 9999 in
                // ReviewCounter and the neutral choice stores 0; the positive choice also opens
                // the store listing through a view intent.
                if (miResult == StartUpChecks.Actions.ShowReview)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    alert.SetTitle(Resource.String.Review1Question);
                    alert.SetMessage(Resource.String.Review1MessageIntro);
                    alert.SetPositiveButton(Resource.String.Review1Positive,
                        (s, a) =>
                        {
                            ManagerPreference.SetString(this, "ReviewCounter", "9999", ApplicationName);
                            try
                            {
                                var uri = Android.Net.Uri.Parse(
                                    "https://play.google.com/store/apps/details?id=com.jalvera.neonatology&reviewId=0");
                                Intent intent = new Intent(Intent.ActionView, uri);
                                StartActivity(intent);
                            }
                            catch
                            {
                            }
                        });
                    alert.SetNeutralButton(Resource.String.Review1Neutral,
                        (s, a) => { ManagerPreference.SetString(this, "ReviewCounter", "0", ApplicationName); });
                    alert.SetNegativeButton(Resource.String.Review1Negative,
                        (s, a) => { ManagerPreference.SetString(this, "ReviewCounter", "9999", ApplicationName); });
                    alert.Show();
                }

                // The second review prompt has no negative button, so only the positive choice
                // (9999) or the neutral choice (0) writes the counter; cancelling the dialog
                // writes nothing.
                if (miResult == StartUpChecks.Actions.ShowReview2)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    alert.SetTitle(Resource.String.Review2Question);
                    alert.SetMessage(Resource.String.Review2MessageIntro);
                    alert.SetPositiveButton(Resource.String.Review2Positive,
                        (s, a) =>
                        {
                            ManagerPreference.SetString(this, "ReviewCounter", "9999", ApplicationName);
                            try
                            {
                                var uri = Android.Net.Uri.Parse(
                                    "https://play.google.com/store/apps/details?id=com.jalvera.neonatology&reviewId=0");
                                Intent intent = new Intent(Intent.ActionView, uri);
                                StartActivity(intent);
                            }
                            catch
                            {
                            }
                        });
                    alert.SetNeutralButton(Resource.String.Review2Neutral,
                        (s, a) => { ManagerPreference.SetString(this, "ReviewCounter", "0", ApplicationName); });
                    alert.Show();
                }

                // The social prompt uses SocialNetworkCounter the same way, and its positive
                // choice goes straight to the Social Media screen at position 4.
                if (miResult == StartUpChecks.Actions.ShowSocialNetwork)
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this);
                    alert.SetTitle(Resource.String.SocialNetwork1Question);
                    alert.SetMessage(Resource.String.SocialNetwork1MessageIntro);
                    alert.SetPositiveButton(Resource.String.SocialNetwork1Positive,
                        (s, a) =>
                        {
                            ManagerPreference.SetString(this, "SocialNetworkCounter", "9999", ApplicationName);
                            try
                            {
                                ListItemClicked(4);
                            }
                            catch
                            {
                            }
                        });
                    alert.SetNeutralButton(Resource.String.SocialNetwork1Neutral,
                        (s, a) => { ManagerPreference.SetString(this, "SocialNetworkCounter", "0", ApplicationName); });
                    alert.SetNegativeButton(Resource.String.SocialNetwork1Negative,
                        (s, a) => { ManagerPreference.SetString(this, "SocialNetworkCounter", "9999", ApplicationName); });
                    alert.Show();
                }

                // Set even when no prompt was shown, so later recreations skip the checks.
                mbHasTestedForDisclaimer = true;
            }

            // Only a fresh start loads the home fragment here; a restored activity uses the state
            // applied above.
            if (savedInstanceState == null)
            {
                ListItemClicked(0);
            }
        }

        /// <summary>
        /// Keys written here must match the ones OnCreate reads, and the weight/age data must stay
        /// serializable for PutSerializable.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            Console.WriteLine(
                ">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> SAVE savedInstanceState");
            outState.PutBoolean("HomeHasTestedForDisclaimer", mbHasTestedForDisclaimer);
            outState.PutInt("DrawerSelectItem", m_DrawerSelectItem);
            outState.PutSerializable("WeightAgeSettingInputData", myWeightAgeSettingInputData);

        }

        protected override void OnStart()
        {
            base.OnStart();
        }


        /// <summary>
        /// Builds the drawer items with IDs equal to their list positions: 0 Home through 5
        /// Recommended Podcasts, then the setting items. Other methods index Items by position and
        /// cast fragments by ID, so adding or reordering an item means changing the matching cases
        /// in ListItemClicked and ShowSelectedFragment.
        /// </summary>
        private ActionBarMenu PopulateMenu()
        {
            ActionBarMenu myMenu = new ActionBarMenu();
            ActionBarMenuItem menuItem;


            menuItem = new ActionBarMenuItem(0, Resource.Drawable.MenuIconHome, "Home");
            myMenu.Items.Add(menuItem);

            menuItem = new ActionBarMenuItem(1, Resource.Drawable.MenuIconSupport, "Support");
            myMenu.Items.Add(menuItem);

            menuItem = new ActionBarMenuItem(2, Resource.Drawable.MenuIconOthers, "Other Apps");
            myMenu.Items.Add(menuItem);

            menuItem = new ActionBarMenuItem(3, Resource.Drawable.MenuIcon, "Contributors");
            myMenu.Items.Add(menuItem);

            menuItem = new ActionBarMenuItem(4, Resource.Drawable.Menu_Comment, "Social Media");
            myMenu.Items.Add(menuItem);

            menuItem = new ActionBarMenuItem(5, Resource.Drawable.MenuIconOthers, "Recommended Podcasts");
            myMenu.Items.Add(menuItem);

            // Setting items are numbered after the fixed ones, and their IDs go into the index
            // fields so other methods can recognise them: 5+1 = 6 for PDF Settings, then 6+1 = 7
            // for Drug Library.
            int iMenuIndex = 5;

            iMenuIndex = iMenuIndex + 1;
            miPDFSettingIndex = iMenuIndex;
            menuItem = new ActionBarMenuItem(miPDFSettingIndex, Resource.Drawable.MenuIconSettings, "PDF Settings");
            myMenu.Items.Add(menuItem);

            iMenuIndex = iMenuIndex + 1;
            miDrugLibrarySettingIndex = iMenuIndex;
            menuItem = new ActionBarMenuItem(miDrugLibrarySettingIndex, Resource.Drawable.MenuIconSettings,
                "Drug Library");
            myMenu.Items.Add(menuItem);

            return myMenu;
        }

        /// <summary>
        /// Runs after restoration is complete, so the toggle indicator is synced with the drawer's
        /// real open or closed state here rather than in OnCreate.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            m_DrawerToggle.SyncState();
        }

        /// <summary>
        /// Passes orientation and size changes on to the toggle as well.
        /// </summary>
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            m_DrawerToggle.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// The toggle sees the item first, so a tap on the home icon opens or closes the drawer and
        /// is consumed there; any other item goes to the base handler.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (m_DrawerToggle.OnOptionsItemSelected(item))
            {
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }


        /// <summary>
        /// Reselecting the current item only closes the drawer. Otherwise this loads the chosen
        /// fragment on first use and tells each loaded fragment whether it is now active. It then
        /// shows the chosen container and refreshes the options menu and the title.
        /// </summary>
        private void ListItemClicked(int position)
        {
            // Stored before the early return, so GetHeaderText and the saved state always see the
            // latest request.
            m_DrawerSelectItem = position;

            if (myActionBarMenu.SelectedIndex == position)
            {
                m_Drawer.CloseDrawer(m_DrawerList);
                return;
            }

            SetActionItemSelected(position);

            foreach (ActionBarMenuItem menuItem in myActionBarMenu.Items)
            {
                // The fragment tag is the title with underscores for spaces, e.g. "Other Apps"
                // becomes "Other_Apps"; the same tag finds the fragment again below, so titles
                // must stay distinct.
                var xsFragmentName = menuItem.Title.Replace(" ", "_");
                Console.WriteLine("OnCreateOptionsMenu .... Processing ...... {0}", xsFragmentName);

                // A fragment is created once per item; isFragmentLoaded blocks a second
                // transaction, and later visits only change container visibility.
                if (menuItem.ID == position && !menuItem.isFragmentLoaded)
                {
                    var ft = SupportFragmentManager.BeginTransaction();
                    Android.Support.V4.App.Fragment v = null;

                    // Each case puts its fragment in its own container, so replacing one screen's
                    // fragment leaves the others in place.
                    if (position == 0) // Home
                    {
                        v = new WeightAgeSettingInputPage(myWeightAgeSettingInputData);
                        ft.Replace(Resource.Id.fragmentHome, v, xsFragmentName);
                    }

                    if (position == 1) // Support
                    {
                        v = new SupportScreen("Neonatology Lite",
                            "neonatology_support.xml", 1, "InternalApp");
                        ft.Replace(Resource.Id.fragmentSupport, v, xsFragmentName);
                    }

                    if (position == 2) // Other Apps
                    {
                        v = new OtherAppScreen("Neonatology Lite", "YOUR_APP_STORE_ID", 1);
                        ft.Replace(Resource.Id.fragmentOtherApps, v, xsFragmentName);
                    }

                    if (position == 3) // Contributors
                    {
                        v = new ContributorScreen("Neonatology Lite", "YOUR_APP_STORE_ID", 1);
                        ft.Replace(Resource.Id.fragmentInfo, v, xsFragmentName);
                    }

                    if (position == 4) // Social Media
                    {
                        v = new SocialMediaScreen("Neonatology Lite", 1);
                        ft.Replace(Resource.Id.fragmentSocialMedia, v, xsFragmentName);
                    }

                    if (position == 5) // Recommended Podcasts
                    {
                        v = new PodcastScreen("Neonatology Lite", 1);
                        ft.Replace(Resource.Id.fragmentRecommendedPodcast, v, xsFragmentName);
                    }

                    // Matches only while the index holds a real drawer position; while it is 999
                    // no click position reaches this case.
                    if (position == miWeightSettingIndex) // WeightSetting Change
                    {
                        v = new WeightSettings("Neonatology Lite");
                        ft.Replace(Resource.Id.fragmentSettings, v, xsFragmentName);
                    }

                    if (position == miPDFSettingIndex) // PDF Settings Change
                    {
                        v = new PDFSettings("Neonatology Lite", "InternalApp");
                        ft.Replace(Resource.Id.fragmentPDFSettings, v, xsFragmentName);
                    }

                    if (position == miDrugLibrarySettingIndex) // Drug Library settings
                    {
                        v = new DrugLibrarySettings("Neonatology Lite");
                        ft.Replace(Resource.Id.fragmentDrugLibrarySettings, v, xsFragmentName);
                    }

                    // Commit schedules the transaction rather than running it at once.
                    ft.AddToBackStack(null);
                    ft.Commit();
                    // Marked as loaded straight after the commit, so the check below runs for this
                    // item in the same pass.
                    menuItem.isFragmentLoaded = true;
                }

                // Runs for every loaded item, not only the chosen one, so gbMenuIsActive ends up
                // true for the selected screen's fragment and false for all the others.
                if (menuItem.isFragmentLoaded)
                {
                    bool lbMenuTest = (menuItem.ID == position);

                    Console.WriteLine("OnCreateOptionsMenu .... Switch on/off gbMenuIsActive for :- {0}", xsFragmentName);
                    var fragmentManager = SupportFragmentManager;
                    // Commit is asynchronous, so a fragment added earlier in this same call may
                    // not be found yet; its flag is then left unset for this pass.
                    var foundFragment = fragmentManager.FindFragmentByTag(xsFragmentName);

                    if (foundFragment != null)
                    {
                        Console.WriteLine("OnCreateOptionsMenu .... Switch on/off gbMenuIsActive for :- {0} FOUND",
                            xsFragmentName);
                    }
                    else
                    {
                        Console.WriteLine("OnCreateOptionsMenu .... Switch on/off gbMenuIsActive for :- {0} NOT FOUND",
                            xsFragmentName);
                    }

                    if (foundFragment != null)
                    {
                        // These casts depend on the fixed mapping from ID to screen type in
                        // PopulateMenu; a fragment of another type under that tag would throw
                        // InvalidCastException.
                        if (menuItem.ID == 0)
                        {
                            WeightAgeSettingInputPage ffFragment = (WeightAgeSettingInputPage) foundFragment;
                            Console.WriteLine($"OnCreateOptionsMenu .... Set gbMenuIsActive HomeScreen :- {lbMenuTest}");
                            ffFragment.gbMenuIsActive = lbMenuTest;
                        }

                        if (menuItem.ID == 1)
                        {
                            SupportScreen ffFragment = (SupportScreen)foundFragment;
                            Console.WriteLine($"OnCreateOptionsMenu .... Set gbMenuIsActive SupportScreen :- {lbMenuTest}");
                            ffFragment.gbMenuIsActive = lbMenuTest;
                        }

                        if (menuItem.ID == 2)
                        {
                            OtherAppScreen ffFragment = (OtherAppScreen)foundFragment;
                            Console.WriteLine(
                                $"OnCreateOptionsMenu .... Set gbMenuIsActive OtherAppScreen :- {lbMenuTest}");
                            ffFragment.gbMenuIsActive = lbMenuTest;
                        }

                        if (menuItem.ID == 3)
                        {
                            ContributorScreen ffFragment = (ContributorScreen)foundFragment;
                            Console.WriteLine(
                                $"OnCreateOptionsMenu .... Set gbMenuIsActive ContributorScreen :- {lbMenuTest}");
                            ffFragment.gbMenuIsActive = lbMenuTest;
                        }

                        if (menuItem.ID == 4)
                        {
                            SocialMediaScreen ffFragment = (SocialMediaScreen)foundFragment;
                            Console.WriteLine(
                                $"OnCreateOptionsMenu .... Set gbMenuIsActive SocialMediaScreen :- {lbMenuTest}");
                            ffFragment.gbMenuIsActive = lbMenuTest;
                        }

                        if (menuItem.ID == 5)
                        {
                            PodcastScreen ffFragment = (PodcastScreen)foundFragment;
                            Console.WriteLine(
                                $"OnCreateOptionsMenu .... Set gbMenuIsActive PodcastScreen :- {lbMenuTest}");
                            ffFragment.gbMenuIsActive = lbMenuTest;
                        }


                        if (menuItem.ID == miWeightSettingIndex)
                        {
                            WeightSettings ffFragment = (WeightSettings)foundFragment;
                            Console.WriteLine("OnCreateOptionsMenu .... Set gbMenuIsActive WeightSettingScreen :- {0}",
                                lbMenuTest);
                            ffFragment.gbMenuIsActive = lbMenuTest;
                        }

                        if (menuItem.ID == miPDFSettingIndex)
                        {
                            PDFSettings ffFragment = (PDFSettings)foundFragment;
                            Console.WriteLine(
                                $"OnCreateOptionsMenu .... Set gbMenuIsActive PDFSettingsScreen :- {lbMenuTest}");
                            ffFragment.gbMenuIsActive = lbMenuTest;
                        }

                        if (menuItem.ID == miDrugLibrarySettingIndex)
                        {
                            DrugLibrarySettings ffFragment = (DrugLibrarySettings)foundFragment;
                            Console.WriteLine($"OnCreateOptionsMenu .... Set gbMenuIsActive DrugLibrarySettings :- {lbMenuTest}");
                            ffFragment.gbMenuIsActive = lbMenuTest;
                        }
                    }
                }
            }

            // What the user sees is decided by container visibility, not by replacing fragments.
            ShowSelectedFragment(position);
            m_DrawerList.SetItemChecked(position, true);

            // Removes any tabs a screen put on the action bar before the next screen takes over.
            ActionBar.RemoveAllTabs();

            Console.WriteLine("OnCreateOptionsMenu .... Clear Options");
            // Forces the options menu to be rebuilt for the newly active screen.
            InvalidateOptionsMenu();
            SetActionBarTitle(position);

           
            // Closing is harmless if the drawer is already closed, as when the header button
            // triggered the change.
            m_Drawer.CloseDrawer(m_DrawerList);
        }


        /// <summary>
        /// Lets other code switch screens by the same path as a drawer click.
        /// </summary>
        public void CallMenuItem(int piMenuItem)
        {
            ListItemClicked(piMenuItem);
        }


        /// <summary>
        /// The title comes from GetHeaderText, and the subtitle and m_DrawerTitle take the item's
        /// title, using the position as a list index; that holds only because IDs equal positions.
        /// A negative position leaves the subtitle unchanged.
        /// </summary>
        private void SetActionBarTitle(int miPosition)
        {
            ActionBar.Title = GetHeaderText();

            if (myActionBarMenu != null && myActionBarMenu.Items.Count > 0 && miPosition >= 0)
                ActionBar.Subtitle = m_DrawerTitle = myActionBarMenu.Items[miPosition].Title;
        }


        /// <summary>
        /// Gives an empty title for the home screen on a phone in portrait (position 0, not a
        /// tablet, upright gives ""), and the app name in every other case.
        /// </summary>
        private String GetHeaderText()
        {
            if (m_DrawerSelectItem == 0)
            {
                Android.Content.PM.ScreenOrientation mScreenOrientation = ScreenCalculations.GetScreenOrientation(this);
                bool bIsTablet = ScreenCalculations.IsTablet(this.Resources.DisplayMetrics);

                if (!bIsTablet && mScreenOrientation == Android.Content.PM.ScreenOrientation.Portrait)
                {
                    return "";
                }
            }

            return "Neonatology Lite";
        }


        /// <summary>
        /// Clears every item's flag, then sets the flag on the item whose ID matches; SelectedIndex
        /// is stored even when no item matches.
        /// </summary>
        private void SetActionItemSelected(int position)
        {
            myActionBarMenu.SelectedIndex = position;

            foreach (ActionBarMenuItem menuItem in myActionBarMenu.Items)
            {
                menuItem.isSelected = false;

                if (menuItem.ID == position)
                {
                    menuItem.isSelected = true;
                }
            }
        }

        /// <summary>
        /// Hides every container, then shows the one for this position. Invisible keeps each
        /// container and its fragment alive, so a screen keeps its state when the user returns to
        /// it. The null checks allow layouts that lack a container.
        /// </summary>
        private void ShowSelectedFragment(int position)
        {
            if (myFragmentHome != null) myFragmentHome.Visibility = ViewStates.Invisible;
            if (myFragmentSupport != null) myFragmentSupport.Visibility = ViewStates.Invisible;
            if (myFragmentOtherApps != null) myFragmentOtherApps.Visibility = ViewStates.Invisible;
            if (myFragmentInfo != null) myFragmentInfo.Visibility = ViewStates.Invisible;
            if (myFragmentSocialMedia != null) myFragmentSocialMedia.Visibility = ViewStates.Invisible;
            if (myFragmentRecommendedPodcast != null) myFragmentRecommendedPodcast.Visibility = ViewStates.Invisible;
            if (myFragmentSettings != null) myFragmentSettings.Visibility = ViewStates.Invisible;
            if (myFragmentPDFSettings != null) myFragmentPDFSettings.Visibility = ViewStates.Invisible;
            if (myFragmentDrugLibrarySettings != null) myFragmentDrugLibrarySettings.Visibility = ViewStates.Invisible;

            if (position == 0 && myFragmentHome != null) myFragmentHome.Visibility = ViewStates.Visible;
            if (position == 1 && myFragmentSupport != null) myFragmentSupport.Visibility = ViewStates.Visible;
            if (position == 2 && myFragmentOtherApps != null) myFragmentOtherApps.Visibility = ViewStates.Visible;
            if (position == 3 && myFragmentInfo != null) myFragmentInfo.Visibility = ViewStates.Visible;
            if (position == 4 && myFragmentSocialMedia != null) myFragmentSocialMedia.Visibility = ViewStates.Visible;
            if (position == 5 && myFragmentRecommendedPodcast != null)
                myFragmentRecommendedPodcast.Visibility = ViewStates.Visible;

            if (position == miWeightSettingIndex && myFragmentSettings != null)
                myFragmentSettings.Visibility = ViewStates.Visible;
            if (position == miPDFSettingIndex && myFragmentPDFSettings != null)
                myFragmentPDFSettings.Visibility = ViewStates.Visible;
            if (position == miDrugLibrarySettingIndex && myFragmentDrugLibrarySettings != null)
                myFragmentDrugLibrarySettings.Visibility = ViewStates.Visible;

        }


        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            // If the nav drawer is open, hide action items related to the content view
            var drawerOpen = m_Drawer.IsDrawerOpen(m_DrawerList);

            // Runs after each InvalidateOptionsMenu call: with the drawer open every item is
            // hidden, and with it closed every item is shown.
            for (int i = 0; i < menu.Size(); i++)
            {
                menu.GetItem(i).SetVisible(!drawerOpen);
            }

            return base.OnPrepareOptionsMenu(menu);
        }


        /// <summary>
        /// A popup anchored to the header button for reaching the settings screens, with
        /// menu_allactions hidden. A chosen item is matched by its lower-cased title, so titles in
        /// the menu resource must read exactly like the strings below apart from case.
        /// </summary>
        public void ShowPopupMenu()
        {
            PopupMenu menu = new PopupMenu(this, myHomeButton);
            menu.Inflate(Resource.Menu.ActionBarMenu);

            if (menu.Menu != null)
            {
                menu.Menu.FindItem(Resource.Id.menu_allactions).SetVisible(false);
            }

            menu.MenuItemClick += (sender, e) =>
            {
                if (e.Item.TitleFormatted.ToString().ToLower() == "weight settings")
                {
                    CallMenuItem(miWeightSettingIndex);
                }

                if (e.Item.TitleFormatted.ToString().ToLower() == "pdf settings")
                {
                    CallMenuItem(miPDFSettingIndex);
                }

                if (e.Item.TitleFormatted.ToString().ToLower() == "drug library")
                {
                    CallMenuItem(miDrugLibrarySettingIndex);
                }

            };

            // The popup is disposed once dismissed, since each call builds a new one.
            menu.DismissEvent += (s2, arg2) => {
                System.Console.WriteLine("menu dismissed");
                menu.Dispose();
            };

            menu.Show();
        }

        /// <summary>
        /// On the home screen, back asks before finishing. On any other screen it returns to home
        /// instead, and the base handler is not called, so fragment back-stack entries are not
        /// popped.
        /// </summary>
        public override void OnBackPressed()
        {
            if (myActionBarMenu.SelectedIndex == 0)
            {
               
                    AlertDialog.Builder dialog = new AlertDialog.Builder(this);
                    dialog.SetMessage($"Do you want to exit the {Constants.Application.Name} app ?");
                    dialog.SetTitle($"Exit {Constants.Application.Name}");
                    dialog.SetIconAttribute(Android.Resource.Attribute.AlertDialogIcon);
                    // The negative choice only closes the dialog; only the positive choice calls
                    // Finish.
                    dialog.SetNegativeButton(Resource.String.NegativeButton, delegate { return; });
                    dialog.SetPositiveButton(Resource.String.PositiveButton, delegate { Finish(); });
                    dialog.Show();
                

            }
            else
            {
                ListItemClicked(0);
            }
        }
    }
}
