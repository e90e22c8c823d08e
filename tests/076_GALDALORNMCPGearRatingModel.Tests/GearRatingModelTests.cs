/*
 * Tests for the gear rating model's formulas and data handling. ClassNote_41_2 and the ISO
 * scuffing method are built over a Data object and evaluated for the pinion or the wheel, with the
 * expected values worked out by hand in the comments. Utilities and DataUtility are called
 * directly. Other tests cover load-case checking, saving and loading Data through a temp XML file,
 * the solver's mapping from one material type to the other, and LoadData.CopyFrom. The expected
 * numbers are traced from the inputs so that a changed constant or curve shows up as a failed
 * assert.
 */
using System;
using System.IO;
using GALDALOR.NMCP.GearRating.Model;
using Xunit;

namespace GALDALOR.NMCP.GearRating.Model.Tests
{
    public class GearRatingModelTests
    {
        [Fact]
        public void EquivalentTipRelief_FromContactLimits_WhenNoReliefGiven()
        {
            var data = new Data { PContactStressEnduranceLimit = 1500, WContactStressEnduranceLimit = 1500 };
            var cn = new ClassNote_41_2(data);
            // eq 1, 3.4.2: (1500/97 - 18.45)^2 / 18 + 1.5
            double expected = Math.Pow(1500 / 97.0 - 18.45, 2) / 18 + 1.5;
            // Worked value: 1500 / 97 = 15.4639, minus 18.45 is -2.9861, squared is 8.9167,
            // divided by 18 is 0.4954, plus 1.5 gives 1.9954.
            Assert.Equal(1.9954, expected, 4);
            // With no tip or root relief set, the pinion result falls back to the contact-limit
            // formula above.
            Assert.Equal(expected, cn.EquTipRelief_C_aeq(DrivingMember.Pinion), 9);

            // eq 2: tip relief of one member plus root relief of the other
            data.PTipRelief = 0.02;
            data.WRootRelief = 0.01;
            // Once a relief is given, the result for a driving pinion is 0.02 + 0.01 = 0.03, and
            // the contact-limit formula is no longer used.
            Assert.Equal(0.03, cn.EquTipRelief_C_aeq(DrivingMember.Pinion), 9);
        }

        [Fact]
        public void NitridingDepthForCaseCrushing_UsesCoreHardnessCurve()
        {
            // HB 220 -> curve 2: A + B s + C s^2 + D s^3 at s = 1000 is 2.134253
            double poly = -5.542507 + 14.25472 - 8.658576 + 2.080616;
            // The curve value 2.134253 × 1000 × 100 × 0.5 / 114000 × 0.5 = 0.468038, which rounds
            // to the 0.46804 asserted below.
            double expected = poly * 1000 * 100 * 0.5 / 114000.0 * 0.5;
            // Hardness 220 falls in the band that selects curve 2, and the other arguments match
            // the factors in the expected value.
            double actual = Utilities.NitridingHardeningDepthForCaseCrushingIso(220, 1000, 100, Math.PI / 6, 0, 20, 20);
            Assert.Equal(0.46804, actual, 5);
            Assert.Equal(expected, actual, 9);
            // the upper band edge is inclusive: 250 still takes curve 2
            Assert.Equal(Utilities.NitridingHardeningDepthForCaseCrushingIso(220, 1000, 100, Math.PI / 6, 0, 20, 20),
                Utilities.NitridingHardeningDepthForCaseCrushingIso(250, 1000, 100, Math.PI / 6, 0, 20, 20), 12);
        }

        [Fact]
        public void CylindricalGearTypes_AreRecognised()
        {
            Assert.True(DataUtility.IsCylGear(GearType.Cylindrical));
            Assert.True(DataUtility.IsCylGear(GearType.CylindricalDouble));
            // Gleason is not a cylindrical type; both single and double cylindrical types are.
            Assert.False(DataUtility.IsCylGear(GearType.Gleason));
        }

        [Fact]
        public void LoadCaseCheck_ReportsMissingLoadDescriptionAndEstimationMethod()
        {
            var load = new LoadData();
            // Setting both fields to Unknown should produce the two messages checked below.
            load.CommonClassNoteData.PLoadDescription = LoadDescription.Unknown;
            load.CommonClassNoteData.DynamicFactorEstimationMethod = EstimationMethod.Unknown;
            string errors;
            Assert.True(load.CheckData(out errors, 1)); // true means errors found
            Assert.Contains("Load description not specified!", errors);
            Assert.Contains("No estimation method for dynamic factor selected!", errors);
        }

        [Fact]
        public void Data_SaveAndLoad_RoundTrip()
        {
            // A new GUID in the name keeps runs from sharing a file, and the finally block deletes
            // the file even if an assert fails.
            var file = Path.Combine(Path.GetTempPath(), "gear_" + Guid.NewGuid() + ".xml");
            try
            {
                var data = new Data { CalculationStandard = CalculationStandard.Iso, GearType = GearType.CylindricalDouble, PContactStressEnduranceLimit = 1450 };
                data.Save(file);
                var loaded = new Data();
                // Load reports success with true; the three fields set before Save must come back
                // unchanged.
                Assert.True(loaded.Load(file));
                Assert.Equal(1450, loaded.PContactStressEnduranceLimit);
                Assert.Equal(GearType.CylindricalDouble, loaded.GearType);
                Assert.Equal(CalculationStandard.Iso, loaded.CalculationStandard);
            }
            finally { File.Delete(file); }
        }
    
