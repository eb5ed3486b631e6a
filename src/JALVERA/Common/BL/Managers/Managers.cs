/*
 * Reads the drug library settings and the drug libraries from XML streams, and estimates a
 * newborn's weight from age in days. The estimate finds the week's entry in a table of weekly
 * weights and moves toward the next week's entry in proportion to the leftover days.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using JALVERA.Common.BL.PaediatricEmergencies;

namespace JALVERA.Common.BL.Managers
{
    /// <summary>Loads the drug library settings list.</summary>
    public static class ClassSettingManager
    {
        public static AppClassSettings PopulateAppClassSettingsFromStream(Stream pStream)
        {
            return (AppClassSettings)new XmlSerializer(typeof(AppClassSettings)).Deserialize(pStream);
        }
    }

    /// <summary>Loads a drug library.</summary>
    public static class DrugLibraryManager
    {
        public static DrugLibrary PopulateDrugLibraryFromStream(Stream pStream)
        {
            return (DrugLibrary)new XmlSerializer(typeof(DrugLibrary)).Deserialize(pStream);
        }
    }

    /// <summary>Estimates weight from age.</summary>
    public static class WeightManager
    {
        // Approximate median birth weights (kg), both sexes, weeks 22..42, from published neonatal growth charts.
        private static readonly double[] madNeonatal = { 0.50, 0.58, 0.66, 0.77, 0.88, 1.00, 1.13, 1.27, 1.43, 1.60, 1.79, 1.99, 2.21, 2.43, 2.65, 2.88, 3.10, 3.30, 3.48, 3.63, 3.75 };

        /// <summary>
        /// Returns 0 for any type other than "NEONATAL" and for an age of zero or less. The gender
        /// argument is not used.
        /// </summary>
        public static double CalculateWeight(string psType, int piAgeDays, string psGender)
        {
            if (psType != "NEONATAL" || piAgeDays <= 0)
            {
                return 0;
            }
            // Worked example: 160 days gives 160 / 7 = 22, so index 0, with 160 % 7 = 6 days left
            // over; 0.50 + (0.58 - 0.50) * 6 / 7 = 0.5686, rounded to 0.569.
            int iIndex = piAgeDays / 7 - 22;
            if (iIndex < 0)
            {
                return madNeonatal[0];
            }
            // Index 20 or more (week 42 onward) returns the last entry, because there is no next
            // entry to move toward. Ages under 22 weeks return the first entry.
            if (iIndex >= madNeonatal.Length - 1)
            {
                return madNeonatal[madNeonatal.Length - 1];
            }
            double dWeight = madNeonatal[iIndex] + (madNeonatal[iIndex + 1] - madNeonatal[iIndex]) * (piAgeDays % 7) / 7.0;
            return Math.Round(dWeight, 3);
        }
    }
}
