using GALDALOR.Nauticus.Hull.ProfileLibrary.Calculations;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using Xunit;

namespace GALDALOR.Nauticus.ProfileEditor.Plugin.Tests
{
    public class ProfilePropertiesPanelTests
    {
        /// <summary>
        /// ProfileProperties.UpdateProfile then UpdatePropertiesForProfile (a WPF control Mono does not load), with its
        /// calls on the profile in the same order.
        /// </summary>
        private static PropertiesForHeavyCalculations ShowInPanel(StiffenerProfile profile, bool standardPlateSize)
        {
            if (standardPlateSize)
            {
                MainCalculations.AddStandardPlateToProfile(profile);
            }
            else
            {
                profile.PlateEffectiveWidthInMilliMeter = 0.0;
                profile.PlateBruttoThicknessInMilliMeter = 0.0;
            }
            profile.PlateSlopeAngleInDegrees = 0.0;
            profile.WebSlopeAngleInDegrees = -90.0;
            profile.FlangeToWebAngleInDegrees = 270.0;
            profile.RecalculateProperties();
            profile.CalculationOption = CalculationOptions.Simple;
            return profile.ResultsFromCalculation;
        }

        [Fact]
        public void TickingTheStandardPlateBoxShowsTheAngleWithItsPlate()
        {
            var profile = new StiffenerProfile(ProfileType.BuiltUpLbar, new DimensionsForLprofile(250, 90, 10, 15), "");

            // Web 235 x 10 at z 117.5, flange 90 x 15 at z 242.5: A 3700 mm2, zg 603500 / 3700 = 163.108,
            // Iyy = 43259583.3 + 79413750 - 603500^2 / 3700 = 24237590 mm4.
            var bare = ShowInPanel(profile, false);
            Assert.Equal(37.00, bare.CrossSectionAreaInSquareMeter * 1e4, 2);
            Assert.Equal(2423.76, bare.IyyInMeter4 * 1e8, 2);

            // The 250 mm height takes the 700 x 15 plate at z -7.5 (10500 mm2, own I 196875, A z^2 590625):
            // A 14200 mm2, zg 524750 / 14200 = 36.954, Iyy = 123460833.3 - 524750^2 / 14200 = 104069103.6 mm4.
            var withPlate = ShowInPanel(profile, true);
            Assert.Equal(142.00, withPlate.CrossSectionAreaInSquareMeter * 1e4, 2);
            Assert.Equal(10406.91, withPlate.IyyInMeter4 * 1e8, 2);
        }
    }
}