        [Fact]
        public void Solver_PrepareIsoObbebexData_MapsMaterialsInsideSerializingScope()
        {
            var data = new Data { PMaterialTypeIsoObbebex = MaterialTypeIsoObbebex.StructuralSteel };
            var solver = new GALDALOR.NMCP.GearRating.Model.Calculation.Solver(data, new Output());
            // The solver maps the Obbebex material type onto the matching ISO material type in
            // Data.
            solver.PrepareIsoObbebexData();
            Assert.Equal(MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel, data.PMaterialTypeIso);
            // After the mapping the serializer helper's IsSerializing flag is false again, so the
            // scope is not left open.
            Assert.False(GALDALOR.NMCP.Common.Core.ObjectXMLSerializerHelper.IsSerializing);
        }

        [Fact]
        public void Undercut_ToolDataScaledByModule()
        {
            // m = 10, z = 12 against 40, 20°: r·sin²(20°) = 7.02 mm against (1.25 - 0.25 + 0.25·sin 20°)·10 = 10.86 mm
            var data = new Data { GearType = GearType.Cylindrical, Module = 10, PTeeth = 12, WTeeth = 40, PressureAngle = 20,
                PToolAddendum = 1.25, WToolAddendum = 1.25, PToolTipRadius = 0.25, WToolTipRadius = 0.25 };
            var cn = new ClassNote_41_2(data);
            // With z = 12 the pinion's 7.02 mm is below 10.86 mm, so it is undercut. The 40-tooth
            // wheel has a larger radius and is not.
            Assert.True(cn.UndercutExist(DrivingMember.Pinion));
            Assert.False(cn.UndercutExist(DrivingMember.Wheel));
        }

        [Fact]
        public void MeanStressFactor_NoDirectionChanges_StaysAtTheSingleChangeValue()
        {
            var data = new Data { CalculationStandard = CalculationStandard.Obbebex, GearType = GearType.Cylindrical, Module = 5, PTeeth = 20, WTeeth = 60,
                PressureAngle = 20, PToothRootFatigueEnduranceLimit = 900, PMaterialType = MaterialType.QuenchedAndTempered };
            var load = data.LoadcaseData[0];
            load.CommonClassNoteData.PLoadDescription = LoadDescription.FullLoad;
            load.PLoadCycles = 1e8;
            // The class note is built once; changes to the load case below are read at each
            // Y_M_factor call.
            var cn = new ClassNote_41_2(data);
            // full load: 0.9 at one direction change, falling towards Y_Mred at 3e6 changes
            load.CommonClassNoteData.PDirectionChanges = 1;
            Assert.Equal(0.9, cn.Y_M_factor(DrivingMember.Pinion, load), 9);
            load.CommonClassNoteData.PDirectionChanges = 0;
            // Zero direction changes give the same 0.9 as one change, so the value is not
            // extrapolated below a single change.
            Assert.Equal(0.9, cn.Y_M_factor(DrivingMember.Pinion, load), 9);
        }

        [Fact]
        public void IsoScuffing_EquivalentTipRelief_UsesPinionActiveHeight()
        {
            // z 20/40, m 5, 20°, a 150: the pinion's start of active profile (GammaA) lies at d = 94.39 mm,
            // so H = 110 - 94.39 and C_aeq,wheel = C_a2 + C_f1 · (H/(2m) - 1)² = 0.01 + 0.02 · 0.3146
            var data = new Data { GearType = GearType.Cylindrical, Module = 5, PTeeth = 20, WTeeth = 40, PressureAngle = 20,
                CentreDistance = 150, PTipDiameter = 110, WTipDiameter = 210, WTipRelief = 0.01, PRootRelief = 0.02 };
            var iso = new FlashTemperatureScuffingISO6336Method(data);
            // H = 110 - 94.39 = 15.61 and H / (2 × 5) - 1 = 0.561, which squared is 0.3146. So
            // 0.01 + 0.02 × 0.3146 = 0.016292 for the wheel, using the pinion's root relief.
            Assert.Equal(0.016292, iso.Scu_Caeq(DrivingMember.Wheel), 5);
        }

        [Fact]
        public void LoadData_CopyFrom_KeepsIndependentlySetValues()
        {
            var src = new LoadData { DeriveTorque = false, MaxNominalRatedPower = 1000, NominalRatedSpeed = 600, MaxNominalTorque = 5000 };
            var copy = new LoadData();
            // With DeriveTorque false, the torque must be copied as it was set and not worked out
            // again from the power and speed.
            copy.CopyFrom(src);
            Assert.Equal(1000, copy.MaxNominalRatedPower);
            Assert.Equal(600, copy.NominalRatedSpeed);
            Assert.Equal(5000, copy.MaxNominalTorque);
            Assert.False(copy.DeriveTorque);
        }
    }
}
