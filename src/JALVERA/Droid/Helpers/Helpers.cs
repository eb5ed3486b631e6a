/*
 * Collects small Android helpers for screen size and orientation, dp-to-pixel conversion, asset
 * streams, and string values in shared preferences.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Util;

namespace JALVERA.Droid.Helpers
{
    public static class ScreenCalculations
    {
        /// <summary>A tablet has a smallest width of 600 dp or more.</summary>
        public static bool IsTablet(DisplayMetrics pMetrics)
        {
            // Example: 1080x1920 pixels at density 3 gives 360 dp, a phone. 1200x1920 at density 2
            // gives 600 dp, a tablet.
            return Math.Min(pMetrics.WidthPixels, pMetrics.HeightPixels) / pMetrics.Density >= 600;
        }

        public static ScreenOrientation GetScreenOrientation(Activity pActivity)
        {
            DisplayMetrics metrics = pActivity.Resources.DisplayMetrics;
            // Equal width and height count as portrait.
            return metrics.WidthPixels > metrics.HeightPixels ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;
        }

        public static int ConvertDpsToPixels(float pfDps, float pfDensity)
        {
            // Adding 0.5 before truncating rounds positive values to the nearest pixel: 9 dp at
            // 1.5 gives 13.5 + 0.5, which becomes 14.
            return (int)(pfDps * pfDensity + 0.5f);
        }
    }

    public static class HelperAssets
    {
        public static Stream GetAssetsStream(Context pContext, string psPath)
        {
            return pContext.Assets.Open(psPath);
        }
    }

    /// <summary>Values kept in the shared preferences named by the group (the app name).</summary>
    public static class ManagerPreference
    {
        public static string GetString(Context pContext, string psKey, string psDefaultValue, string psGroup)
        {
            // The group names the preferences file, and the default is returned when the key is
            // absent.
            return pContext.GetSharedPreferences(psGroup, FileCreationMode.Private).GetString(psKey, psDefaultValue);
        }

        public static void SetString(Context pContext, string psKey, string psValue, string psGroup)
        {
            // Commit writes the change before returning.
            pContext.GetSharedPreferences(psGroup, FileCreationMode.Private).Edit().PutString(psKey, psValue).Commit();
        }
    }
}
