using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using Xunit;

namespace GALDALORNauticusHullProfileLibra.Tests
{
    /// <summary>
    /// Section properties through StiffenerProfile.RecalculateProperties (the program's default
    /// method unless stated), checked against hand values: web (h - tf) x tw below a tf thick
    /// flange, no radii, no plate unless stated. Lengths in mm, results in m.
    /// </summary>
    public class SectionPropertiesTests
    {
        private static StiffenerProfile Profile(ProfileType type, IDimensionInterface dim,
            CalculationOptions option = CalculationOptions.UseNewVbCode, double plateWidth = 0, double plateThickness = 0)
        {
            var profile = new StiffenerProfile(type, dim, "");
            profile.PlateTotalWidthInMillimeter = plateWidth;
            profile.PlateBruttoThicknessInMilliMeter = plateThickness;
            profile.PlateEffectiveWidthInMilliMeter = plateWidth;
            profile.CalculationOption = option;
            profile.RecalculateProperties();
            return profile;
        }

        private static PropertiesForHeavyCalculations Calculate(ProfileType type, IDimensionInterface dim,
            CalculationOptions option = CalculationOptions.UseNewVbCode, double plateWidth = 0, double plateThickness = 0)
            => Profile(type, dim, option, plateWidth, plateThickness).ResultsFromCalculation;

        private static void AssertClose(double expected, double actual, double relative = 1e-6)
        {
            Assert.InRange(actual, expected - System.Math.Abs(expected) * relative, expected + System.Math.Abs(expected) * relative);
        }

        [Fact]
        public void FlatBar200x10()
        {
            var r = Calculate(ProfileType.FlatBar, new DimensionsForFlatBar(200, 10));
            AssertClose(0.002, r.CrossSectionAreaInSquareMeter);          // 200 * 10 mm2
            AssertClose(100.0, r.GravityCentreZInMillimeter);              // h / 2
            AssertClose(10.0 * 200 * 200 * 200 / 12 * 1e-12, r.IyyInMeter4);  // t h^3 / 12
            AssertClose(10.0 * 200 * 200 / 6 * 1e-9, r.WyInMeter3);         // t h^2 / 6
        }

        [Fact]
        public void Angle200x90x10x14()
        {
            var r = Calculate(ProfileType.BuiltUpLbar, new DimensionsForLprofile(200, 90, 10, 14));
            // web 186 x 10 at z 93, flange 90 x 14 at z 193: A 3120, zg 416160 / 3120
            AssertClose(0.00312, r.CrossSectionAreaInSquareMeter);
            AssertClose(133.384615, r.GravityCentreZInMillimeter);
            // y from web centre: (1860 * 0 + 1260 * (45 - 5)) / 3120
            AssertClose(16.153846, r.GravityCentreYInMillimeter);
            AssertClose(12894498.46e-12, r.IyyInMeter4);
            AssertClose(12894498.46e-12 / 0.133384615, r.WyInMeter3);       // to the far (web end) fibre
        }

        [Fact]
        public void Tbar200x100x10x14()
        {
            var profile = Profile(ProfileType.BuiltUpTbar, new DimensionsForTprofile(200, 100, 10, 14, 0, 0, 0, 0, 0, 0));
            var r = profile.ResultsFromCalculation;
            // web 186 x 10 at z 93, flange 100 x 14 at z 193
            AssertClose(0.00326, r.CrossSectionAreaInSquareMeter);
            AssertClose(135.944785, r.GravityCentreZInMillimeter);
            Assert.InRange(r.GravityCentreYInMillimeter, -1e-6, 1e-6);    // symmetric
            AssertClose(13372976.73e-12, r.IyyInMeter4);
            AssertClose(13372976.73e-12 / 0.135944785, r.WyInMeter3);
            // a plain flange is its own equivalent flange
            AssertClose(0.1, profile.ResultsForDisplay.EquivFlangeWidth.Amount);
            AssertClose(0.014, profile.ResultsForDisplay.EquivFlangeThick.Amount);
        }

        [Theory]
        [InlineData(CalculationOptions.UseOldSectScantCode)]
        [InlineData(CalculationOptions.UseNewVbCode)]
        [InlineData(CalculationOptions.UseCircureferentialCode)]
        public void AngleIsTheSameByEachMethod(CalculationOptions option)
        {
            var r = Calculate(ProfileType.BuiltUpLbar, new DimensionsForLprofile(200, 90, 10, 14), option);
            AssertClose(0.00312, r.CrossSectionAreaInSquareMeter);
            AssertClose(12894498.46e-12, r.IyyInMeter4);
        }

        [Fact]
        public void FlatBarOnPlateTakesThePlateIntoTheSection()
        {
            var r = Calculate(ProfileType.FlatBar, new DimensionsForFlatBar(200, 10), plateWidth: 500, plateThickness: 10);
            // 2000 mm2 at z 100 plus 5000 mm2 at z -5: zg 25, I = 6666667 + 2000*75^2 + 41667 + 5000*30^2
            AssertClose(0.007, r.CrossSectionAreaInSquareMeter);
            AssertClose(25.0, r.GravityCentreZInMillimeter);
            AssertClose(22458333.3e-12, r.IyyInMeter4);
        }

        [Fact]
        public void HpBulb200x10MatchesTheTableArea()
        {
            // HP 200 x 10 weighs 18.5 kg/m: 18.5 / 7850 m2 = 23.57 cm2
            var r = Calculate(ProfileType.HpBulb, new DimensionsForBulb(200, 10));
            AssertClose(18.5 / 7850.0, r.CrossSectionAreaInSquareMeter, 0.01);
        }
    }
}
