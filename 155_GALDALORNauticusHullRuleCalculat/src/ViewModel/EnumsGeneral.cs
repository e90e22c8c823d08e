using System;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel
{
    public enum RcMode
    {
        /// <summary>
        /// Normal is 0 and is therefore the default mode.
        /// </summary>
        Normal = 0,
        GrillageFrom3D_Beam = 1
    }
}

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public enum ViewCase
    {
        /// <summary>
        /// Numbering starts at 1, so default(ViewCase) is not a named member.
        /// </summary>
        Loads = 1,
        Results
    }

    /// <summary>
    /// Beam end, aft (position @ x = 0) or fore (position @ x = L)
    /// </summary>
    public enum BeamEnd
    {
        /// <summary>
        /// Start and End are distinct bits, so they can be combined with OR to mean both ends.
        /// </summary>
        Start = 0x01, 
        End = 0x02,
    }

    /// <summary>
    /// Position along the beam span (beam end, midspan or maximum deflection)
    /// </summary>
    public enum ResultPos
    {
        /// <summary>
        /// These values are sequential rather than bit flags. End equals Start | Middle, so do not
        /// combine them with OR.
        /// </summary>
        Start = 0x01, 
        Middle = 0x02, 
        End = 0x03, 
        Max = 0x04
    }

    /// <summary>
    /// Nauticus panel edge at which the "buckling strength" sits
    /// </summary>
    public enum MEnumEdge
    {
        Unstiffened_Panel = 0,
        Stiffener_not_fixed_at_both_ends,
        Girder_of_high_rigidity
    }

    /// <summary>
    /// Lateral load result types
    /// </summary>
    [Flags]
    public enum ResultTypes
    {
        Pressure1 = 0x1,
        Pressure2 = 0x2,
        PMax = 0x4,
        PDelta = 0x8,

        Moment1 = 0x10,
        Moment2 = 0x20,

        accX = 0x80,
        accY = 0x100,
        accZ = 0x200,

        accXenv = 0x400,
        accYenv = 0x800,
        accZenv = 0x1000,

        t_act_net = 0x2000,
        t_req_net = 0x4000,
        spare1 = 0x8000,

        tw_act_net = 0x10000,
        tw_req_net = 0x20000,

        Z_act_net = 0x40000,
        Z_req_net = 0x80000,

        sig_hg1 = 0x100000,
        sig_hg2 = 0x400000,

        point_load = 0x1000000,
        line_load  = 0x2000000,

        accZenvPitch =0x4000000,
        accZenvRoll = 0x8000000,
        accXU = 0x10000000,
        accYU = 0x20000000,
        /// <summary>
        /// 0x40000000 is the highest positive bit of the underlying int.
        /// </summary>
        accZU = 0x40000000
    }

    internal enum MEnumStiffeningArrangement
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a named arrangement.
        /// </summary>
        LongitudinalOnLongitudinalStructure = 1,
        TransverseOnLongitudinalStructure,
        VerticalOnTransverseStructure,
        HorizontalOnTransverseStructure
    }

    /// <summary>
    /// Longitudinal
    /// If the stiffening structure is longitudinally oriented
    /// Transverse
    /// </summary>
    public enum OrientationStiffeners
    {
        /// <summary>
        /// If the stiffening structure is transversally oriented: transverse frame, deck beam
        /// </summary>
        Transverse = 1,

        /// <summary>
        /// If the stiffening structure is longitudinally oriented: longitudinal side frame, tanktop girder, stringer girder
        /// </summary>
        Longitudinal,
    }
}
