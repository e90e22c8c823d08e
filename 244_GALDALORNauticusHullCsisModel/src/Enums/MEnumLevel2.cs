using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
	/// <summary>
	/// Enum with level 2 hull structure type terminology. Should not be extended without concern for and changes 
	/// to code handling hull structure type enums in MELVENIX/Rules/*.cs.cpp for both structure, structure adjust and 
	/// adjacent structure, Hull/HullBlocks.cpp, HullBlocksMrg.cpp and Report/AnnReport.cpp
	/// </summary>
	[RuleInterfaceVisible("EnumLevel2","object",false,"Level 2 position in structure")]
    public enum MEnumLevel2
	{
        /// <summary>
        /// Level 2 positions use the 2xx range, so they cannot clash with level 1 values in the 1xx
        /// range.
        /// </summary>
        [shortText( "Undefined" )]
        Undefined = 0,
        [shortText( "Long. girder" )]
        LGIRDER = 201,
        [shortText( "Transv. girder" )]
        TGIRDER = 202,
        [shortText( "Vertical girder" )]
        VGIRDER = 203,
        /// <summary>
		/// Original name, kept as an alias of TWEBFRAME.
        /// </summary>
        [shortText("Transverse web frame")]
        WEBFRAME = 204,
        /// <summary>
        /// This shares 204 with WEBFRAME, so Enum.GetName and ToString may return either name, and
        /// a parsed or cast value cannot tell the two apart.
        /// </summary>
        [shortText( "Transverse web frame" )]
        TWEBFRAME = 204,
        [shortText( "Longitudinal web frame" )]
        LWEBFRAME = 205,
        /// <summary>
        /// The members from here on take the values after 205, so the alias pair uses only the one
        /// number, 204.
        /// </summary>
        [shortText( "Stringer" )]
        STRINGER = 206,
        [shortText( "Floor" )]
        FLOOR = 207,
        [shortText( "Cross tie" )]
        CROSSTIE = 208,
        [shortText( "Bracket in general" )]
        BRACKET = 209,
        [shortText( "Upper bracket" )]
        UBRACKET = 210,
        [shortText( "Lower bracket" )]
        LBRACKET = 211,
        [shortText( "Girder flange" )]
        GIRDERFLG = 212,
        // Names the cross-section commands use that no copy holds, numbered from 1001 so no stored code moves.
        BasicFloor = 1001,
        COLLISION = 1002,
        ECrsSplit = 1003,
        ECrsSplitFrame = 1004,
        LEVEL2_CENTER_GIRDER = 1005,
        LEVEL2_CENTER_GIRDER_ON_DOUBLE_BOTTOM = 1006,
        LEVEL2_DECK_SEGMENT = 1007,
        LEVEL2_GIRDER_WEB_SEGMENT = 1008,
        MGenPosition = 1009,
        MSMid = 1010,
        MU = 1011,
        OLDFLANGERING = 1012,
        PERBULK = 1013,
        STIFFENER = 1014,
        STRBULK = 1015,
        STRENCTH_DECK_COAMING = 1016,
        STRENCTH_DECK_STWL = 1017,
        STRSSL = 1018,
        Stool_Bracket = 1019,
        StructuralMemberGirder = 1020,
        TankSideStringerOrLongStiffenerInWell = 1021,
        WEB = 1022,
        // Names the rule calculator (155) uses; no evidence for their codes: appended.
        CL = 1023,
        Girder_Deck_Longitudinal = 1024,
        ModelFile = 1025,
	};
}
