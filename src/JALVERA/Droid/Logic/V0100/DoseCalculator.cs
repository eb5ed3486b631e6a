/*
 * Turns a drug library and a weight into display rows. Each class gives a header row followed by
 * one row per drug, with the dose and its per-kg formula. Doses are kept to three significant
 * figures.
 */
using System;
using System.Globalization;
using JALVERA.Common.BL;
using JALVERA.Common.BL.PaediatricEmergencies;

namespace JALVERA.Droid.Logic.V0100
{
    /// <summary>Builds weight-based dose rows from a drug library.</summary>
    public static class DoseCalculator
    {
        /// <summary>
        /// An empty class name keeps every class; otherwise only classes whose name matches,
        /// ignoring case, are kept.
        /// </summary>
        public static CalcResults Calculate(DrugLibrary pLibrary, double pdWeightInKgs, string psClassHeaderName)
        {
            // Up to nine decimals, with no trailing zeros.
            const string F = "{0:0.#########}";
            CalcResults oResults = new CalcResults();
            foreach (DrugClass oClass in pLibrary.Classes)
            {
                if (!string.IsNullOrEmpty(psClassHeaderName) && !string.Equals(oClass.Name, psClassHeaderName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                oResults.Rows.Add(new CalcResult { IsClassHeader = true, ClassName = oClass.Name });
                foreach (Drug oDrug in oClass.Drugs)
                {
                    double dDose = Round3(oDrug.DosePerKg * pdWeightInKgs);
                    string sDose = string.Format(CultureInfo.InvariantCulture, F + " {1}", dDose, oDrug.Unit);
                    string sFormula = string.Format(CultureInfo.InvariantCulture, F + " {1}/kg", oDrug.DosePerKg, oDrug.Unit);
                    // A Strength of 0 means no volume, so no mL figures are added. Example: 0.01
                    // per kg at 3.402 kg gives 0.034, and with Strength 0.1 that becomes 0.34 mL.
                    if (oDrug.Strength > 0)
                    {
                        sDose += string.Format(CultureInfo.InvariantCulture, " (" + F + " mL)", Round3(dDose / oDrug.Strength));
                        sFormula += string.Format(CultureInfo.InvariantCulture, " (" + F + " mL/kg)", Round3(oDrug.DosePerKg / oDrug.Strength));
                    }
                    oResults.Rows.Add(new CalcResult
                    {
                        ClassName = oClass.Name,
                        Drug = oDrug.Name,
                        Route = oDrug.Route,
                        Dose = sDose,
                        Formula = sFormula,
                        Comments = oDrug.Comments,
                        Administration = oDrug.Administration
                    });
                }
            }
            return oResults;
        }

        /// <summary>
        /// Rounds to three significant figures. Example: 0.012345 has log10 -1.9, floor -2, so the
        /// scale is 10^4; 123.45 rounds to 123, giving 0.0123. Likewise 1234.5 becomes 1230.
        /// </summary>
        private static double Round3(double pdValue)
        {
            if (pdValue == 0)
            {
                // Zero is returned directly, because Log10 of 0 has no finite value.
                return 0;
            }
            double dScale = Math.Pow(10, 2 - (int)Math.Floor(Math.Log10(Math.Abs(pdValue))));
            return Math.Round(pdValue * dScale, MidpointRounding.AwayFromZero) / dScale;
        }
    }
}
