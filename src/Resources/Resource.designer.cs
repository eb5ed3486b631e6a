// Hand-written in place of the Resource class that the Android build generates from the files in Resources/.
namespace jalvera.droidapp
{
    public partial class Resource
    {
        public static class Id
        {
            public const int DrawerLayout = 0x7f080000;
            public const int btnHome = 0x7f080001;
            public const int lstDrawerMenu = 0x7f080002;
            public const int fragmentHome = 0x7f080003;
            public const int fragmentSupport = 0x7f080004;
            public const int fragmentOtherApps = 0x7f080005;
            public const int fragmentInfo = 0x7f080006;
            public const int fragmentSocialMedia = 0x7f080007;
            public const int fragmentRecommendedPodcast = 0x7f080008;
            public const int fragmentSettings = 0x7f080009;
            public const int fragmentPDFSettings = 0x7f08000a;
            public const int fragmentDrugLibrarySettings = 0x7f08000b;
            public const int chkKgs = 0x7f08000c;
            public const int chkLbs = 0x7f08000d;
            public const int chkEst = 0x7f08000e;
            public const int etPounds = 0x7f08000f;
            public const int etOunces = 0x7f080010;
            public const int etKgs = 0x7f080011;
            public const int etGestationAge = 0x7f080012;
            public const int selSettings = 0x7f080013;
            public const int btnNext = 0x7f080014;
            public const int TextView117 = 0x7f080015;
            public const int ageinputtrim = 0x7f080016;
            public const int settingsinputtrim = 0x7f080017;
            public const int weight = 0x7f080018;
            public const int help = 0x7f080019;
            public const int resetdefault = 0x7f08001a;
            public const int settings = 0x7f08001b;
            public const int menu_allactions = 0x7f08001c;
            public const int pickerWeeks = 0x7f08001d;
            public const int pickerDays = 0x7f08001e;
        }

        public static class Layout
        {
            public const int HomeLayout = 0x7f030000;
            public const int WeightAgeSettingInputPage = 0x7f030001;
            public const int WkDayPicker = 0x7f030002;
        }

        public static class String
        {
            public const int ApplicationLabel = 0x7f060000;
            public const int drawer_open = 0x7f060001;
            public const int drawer_close = 0x7f060002;
            public const int Review1Question = 0x7f060003;
            public const int Review1MessageIntro = 0x7f060004;
            public const int Review1Positive = 0x7f060005;
            public const int Review1Neutral = 0x7f060006;
            public const int Review1Negative = 0x7f060007;
            public const int Review2Question = 0x7f060008;
            public const int Review2MessageIntro = 0x7f060009;
            public const int Review2Positive = 0x7f06000a;
            public const int Review2Neutral = 0x7f06000b;
            public const int SocialNetwork1Question = 0x7f06000c;
            public const int SocialNetwork1MessageIntro = 0x7f06000d;
            public const int SocialNetwork1Positive = 0x7f06000e;
            public const int SocialNetwork1Neutral = 0x7f06000f;
            public const int SocialNetwork1Negative = 0x7f060010;
            public const int NegativeButton = 0x7f060011;
            public const int PositiveButton = 0x7f060012;
            public const int MessageBoxTitleSelectPatientAge = 0x7f060013;
            public const int MessageBoxTitleOk = 0x7f060014;
            public const int MessageBoxTitleCancel = 0x7f060015;
            public const int MessageBoxTitleClassSettings = 0x7f060016;
        }

        public static class Menu
        {
            public const int mainmenu = 0x7f0c0000;
            public const int ActionBarMenu = 0x7f0c0001;
        }

        public static class Drawable
        {
            public const int drawer_shadow = 0x7f020000;
            public const int ic_drawer_light = 0x7f020001;
            public const int MenuIconHome = 0x7f020002;
            public const int MenuIconSupport = 0x7f020003;
            public const int MenuIconOthers = 0x7f020004;
            public const int MenuIcon = 0x7f020005;
            public const int Menu_Comment = 0x7f020006;
            public const int MenuIconSettings = 0x7f020007;
        }

        public static class Color
        {
            public const int White = 0x7f050000;
        }
    }
}

namespace JALVERA.Droid
{
    /// <summary>The same ids under the library's namespace.</summary>
    public class Resource : jalvera.droidapp.Resource
    {
    }
}
