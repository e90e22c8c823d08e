using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
	/// <summary>
	/// Enum with level 1 hull structure type terminology. Should not be extended without concern for and changes 
	/// to code handling hull structure type enums in MELVENIX/Rules/*.cs.cpp for both structure, structure adjust and 
	/// adjacent structure, Hull/HullBlocks.cpp, HullBlocksMrg.cpp and Report/AnnReport.cpp
	/// </summary>
	[RuleInterfaceVisible("EnumLevel1","object",false,"Position in structure")]
    public enum MEnumLevel1
	{
        /// <summary>
        /// The shortText attribute gives the display text of each member; positions use 101 to 199,
        /// leaving gaps at 155 to 159 and 161 to 198.
        /// </summary>
        [shortText( "Undefined" )]
        Undefined = 0,
        [shortText( "Bottom" )]
        GBOTTOM = 101,
        [shortText( "Single bottom" )]
        SBOTTOM = 102,
        [shortText( "Double bottom" )]
        DBOTTOM = 103,
        [shortText( "Bilge" )]
        BILGE = 104,
        [shortText( "Side" )]
        SIDE = 105,
        [shortText( "Sheer" )]
        SHEER = 106,
        [shortText( "Strength deck" )]
        STRDECK = 107,
        [shortText( "Longitudinal WT bulkhead" )]
        LONGBHD = 108,
        [shortText( "Longitudinal wash bulkhead" )]
        LWASHBHD = 109,
        [shortText( "Inner bottom" )]
        INNERBOTT = 110,
        [shortText( "Hopper tank top" )]
        HOPPERTANKTOP = 111,
        [shortText( "Inner side" )]
        INNERSIDE = 112,
        [shortText( "Inner deck" )]
        INNERDECK = 113,
        [shortText( "Top side" )]
        TOPSIDE = 114,
        [shortText( "Transverse WT bulkhead" )]
        TRANSVBHD = 115,
        [shortText( "Transverse wash bulkhead" )]
        TWASHBHD = 116,
        [shortText( "Tween deck" )]
        TWEENDECK = 117,
        [shortText( "Deck for cargo" )]
        CARGODECK = 118,
        [shortText( "Weather deck" )]
        WEATHERDECK = 119,
        [shortText( "Deck between hatches" )]
        DECKHATCH = 120,
        [shortText( "Forecastle deck" )]
        FCLE_DECK = 121,
        [shortText( "Poop deck" )]
        POOP_DECK = 122,
        [shortText( "Hatch side coaming" )]
        HSIDECOAMING = 123,
        [shortText( "Hatch end coaming" )]
        HENDCOAMING = 124,
        [shortText( "Lower stool, long bhd" )]
        LSTOOL_LBHD = 125,
        [shortText( "Upper stool, long bhd" )]
        USTOOL_LBHD = 126,
        [shortText( "Lower stool, trv bhd" )]
        LSTOOL_TBHD = 127,
        [shortText( "Upper stool, trv bhd" )]
        USTOOL_TBHD = 128,
        [shortText( "Top of lower stool, long bhd" )]
        LSTOOLTOP_LBHD = 129,
        [shortText( "Top of lower stool, trv bhd" )]
        LSTOOLTOP_TBHD = 130,
        [shortText( "Bottom of upper stool, long bhd" )]
        USTOOLBOT_LBHD = 131,
        [shortText( "Bottom of upper stool, trv bhd" )]
        USTOOLBOT_TBHD = 132,
        [shortText( "Deck house, front bulkhead" )]
        HOUSE_FRONT = 133,
        [shortText( "Deck house, side" )]
        HOUSE_SIDE = 134,
        [shortText( "Deck house, aft bulkhead" )]
        HOUSE_AFT = 135,
        [shortText( "Deck in a deckhouse" )]
        HOUSE_DECK = 136,
        [shortText( "Top of deckhouse" )]
        HOUSE_TOP = 137,
        [shortText( "Superstructure, front bulkhead" )]
        SUPER_FRONT = 138,
        [shortText( "Superstructure, side" )]
        SUPER_SIDE = 139,
        [shortText( "Superstructure, aft bulkhead" )]
        SUPER_AFT = 140,
        [shortText( "Deck in a superstructure" )]
        SUPER_DECK = 141,
        [shortText( "Top of a superstructure" )]
        SUPER_TOP = 142,
        [shortText( "Accomodation deck" )]
        ACCOM_DECK = 143,
        [shortText( "Platform deck in engine room" )]
        PLATFORM_ENG = 144,
        [shortText( "Machinery casing" )]
        CASING = 145,
        [shortText( "Hatch cover on weather deck" )]
        HATCHCOVER_WD = 146,
        [shortText( "Hatch cover on sheltered deck" )]
        HATCHCOVER_SD = 147,
        [shortText( "Stringer deck" )]
        STRINGER_DECK = 148,
        [shortText( "Border line (for girders etc)" )]
        BORDER_LINE = 149,
        [shortText( "Path for stiffeners on transv. panels" )]
        STIFFENER_PATH = 150,
        /// <summary>
        /// This is separate from Undefined at 0, and its display text marks a position with no
        /// rules.
        /// </summary>
        [shortText( "Undefined (no rules)" )]
        UNDEF_POS = 151,
        [shortText( "Trunk deck" )]
        TRUNKDECK = 152,
        [shortText( "Platform" )]
        PLATFORM = 153,
        [shortText( "Transom" )]
        TRANSOM = 154,
        /// <summary>
        /// The value jumps from 154 to 160, so the values are not contiguous.
        /// </summary>
        [shortText( "Wet deck" )]
        WETDECK = 160,
        /// <summary>
        /// At 199, this sits at the top of the 1xx range used by level 1 positions.
        /// </summary>
        [shortText( "Dummy panel" )]
        DUMMY_PANEL = 199
	};

    /// <summary>
    /// Enum with bow door type using NAUTICUS-HULL based terminology. 
    /// Should not be extended without concern for and changes 
	/// to code handling the enum in MELVENIX/Rules/*.cs.cpp for both structure and structure adjust
    /// </summary>
    [RuleInterfaceVisible( "EnumBowDoorType", "object", false, "Inner or outer bow door" )]
    public enum MEnumBowDoorType
	{
        /// <summary>
        /// Zero is the default, so an unset door type reads as Inner.
        /// </summary>
        [shortText( "Inner bow door" )]
        Inner = 0,
        [shortText( "Outer bow door" )]
        Outer = 1
	};
}
