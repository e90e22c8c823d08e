/*
 * WPF value converters that turn a stiffener profile, or its calculation results, into display
 * text for the grid: a dimension label, a cross-section area in cm², and the smaller of the top
 * and bottom section moduli in cm³. Each returns "<unknown>" when the bound value has the wrong
 * type or lacks data, and "N.A." where a zero result is not meaningful. All are one-way, since
 * ConvertBack yields null. The area converter changes the profile it receives: it sets the plate
 * and angles from the static ProfileGridView.StandardPlateSize flag and recomputes the results
 * before reading them.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.ProfileEditor.Plugin.UserControls
{
    public class StiffenerProfileToDimensionsString : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            StiffenerProfile iStiffenerProfile = value as StiffenerProfile;
            if (iStiffenerProfile == null)
            {
                return "<unknown>";
            }

            if (iStiffenerProfile.Dimension == null)
            {
                return "<unknown>";
            }

            return StiffenerProfileToDimString(iStiffenerProfile, culture);
        }

        /// <summary>
        /// Public so dimension text can be built outside a binding. It sets isNeo on the profile
        /// before asking for its string form, so the profile is modified as a side effect.
        /// </summary>
        public static string StiffenerProfileToDimString(StiffenerProfile iStiffenerProfile, System.Globalization.CultureInfo culture)
        {
            if (iStiffenerProfile.Dimension == null)
            {
                return "<unknown>";
            }

            iStiffenerProfile.isNeo = true;
            return iStiffenerProfile.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class StiffenerProfileToCSAreaString : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            StiffenerProfile iStiffenerProfile = value as StiffenerProfile;
            if (iStiffenerProfile == null)
            {
                return "<unknown>";
            }

            // The flag is static and shared by every grid, so toggling it changes how each later
            // conversion sizes the attached plate. When it is off, plate width and thickness are
            // zeroed so only the profile itself is counted.
            if (ProfileGridView.StandardPlateSize)
            {
                MainCalculations.AddStandardPlateToProfile(iStiffenerProfile);
            }
            else
            {
                iStiffenerProfile.PlateEffectiveWidthInMilliMeter = 0.0;
                iStiffenerProfile.PlateBruttoThicknessInMilliMeter = 0.0;
            }

            // A fixed orientation (plate at 0°, web at -90°, flange at 270° to the web) is set
            // before recalculation, so every area is computed for the same pose.
            iStiffenerProfile.PlateSlopeAngleInDegrees = 0;
            iStiffenerProfile.WebSlopeAngleInDegrees = -90;
            iStiffenerProfile.FlangeToWebAngleInDegrees = 270;
            iStiffenerProfile.RecalculateProperties();

            PropertiesForHeavyCalculations iEngPropertiesFlange = iStiffenerProfile.ResultsFromCalculation;
            if (iEngPropertiesFlange == null)
            {
                return "<unknown>";
            }

            // Areas below 1e-7 m² are treated as zero and shown as N.A.
            if (Math.Abs(iEngPropertiesFlange.CrossSectionAreaInSquareMeter) < 0.0000001)
            {
                return "N.A.";
            }

            // Converts square metres to square centimetres: 0.00125 m² × 10000 gives "12.5". The
            // value is formatted with the thread's current culture.
            return (iEngPropertiesFlange.CrossSectionAreaInSquareMeter*10000).ToString("0.0");
        }

        public object ConvertBack(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class StiffenerProfileResToSectModulMinString : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            PropertiesForHeavyCalculations resEngProargeties = value as PropertiesForHeavyCalculations;
            if (resEngProargeties == null)
            {
                return "<unknown>";
            }

            // A zero modulus on either side shows N.A. rather than a minimum of zero.
            if ((resEngProargeties.WyTopInMeter3 == 0) || (resEngProargeties.WyBotInMeter3 == 0))
            {
                return "N.A.";
            }

            double maxSectModul;
            try
            {
                // Converts cubic metres to cubic centimetres. For example, top 0.00045 m³ and
                // bottom 0.0003 m³ become 450 and 300, and "300.0" is shown as the smaller value.
                var maxSectModulTop = resEngProargeties.WyTopInMeter3* 1000000;
                var maxSectModulBot = resEngProargeties.WyBotInMeter3* 1000000;
                maxSectModul = Math.Min(maxSectModulTop, maxSectModulBot);
            }
            catch
            {
                return "<unknown>";
            }
            return maxSectModul.ToString("0.0", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
