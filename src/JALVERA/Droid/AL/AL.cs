/*
 * Chooses what a launch shows first and keeps the launch counters in preferences. It also supplies
 * a drawer toggle that reports opening and closing as events. StartUpChecks reads and writes only
 * through ManagerPreference, under the app name's group.
 */
using System;
using Android.App;
using Android.Content;
using Android.Support.V4.Widget;
using Android.Views;
using JALVERA.Droid.Helpers;

namespace JALVERA.Droid.AL
{
    /// <summary>
    /// Decides what a launch shows first: the disclaimer on the first launch, later a review or social-media prompt.
    /// Launches are counted in ReviewCounter and SocialNetworkCounter; "9999" (answered) stops a count and "0"
    /// (later) starts it again.
    /// </summary>
    public static class StartUpChecks
    {
        public enum Actions { None, FirstLoad, ShowReview, ShowReview2, ShowSocialNetwork }

        private const int ReviewLaunches = 3;
        private const int Review2Launches = 6;
        private const int SocialNetworkLaunches = 4;
        private const string Answered = "9999";

        /// <summary>
        /// The disclaimer flag is stored before FirstLoad is returned, so that launch never reaches
        /// the counters. Both counters advance before any check, so the social counter moves even
        /// when a review prompt wins. Example: counted launch 3 gives ShowReview, 4 gives
        /// ShowSocialNetwork, and 6 gives ShowReview2. Later counts match nothing.
        /// </summary>
        public static Actions ShowDisclaimer(Context pContext, string psAppStoreId, string psAppName, bool pbAlwaysShowDisclaimer, bool pbAskForReview)
        {
            if (pbAlwaysShowDisclaimer || ManagerPreference.GetString(pContext, "DisclaimerShown", string.Empty, psAppName) == string.Empty)
            {
                ManagerPreference.SetString(pContext, "DisclaimerShown", "1", psAppName);
                return Actions.FirstLoad;
            }

            if (!pbAskForReview)
            {
                return Actions.None;
            }

            int liReview = CountLaunch(pContext, "ReviewCounter", psAppName);
            int liSocialNetwork = CountLaunch(pContext, "SocialNetworkCounter", psAppName);
            if (liReview == ReviewLaunches) return Actions.ShowReview;
            if (liReview == Review2Launches) return Actions.ShowReview2;
            if (liSocialNetwork == SocialNetworkLaunches) return Actions.ShowSocialNetwork;
            return Actions.None;
        }

        private static int CountLaunch(Context pContext, string psKey, string psAppName)
        {
            string lsValue = ManagerPreference.GetString(pContext, psKey, "0", psAppName);
            if (lsValue == Answered)
            {
                // -1 never equals a threshold, so an answered prompt is not shown again.
                return -1;
            }

            // The stored text is converted to a number, incremented and written back on each
            // counted launch.
            int liCount = Convert.ToInt32(lsValue) + 1;
            ManagerPreference.SetString(pContext, psKey, liCount.ToString(), psAppName);
            return liCount;
        }
    }

    /// <summary>The drawer toggle, raising DrawerOpened and DrawerClosed.</summary>
    public class MyActionBarDrawerToggle : Android.Support.V4.App.ActionBarDrawerToggle
    {
        public event EventHandler DrawerOpened;
        public event EventHandler DrawerClosed;

        public MyActionBarDrawerToggle(Activity pActivity, DrawerLayout pDrawer, int piDrawerImage, int piOpenText, int piCloseText)
            : base(pActivity, pDrawer, piDrawerImage, piOpenText, piCloseText)
        {
        }

        public override void OnDrawerOpened(View drawerView)
        {
            // The base handler runs before the event is raised.
            base.OnDrawerOpened(drawerView);
            DrawerOpened?.Invoke(this, EventArgs.Empty);
        }

        public override void OnDrawerClosed(View drawerView)
        {
            base.OnDrawerClosed(drawerView);
            DrawerClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
