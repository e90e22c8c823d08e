using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using System;
using System.ComponentModel;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
	/// Enum with steel type
	/// </summary>
	[RuleInterfaceVisible("MEnumSteelType","object",false,"steel types")]
    public enum MEnumSteelType
	{
        /// <summary>
        /// Standard steel
        /// </summary>
        [shortText( "Standard" )]
        [Description( "Standard steel" )]
        STDSTEEL = 1,
        /// <summary>
        /// Stainless steel
        /// </summary>
        /// <remarks>
        /// Austenitic and Duplex are PXs for Stainless in CSIS, but are kept here for historical reasons
        /// </remarks>
        [shortText( "Stainless" )]
        [Description( "Austenitic stainless steel" )]
        STAINLESS = 2,
        /// <summary>
        /// Clad steel
        /// </summary>
        [shortText( "Clad steel" )]
        CLADSTEEL = 3,
        /// <summary>
        /// Austenitic steel. PX to Stainless in CSIS.
        /// Kept here for historical reasons.
        /// </summary>
        [shortText("Austenitic")]
        [Description("Austenitic stainless steel")]
        Austenitic = 2,
        /// <summary>
        /// Duplex steel. PX to Stainless in CSIS.
        /// Kept here for historical reasons.
        /// </summary>
        [shortText("Duplex")]
        [Description("Duplex (ferritic-austenitic) stainless steel")]
        Duplex = 4,
        /// <summary>
        /// Aluminium
        /// </summary>
        [shortText("Aluminium")]
        [Description("Aluminium alloy")]
        Aluminium = 5,
        // Materials the cross-section commands use that no copy holds, numbered from 101.
        AH36 = 101,
        Alloy = 102,
        AluminiumETP = 104,
        CCSA_CCSB = 105,
        FRP = 106,
        FRPGL30 = 107,
        HighTensile = 108,
        Intermediate = 109,
        MAluminium = 110,

        // Names the hull model uses; no evidence for their codes: appended. Aliases join names callers use for existing members.
        HSLCAlu = 111,
        NavalHull = 112
    }
}
