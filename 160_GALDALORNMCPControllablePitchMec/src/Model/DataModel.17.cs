/*
 * Turns a property name into a readable out-of-range message for the controllable pitch mechanism
 * data model, or into an empty string when nothing is wrong. Each case reads a boolean OutOfRange
 * property of the same class. When that flag is set, the case converts the current quantity into a
 * fixed display unit and builds the message, with the allowed range written as fixed text. The
 * method keeps no state of its own. Its answer depends only on the property values and flags the
 * model holds at the moment of the call.
 */
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    #region DataModel
    public partial class DataModel : DataModelBase
    {
        /// <summary>
        /// Overrides the base class's per-property validation hook. It returns a non-empty message
        /// only when the named property's OutOfRange flag is true. Every other case, including
        /// names the switch does not list, ends at the empty-string return at the bottom. The range
        /// checks themselves live in the OutOfRange properties; this method only chooses the flag
        /// and formats the text.
        /// </summary>
        protected override string Validate(string propertyName)
        {
            // Matching is ordinal and case-sensitive on the literal strings. If a property is
            // renamed and its case label is not, that property silently stops producing messages.
            // At most one message is produced per call, because each matching case either returns
            // or breaks out of the switch.
            switch (propertyName)
            {
                // Example: if the flag is set and EnginePower converts to 1234.5 kW, the result is
                // "P = 1234.500[kW], it is out of range [50*Dp^2, 1500*Dp^2]". "F3" always prints
                // three decimals, using the current culture's decimal separator.
                case "EnginePower": 
                    if (OutOfRangeEnginePower) return "P = " + EnginePower.ConvertTo(RateOfEnergy.kW).ToString("F3") + "[kW], it is out of range [50*Dp^2, 1500*Dp^2]";
                    break;
                // Speed is shown in rpm whatever unit PropellerSpeed was entered in, because
                // ConvertTo is applied before formatting.
                case "PropellerSpeed":
                    if (OutOfRangePropellerSpeed) return "N = " + PropellerSpeed.ConvertTo(RotationalSpeed.rpm).ToString("F3") + "[rpm], it is out of range [200/Dp, 1200/Dp]";
                    break;
                case "ServoDiameter":
                    if (OutOfRangeServoDiameter) return "Dservo = " + ServoDiameter.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [100*Dp, 400*Dp]";
                    break;
                // The force cases Ff, Fb and Tho report kilonewtons. The bracket text is a formula
                // in Dp or P, not a computed number, so the user sees the rule rather than the
                // actual limits.
                case "Ff":    
                    if (OutOfRangeFf) return "Ff = " + Ff.ConvertTo(Force.Kilonewton).ToString("F3") + "[kN], it is out of range [3*Dp^2 , 100*Dp^2]";
                    break;
                case "Fb":    
                    if (OutOfRangeFb) return "Fb = " + Fb.ConvertTo(Force.Kilonewton).ToString("F3") + "[kN], it is out of range [3*Dp^2, 150*Dp^2]";
                    break;
                case "Tho":   
                    if (OutOfRangeTho) return "Tho = " + Tho.ConvertTo(Force.Kilonewton).ToString("F3") + "[kN], it is out of range [0.01*P, 0.35*P]";
                    break;
                // Chord lengths C60, C70 and C80 use "F1", one decimal place, unlike most lengths
                // here, which use "F3". For example, 812.34 mm prints as "812.3".
                case "C60":   
                    if (OutOfRangeC60) return "C60 = " + C60.ConvertTo(Length.Millimeter).ToString("F1") + "[mm], it is out of range [0.6*Dp/Z, 2.2*Dp/Z]";
                    break;
                case "Dfl":   
                    if (OutOfRangeDfl) return "Dflange = " + Dfl.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [100*Dp, 350*Dp]";
                    break;
                // The bounds for Bgb and Hgb are written in terms of other properties (Dcrp,
                // Hcrp). Changing those properties can move the limit, but this method only
                // re-reads the flag for the name it is asked about.
                case "Bgb":   
                    if (OutOfRangeBgb) return "Bgb = " + Bgb.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [Dcrp, 3*Dcrp]";
                    break;
                case "Hgb":
                    if (OutOfRangeHgb) return "Hgb = " + Hgb.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.5*Hcrp, 1.5*Hcrp]";
                    break;
                case "Trw":   
                    if (OutOfRangeTrw) return "Trw = " + Trw.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [5*Dp, 75*Dp]";
                    break;
                case "Hrw":
                    if (OutOfRangeHrw) return "Hrw = " + Hrw.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.5*Hcrp, 1.5*Hcrp]";
                    break;
                case "Dpp":   
                    if (OutOfRangeDpp) return "Dpp = " + Dpp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [10*Dp, 100*Dp]";
                    break;
                // The "C70" label reads OutOfRangeC07, and "C80" reads OutOfRangeC08. If either
                // side is renamed, the label-to-flag pairing must be kept in step.
                case "C70":   
                    if (OutOfRangeC07) return "C70 = " + C70.ConvertTo(Length.Millimeter).ToString("F1") + "[mm], it is out of range [0.7*Dp/Z, 2.5*Dp/Z]";
                    break;
                case "C80":   
                    if (OutOfRangeC08) return "C80 = " + C80.ConvertTo(Length.Millimeter).ToString("F1") + "[mm], it is out of range [0.8*Dp/Z, 3.0*Dp/Z]";
                    break;
                // The message label is lowercase "e80", although the property is E80. The bound is
                // written as symmetric about zero, using C80.
                case "E80":
                    if (OutOfRangeE08) return "e80 = " + E80.ConvertTo(Length.Millimeter).ToString("F1") + "[mm], it is out of range [-C80, C80]";
                    break;
                case "Wblade":
                    if (OutOfRangeWblade) return "Wblade = " + Wblade.ConvertTo(Mass.Kilogram).ToString("F3") + "[kg], it is out of range [30*Dp^3/Z, 150*Dp^3/Z]";
                    break;
                case "DshPin": 
                    if (OutOfRangeDshPin) return "DShPin = " + DshPin.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [5*Dp, 50*Dp]";
                    break;
                // The property name contains an underscore ("Dblc_i"), while the message calls it
                // "Diblc". The upper bound shown is the Dblc property, given by name rather than
                // by value.
                case "Dblc_i": 
                    if (OutOfRangeDblcI) return "Diblc = " + Dblc_i.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [50*Dp, Dblc]";
                    break;
                case "DppMin": 
                    if (OutOfRangeDppMin) return "Dpp_min = " + DppMin.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [10*Dp, 100*Dp]";
                    break;
                // This is the only case phrased as a single lower limit ("bigger than 10*Dp")
                // instead of a two-sided range.
                case "DppThr": 
                    if (OutOfRangeDppThr) return "Dpp_thr = " + DppThr.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it should be bigger than 10*Dp";
                    break;
                case "Dcross": 
                    if (OutOfRangeDcross) return "Dcross = " + Dcross.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [75*Dp, 250*Dp]";
                    break;
                // NshPin is formatted directly with "F3" and no ConvertTo call. It is treated as a
                // plain number, and its unit tag is "[-]".
                case "NshPin": 
                    if (OutOfRangeNshPin) return "NShPin = " + NshPin.ToString("F3") + "[-], it is out of range [0, Nbb_aft + Nbb_fwd]";
                    break;
                case "LppThr": 
                    if (OutOfRangeLppThr) return "Lpp_thr = " + LppThr.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.2*Dpp_thr, 3*Dpp_thr]";
                    break;
                case "Tcross": 
                    if (OutOfRangeTcross) return "Tcross = " + Tcross.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [10*Dp, 100*Dp]";
                    break;
                // The Hflange range [0, Dp] is the only one here whose bounds are zero and Dp
                // itself. The label spells it "Hflange", while the property is HFlange.
                case "HFlange": 
                    if (OutOfRangeHFlange) return "Hflange = " + HFlange.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0, Dp]";
                    break;
                // The DrodFwd and DrodAft messages state the same bound, up to 0.7*Dservo, though
                // the bracket wording differs slightly between them.
                case "DrodFwd": 
                    if (OutOfRangeDrodFwd) return "Drod_fwd = " + DrodFwd.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0 to 0.7*Dservo]";
                    break;
                case "DrodAft": 
                    if (OutOfRangeDrodAft) return "Drod_aft = " + DrodAft.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0, 0.7*Dservo]";
                    break;
                case "Dcrdisk": 
                    if (OutOfRangeDcrdisk) return "DCrDisk = " + Dcrdisk.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [50*Dp, 500*Dp]";
                    break;
                case "DippMin": 
                    if (OutOfRangeDippMin) return "Dipp_min = " + DippMin.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0, Dpp_min]";
                    break;
                case "DweldPp": 
                    if (OutOfRangeDweldPp) return "Dweld_pp = " + DweldPp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [10*Dp, 100*Dp]";
                    break;
                case "DoppThr": 
                    if (OutOfRangeDoppThr) return "Dopp_thr = " + DoppThr.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [10*Dp, 100*Dp]";
                    break;
                case "DippThr": 
                    if (OutOfRangeDippThr) return "Dipp_thr = " + DippThr.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0, Dpp_thr]";
                    break;
                case "DppConn": 
                    if (OutOfRangeDppConn) return "Dppconn = " + DppConn.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [10*Dp, Dcross]";
                    break;
                case "TsCyl": 
                    if (OutOfRangeTsCyl) return "Ts_cyl = " + TsCyl.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.02*Dservo, 0.25*Dservo]";
                    break;
                case "TsEnd": 
                    if (OutOfRangeTsEnd) return "Ts_end = " + TsEnd.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.02*Dservo, 0.25*Dservo]";
                    break;
                // Two property names share one check. Editing either CTE60 or CLE60 yields the
                // same message, based on whether the pair's sum matches C60. The message carries
                // no numeric value, only the rule.
                case "CTE60" : case "CLE60":
                    if (OutOfRangeCTE60AndCLE60) return "Sum of TE and LE chord length is not equal to C60" ;
                    break;
                // Same pairing for CTE70 and CLE70 against C70. Both names return identical text
                // when OutOfRangeCTE70AndCLE70 is set.
                case "CTE70" : case "CLE70":
                    if (OutOfRangeCTE70AndCLE70) return "Sum of TE and LE chord length is not equal to C70" ;
                    break;
                // Pressures are shown in bar. Ptest's limits are multiples of Pdes, and Pice
                // further down uses Pnorm and Pdes.
                case "Ptest": 
                    if (OutOfRangePtest) return "Ptest = " + Ptest.ConvertTo(Pressure.Bar).ToString("F3") + "[bar], it is out of range [1.5*Pdes, 3.0*Pdes]";
                    break;
                case "PCDbb": 
                    if (OutOfRangePCDbb) return "PCDbb = " + PCDbb.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [50*Dp, 300*Dp]";
                    break;
                case "Rtilt": 
                    if (OutOfRangeRtilt) return "Rtilt = " + Rtilt.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0, PCDbb]";
                    break;
                case "Rfblc": 
                    if (OutOfRangeRfblc) return "Rfblc = " + Rfblc.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.005*Tblc, 0.25*Tblc]";
                    break;
                case "Rfcrp": 
                    if (OutOfRangeRfcrp) return "Rfcrp = " + Rfcrp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.005*Dcrp, 0.25*Dcrp]";
                    break;
                // The message starts with the Greek letter δ, so any consumer of this string must
                // handle non-ASCII text.
                case "Delta": 
                    if (OutOfRangeDelta) return "δ = " + Delta.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0, 0.02*Dcross]";
                    break;
                // The only case that uses string interpolation. The lower bound is printed as the
                // actual value of DefaultRSFex converted to metres with three decimals, for
                // example "[0.250 m, 1.5*Dp/Z]" if DefaultRSFex is 250 mm. The upper bound stays a
                // formula. The value itself is shown in metres, not millimetres.
                case "RSFex": 
                    if (OutOfRangeRSFex) return "RSFex = " + RSFex.ConvertTo(Length.Meter).ToString("F3") + $"[m], it is out of range [{DefaultRSFex.ConvertTo(Length.Meter):F3} m, 1.5*Dp/Z]";
                    break;
                case "ThIce": 
                    if (OutOfRangeThIce) return "Thice = " + ThIce.ConvertTo(Force.Kilonewton).ToString("F3") + "[kN], it is out of range [0.05*P, 0.25*P]";
                    break;
                case "Hcyl": 
                    if (OutOfRangeHcyl) return "Hcyl = " + Hcyl.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.05*Dservo, 0.5*Dservo]";
                    break;
                case "Dblc": 
                    if (OutOfRangeDblc) return "Dblc = " + Dblc.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [50*Dp, 500*Dp]";
                    break;
                case "Bblc":
                    if (OutOfRangeBblc) return "Bblc = " + Bblc.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [5*Dp, 75*Dp]";
                    break;
                case "Tblc":
                    if (OutOfRangeTblc) return "Tblc = " + Tblc.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [2.5*Dp, 50*Dp]";
                    break;
                case "Dcrp": 
                    if (OutOfRangeDcrp) return "Dcrp = " + Dcrp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [5*Dp, 75*Dp]";
                    break;
                case "Hcrp":
                    if (OutOfRangeHcrp) return "Hcrp = " + Hcrp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.3*Dcrp, 2*Dcrp]";
                    break;
                case "Rcrp":
                    if (OutOfRangeRcrp) return "Rcrp = " + Rcrp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [30*Dp, 300*Dp]";
                    break;
                case "Dipp":
                    if (OutOfRangeDipp) return "Dipp = " + Dipp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0, Dpp]";
                    break;
                case "Rfpp":
                    if (OutOfRangeRfpp) return "Rfpp = " + Rfpp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.01*Dpp, Dpp]";
                    break;
                case "Rfrw": 
                    if (OutOfRangeRfrw) return "Rfrw = " + Rfrw.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0.005*Trw, 0.25*Trw]";
                    break;
                case "Dpps": 
                    if (OutOfRangeDpps) return "Dpps = " + Dpps.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [Dpp, 5*Dpp]";
                    break;
                // RSFf and RSFb are shown in metres, while most other lengths are shown in
                // millimetres. The lower bound mixes a chord length (C70) with a Dp/Z term.
                case "RSFf": 
                    if (OutOfRangeRSFf) return "RSFf = " + RSFf.ConvertTo(Length.Meter).ToString("F3") + "[m], it is out of range [0.25*C70, 2.0*Dp/Z]";
                    break;
                // Fexf and Fexb share the same bound text, scaled on the larger of Ff and Fb, so
                // their messages differ only in the label and the value.
                case "Fexf":
                    if (OutOfRangeFexf) return "Fexf = " + Fexf.ConvertTo(Force.Kilonewton).ToString("F3") + "[kN], it is out of range [0.5*max(Ff,Fb), 5max(Ff,Fb)]";
                    break;
                case "RSFb": 
                    if (OutOfRangeRSFb) return "RSFb = " + RSFb.ConvertTo(Length.Meter).ToString("F3") + "[m], it is out of range [0.25*C70, 2.0*Dp/Z]";
                    break;
                case "Fexb":
                    if (OutOfRangeFexb) return "Fexb = " + Fexb.ConvertTo(Force.Kilonewton).ToString("F3") + "[kN], it is out of range [0.5*max(Ff,Fb), 5max(Ff,Fb)]";
                    break;
                case "Pice": 
                    if (OutOfRangePice) return "Pice = " + Pice.ConvertTo(Pressure.Bar).ToString("F3") + "[Bar], it is out of range [0.25*Pnorm, Pdes]";
                    break;
                // Stresses are converted with the VibratoryStress.NewtonPerMilimeterSquared unit
                // and labelled "[N/mm^2]". Their limits are fractions of the matching yield
                // stress.
                case "Sigma0Cblt": 
                    if (OutOfRangeSigma0Cblt) return "σ0_cblt = " + Sigma0Cblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F3") + "[N/mm^2], it is out of range [0.3*SigmaY_cblt, 0.7*SigmaY_cblt]";
                    break;
                // As with Dblc_i, the case label keeps the underscore exactly as the property is
                // named ("Dpp_flbolt"). The label must match that spelling character for
                // character.
                case "Dpp_flbolt": 
                    if (OutOfRangeDppFlbolt) return "Dpp_flbolt = " + Dpp_flbolt.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [2*Dp, 20*Dp]";
                    break;
                case "Sigma0Bb": 
                    if (OutOfRangeSigma0Bb) return "σ0_bb = " + Sigma0Bb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F3") + "[N/mm^2], it is out of range [0.3*SigmaYbb, 0.7*SigmaYbb]";
                    break;
                case "Sigma0PpFlbolt":
                    if (OutOfRangeSigma0PpFlbolt) return "σ0_pp_flbolt = " + Sigma0PpFlbolt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F3") + "[N/mm^2], it is out of range [0.1*σy_pp_flbolt, 0.8*σy_pp_flbolt]";
                    break;
                // The inner diameter's upper bound is its own outer diameter, DshPin. The same
                // pattern follows for DiweldPp, DiPpconn and DinotchPp, each against its outer
                // counterpart.
                case "DshPin_i": 
                    if (OutOfRangeDshPinI) return "DiShPin = " + DshPin_i.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0, DshPin]";
                    break;
                case "PCDshPin": 
                    if (OutOfRangePCDShPin) return "PCDShPin = " + PCDshPin.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [50*Dp, 300*Dp]";
                    break;
                case "LppBuckl": 
                    if (OutOfRangeLppBuckl) return "Lpp_buckl = " + LppBuckl.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [5*Dpp, 100*Dpp]";
                    break;
                case "DnotchPp": 
                    if (OutOfRangeDnotchPp) return "Dnotch_pp = " + DnotchPp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [10*Dp, 100*Dp]";
                    break;
                case "DiweldPp": 
                    if (OutOfRangeDiweldPp) return "Diweld_pp = " + DiweldPp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range[0, Dpp]";
                    break;
                // The case label is "DiPpconn", but the flag is OutOfRangeDippConn and the message
                // says "Dippconn". All three spellings are kept as they stand.
                case "DiPpconn": 
                    if (OutOfRangeDippConn) return "Dippconn = " + DiPpconn.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0, Dppconn]";
                    break;
                case "DinotchPp": 
                    if (OutOfRangeDinotchPp) return "Dinotch_pp = " + DinotchPp.ConvertTo(Length.Millimeter).ToString("F3") + "[mm], it is out of range [0, Dpp]";
                    break;
            }
            // An empty string is the "no error" result, returned for valid values, for unlisted
            // property names and for any case whose flag is false.
            return string.Empty;
        }
    }
    #endregion //DataModel
}
