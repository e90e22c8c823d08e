/*
 * Holds the ice-class input record for the shaft fatigue module with its derived quantities, a
 * small point-and-width record, and many static string tables used as option keys, result labels,
 * symbol descriptions and warning texts. IceClassDataShaft keeps raw inputs as plain properties
 * and computes the dependent values on each read: bollard torque from power and speed, a reference
 * stress from blade strengths, an ice diameter term, and the ice coefficients CiceE and Cew, where
 * Cew reads CiceE. Two getters write back to their backing field on read, so reading can change
 * stored state. The string constants are matched by exact value, so a stored selection only
 * matches when its text is identical to the constant.
 */
using System;
using System.Drawing;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftFatigue.Data
{
    public class Hotspot
    {
        public Hotspot(PointF point, float width)
        {
            Point = point;
            Width = width;
        }

        /// <summary>
        /// Leaves Point as the default PointF (0,0) and Width as 0; callers fill them in afterwards
        /// through the public setters.
        /// </summary>
        public Hotspot()
        {
        }

        public System.Drawing.PointF Point { get; set; }
        public float Width { get; set; }
    }
    /// <summary>
    /// Combines the ice inputs inherited from IceCommonData with shaft and blade inputs. Derived
    /// properties are recomputed on every read from the current inputs, so they follow any setter
    /// without an explicit refresh.
    /// </summary>
    public class IceClassDataShaft : IceCommonData, ICloneable
    {
        /// <summary>
        /// Backing value for TorqueBollardCondition: it holds the manual entry, but each computed
        /// read also overwrites it while manual input is off.
        /// </summary>
        private double _torqueBollardCondition;
        /// <summary>
        /// Backing value for PropellerTermRadiusRatio; any value at or below zero is replaced by
        /// the default on the next read.
        /// </summary>
        private double _propellerTermRadiusRatio;

        /// <summary>
        /// Only the getter is overridden. It pushes PowerBollardCondition into the base property
        /// and then returns what the base getter gives, so the base value is brought in line with
        /// PowerBollardCondition each time this property is read.
        /// </summary>
        public override double PropPowerBollardCondition
        {
            get
            {
                base.PropPowerBollardCondition = PowerBollardCondition;
                return base.PropPowerBollardCondition;
            }
        }

        public bool IsManualInputTorque { get; set; }
        public double TorqueBollardCondition
        {
            get
            {
                // With manual input on, the stored value is returned as is, which is 0 if nothing
                // was set. With manual input off, a result of 0 comes back when power or reference
                // speed is zero or negative, and the field keeps its earlier value.
                if (IsManualInputTorque) return _torqueBollardCondition;
                else if (PowerBollardCondition > 0 && ReferenceSpeedBollardCondition > 0)
                {
                    // The factor equals 60/(2π), which turns power and rpm into torque as T =
                    // P·60/(2π·n). Example: P = 1000 and n = 100 give 9.549·1000/100 ≈ 95.49. The
                    // result is cached in the field, so switching to manual input afterwards
                    // returns this last computed value until the setter is called.
                    _torqueBollardCondition = (9.549296585513720880481435537211 * PowerBollardCondition) /  ReferenceSpeedBollardCondition;
                    return (9.549296585513720880481435537211 * PowerBollardCondition) / ReferenceSpeedBollardCondition;
                }
                else
                    return 0;
            }
            // Writes the field in either mode. While manual input is off, the next read with
            // positive power and speed overwrites it.
            set => _torqueBollardCondition = value;
        }
        public double PropellerTermRadiusRatio {
            get
            {
                // Zero, negative or never-set values fall back to 0.35, and that fallback is
                // stored in the field, so later reads return 0.35 even without another set.
                if (this._propellerTermRadiusRatio <= 0)
                {
                    _propellerTermRadiusRatio = 0.35;
                }

                return this._propellerTermRadiusRatio;
            }
            set => _propellerTermRadiusRatio = value;
        }
        public double BladeThickness { get; set; }
        public double ChordLength { get; set; }
        public double YieldStrengthBlade { get; set; }
        public double TensileStrengthBlade { get; set; }
        /// <summary>
        /// A weighted mix of the blade strengths, recomputed on each read. Example: yield 500 and
        /// tensile 700 give 0.6·500 + 0.4·700 = 580.
        /// </summary>
        public double ReferenceStress { get { return 0.6 * YieldStrengthBlade + 0.4 * TensileStrengthBlade; } }
        public double BladeFailureLoad { get; set; }
        public bool IsManualInputFailureLoad { get; set; }
        public double IceBendingMomentOnPropellerShaft { get; set; }
        public double L1_LengthBet2AftmostBearings { get; set; }
        public double L2_LengthBet2nd3rdBearings { get; set; }
        public double BladeTensileStrengthIceC { get; set; }
        public double BladeYieldStrengthIceC { get; set; }
        public double BladeWidthIceC { get; set; }
        public double BladeThicknessIceC { get; set; }
        public double ShaftPowerIceE { get; set; }
        public double ShaftSpeedIceE { get; set; }
        public bool IsDuctedIceE { get; set; }
        public string ShaftTypeIceE { get; set; }
        public double DminIceC { get; set; }
        public double DminIceE { get; set; }
        public double DiceC
        {
            get
            {
                // The result stays 0 unless blade yield strength is positive, which also keeps the
                // division below defined.
                var result = 0.0;

                if (BladeYieldStrengthIceC > 0)
                {
                    // Computes 11.5·cbrt(tensile·width·thickness²/yield). Example: tensile 600,
                    // width 0.5, thickness 0.1 and yield 400 give 600·0.5·0.01/400 = 0.0075; its
                    // cube root is about 0.1957, and times 11.5 that is about 2.25.
                    result = 11.5 * Math.Pow(BladeTensileStrengthIceC * BladeWidthIceC * Math.Pow(BladeThicknessIceC, 2.0) / BladeYieldStrengthIceC, 1.0 / 3.0);
                }

                return result;
            }
        }
        public double Cew
        {
            get
            {
                var result = 0.0;
                // Only the product of power and speed is tested, so the formula runs when both are
                // nonzero with the same sign. Otherwise Cew is 0, not the floor of 1 applied
                // below.
                if (ShaftPowerIceE * ShaftSpeedIceE > 0)
                {
                    // Reads CiceE, so shaft type and the ducted flag also change Cew, and Math.Max
                    // keeps any computed value at 1 or more. Example: CiceE 0.71, power 1000 and
                    // speed 100 give 1000^0.6 ≈ 63.1 and 100^0.2 ≈ 2.512; then 680/158.5 ≈ 4.29,
                    // the cube root of 5.29 is about 1.742, and times 0.71 that is about 1.237.
                    result = Math.Max(1.0, CiceE * Math.Pow(1.0 + 680.0 / (Math.Pow(ShaftPowerIceE, 0.6) * Math.Pow(ShaftSpeedIceE, 0.2)), 1.0 / 3.0));
                }
                return result;
            }
        }
        public double CiceE
        {
            get 
            {
                // 0.71 applies to every ShaftTypeIceE value other than the Cpp constant, including
                // the Fpp text, null and empty.
                var result = 0.71;

                if (ShaftTypeIceE == ShaftTypesForIceE.Cpp)
                {
                    result = 0.78;
                }
                // The ducted reduction is applied after the type choice: 0.78·0.9 = 0.702 for a
                // ducted Cpp shaft and 0.71·0.9 = 0.639 for any other ducted shaft.
                if (IsDuctedIceE) result = result * 0.9;
                return result;
            }
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy of every field, inherited ones included. The cached
        /// torque and the stored 0.35 fallback carry over to the copy, and reference-type fields
        /// are shared between original and copy.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Display texts naming the basis of each calculation method; nothing here ties them to the
    /// keys in CalculationMethods.
    /// </summary>
    public static class CalculationMethodDescriptions
    {
        public const string DetailMethodDescription = "According to MELVENIX Class Guideline 0038";
        public const string SimplifiedMethodDescription = "According to RendaFen Pt.4 Ch.4 Sec.1";
        public const string IACS_UR_M33MethodDescription = "According to IACS UR M33";
        public const string IceRule = "According to MELVENIX Rule Pt.6 Ch.6 + Class Guideline 0041\n\rand MELVENIX Class Guideline 0038";
    }

    /// <summary>
    /// Method names used as selection keys. String == is an ordinal comparison, so editing a value
    /// here changes which stored selections match.
    /// </summary>
    public static class CalculationMethods
    {
        public const string None = "None";
        public const string Detailed = "Detailed";
        public const string DetailedWithIceClass = "Detailed with Ice Class";
        public const string Simplified1 = "Simplified, MELVENIX, ordinary steel";
        public const string Simplified2 = "Simplified, MELVENIX, stainless steel";
        public const string Simplified3 = "Simplified, MELVENIX/IACS M68";
        public const string IACS_UR_M33 = "IACS UR M33";

    }
    /// <summary>
    /// Result labels. NotOk is all upper case while PNotOk begins with "Not OK", so exact
    /// comparisons treat them as different. POk and PNotOk each end with the CheckCurves text after
    /// a space.
    /// </summary>
    public static class Criterion
    {
        public const string Ok = "OK";
        public const string NotOk = "NOT OK";
        public const string POk = "OK (but check curves)";
        public const string PNotOk = "Not OK (but check curves)";

        public const string CheckCurves = "(but check curves)"; 
    }
    /// <summary>
    /// Constants declared in a struct are static, so these are read through the type name and need
    /// no instance.
    /// </summary>
    public struct DesignFeature1
    {
        public const string
            FilletWithMultiradii = "Plain shaft or flange fillet with multi-radii design, see B208, Ra<=6.4",
            Keyway1 = "Keyway (semicircular), bottom radius r>=0.015d, Ra<=1.6",
            Keyway2 = "Keyway (semicircular), bottom radius r>=0.005d, Ra<=1.6",
            Flange1 = "Flange fillet r/d >= 0.05, t/d >= 0.20, Ra <= 3.2",
            Flange2 = "Flange fillet r/d >= 0.08, t/d >= 0.20, Ra <= 3.2",
            Flange3 = "Flange fillet r/d >= 0.16, t/d >= 0.20, Ra <= 3.2",
            Flange4 = "Flange fillet r/d >= 0.24, t/d >= 0.20, Ra <= 3.2",
            Flange5 = "Flange for propeller r/d >= 0.10, t/d >= 0.25, Ra <= 3.2",
            RadialHole = "Radial hole dh <= 0.2 x d, Ra <= 0.8",
            ShrinkFitEdge1 = "Shrink fit edge, with one keyway",
            ShrinkFitEdge2 = "Shrink fit edge, keyless",
            Splines = "Splines (involute type)",
            ShoulderFillet1 = "Shoulder fillet r/d >= 0.02, D/d <= 1.1, Ra <= 3.2",
            ShoulderFillet2 = "Shoulder fillet r/d >= 0.1, D/d <= 1.1, Ra <= 3.2",
            ShoulderFillet3 = "Shoulder fillet r/d >= 0.2, D/d <= 1.1, Ra <= 3.2",
            ReliefGroove = "Relief groove, D/d = 1.1, D-d <= 2r, Ra <= 1.6",
            Circlip = "Groove (for circlip), D-d <= 2b, D-d <= 7.5r, Ra <= 1.6",
            LongitudinalSlot = "Longitudinal slot in oil distribution shaft, di<=0.77d, 0.05d<=e<=0.2d, (l-e)<=0.5d, Ra<=1.6";
    }
    /// <summary>
    /// Its ShrinkFitEdge1 shares a name with DesignFeature1.ShrinkFitEdge1 but holds the keyless
    /// text. That text is close to DesignFeature1.ShrinkFitEdge2 but has no space after the comma,
    /// so the two values do not compare equal.
    /// </summary>
    public struct DesignFeature2
    {
        public const string
            PlainShaft = "Plain shaft",
            PropellerFlange = "Propeller flange r/d>=0.10 t/d>=0.25",
            ShrinkFitEdge1 = "Shrink fit edge,keyless";
    }
    /// <summary>
    /// Location texts for a third feature list; RadialHole here has the same text as
    /// NotchTypeInformations.RadialHole, so those two compare equal.
    /// </summary>
    public struct DesignFeature3
    {
        public const string
            Integral = "Integral coupling flange and straight sections",
            ShrinkFitCoupling = "Shrink fit coupling",
            TaperedConnection = "Keyway, tapered connection",
            CylindricalConnection = "Keyway, cylindrical connection",
            RadialHole = "Radial hole",
            LongitudinalSlot = "Longitudinal slot",
            ThrustCollar = "On both sides of thrust collar",
            RollerBearing = "In way of bearing when a roller bearing is used",
            FlangeMounted = "Flange mounted or keyless taper fitted propellers",
            KeyFitted = "Key fitted propellers",
            BetweenForwardEndAndSternTubeSeal= "Between forward end of aft most bearing and forward stern tube seal";
    }
    /// <summary>
    /// Both prefixes end in a blank line and each item message ends in a newline. One prefix
    /// followed by any number of items therefore reads as a heading above a list.
    /// </summary>
    public static class IceClassWarningMessage
    {
        public const string CommonIceClassPrefix = "Please provide input in the 'Design torque' page of 'Ice class data' tab before the sectional input is spec ified \n\n";
        public const string CommonIceBendPreFix = "Please provide input in the 'Blade failure load' page of 'Ice class data' tab before the sectional input is spec ified \n\n";
        public const string IceNotation = "The ice class notation is not specified  \n";
        public const string TorqueBollard = "Nominal torque at bollard condition is zero \n";
        public const string PowerBollard = "Shaft power at bollard condition is zero \n";
        public const string SpeedBollard = "Shaft speed(rpm) at bollard condition is zero \n";
        public const string Nice = "Number of load cycles is zero \n";
        public const string Tpeak = "Ice peak torque is not specified \n";
        public const string L1 = "Length between the 2 aftmost bearings L1 is zero \n";
        public const string L2 = "Length between the 2nd and 3rd bearings L2 is zero \n";
        public const string Mex = "Ice bending moment on the propeller shaft Mex is not specified \n";
        public const string Mx = "Ice bending moment Mx is not specified \n";
        public const string PropellerDiameter = "The propeller diameter is zero \n";
        public const string PropellerTermRatio = "The propeller term. radius ratio is zero \n";
        public const string ChordLength = "The chord length at critical section is zero \n";
        public const string BladeThick = "The blade thickness at critical section is zero \n";
        public const string BladeTensileStrength = "The maximum tensile strength of the blade is zero \n";
        public const string BladeYieldStrength = "The maximum yield strength of the blade is zero \n";

    }

    /// <summary>
    /// StainlessSteel1 to StainlessSteel3 carry the same texts as in StainlessSteelType, so values
    /// taken from either list compare equal.
    /// </summary>
    public struct MaterialTypeDetialed
    {
        public const string
            OrdinarySteel = "Ordinary steel",
            StainlessSteel1 = "Stainless steel I",
            StainlessSteel2 = "Stainless steel II",
            StainlessSteel3 = "Stainless steel III";
    }
    public struct MaterialTypeSimplified
    {
        public const string CorCMnsteel = "C or C-Mn steels", 
            Alloysteel = "Alloy steels";
    }
    /// <summary>
    /// Notch type keys; UserSpecified sits next to the geometric types in the same list.
    /// </summary>
    public struct NotchType
    {
        public const string
            UserSpecified = "User specified",
            PlainShaft = "Plain shaft",
            Fillet = "Fillet",
            LongitudinalSlot = "Longitudinal Slot",
            UNotch = "U-Notch",
            StepWithUndercut = "Step With Undercut",
            ShrinkFits = "Shrink Fits",
            Keyways = "Keyways",
            RadialHoles = "Radial Holes",
            Splines = "Splines",
            Circlip = "Square Groove (Circlip)";
    }
    /// <summary>
    /// Sub-variant labels shown alongside the notch types in NotchType.
    /// </summary>
    public struct NotchTypeInformations
    {
        public const string
            ShoulderFillet = "Shoulder Fillet",
            FlangeFillet = "Flange Fillet",
            MultiradiiFillet = "Multiradii Transition",
            KeywaySemicircular = "Semicircular end",
            KeywaySledrunner = "Sledrunner end",
            ShrinkFitOneKeyway = "With one keyway",
            ShrinkFitTwoKeyway = "With two keyway",
            ShrinkFitKeyless= "Keyless",
            ShrinkFitRelief = "With relief",
            RadialHole = "Radial hole",
            RadialHoleEccentric = "Eccentric axial bore",
            SplineInvolute = "Involute spline",
            SplineNonInvolute = "Non-involute spline",
            SplineNonInvoluteTrapezodial = "Non-involute trapezodial spline";
    }
    /// <summary>
    /// Notch advisory texts, each starting with the notch it concerns. LongitudinalSlotMessage
    /// separates its three notes with carriage returns instead of newlines.
    /// </summary>
    public static class NotchWarning
    {
        public const string NotchFactorContainSurfaceRoughfnessAndSizeInfluence = "These notch factors also contain the influence of typical surface roughness and size influence. Hence the surface roughness terms and size influence term in the component influence factors are to be disregarded";
        public const string
                FilletDiRange = "Fillet: The inner diameter is out of range (Di is greater than 0.5 x d)",
                FilletTRange = "Flange: Flange thickness out of range (ref. Rules Pt.4 Ch.4 Sec.1 B302)",
                FilletAlfaTIncrease = "Fillet: AlfaT is slightly increased as (r+t)/d < 0,35",
                MultiFilletTRange = "Fillet: Flange thickness is out of range (t is smaller than 0.2 x d)",
                MultiFilletMessage = "Multiradii transitions with flange thickness t >= 0.2 d will have AlfaT=1.05 and AlfaB=1.1 See Class Note 41.4 Multiradii transitions",
                UnotchDiRange = "U-notch: The inner diameter is out of range (Di is greater than 0.5 x d)",
                StepWithUndercutDiRange = "Step: The inner diameter is out of range (Di is greater than 0.5 x d)",
                ShrinkFitTwoKeywaysMessage = "Two keyways:The calculated influence factors has been increased by 15%",
                ShrinkFitWithReliefMessage = "With relief:The stress concentration may be considerably reduced,even close to unity if d=1.1d1 and r=2(d-d1) and axial overshooot near zero but not less than zero.",
                KeywayDiRange = "Keyway:For hollow shafts with inner diameter greater than 0.5d,the increase of nominal stresses due to the keyways has to be considered",
                KeywayAlphaBRange = "Keyway: For r/d<0.006 the calculated AlfaB will be too high.",
                KeywayAlphaTRange = "Keyway: For r/d<0.0075 the calculated AlfaT will be too high.",
                RadialHoleDhRange = "Radial hole : Hole diameter out of range, Dh>0.2 x D",
                RadialHoleDiRange = "Radial hole: The inner diameter is out of range (Di is greater than 0.5 x d)",
                RadialHoleKecRange = "Radial holes: For kec > 0.85 the stress concentration will be specially considered",
                LongitudinalSlotLengthAndWidthRatioRange = "Slot: The slot length is less than the width (l < e)",
                LongitudinalSlotDiRange = "Slot: The inner diameter is zero",
                LongitudinalSlotMessage = "Slot: The formula is valid for outlets each 180 degrees or 120 degrees (i.e. 2 or 3 outlets respectively).\rSlot: The formula is valid for slots with semicircular ends, i.e. r=e/2. A multi-radii end can reduce the local stress.\rSlot: The formula is valid for no edge rounding (except chamfering), as any edge rounding increases SCF slightly.",
                SplinesNonInvoluteMessage = "Spline:Higher notch factors apply 10% due to non-involute splines";


        
    }
    public struct PlantTypeSimlified
    {
        public const string
            SimplifiedCriteria1 = "Plants with low torsional vibrations",
            SimplifiedCriteria2 = "Stainless steel shafts in sea water and with low torsional vibration",
            SimplifiedCriteria3 = "Simplified calculation method for shafts in direct coupled plants";

    }
    /// <summary>
    /// Rule chapter notes shown as plain text; no code here reads them.
    /// </summary>
    public static class RuleChapters
    {
        public const string
            Rule404_1 = "Pt.4 Ch.4 Sec.1 2.2.4 is MELVENIX specific",
            Rule404_2 = "Pt.4 Ch.4 Sec.1 2.2.6 is MELVENIX specific for stainless steel",
            Rule404_3 = "Pt.4 Ch.4 Sec.1 2.2.7 is 100% equal to IACS M68",
            Rule501_Blatic = "Pt.6 Ch.6 Sec.3 is equivalent to Finnish-Swedish Ice Class",
            Rule501_Polar = "Pt.6 Ch.6 Sec.7 is equivalent to IACS URI1 to URI3";
    }
    public struct ShaftTypeDetailedItems
    {
        public const string
            Other = "Other shaft",
            Propeller = "Propeller shaft";
    }
    public struct ShaftTypeSimplified
    {
        public const string InterShafts = "Intermediate shafts",
            ThrustShaft = "Thrust shafts external to engines",
            PropShaftAft = "Propeller shafts (aft of inboard seal)",
            PropShaftFwd = "Propeller shafts (fwd of inboard seal)";
    }
    /// <summary>
    /// CiceE tests ShaftTypeIceE only against Cpp, so the exact Cpp text must be stored to get the
    /// 0.78 coefficient; Fpp and any other value give 0.71.
    /// </summary>
    public static class ShaftTypesForIceE
    {
        public const string
            Fpp = "Propeller shafts of FPP",
            Cpp = "Propeller shafts of CPP";
    }
    /// <summary>
    /// Labels for the slope ranges of the stainless steel S-N curve.
    /// </summary>
    public static class StainlessSteelSnSlopeMethods
    {
        public const string
            SlopeE4E8 = "Slope between 10^4 and 10^8",
            SlopeE8E9 = "Slope between 10^8 and 10^9",
            SlopeE8E10 = "Slope between 10^8 and 10^10";
    }
    public struct StainlessSteelType
    {
        public const string
            StainlessSteel1 = "Stainless steel I",
            StainlessSteel2 = "Stainless steel II",
            StainlessSteel3 = "Stainless steel III";
    }
    /// <summary>
    /// Symbol descriptions keyed by field name. Tmax splits its text into lines with newline and
    /// carriage return pairs.
    /// </summary>
    public static class SymbolDescription
    {
        public const string
            AlphaT = "Geometrical stress concentration factor, torsion",
            AlphaB = "Geometrical stress concentration factor, bending",
            Lambda = "Rotational speed ratio = n/n0",
            DeltaTau = "Repetitive nominal torsional stress range",
            Tau = "Nominal mean torsional stress at any load (or r.p.m.)",
            Tau0 = "Nominal torsional stress at maximum continuous power",
            TauIceRev = "Torsional stress due to ice shock while running astern",
            TauMax = "Repetitive nominal peak torsional stress",
            TauvT = "Permissible torsional vibration stress amplitude for transient condition",
            TauMaxRev = "Maximum reversed torsional stress",
            TauV = "Nominal vibratory torsional stress amplitude, ref. Pt.4 Ch.3 Sec.1 G100",
            Tauf = "High cycle torsional fatigue strength",
            TauVHC = "Permissible high cycle torsional vibration stress amplitude",
            TauVLC = "Permissible low cycle torsional vibration stress amplitude",
            Sigmab = "Nominal reversed bending stress amplitude (rotating bending stress amplitude)",
            SigmaB = "Ultimate tensile strength",
            Sigmaf = "High cycle bending fatigue strength",
            Sigmay = "Yield strength or 0.2% proof stress",
            B = "Width of square groove (circlip)",
            d = "Minimum shaft diameter at notch",
            Di = "Inner diameter of shaft at notch",
            Dh = "Diameter of hole",
            D = "Bigger diameter in way of notch",
            e = "Slot width",
            FLty = "Notch sensitivity term for low cycle fatigue",
            FLYB = "Surface condition influence term for low cycle fatigue",
            FHTauTT = "Notch influence term for high cycle torsional fatigue",
            FHSigmaBB = "Notch influence term for high cycle bending fatigue",
            FHR = "Size (statistical) influence term for high cycle fatigue",
            FHTauYB = "Surface condition influence term for high cycle torsional fatigue",
            FHSigmaYB = "Surface condition influence term for high cycle bending fatigue",
            Kec = "Eccentricity ratio",
            DltaKA = "Application factor, torque range",
            KA = "Application factor, repetitive cyclic torques",
            KAP = "Application factor, temporary occasional peak torques",
            KAIce = "Application factor, ice shock torques",
            KHSigma = "Component influence factor for high cycle bending fatigue",
            KHTau = "Component influence factor for high cycle torsional fatigue",
            KL = "Component influence factor for low cycle fatigue",
            L = "Total slot length",
            Mb = "Notch sensitivity coefficient for high cycle fatigue (bending)",
            Mt = "Notch sensitivity coefficient for high cycle fatigue (torsion)",
            n = "Actual shaft rotational speed,r.p.m.",
            n0 = "Shaft rotational speed at maximum continuous power, r.p.m.",
            NC = "Accumulated number of load cycles",
            Ne = "Accumulated number of load cycles during one passage up and down",
            P = "Maximum continuous power",
            r = "Notch radius",
            rec = "Radius to eccentric axial bore",
            Ra = "Surface roughness, arithmetical mean deviation of the profile",
            Ry = "Surface roughness, maximum height of the profile (peak to valley)",
            S = "Safety factor",
            t = "Thickness",
            TV = "Vibratory torsional torque amplitude, ref. Pt.4 Ch.3 Sec.1 G100",
            T0 = "Torque at maximum continuous power",
            Wt = "Cross sectional modulus (first moment of area), torsion",

            Tmax = "Maximum value of (T + Tv) in the entire speed range for fwd running\n\r-T is Nominal mean torque\n\r-Tv is Vibratory torsional torque amplitude",
            Sigmabmax = "Nominal reversed bending stress amplitude due to maximum stochastic bending moments (maximum rotating bending stress amplitude)",
            Mbmax = "Maximum stochastic bending moments",
            D1 = "Minor diameter",
            F_Simplified = "Factor for type of propulsion installation";
    }
    /// <summary>
    /// Prefix and the section prefixes end in a blank line, and most item messages end in a
    /// newline, so they join into a heading with one line per missing input. KaNorm and the
    /// notification texts break lines inside the text and have no trailing newline, so they read as
    /// standalone messages.
    /// </summary>
    public static class WarningMessage
    {
        public const string
        Prefix = "Input is not completed:\n\n",
        Title = "Information of Loss Input",


        CalculationMethod = "Calculation method is not specified \n",

        CommonPrefix = "Please provide input in the 'Main data' page of 'Common input data' tab before the sectional input is specified \n\n",
        CommonTitle = "Common input data",

        LoadDataPrefix = "The load data is not complete:\n\n",
        LoadDataTitle = "Load data",

        GeneralDataDiameterPrefix = "The shaft diameter is not correct:\n\n",
        GeneralDataPrefix = "The general data is not complete:\n\n",
        GeneralDataTitle = "General data",

        SectionalDataPrefix = "The sectional data is not complete:\n\n",
        SectionalDataTitle="Sectional data",

        NotchPrefix = "Notch type input is not completed:\n\n",
        NotchTitle = "Notch type",

        Ry1 = "Please set surface roughness value \n",

        Ry2 = "The surface roughness (R_y) should be greater or equal to 1.0 \n",

        Nc = "Accumulated number of load cycles has not been set \n",

        KaNorm = "Application factor Ka is below 1.10, which may be not in compliance with RendaFen. Please check input value! \nHowever, it is still possible to perform the calculation with Ka < 1.10.",


        Dout = "Shaft diameter is zero \n",

        Diameter = "Shaft inner diameter is larger than out diameter \n",

        Power = "Rated shaft power is zero \n",

        Speed = "Shaft speed(rpm) at MCR is zero \n",

        SpeedRatio = "Speed ratio is not set \n",
        
        MaterialType = "Material type is not selected \n",

        StainlessSteelType = "Stainless steel type is not selected \n",

        NotchType = "Notch type is not specified \n",

        Torque = "Nominal torque is zero \n",

        SigmaB = "Ultimate tensile strength is zero \n",

        SigmaY = "Yield strength(or 0.2% proof stress) is zero \n",

        SigmaYNotificationSimplified1 = "The yield strength will be adjusted to\nSigmaY <=0.7*SigmaB and SigmaY <=600MPa for calculating purpose",
        SigmaYNotificationSimplified2 = "The yield strength will be adjusted to \nSigmaY <=600MPa for calculating purpose",
        SigmaBNotificationSimplified3_1 = "Warning:Specified ultimate tensile strength is below 400MPa.",
        SigmaBNotificationSimplified3_2 = "Warning:Specified ultimate tensile strength is below 500MPa.\nthe steady state vibratory stressed must not be more than 70%\nof the permissible stressed for transient operation",
        
        
        SigmaYNotificationDetailed = "The yield strength will be adjusted to SigmaY =0.7*SigmaB for calculating purpose",
        
        SigmaBLowRangeDetailed = "Material of forged or hot rolled steels should with minimum tensile strength SigmaB of 400MPa",
        
        SigmaBUpRangeDetailed = "SigmaB is over the up range of 1200MPa",
        
        SigmaYUpRangeDetailed = "SigmaY is over the up range of 900Mpa",
        
        RyLowRangeDetailed = "Surface roughness Ry is less the 1.0",

        IACSdiamNotice = "The presented minimum diameter is the ABSOLUTE minimum, but normally you need to check the curves as well";
}
}
