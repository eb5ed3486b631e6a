/*
 * Converts the weight entry to kilograms and builds the title text for the neonatal input page
 * from weight and age.
 */
using System;
using System.Globalization;

namespace JALVERA.Droid.Helpers
{
    /// <summary>Weight conversion and title text for the neonatal input page.</summary>
    public static class HelperDrugsFormulaCalculator
    {
        public static string ConvertDaystoWeeksDaysText(int piDays)
        {
            // For example, 160 days gives "22 Wks 6 Days".
            return string.Format("{0} Wks {1} Days", piDays / 7, piDays % 7);
        }

        public static double CalcWeightInKgs(bool pbKgs, bool pbEst, string psKgs, string psLbs, string psOzs)
        {
            double Parse(string psValue)
            {
                double dValue;
                return double.TryParse(psValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue) ? dValue : 0;
            }
            // Kilograms or an estimate use the kilogram field. Otherwise pounds and ounces are
            // converted. Unparsable fields count as 0. Example: 7 lb 8 oz gives 3.1751 + 0.2268 =
            // 3.4019, rounded to 3.402.
            double dKgs = pbKgs || pbEst ? Parse(psKgs) : Parse(psLbs) * 0.45359237 + Parse(psOzs) * 0.028349523;
            return Math.Round(dKgs, 3);
        }

        public static string GetNeonatalTitle(string psOS, bool pbKgs, bool pbLbs, bool pbEst, int piDays, string psKgs, string psLbs, string psOzs)
        {
            // The kilogram text shows at most three decimals. "iPad" puts the age on the same line
            // after a dash; any other value puts it on a new line.
            string sKgs = CalcWeightInKgs(true, false, psKgs, null, null).ToString("0.###", CultureInfo.InvariantCulture);
            if (pbEst)
            {
                return string.Format("Est Weight: {0} Kgs{1}{2}", sKgs, psOS == "iPad" ? " - " : "\n", ConvertDaystoWeeksDaysText(piDays));
            }
            if (pbLbs)
            {
                // Empty pound or ounce fields are shown as "0".
                return string.Format("Weight: {0} Lbs {1} Ozs", string.IsNullOrEmpty(psLbs) ? "0" : psLbs, string.IsNullOrEmpty(psOzs) ? "0" : psOzs);
            }
            return string.Format("Weight: {0} Kgs", sKgs);
        }
    }
}
