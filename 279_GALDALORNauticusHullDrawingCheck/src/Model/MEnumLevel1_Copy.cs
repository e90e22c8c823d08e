using System;
namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model
{
    /// <summary>
    /// Members have explicit numbers that are not contiguous: 101–154, then 160 and 199. Casting an
    /// integer from a gap gives an unnamed value, not an error.
    /// </summary>
    public enum MEnumLevel1_Copy
    {
        /// <summary>
        /// Zero is the default value of this enum, so an uninitialised field reads as Undefined.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// GBOTTOM, SBOTTOM, DBOTTOM and BILGE all fall in the bottom group. Code that needs the
        /// specific kind must compare the exact member.
        /// </summary>
        GBOTTOM = 101,    /* Ship General: Bottom   */
        SBOTTOM = 102,    /* Ship General: Bottom   */
        DBOTTOM = 103,    /* Ship General: Bottom   */
        BILGE = 104,  /* Ship General: Bottom   */

        SIDE = 105,   /* Ship General: Side; Tank: Innerside */
        SHEER = 106,  /* Ship General: Sheer */
        STRDECK = 107,    /* Ship General: Weatherdeck */

        LONGBHD = 108,    /* Ship General: Longitudinal Bhd; Hatch: Spot < ~~~*/
        LWASHBHD = 109,   /* Ship General: Longitudinal Bhd */

        INNERBOTT = 110,  /* Tank: Innerbottom */
        HOPPERTANKTOP = 111,  /* Tank: Hopper Tank top */
        INNERSIDE = 112,  /* innerside */
        INNERDECK = 113,  /* Tank: Innerdeck*/
        TOPSIDE = 114,    /* Tank: Topside*/
        TRANSVBHD = 115,  /* Tank: Transverse Bhd */
        TWASHBHD = 116,   /* Tank: Transverse Wash Bhd */
        TWEENDECK = 117,  /* Hold: Tween Deck*/
        CARGODECK = 118,  /* Hold: Cargo Deck */
        WEATHERDECK = 119,    /* Hold: Weather Deck*/
        DECKHATCH = 120,
        FCLE_DECK = 121,  /* Superstructure: FCLE deck*/
        POOP_DECK = 122,  /* Superstructure: Poop deck*/

        /// <summary>
        /// Values 123–132 form the checkbox group. Keep new members outside this range unless they
        /// belong to it.
        /// </summary>
        HSIDECOAMING = 123,   /* Checkbox: */
        HENDCOAMING = 124,    /* Checkbox: */
        LSTOOL_LBHD = 125,    /* Checkbox: */
        USTOOL_LBHD = 126,    /* Checkbox: */
        LSTOOL_TBHD = 127,    /* Checkbox: */
        USTOOL_TBHD = 128,    /* Checkbox: */
        LSTOOLTOP_LBHD = 129, /* Checkbox: */
        LSTOOLTOP_TBHD = 130, /* Checkbox: */
        USTOOLBOT_LBHD = 131, /* Checkbox: */
        USTOOLBOT_TBHD = 132, /* Checkbox: */

        HOUSE_FRONT = 133,    /* Superstructure: House Front*/
        HOUSE_SIDE = 134,	/* Superstructure: House Side*/
        HOUSE_AFT = 135,  /* Superstructure: House Aft*/
        HOUSE_DECK = 136,  /* house top*/
        HOUSE_TOP = 137,  /* top of hous*/
        SUPER_FRONT = 138,    /* Superstructure: Superstructure Front*/
        SUPER_SIDE = 139, /* Superstructure: Superstructure Side*/
        SUPER_AFT = 140,  /* Superstructure: Superstructure Aft*/
        SUPER_DECK = 141, /* is Superstructure: Superstructure Top in new Enum list*/
        SUPER_TOP = 142,	/* is Superstructure: Superstructure Top in new Enum list*/
        ACCOM_DECK = 143,	/* is Superstructure: Accomodation Deck in new Enum list*/
        PLATFORM_ENG = 144,	/* End: Platform erection to suit due to engines vertical lifting */
        CASING = 145, /* Tank: Machinery Casing through tank */
        HATCHCOVER_WD = 146,  /* The weatherdeck-table is extended by the hatch coaming + the hatchcovers*/
        HATCHCOVER_SD = 147,	/* The strdeck-table is extended by the hatch coaming + the hatchcovers*/
        STRINGER_DECK = 148,
        BORDER_LINE = 149,    /* Stringer Ends 049129   441248X   466827Y shlconn between: Side & Bhd field---------------*/
        STIFFENER_PATH = 150, /* Stringer Ends 049129   441248X   466827Y shlconn between: Side & Bhd field---------------*/
        UNDEF_POS = 151,	/* For StiffenerLine: Indicates that position is not defined.---------------*/

        TRUNKDECK = 152,
        PLATFORM = 153,
        TRANSOM = 154,
        /// <summary>
        /// Numbers 155–159 are unassigned, so WETDECK does not follow TRANSOM consecutively.
        /// </summary>
        WETDECK = 160,

        DUMMY_PANEL = 199 // for Projection only

    }
}
