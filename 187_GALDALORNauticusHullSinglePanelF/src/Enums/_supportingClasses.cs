/*
 * Enumerations for the single panel fatigue model: S-N curve classes, hot spot types, weld types,
 * units, structural detail categories and plate surfaces. They hold no logic of their own. Callers
 * store these values and compare against them.
 */
using System.Xml.Serialization;

using System.Drawing;
using GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums;
using CommonColor = System.Drawing.Color;

namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums
{
    #region SAM classes

    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("SNCurveClass", "object", false, "All SN curves refered in OBBEBEX-CG-0129")]
    public enum SNCurveClass
    {
        /// <summary>
        /// Undefined is the first member, so it has the value 0 and is the default for this type.
        /// </summary>
        Undefined,
        B,
        C,
        D,
        E,
        F,
        B1,
        B2,
        C1,
        C2
    }



    #endregion SAM classes

    public enum FAorEAC
    {
        Undefined,
        FA,
        EAC
    }

    public enum FEMFatigeWeldedType
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 of this type matches no named member.
        /// </summary>
        a = 1,
        b = 2,
        c = 3
    }

    public enum FEMFatigueHotSpotType
    {
        /// <summary>
        /// Undefined is set to -1, so a default-initialised value of this type is CruciformWeb (0),
        /// not Undefined.
        /// </summary>
        Undefined = -1,
        CruciformWeb = 0,
        CruciformFlange = 1,
        WeldedDetail = 2,
        FreeEdge = 3,
        ScreeningBracketToe = 4,
        ScreeningKnuckleDetail = 5,
        CrackPropagationAnalysis = 6,
        FractureMechanics = 7
    }

    public enum LengthUnits
    {
        mm,
        cm,
        m
    }

    public enum StressUnits
    {
        Pa,
        kPa,
        MPa,
        GPa
    }

    public enum StructuralDetailCategory
    {
        Undefined,
        ToeOfStringer,
        BracketToeOfTransWebFrame,
        LowerHopperWeldedKnuckle,
        LowerStoolInnerBottomNonVertical,
        LowerStoolInnerBottomVertical
    }

    public enum Surface
    {
        upper = 1,
        lower = 2
    }

}
