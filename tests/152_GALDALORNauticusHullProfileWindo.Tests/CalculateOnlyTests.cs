using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;
using Xunit;
using Idx = GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel.InputSetupAllProfiles.ComboBoxProfileTypeIndexNumbers;

namespace GALDALORNauticusHullProfileWindo.Tests
{
    public class CalculateOnlyTests
    {
        /// <summary>
        /// Calc mode's steps (the input setup of the profile index, the dimension array read into a profile, the
        /// calculated properties its result file holds) under the default calculation option.
        /// </summary>
        private static PropertiesForHeavyCalculations Calculate(Idx index, params double[] dims)
        {
            var dimensions = new double[16];
            dims.CopyTo(dimensions, 1);
            InputSetupAllProfiles.GetInputSetup((int)index, out _, out _, out _, out _);
            StiffenerProfile profile = null;
            var usePlateProfile = false;
            ReadDimensionArray.ReadDimensionArrayAllProfiles((int)index, dimensions, ref profile, ref usePlateProfile);
            return profile.ResultsFromCalculation;
        }

        [Fact]
        public void IbeamAndHollowBoxGiveTheHandSectionAreaAndMomentOfInertia()
        {
            // Upper flange 200 x 20, web 400 x 10, lower flange 150 x 15: A = 4000 + 4000 + 2250 = 10250 mm2,
            // centroid 2576875 / 10250 = 251.402 mm above the bottom, Iyy = sum(b h^3 / 12 + A d^2) = 3.13203e8 mm4.
            var ibeam = Calculate(Idx.ProfTypeNoIbeam, 200, 20, 400, 10, 150, 15);
            Assert.Equal(10250e-6, ibeam.CrossSectionAreaInSquareMeter, 9);
            Assert.Equal(251.402, ibeam.GravityCentreZInMillimeter, 3);
            Assert.Equal(3.13203e-4, ibeam.IyyInMeter4, 9);

            // Welded box 300 high, 200 wide, flanges 12 (top) and 10 (bottom), two webs 8 x 278 between them:
            // A = 2400 + 2000 + 4448 = 8848 mm2, centroid 155.781 mm, Iyy = 1.20217e8 mm4.
            var box = Calculate(Idx.ProfTypeNoHollowBoxWelded, 300, 200, 12, 10, 8);
            Assert.Equal(8848e-6, box.CrossSectionAreaInSquareMeter, 9);
            Assert.Equal(155.781, box.GravityCentreZInMillimeter, 3);
            Assert.Equal(1.20217e-4, box.IyyInMeter4, 9);
        }
    }
}
