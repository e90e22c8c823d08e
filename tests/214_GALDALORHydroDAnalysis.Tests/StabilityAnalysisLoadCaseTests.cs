/*
 * Checks the load case wrapper of a stability analysis: which intact case a damaged case is paired
 * with, and how its trim mode, rotation axis and generated names follow its settings.
 */
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using QuantityTypes;
using Xunit;

namespace GALDALOR.HydroD.Analysis.Tests
{
    public class StabilityAnalysisLoadCaseTests
    {
        [Fact]
        public void DamagedLoadCaseTakesItsIntactCaseOnlyForTheSameVessel()
        {
            var damaged = new LoadCase { Id = "LC1-DC2", Name = "LC1-DC2", VesselInstance = "Hull A" };
            var lc = new StabilityAnalysisLoadCase { LoadCase = damaged, Intact = new LoadCase { Id = "LC1", VesselInstance = "Hull A" } };

            Assert.Same(lc.Intact, lc.GetIntactLoadCase());
            Assert.Equal("LC1-DC2", lc.Id);

            lc.Intact.VesselInstance = "Hull B";
            // With differing vessel instances the damaged case stands as its own intact case,
            // while a null instance on the intact case matches any.
            Assert.Same(damaged, lc.GetIntactLoadCase());

            lc.Intact.VesselInstance = null;
            Assert.Same(lc.Intact, lc.GetIntactLoadCase());
        }

        [Fact]
        public void TrimModeNamesAndAxisFollowTheSettings()
        {
            var lc = new StabilityAnalysisLoadCase();
            Assert.True(lc.FreeTrim);
            lc.FreeTrim = false;
            Assert.Equal("Fixed", lc.TrimMode);
            Assert.False(lc.FreeTrim);

            Assert.Null(lc.RotationAxis);
            // An azimuth of 90 degrees gives the unit axis along y.
            lc.RotationAxisAzimuthAngle = 90 * Angle.Degree;
            Assert.Equal(1.0, lc.RotationAxis.Value.Y, 9);
            Assert.Equal(0.0, lc.RotationAxis.Value.X, 9);

            // The azimuth part is appended only when an azimuth is given.
            Assert.Equal("LC1-DC2Azim -30", StabilityAnalysisLoadCase.GetLoadCaseName("LC1", "DC2", -30 * Angle.Degree));
            Assert.Equal("LC1-DC2", StabilityAnalysisLoadCase.GetLoadCaseName("LC1", "DC2", null));
        }
    }
}
