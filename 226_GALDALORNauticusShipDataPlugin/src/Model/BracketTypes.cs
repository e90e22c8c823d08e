using System;
using System.ComponentModel;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// The low bits give the heel, 0x01 for straight and 0x02 for key hole. 0x10 or 0x20 marks the
    /// bracket kind, so SoftKH is 0x12.
    /// </summary>
    [Flags]
    public enum BracketTypes
    {
        [Description("None")]
        None = 0x00,
        [Description("No bracket, straight heel")]
        NoneSH = 0x01,
        [Description("No bracket, key hole")]
        NoneKH = 0x02,
        [Description("Soft toe, straight heel")]
        SoftSH = 0x10 + 0x01,
        [Description("Soft toe, key hole")]
        SoftKH = 0x10 + 0x02,
        [Description("Straight bracket, straight heel")]
        StraightSH = 0x20 + 0x01,
        [Description("Straight bracket, key hole")]
        StraightKH = 0x20 + 0x02,
        // the alternative design of a tripping bracket's toe, and the shapes of backing brackets (curved or
        // straight), each with a straight or soft toe
        [Description("Straight bracket, alternative design")]
        StraightBracketAlternativeDesign = 0x20 + 0x04,
        [Description("Soft toe, straight bracket, alternative design")]
        SoftStraightBracketAlternativeDesign = 0x10 + 0x20 + 0x04,
        [Description("Straight toe, curved bracket")]
        StraightCurvedCurved = 0x20 + 0x40,
        [Description("Soft toe, curved bracket")]
        SoftCurvedCurved = 0x10 + 0x40,
        [Description("Straight toe, straight bracket")]
        StraightStraightStraight = 0x20 + 0x80,
        [Description("Soft toe, straight bracket")]
        SoftStraightStraight = 0x10 + 0x80,
        // the kind of bracket the scantlings connection page (189) asks the bracket library for: a toe bracket of a
        // web stiffener or tripping bracket, or the tripping bracket itself
        StiffenerToe = 0x100,
        TrippingBracket = 0x200
    }
}
