/*
 * Validates gear-rating input and sorts ISO 6336 materials into life-factor curve groups. The two
 * Classify methods map a material type and treatment to a Zn or Yn curve group, and the default
 * static factor and limited-pitting helpers choose their results from those groups. CheckData
 * collects messages from the geometry, tool, material, lubrication, load case and ice class checks
 * into one text and succeeds only when that text is empty. It also writes to the Data it checks:
 * it zeroes grinding notch values, and through AllGeometryParams it calls CheckInternalGear. The
 * hardness range and scuffing helpers read Data fields directly and return simple flags.
 */
using System;

namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// Helper methods for checking gear data and classifying materials.
    /// </summary>
    public static class DataUtility
    {
        #region New ! ISO 6336 Material Specification

        /// <summary>
        /// return true if this material with hardness is available in selcting curve is Group 1 and Group 2.
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="treatment"></param>
        /// <param name="matMELVENIX"></param>
        /// <param name="isMELVENIXClass"></param>
        /// <remarks>
        /// Implementation of ISO 6336:2019
        /// </remarks>
        /// <returns></returns>
        public static bool IsAllowLimitedPittingMaterialISO(MaterialTypeIso mat, TreatmentIso treatment = TreatmentIso.Unknown,
            MaterialTypeIsoObbebex matMELVENIX = MaterialTypeIsoObbebex.Unknown, bool isMELVENIXClass = false)
        {
            // With the MELVENIX class flag set, the mat and treatment arguments passed in are
            // ignored and replaced by the ISO equivalents of matMELVENIX.
            if (isMELVENIXClass)
            {
                // The converted quality is an out value the classification does not use; it exists
                // only to satisfy the conversion call.
                MaterialQualityIso quality;
                ConversionUtility.GetEquivalentIsoMaterialTableFromIsoWithObbebex(matMELVENIX, out mat, out treatment, out quality);
            }
            // A material that matches no Zn group yields null here, so the comparison is false and
            // the method reports false.
            var group = ClassifyZnCurveGroup(mat, treatment);
            // Only the combined curve 1 and 2 group allows limited pitting; materials in groups 3
            // and 4 return false.
            return group == MaterialGroupEnum.GroupZnCurve1and2;
        }

        /// <summary>
        /// Get default safety factor of ISO.
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="treatment"></param>
        /// <remarks>
        /// Implementation of ISO 6336:2019
        /// </remarks>
        /// <returns></returns>
        public static double GetDefaultZnStaticFactorISO(MaterialTypeIso mat, TreatmentIso treatment)
        {
            // Stays 0 when the group is null, because a null nullable enum matches no case of the
            // switch.
            double factor = 0;
            // For example, a case hardened wrought steel falls into the combined curve 1 and 2
            // group and gets 1.6, while a nitrocarburized wrought steel falls into group 4 and
            // gets 1.1.
            var groupZn = ClassifyZnCurveGroup(mat, treatment);

            switch (groupZn)
            {
                case MaterialGroupEnum.GroupZnCurve1and2:
                    factor = 1.6;
                    break;
                case MaterialGroupEnum.GroupZnCurve3:
                    factor = 1.3;
                    break;
                case MaterialGroupEnum.GroupZnCurve4:
                    factor = 1.1;
                    break;
            }
            return factor;
        }

        /// <summary>
        /// Get default safety factor of ISO.
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="treatment"></param>
        /// <remarks>
        /// Implementation of ISO 6336:2019
        /// </remarks>
        /// <returns></returns>
        public static double GetDefaultYnStaticFactorISO(MaterialTypeIso mat, TreatmentIso treatment)
        {
            // Stays 0 when ClassifyYnCurveGroup returns null, because no case matches.
            double factor = 0;
            var groupYn = ClassifyYnCurveGroup(mat, treatment);
            switch (groupYn)
            {
                // Curves 1 and 2 share the same default of 2.5; only groups 3 and 4 lower it.
                case MaterialGroupEnum.GroupYnCurve1:
                    factor = 2.5;
                    break;
                case MaterialGroupEnum.GroupYnCurve2:
                    factor = 2.5;
                    break;
                case MaterialGroupEnum.GroupYnCurve3:
                    factor = 1.6;
                    break;
                case MaterialGroupEnum.GroupYnCurve4:
                    factor = 1.1;
                    break;
            }

            return factor;
        }
        /// <summary>
        /// Get Material Group for ISO6336:2019 Znp
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="treatment"></param>
        /// <remarks>
        /// Implementation of ISO 6336:2019
        /// </remarks>
        /// <returns></returns>
        public static MaterialGroupEnum? ClassifyZnCurveGroup(MaterialTypeIso mat, TreatmentIso treatment)
        {
            //Group 1 and 2 for ISO6336:2019 Znp
            if (mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel ||

                mat == MaterialTypeIso.CastIronMaterials &&
                (treatment == TreatmentIso.BlackMalleaCastIron ||

               treatment == TreatmentIso.NodularCastIronPerlitic || treatment == TreatmentIso.NodularCastIronBainitic) ||
                (mat == MaterialTypeIso.ThroughHardenedWroughtSteel || mat == MaterialTypeIso.ThroughHardendedCastSteel ||
                mat == MaterialTypeIso.CaseHardenedWroughtSteel || mat == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels))
            {
                // Because && binds tighter than ||, the test reads: normalized steel, or cast iron
                // with one of the three listed treatments, or any of the four hardened steel
                // types. For every type except cast iron the treatment is not examined.
                return MaterialGroupEnum.GroupZnCurve1and2;

            }

            //Group 3 for ISO6336:2019 Znp
            if ((mat == MaterialTypeIso.CastIronMaterials &&
                (treatment == TreatmentIso.GreyCastIron ||

               treatment == TreatmentIso.NodularCastIronFerritic)) ||
                mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride
                )
            {
                // Grey and ferritic nodular cast iron land here rather than in the first group, so
                // the treatment decides the group for cast iron.
                return MaterialGroupEnum.GroupZnCurve3;
            }

            //Group 4 for ISO6336:2019 Znp
            if (mat == MaterialTypeIso.WroughtSteelsNitrocarburized)
            {
                return MaterialGroupEnum.GroupZnCurve4;
            }

            // Returned for Unknown, for cast iron with a treatment not listed above, and for any
            // other material type; callers must expect null.
            return null;
        }

        /// <summary>
        /// Get Material Group for ISO6336:2019 Ynp
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="treatment"></param>
        /// <remarks>
        /// Implementation of ISO 6336:2019
        /// </remarks>
        /// <returns></returns>
        public static MaterialGroupEnum? ClassifyYnCurveGroup(MaterialTypeIso mat, TreatmentIso treatment)
        {
            //Group 1 for ISO6336:2019 Ynp
            if ((mat == MaterialTypeIso.CastIronMaterials &&
                   (treatment == TreatmentIso.BlackMalleaCastIron ||
                   treatment == TreatmentIso.NodularCastIronPerlitic ||
                   treatment == TreatmentIso.NodularCastIronBainitic)) ||
                   (mat == MaterialTypeIso.ThroughHardenedWroughtSteel ||
                   mat == MaterialTypeIso.ThroughHardendedCastSteel ||
                   mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel))
            {
                // Unlike the Zn grouping, the Yn grouping splits the steels. Through-hardened and
                // normalized steels and the three listed cast irons form group 1, while case
                // hardened and flame or induction hardened steels are moved to group 2.
                return MaterialGroupEnum.GroupYnCurve1;
            }

            //Group 2 for ISO6336:2019 Ynp
            if (mat == MaterialTypeIso.CaseHardenedWroughtSteel ||
                mat == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels)
            {
                return MaterialGroupEnum.GroupYnCurve2;
            }

            //Group 3 for ISO6336:2019 Ynp
            if ((mat == MaterialTypeIso.CastIronMaterials &&
               (treatment == TreatmentIso.GreyCastIron ||
               treatment == TreatmentIso.NodularCastIronFerritic)) ||
               mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride
                )
            {
                return MaterialGroupEnum.GroupYnCurve3;
            }

            //Group 4  for ISO6336:2019 Ynp
            if (mat == MaterialTypeIso.WroughtSteelsNitrocarburized)
            {
                return MaterialGroupEnum.GroupYnCurve4;
            }

            // A null result makes GetDefaultYnStaticFactorISO return 0.
            return null;
        }
       
        #endregion
        /// <summary>
        /// Returns true only when every check passes; errors then holds an empty string. Otherwise
        /// errors holds each failing section under its heading, with the load case messages
        /// appended last.
        /// </summary>
        public static bool CheckData(Data data, out string errors)
        {
            // The single helper built here serves the material completeness checks further down;
            // AllGeometryParams builds its own.
            ClassNote_41_2 rator = new ClassNote_41_2(data);
            string generalErrors = "";
            string geometricErrors = "";

            // A failing basic geometry check adds a message. The call also has a side effect on
            // internal gear data through CheckInternalGear.
            if (!AllGeometryParams(data))
                geometricErrors += "Basic geometry data is invalid!\n";
            // The tooth count checks test only for exactly zero.
            if (data.PTeeth == 0)
                geometricErrors += "No teeth on Pinion!\n";

            if (data.WTeeth == 0)
                geometricErrors += "No teeth on Wheel!\n";

            // Both limits are inclusive, so 0 and 45 degrees pass.
            if (data.PressureAngle < 0.0 || data.PressureAngle > 45.0)
            {
                geometricErrors += "Pressure angle must be between 0 and 45 degrees!\n";
            }

            if (data.HelixAngle < 0.0 || data.HelixAngle > 45.0)
            {
                geometricErrors += "Helix angle must be between 0 and 45 degrees!\n";
            }
            // Rim thickness is required only for cylindrical gears, and only on a member whose rim
            // thickness factor flag is set.
            if (DataUtility.IsCylGear(data.GearType))
            {
                if ((data.withPinionRimThicknessFacotr && data.PRimThickness <= 0.0) ||
                    (data.withWheelRimThicknessFacotr && data.WRimThickness <= 0.0))
                    geometricErrors += "Rim thickness is NOT specified!\n";
            }
            if (!DataUtility.IsCylGear(data.GearType))
            {
                // The test allows a tolerance of 0.1. For example, tip cone angles of 30 and 59.95
                // against a 90 degree angle between axes differ by 0.05 and pass; 30 and 59.8
                // differ by 0.2 and fail.
                if (Math.Abs(data.PTipConeAngle + data.WTipConeAngle - data.IntersectAngle) > 0.1)
                    geometricErrors += "Sum of Tip Cone Angles is NOT equal to Angle Between Axes!\n";
            }
            string geometricParamsRelated = "";
            // The upper limit scales with module. With a module of 5, any relief above 100 fails,
            // and the message shows the limit formatted with two decimals.
            if (data.PTipRelief < 0.0 || data.PTipRelief > 20.0 * data.Module)
                geometricParamsRelated += "Pinion tip relief must be between 0 and " +
                    (20.0 * data.Module).ToString("N2") + "!\n";
            if (data.WTipRelief < 0.0 || data.WTipRelief > 20.0 * data.Module)
                geometricParamsRelated += "Wheel tip relief must be between 0 and " +
                    (20.0 * data.Module).ToString("N2") + "!\r\n";

            // The deviation and roughness ranges below are fixed bounds that do not depend on
            // module, and both ends of each range are allowed.
            if (data.PSinglePitchDeviation < 2.0 || data.PSinglePitchDeviation > 1000.0)
                geometricParamsRelated += "Single pitch deviation for Pinion must be between 2 and 1000!\r\n";

            if (data.WSinglePitchDeviation < 2.0 || data.WSinglePitchDeviation > 1000.0)
                geometricParamsRelated += "Single pitch deviation for Wheel must be between 2 and 1000!\r\n";

            if (data.PProfileDeviation < 2.0 || data.PProfileDeviation > 1000.0)
                geometricParamsRelated += "Total profile deviation for Pinion must be between 2 and 1000!\r\n";

            if (data.WProfileDeviation < 2.0 || data.WProfileDeviation > 1000.0)
                geometricParamsRelated += "Total profile deviation for Wheel must be between 2 and 1000!\r\n";

            if (data.PMeanPeak < 1.0 || data.PMeanPeak > 1000.0)
                geometricParamsRelated += "Pinion mean peak to valley roughness of flank must be between 1 and 1000!\r\n";

            if (data.WMeanPeak < 1.0 || data.WMeanPeak > 1000.0)
                geometricParamsRelated += "Wheel mean peak to valley roughness of flank must be between 1 and 1000!\r\n";

            if (data.PPeak < 1.0 || data.PPeak > 1000.0)
                geometricParamsRelated += "Pinion peak to valley roughness of fillet must be between 1 and 1000!\r\n";

            if (data.WPeak < 1.0 || data.WPeak > 1000.0)
                geometricParamsRelated += "Wheel peak to valley roughness of fillet must be between 1 and 1000!\r\n";


            string toolErrors = "";
            if (!DataUtility.IsCylGear(data.GearType))
            {
                // Tool module is required only for non-cylindrical gear types; addendum and tip
                // radius are checked for every type.
                if (data.ToolModule <= 0.0)
                    toolErrors += "No tool module specified!\r\n";

            }

            if (data.PToolAddendum < 0.5 || data.PToolAddendum > 2.0)
                toolErrors += "Pinion tool addendum must be between 0.5 and 2.0!\r\n";

            if (data.WToolAddendum < 0.5 || data.WToolAddendum > 2.0)
                toolErrors += "Wheel tool addendum must be between 0.5 and 2.0!\r\n";

            if (data.PToolTipRadius < 0.0 || data.PToolTipRadius > 0.6)
                toolErrors += "Pinion tool tip radius must be between 0.0 and 0.6!\r\n";

            if (data.WToolTipRadius < 0.0 || data.WToolTipRadius > 0.6)
                toolErrors += "Wheel tool tip radius must be between 0.0 and 0.6!\r\n";
            if (DataUtility.IsCylGear(data.GearType))
            {
                // Protuberance and grinding notch data are examined only for cylindrical gears.
                if (data.PToolProtuberance < 0.0 || data.PToolProtuberance > 0.1)
                    toolErrors += "Pinion tool protuberance must be between 0.0 and 0.1!\r\n";

                if (data.WToolProtuberance < 0.0 || data.WToolProtuberance > 0.1)
                    toolErrors += "Wheel tool protuberance must be between 0.0 and 0.1!\r\n";

                if (data.PGrindNotch)
                {
                    // A product that is zero or below catches a missing value as well as a
                    // negative one. For example, a depth of 0.2 with a radius of 0 gives 0 and is
                    // reported.
                    if (data.PGrindingNotchDepth * data.PGrindingNotchRadius <= 0.0)
                        toolErrors += "Grinding notch data for pinion missing!\r\n";

                }
                else
                {
                    // With no grinding notch, the notch values are written back as zero, so this
                    // check changes the Data it is given.
                    data.PGrindingNotchDepth = 0d;
                    data.PGrindingNotchRadius = 0d;
                }

                if (data.WGrindNotch)
                {
                    if (data.WGrindingNotchDepth * data.WGrindingNotchRadius <= 0.0)
                        toolErrors += "Grinding notch data for wheel missing!\r\n";

                }
                else
                {

                    data.WGrindingNotchDepth = 0d;
                    data.WGrindingNotchRadius = 0d;
                }

            }
            // A cutter tooth count is demanded only for internal cylindrical gears that are not
            // cut with a single tooth cutter.
            if (data.GearType == GearType.CylindricalInternal && data.WCutterTeeth == 0
                && !data.SingleToothCutter)
                toolErrors += "No teeth on gear cutter!\r\n";

            string materialErrors = "";
            // One material branch runs per call, chosen by calculation standard: Obbebex first,
            // then the ISO with Obbebex class case, and otherwise plain ISO.
            if (data.CalculationStandard == CalculationStandard.Obbebex)
            {
                if (data.PMaterialType == MaterialType.Unknown)
                    materialErrors += "No material/material treatment selected for Pinion!\r\n";

                if (data.WMaterialType == MaterialType.Unknown)
                    materialErrors += "No material/material treatment selected for Wheel!\r\n";

                if (data.PMaterialMethod == ManufacturingMethod.Unknown)
                    materialErrors += "No manufacturing method selected for Pinion!\r\n";
                if (data.WMaterialMethod == ManufacturingMethod.Unknown)
                    materialErrors += "No manufacturing method selected for Wheel!\r\n";

                // These completeness checks go through the helper built at the start of the
                // method.
                if (!rator.IsMatDataComplete(DrivingMember.Pinion))
                    materialErrors += "Material hardening specifications incomplete for Pinion!\r\n";

                if (!rator.IsMatDataComplete(DrivingMember.Wheel))
                    materialErrors += "Material hardening specifications incomplete for Wheel!\r\n";
            }
            else if (data.IsIsoAndObbebexClass)
            {
                if (data.PMaterialTypeIsoObbebex == MaterialTypeIsoObbebex.Unknown)
                    materialErrors += "No material/material type selected for Pinion!\r\n";

                if (data.WMaterialTypeIsoObbebex == MaterialTypeIsoObbebex.Unknown)
                    materialErrors += "No material/material type selected for Wheel!\r\n";
                if (data.PAlternatingTooth == AlternatingTooth.Unknown)
                    materialErrors += "No alternating stressed toothing for Pinion!\r\n";
                if (data.WAlternatingTooth == AlternatingTooth.Unknown)
                    materialErrors += "No alternating stressed toothing for Wheel!\r\n";   

                // Pinion and wheel values share one message, so a failure does not say which
                // member lacks the value.
                if (data.PBaseMaterialTensileStrength <= 0.0 ||
                    data.WBaseMaterialTensileStrength <= 0.0)
                    materialErrors += "Base material tensile strength has not been specified!\r\n";

                if (data.PBaseMaterialYieldStrength <= 0.0 ||
                    data.WBaseMaterialYieldStrength <= 0.0)
                    materialErrors += "Base material yield strength has not been specified!\r\n";

                if (data.PElasticModule <= 0.0 || data.WElasticModule <= 0.0)
                    materialErrors += "Modulus of elasticity has not been specified!\r\n";
            }
            else
            {
                if (data.PMaterialTypeIso == MaterialTypeIso.Unknown)
                    materialErrors += "No material/material type selected for Pinion!\r\n";

                if (data.WMaterialTypeIso == MaterialTypeIso.Unknown)
                    materialErrors += "No material/material type selected for Wheel!\r\n";

                if (data.PMaterialQualityIso == MaterialQualityIso.Unknown)
                    materialErrors += "No material quality selected for Pinion!\r\n";
                if (data.WMaterialQualityIso == MaterialQualityIso.Unknown)
                    materialErrors += "No material quality selected for Wheel!\r\n";

                // Flame or induction hardened steel is the one material type that may leave its
                // treatment Unknown.
                if (data.PMaterialTypeIso != MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels &&
                    data.PTreatmentIso == TreatmentIso.Unknown)
                    materialErrors += "No material treatment selected for Pinion!\r\n";

                if (data.WMaterialTypeIso != MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels &&
                    data.WTreatmentIso == TreatmentIso.Unknown)
                    materialErrors += "No material treatment selected for Wheel!\r\n";

                if (data.PBaseMaterialTensileStrength <= 0.00 || data.WBaseMaterialTensileStrength <= 0.0)
                    materialErrors += "Base material tensile strength has not been specified!\r\n";
             

                if (data.PBaseMaterialYieldStrength <= 0.00 || data.WBaseMaterialYieldStrength <= 0.0)
                    materialErrors += "Base material yield strength has not been specified!\r\n";

                if (data.PElasticModule <= 0.0 || data.WElasticModule <= 0.0)
                    materialErrors += "Modulus of elasticity has not been specified!\r\n";
            }
            string lubricationErrors = "";
            if (data.Viscosity40 <= 0.0)
                lubricationErrors += "Viscosity of lubrication oil not specified!\r\n";

            string loadCaseErrors = String.Empty;
            string iceClass = "";
            // Load cases are numbered from 1 up to LoadCases, inclusive. Each case adds its own
            // messages, and no section heading is put in front of them.
            for (int lcase = 1; lcase <= data.LoadCases; lcase++)
            {
                string lcerrors;
                data.GetLoadData(lcase).CheckData(out lcerrors, lcase);
                loadCaseErrors += lcerrors;
            }

            // Ice class data is always checked, but its messages count only under the condition
            // tested below.
            data.IceClassData.CheckData(out iceClass);

            // A heading is added only when a section has text, so empty sections leave no trace in
            // the result.
            if (generalErrors != "")
                generalErrors = "General:\r\n" + generalErrors + "\r\n";

            if (geometricErrors != "")
                geometricErrors = "Geometry:\r\n" + geometricErrors + "\r\n";

            if (geometricParamsRelated != "")
                geometricParamsRelated = "Geometry related:\r\n" + geometricParamsRelated + "\r\n";

            if (toolErrors != "")
                toolErrors = "Tool:\r\n" + toolErrors + "\r\n";

            if (materialErrors != "")
                materialErrors = "Material:\r\n" + materialErrors + "\r\n";

            if (lubricationErrors != "")
                lubricationErrors = "Lubrication data:\r\n" + lubricationErrors + "\r\n";

            if (data.CalculationType == CalculationType.GeneralWithIceClass && iceClass != String.Empty)
                iceClass = "Ice class data:\r\n" + iceClass + "\r\n";

            // Ice class messages are included only when the calculation type is
            // GeneralWithIceClass. Under any other type they are dropped and cannot make the
            // method fail.
            if (data.CalculationType == CalculationType.GeneralWithIceClass && iceClass != String.Empty)
                errors = generalErrors + geometricErrors + geometricParamsRelated + toolErrors + materialErrors + lubricationErrors + iceClass + loadCaseErrors;
            else
                errors = generalErrors + geometricErrors + geometricParamsRelated + toolErrors + materialErrors + lubricationErrors + loadCaseErrors;


            return (errors == "");
        }
        /// <summary>
        /// Only these three gear types count as cylindrical; every other type takes the
        /// non-cylindrical branches in CheckData.
        /// </summary>
        public static bool IsCylGear(GearType gearType)
        {
            return (gearType == GearType.Cylindrical ||
                    gearType == GearType.CylindricalInternal ||
                    gearType == GearType.CylindricalDouble);
        }
        /// <summary>
        /// Runs CheckInternalGear on a fresh helper before testing, so calling this method can
        /// change internal gear data even when it returns false.
        /// </summary>
        public static bool AllGeometryParams(Data data)
        {
            ClassNote_41_2 rator = new ClassNote_41_2(data);

            rator.CheckInternalGear();

            // Fails when module is zero or negative, when ratio is zero, when the transverse
            // working angle from the helper is negative, or when either reference diameter is
            // zero, which makes their product zero.
            if (data.Module <= 0.0 ||
                Math.Abs(data.Ratio) == 0.0 ||
                rator.Alfa_tw() < 0.0 ||
                rator.GetReferenceDia_d(DrivingMember.Pinion) *
                rator.GetReferenceDia_d(DrivingMember.Wheel) == 0.0)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Both bounds are inclusive. For example, with a range of 600 to 700, a value of 580 or
        /// 710 returns true, while 600 returns false.
        /// </summary>
        public static bool IsOutOfRange(double value, Data data, DrivingMember unit, StressType stress)
        {
            double min = DataUtility.DefaultSurfaceHardnessIso(data, unit, stress, MaxOrMin.Min);
            double max = DataUtility.DefaultSurfaceHardnessIso(data, unit, stress, MaxOrMin.Max);
            // When either bound comes back as NaN, the value is treated as in range and false is
            // returned.
            if (double.IsNaN(min) || double.IsNaN(max))
                return false;

            return value < min || value > max;
        }

        /// <summary>
        /// Picks the pinion material fields when unit is Pinion and the wheel fields for any other
        /// value, then asks the ISO 6336 range table for the bound named by type.
        /// </summary>
        public static double DefaultSurfaceHardnessIso(Data data, DrivingMember unit, StressType stress, MaxOrMin type)
        {
            MaterialTypeIso material = unit == DrivingMember.Pinion ? data.PMaterialTypeIso : data.WMaterialTypeIso;
            MaterialQualityIso materialQuality = unit == DrivingMember.Pinion ? data.PMaterialQualityIso : data.WMaterialQualityIso;
            TreatmentIso treatment = unit == DrivingMember.Pinion ? data.PTreatmentIso : data.WTreatmentIso;
            return type == MaxOrMin.Max ? SurfaceHardnessRangesIso6336.GetMaxHardness(material, materialQuality, treatment, stress) :
                SurfaceHardnessRangesIso6336.GetMinHardness(material, materialQuality, treatment, stress);
        }
        public static bool ScuffingIsAvailable(Data data)
        {
            // Multiplies nine lubricant and load inputs together, so any one of them being zero
            // makes the product zero and the method returns false.
            return !Utilities.IsEqual(data.Theta_oil * data.Viscosity40 * data.RelativeWeldingFactor *
                        data.LubricantFactor * data.Viscosity100 * data.BulkTemperature * data.OilDensity15 *
                        data.FZGLoadStage * data.ContactFactor, 0.0);
        }
        public static bool ScuffingIsAvailableIce(Data data)
        {
            // Matches ScuffingIsAvailable, except that the ice class oil temperature takes the
            // place of the general oil temperature.
            return !Utilities.IsEqual(data.Theta_oil_ice * data.Viscosity40 * data.RelativeWeldingFactor *
                        data.LubricantFactor * data.Viscosity100 * data.BulkTemperature * data.OilDensity15 *
                        data.FZGLoadStage * data.ContactFactor, 0.0);
        }

    }
}
