/*
 * Compile-time settings for the app, grouped by concern into nested static classes: application
 * flags and links, asset paths, field widths, font sizes for phones and tablets, XML file names
 * and preference keys. Every value is a const, so the compiler copies it into each place that
 * reads it, and changing one means rebuilding every assembly that uses it. None of these classes
 * hold state or behaviour.
 */
using System;
using Android.OS;
using Android.Content.PM;

namespace jalvera.droidapp.local
{
    /// <summary>
    /// Members are reached through the nested classes, for example
    /// Constants.FontSizes.Tablet.ListDrug.
    /// </summary>
    public class Constants
    {
        public static class Application
        {
            public const string Name = "Neonatology Lite";
            public const string ShortName = "";
            public const string Version = "Ver 2.0 (1st February 2017)";
            public const string AppID = "YOUR_APP_ID";

            /// <summary>
            /// These are const bools, so each setting is fixed at build time and cannot be toggled
            /// while the app runs.
            /// </summary>
            public const bool UseClassHeaders = false;
            public const bool ShowSectionHeaders = false;
            public const bool ShowHeaderButton = false;
            public const bool ShowDrugHeaderButton = false;

            public const bool IsLiteVersion = true;
            public const string FullVersionUrl = "https://play.google.com/store/apps/details?id=com.jalvera.neonatology&reviewId=0";

            public const bool ShowWeightSetting = false;
            public const bool ShowPDFSetting = true;
            public const bool ShowDrugLibrarySetting = true;
            public const string DefaultPDFSetting = "InternalApp";

            public const int LastRefreshMonthsOverdue = 1;
            public const int MaxAgeYears = 16;
            public const double WeightTolerancePercentage = 50;

            public const bool ShowReview = false;
            public const string ReviewUrl = "https://play.google.com/store/apps/details?id=com.jalvera.neonatology&reviewId=0";
        }

        public static class DataLocation
        {
            /// <summary>
            /// Keep the trailing slash; file names are appended directly after it.
            /// </summary>
            public const string XML = "XML/";

            /// <summary>
            /// Unlike the next two paths, this one has no folder prefix.
            /// </summary>
            public const string InstructionsLocation = "neonatology_instructions.html";
            public const string NoInstructionsLocation = "HTML/noinstructions.html";
            public const string DisclaimerLocation = "HTML/disclaimer.html";

            public const string PDFTempFileName = "NeonatologyLite.pdf";
        }

        public static class Dimensions
        {
            /// <summary>
            /// This ratio matches the Phone and Tablet font tables below, where 14 becomes 21.
            /// </summary>
            public const float TabletToPhoneRatio = 1.5f;

            /// <summary>
            /// The kilogram field is the only wider one, 55 against 40 for each other age and
            /// weight field.
            /// </summary>
            public const int YearsWidthNormal = 40;
            public const int MonthsWidthNormal = 40;
            public const int DaysWidthNormal = 40;
            public const int PoundsWidthNormal = 40;
            public const int OuncesWidthNormal = 40;
            public const int KgsWidthNormal = 55;
        }

        public static class FontSizes
        {
            public static class Phone
            {
                public const int PageTrim = 16;
                public const int HeaderListName = 18;
                public const int ClassHeader = 24;
                public const int ScreenHeader = 14;
                public const int SectionHeader = 20;
                public const int AlgorithmText = 12;
                public const int ListDrug = 14;
                public const int ListRoute = 14;
                public const int ListDose = 14;
                public const int ListComments = 12;
                public const int ListFormula = 12;
                public const int ListAdministration = 12;
                public const int WebLinkText = 12;
                public const int AdditionalValueTrim = 11;
            }
            /// <summary>
            /// Each Tablet size is the Phone size times TabletToPhoneRatio, for example 20 × 1.5 =
            /// 30 for SectionHeader. AdditionalValueTrim is the one rounded value: 11 × 1.5 = 16.5,
            /// stored as 16. Keep both tables in step when editing either one.
            /// </summary>
            public static class Tablet
            {
                public const int ScreenHeader = 21;
                public const int PageTrim = 24;
                public const int HeaderListName = 27;
                public const int ClassHeader = 36;
                public const int SectionHeader = 30;
                public const int AlgorithmText = 18;
                public const int ListDrug = 21;
                public const int ListRoute = 21;
                public const int ListDose = 21;
                public const int ListComments = 18;
                public const int ListFormula = 18;
                public const int ListAdministration = 18;
                public const int WebLinkText = 18;
                public const int AdditionalValueTrim = 16;
            }
        }


        public static class XMLFileNames
        {
            public const string SupportFilename = "neonatology_support.xml";
        }


        public static class Preferences
        {
            /// <summary>
            /// The key text matches the constant's name, but only the text is the key, so renaming
            /// the identifier leaves the key unchanged.
            /// </summary>
            public const string BilirubinUnits = "BilirubinUnits";
        }


    }
}
