using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    // This namespace declaration is there to be sure that the enums can be accessed from all commands
    // without using namespaces and with access to the .Description property

    /// <summary>
    /// DistRefTest enum lists the prime points in defining stiffener conditions
    /// </summary>
    public enum DistRefTest
    {
        /// <summary>
        /// A point on a reference curve.
        /// </summary>
        [shortText("Curve")]
        DISTCURVE = 4,
        /// <summary>
        /// A point local x = 0 and local y > 0.
        /// </summary>
        [shortText("Y-axis")]
        LOCALY = 2,
        /// <summary>
        /// A point local x = 0 and local z > 0.
        /// </summary>
        [shortText("Z-axis")]
        LOCALZ = 3,
        /// <summary>
        /// A point on global +y-axis.
        /// </summary>
        [shortText("Abs Y")]
        GLOBALY = 6,
        /// <summary>
        /// A point on global +z-axis.
        /// </summary>
        [shortText("Abs Z")]
        GLOBALZ = 7
    }

    /// <summary>
    /// The members have no explicit numbers, so they run from 0 to 3 in the order listed. The
    /// default value 0 is therefore TRANSTIFF, and reordering the members changes any value already
    /// stored as a number.
    /// </summary>
    public enum ElementTypeTest
    {
        /// <summary>
        /// This member is value 0, so an unset field of this type reads as a transverse stiffener.
        /// </summary>
        [shortText("Transverse stiffener")]
        TRANSTIFF,
        /// <summary>
        /// Value 1, taken from its position in the list.
        /// </summary>
        [shortText("Main frame")]
        MAINFRAME,
        /// <summary>
        /// Value 2, taken from its position. The label begins with an apostrophe as part of the
        /// text.
        /// </summary>
        [shortText("'tween deck frame")]
        DECKFRAME,
        /// <summary>
        /// Value 3. Adding a member after this one keeps the existing numbers, while inserting one
        /// above it shifts them.
        /// </summary>
        [shortText("Floor/Deep girder")]
        FLOORGIRDER
    }

    /// <summary>
    /// Numbering starts at 1, so the default value 0 of an unset field is not one of the listed
    /// forms.
    /// </summary>
    public enum MEnumFormTest
    {
        /// <summary>
        /// No shortText is attached, so any label shown for this member has to come from somewhere
        /// other than this attribute.
        /// </summary>
        Straight = 1,
        /// <summary>
        /// Value 2 is fixed explicitly, so stored values stay valid if the order of members
        /// changes.
        /// </summary>
        Circular = 2,
        /// <summary>
        /// Value 3 is fixed explicitly, so moving this member within the list does not change it.
        /// </summary>
        Corrugated = 3,
        /// <summary>
        /// This is the only form here with a shortText. It is needed because the member name has no
        /// space, unlike the label.
        /// </summary>
        [shortText("Vertical Corrugated")]
        VerticalCorrugated = 4
    }

    /// <summary>
    /// PanelRBTest enum lists which reference points that apply on panel creation.
    /// </summary>
    public enum PanelRBTest
    {
        /// <summary> Reference points in way of forward bottom and backward upper frames. </summary>
        Continuous = 0,
        /// <summary> Only refererence points in way of backward upper frame. </summary>
        [shortText("Aft only")]
        Aft_only,
        /// <summary> Only reference points in way of forward bottom frame. </summary>
        [shortText("Forward only")]
        Forward_only
    }

    /// <summary>
    /// SteelType enum lists material used to manufacture structure. Basically used in fatigue calculation.
    /// </summary>
    public enum SteelTypeTest : int
    {
        /// <summary> Standard steel. </summary>
        [shortText("Standard")]
        STDSTEEL = MEnumSteelType.STDSTEEL,
        /// <summary> Stainless steel. </summary>
        [shortText("Stainless")]
        STAINLESS = MEnumSteelType.STAINLESS,
        /// <summary> Clad steel. </summary>
        [shortText("Clad steel")]
        CLADSTEEL = MEnumSteelType.CLADSTEEL,
    }

    /// <summary>
    /// MEnumSteelType enum lists material steel types used to manufacture structure. Basically used in fatigue calculation.
    /// <para>This enum is for use in model-code (no localized descriptions etc.)</para>
    /// <para>Don't add a spacial MEnumSteelTypeTest. Use SteelTypeTest instead (mod: Solve).</para>
    /// </summary>
    public enum MEnumSteelType : int
    {
        /// <summary> Standard steel. </summary>
        [shortText("Standard")]
        STDSTEEL = 1,
        /// <summary> Stainless steel. </summary>
        [shortText("Stainless")]
        STAINLESS,
        /// <summary> Clad steel. </summary>
        [shortText("Clad steel")]
        CLADSTEEL
    }

    /// <summary>
    /// This enum list the possible positions for panels
    /// </summary>
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("EnumLevel1", "object", false, "Position in structure")]
    public enum MEnumLevel1
    {
        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined")]
        Undefined = 0,

        /// <summary>
        /// <para>Bottom in general (Bottom).</para>
        /// </summary>
        [shortText("Bottom")]
        GBOTTOM = 101,

        /// <summary>
        /// <para>Single bottom (Bottom).</para>
        /// </summary>
        [shortText("Single bottom")]
        SBOTTOM,

        /// <summary>
        /// <para>Double bottom (Bottom).</para>
        /// </summary>
        [shortText("Double bottom")]
        DBOTTOM,

        /// <summary>
        /// <para>Panel position Bilge (Bottom).</para>
        /// </summary>
        [shortText("Bilge")]
        BILGE,

        /// <summary>
        /// <para>Side plating (Side).</para>
        /// </summary>
        [shortText("Side")]
        SIDE,

        /// <summary>
        /// <para>Sheer strake (Side).</para>
        /// </summary>
        [shortText("Sheer")]
        SHEER,

        /// <summary>
        /// <para>Strength deck (Side).</para>
        /// </summary>
        [shortText("Strength deck")]
        STRDECK,

        /// <summary>
        /// <para>Longitudinal watertight bulkhead (Side).</para>
        /// </summary>
        [shortText("Longitudinal WT bulkhead")]
        LONGBHD,

        /// <summary>
        /// <para>Longitudinal wash bulkhead (Side).</para>
        /// </summary>
        [shortText("Longitudinal wash bulkhead")]
        LWASHBHD,

        /// <summary>
        /// <para>Inner bottom (Inner).</para>
        /// </summary>
        [shortText("Inner bottom")]
        INNERBOTT,

        /// <summary>
        /// <para>Hopper tank top (Inner).</para>
        /// </summary>
        [shortText("Hopper tank top")]
        HOPPERTANKTOP,

        /// <summary>
        /// <para>Inner side (Inner).</para>
        /// </summary>
        [shortText("Inner side")]
        INNERSIDE,

        /// <summary>
        /// <para>Inner deck (Inner).</para>
        /// </summary>
        [shortText("Inner deck")]
        INNERDECK,

        /// <summary>
        /// <para>Top side (Inner).</para>
        /// </summary>
        [shortText("Top side")]
        TOPSIDE,

        /// <summary>
        /// <para>Transverse watertight bulkhead (Deck).</para>
        /// </summary>
        [shortText("Transverse WT bulkhead")]
        TRANSVBHD,

        /// <summary>
        /// <para>Transverse wash bulkhead (Deck).</para>
        /// </summary>
        [shortText("Transverse wash bulkhead")]
        TWASHBHD,

        /// <summary>
        /// <para>Tween deck (Deck).</para>
        /// </summary>
        [shortText("Tween deck")]
        TWEENDECK,

        /// <summary>
        /// <para>Deck for cargo (Deck).</para>
        /// </summary>
        [shortText("Deck for cargo")]
        CARGODECK,

        /// <summary>
        /// <para>Weather deck (Deck).</para>
        /// </summary>
        [shortText("Weather deck")]
        WEATHERDECK,

        /// <summary>
        /// <para>Weather deck between hatches (Deck).</para>
        /// </summary>
        [shortText("Deck between hatches")]
        DECKHATCH,

        /// <summary>
        /// <para>Forecastle deck (Deck).</para>
        /// </summary>
        [shortText("Forecastle deck")]
        FCLE_DECK,

        /// <summary>
        /// <para>Poop deck (Deck).</para>
        /// </summary>
        [shortText("Poop deck")]
        POOP_DECK,

        /// <summary>
        /// <para>Hatch side coaming (Other).</para>
        /// </summary>
        [shortText("Hatch side coaming")]
        HSIDECOAMING,

        /// <summary>
        /// <para>Hatch end coaming (Other).</para>
        /// </summary>
        [shortText("Hatch end coaming")]
        HENDCOAMING,

        /// <summary>
        /// <para>Lower stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Lower stool, long bhd")]
        LSTOOL_LBHD,

        /// <summary>
        /// <para>Upper stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Upper stool, long bhd")]
        USTOOL_LBHD,

        /// <summary>
        /// <para>Lower stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Lower stool, trv bhd")]
        LSTOOL_TBHD,

        /// <summary>
        /// <para>Upper stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Upper stool, trv bhd")]
        USTOOL_TBHD,

        /// <summary>
        /// <para>Top of lower stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Top of lower stool, long bhd")]
        LSTOOLTOP_LBHD,

        /// <summary>
        /// <para>Top of lower stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Top of lower stool, trv bhd")]
        LSTOOLTOP_TBHD,

        /// <summary>
        /// <para>Bottom of upper stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Bottom of upper stool, long bhd")]
        USTOOLBOT_LBHD,

        /// <summary>
        /// <para>Bottom of upper stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Bottom of upper stool, trv bhd")]
        USTOOLBOT_TBHD,

        /// <summary>
        /// <para>Deck house, front bulkhead (Other).</para>
        /// </summary>
        [shortText("Deck house, front bulkhead")]
        HOUSE_FRONT,

        /// <summary>
        /// <para>Deck house, side plating (Other).</para>
        /// </summary>
        [shortText("Deck house, side")]
        HOUSE_SIDE,

        /// <summary>
        /// <para>Deck house, aft bulkhead (Other).</para>
        /// </summary>
        [shortText("Deck house, aft bulkhead")]
        HOUSE_AFT,

        /// <summary>
        /// <para>Deck house, deck (Other).</para>
        /// </summary>
        [shortText("Deck in a deckhouse")]
        HOUSE_DECK,

        /// <summary>
        /// <para>Top of deckhouse (Other).</para>
        /// </summary>
        [shortText("Top of deckhouse")]
        HOUSE_TOP,

        /// <summary>
        /// <para>Superstructure, front bulkhead (Other).</para>
        /// </summary>
        [shortText("Superstructure, front bulkhead")]
        SUPER_FRONT,

        /// <summary>
        /// <para>Superstructure, side plating (Other).</para>
        /// </summary>
        [shortText("Superstructure, side")]
        SUPER_SIDE,

        /// <summary>
        /// <para>Superstructure, aft bulkhead (Other).</para>
        /// </summary>
        [shortText("Superstructure, aft bulkhead")]
        SUPER_AFT,

        /// <summary>
        /// <para>Superstructure, deck (Other).</para>
        /// </summary>
        [shortText("Deck in a superstructure")]
        SUPER_DECK,

        /// <summary>
        /// <para>Top of Superstructure (Other).</para>
        /// </summary>
        [shortText("Top of a superstructure")]
        SUPER_TOP,

        /// <summary>
        /// <para>Accomodation deck.</para>
        /// </summary>
        [shortText("Accomodation deck")]
        ACCOM_DECK,

        /// <summary>
        /// <para>Platform deck in engine room.</para>
        /// </summary>
        [shortText("Platform deck in engine room")]
        PLATFORM_ENG,

        /// <summary>
        /// <para>Machinery casing.</para>
        /// </summary>
        [shortText("Machinery casing")]
        CASING,

        /// <summary>
        /// <para>Hatch cover of weather deck panels.</para>
        /// </summary>
        [shortText("Hatch cover on weather deck")]
        HATCHCOVER_WD,

        /// <summary>
        /// <para>Hatch cover of sheltered deck panels.</para>
        /// </summary>
        [shortText("Hatch cover on sheltered deck")]
        HATCHCOVER_SD,

        /// <summary>
        /// <para>Stringer deck.</para>
        /// </summary>
        [shortText("Stringer deck")]
        STRINGER_DECK,

        /// <summary>
        /// <para>Border line (for girders).</para>
        /// </summary>
        [shortText("Border line (for girders etc)")]
        BORDER_LINE,

        /// <summary>
        /// <para>Reference path for stiffeners on transverse panels.</para>
        /// </summary>
        [shortText("Path for stiffeners on transv. panels")]
        STIFFENER_PATH,

        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined (no rules)")]
        UNDEF_POS,

        /// <summary>
        /// <para>Trunk deck.</para>
        /// </summary>
        [shortText("Trunk deck")]
        TRUNKDECK,

        /// <summary>
        /// <para>Platform.</para>
        /// </summary>
        [shortText("Platform")]
        PLATFORM,

        /// <summary>
        /// <para>Dummy panel.</para>
        /// </summary>
        [shortText("Dummy panel")]
        DUMMY_PANEL = 199
    }

    #region MEnumLevel1Test
    /// <summary>
    /// Each member copies its number from the matching MEnumLevel1 member, so a cast in either
    /// direction keeps the same position (for example GBOTTOM is 101 in both). The Level 1 values
    /// after GBOTTOM are numbered by position: SBOTTOM is 102, DBOTTOM 103 and so on up to PLATFORM
    /// at 153. Inserting or reordering members there renumbers every later member, and those
    /// numbers flow through to this enum as well. DUMMY_PANEL is set to 199 explicitly, so it does
    /// not move. MEnumLevel1.PLATFORM (153) has no member here, so casting it to this type gives a
    /// bare number with no name or shortText.
    /// </summary>
    public enum MEnumLevel1Test
    {
        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined")]
        Undefined = MEnumLevel1.Undefined,


    /// <summary>
    /// <para>Bottom in general (Bottom).</para>
    /// </summary>
        [shortText("Bottom")]
        GBOTTOM = MEnumLevel1.GBOTTOM,

        /// <summary>
        /// <para>Single bottom (Bottom).</para>
        /// </summary>
        [shortText("Single bottom")]
        SBOTTOM = MEnumLevel1.SBOTTOM,

        /// <summary>
        /// <para>Double bottom (Bottom).</para>
        /// </summary>
        [shortText("Double bottom")]
        DBOTTOM = MEnumLevel1.DBOTTOM,

        /// <summary>
        /// <para>Panel position Bilge (Bottom).</para>
        /// </summary>
        [shortText("Bilge")]
        BILGE = MEnumLevel1.BILGE,

        /// <summary>
        /// <para>Side plating (Side).</para>
        /// </summary>
        [shortText("Side")]
        SIDE = MEnumLevel1.SIDE,

        /// <summary>
        /// <para>Sheer strake (Side).</para>
        /// </summary>
        [shortText("Sheer")]
        SHEER = MEnumLevel1.SHEER,

        /// <summary>
        /// <para>Strength deck (Side).</para>
        /// </summary>
        [shortText("Strength deck")]
        STRDECK = MEnumLevel1.STRDECK,

        /// <summary>
        /// <para>Longitudinal watertight bulkhead (Side).</para>
        /// </summary>
        [shortText("Longitudinal WT bulkhead")]
        LONGBHD = MEnumLevel1.LONGBHD,

        /// <summary>
        /// <para>Longitudinal wash bulkhead (Side).</para>
        /// </summary>
        [shortText("Longitudinal wash bulkhead")]
        LWASHBHD = MEnumLevel1.LWASHBHD,

        /// <summary>
        /// <para>Inner bottom (Inner).</para>
        /// </summary>
        [shortText("Inner bottom")]
        INNERBOTT = MEnumLevel1.INNERBOTT,

        /// <summary>
        /// <para>Hopper tank top (Inner).</para>
        /// </summary>
        [shortText("Hopper tank top")]
        HOPPERTANKTOP = MEnumLevel1.HOPPERTANKTOP,

        /// <summary>
        /// <para>Inner side (Inner).</para>
        /// </summary>
        [shortText("Inner side")]
        INNERSIDE = MEnumLevel1.INNERSIDE,

        /// <summary>
        /// <para>Inner deck (Inner).</para>
        /// </summary>
        [shortText("Inner deck")]
        INNERDECK = MEnumLevel1.INNERDECK,

        /// <summary>
        /// <para>Top side (Inner).</para>
        /// </summary>
        [shortText("Top side")]
        TOPSIDE = MEnumLevel1.TOPSIDE,

        /// <summary>
        /// <para>Transverse watertight bulkhead (Deck).</para>
        /// </summary>
        [shortText("Transverse WT bulkhead")]
        TRANSVBHD = MEnumLevel1.TRANSVBHD,

        /// <summary>
        /// <para>Transverse wash bulkhead (Deck).</para>
        /// </summary>
        [shortText("Transverse wash bulkhead")]
        TWASHBHD = MEnumLevel1.TWASHBHD,

        /// <summary>
        /// <para>Tween deck (Deck).</para>
        /// </summary>
        [shortText("Tween deck")]
        TWEENDECK = MEnumLevel1.TWEENDECK,

        /// <summary>
        /// <para>Deck for cargo (Deck).</para>
        /// </summary>
        [shortText("Deck for cargo")]
        CARGODECK = MEnumLevel1.CARGODECK,

        /// <summary>
        /// <para>Weather deck (Deck).</para>
        /// </summary>
        [shortText("Weather deck")]
        WEATHERDECK = MEnumLevel1.WEATHERDECK,

        /// <summary>
        /// <para>Weather deck between hatches (Deck).</para>
        /// </summary>
        [shortText("Deck between hatches")]
        DECKHATCH = MEnumLevel1.DECKHATCH,

        /// <summary>
        /// <para>Forecastle deck (Deck).</para>
        /// </summary>
        [shortText("Forecastle deck")]
        FCLE_DECK = MEnumLevel1.FCLE_DECK,

        /// <summary>
        /// <para>Poop deck (Deck).</para>
        /// </summary>
        [shortText("Poop deck")]
        POOP_DECK = MEnumLevel1.POOP_DECK,

        /// <summary>
        /// <para>Hatch side coaming (Other).</para>
        /// </summary>
        [shortText("Hatch side coaming")]
        HSIDECOAMING = MEnumLevel1.HSIDECOAMING,

        /// <summary>
        /// <para>Hatch end coaming (Other).</para>
        /// </summary>
        [shortText("Hatch end coaming")]
        HENDCOAMING = MEnumLevel1.HENDCOAMING,

        /// <summary>
        /// <para>Lower stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Lower stool, long bhd")]
        LSTOOL_LBHD = MEnumLevel1.LSTOOL_LBHD,

        /// <summary>
        /// <para>Upper stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Upper stool, long bhd")]
        USTOOL_LBHD = MEnumLevel1.USTOOL_LBHD,

        /// <summary>
        /// <para>Lower stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Lower stool, trv bhd")]
        LSTOOL_TBHD = MEnumLevel1.LSTOOL_TBHD,

        /// <summary>
        /// <para>Upper stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Upper stool, trv bhd")]
        USTOOL_TBHD = MEnumLevel1.USTOOL_TBHD,

        /// <summary>
        /// <para>Top of lower stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Top of lower stool, long bhd")]
        LSTOOLTOP_LBHD = MEnumLevel1.LSTOOLTOP_LBHD,

        /// <summary>
        /// <para>Top of lower stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Top of lower stool, trv bhd")]
        LSTOOLTOP_TBHD = MEnumLevel1.LSTOOLTOP_TBHD,

        /// <summary>
        /// <para>Bottom of upper stool at longitudinal bulkhead (Other).</para>
        /// </summary>
        [shortText("Bottom of upper stool, long bhd")]
        USTOOLBOT_LBHD = MEnumLevel1.USTOOLBOT_LBHD,

        /// <summary>
        /// <para>Bottom of upper stool at transverse bulkhead (Other).</para>
        /// </summary>
        [shortText("Bottom of upper stool, trv bhd")]
        USTOOLBOT_TBHD = MEnumLevel1.USTOOLBOT_TBHD,

        /// <summary>
        /// <para>Deck house, front bulkhead (Other).</para>
        /// </summary>
        [shortText("Deck house, front bulkhead")]
        HOUSE_FRONT = MEnumLevel1.HOUSE_FRONT,

        /// <summary>
        /// <para>Deck house, side plating (Other).</para>
        /// </summary>
        [shortText("Deck house, side")]
        HOUSE_SIDE = MEnumLevel1.HOUSE_SIDE,

        /// <summary>
        /// <para>Deck house, aft bulkhead (Other).</para>
        /// </summary>
        [shortText("Deck house, aft bulkhead")]
        HOUSE_AFT = MEnumLevel1.HOUSE_AFT,

        /// <summary>
        /// <para>Deck house, deck (Other).</para>
        /// </summary>
        [shortText("Deck in a deckhouse")]
        HOUSE_DECK = MEnumLevel1.HOUSE_DECK,

        /// <summary>
        /// <para>Top of deckhouse (Other).</para>
        /// </summary>
        [shortText("Top of deckhouse")]
        HOUSE_TOP = MEnumLevel1.HOUSE_TOP,

        /// <summary>
        /// <para>Superstructure, front bulkhead (Other).</para>
        /// </summary>
        [shortText("Superstructure, front bulkhead")]
        SUPER_FRONT = MEnumLevel1.SUPER_FRONT,

        /// <summary>
        /// <para>Superstructure, side plating (Other).</para>
        /// </summary>
        [shortText("Superstructure, side")]
        SUPER_SIDE = MEnumLevel1.SUPER_SIDE,

        /// <summary>
        /// <para>Superstructure, aft bulkhead (Other).</para>
        /// </summary>
        [shortText("Superstructure, aft bulkhead")]
        SUPER_AFT = MEnumLevel1.SUPER_AFT,

        /// <summary>
        /// <para>Superstructure, deck (Other).</para>
        /// </summary>
        [shortText("Deck in a superstructure")]
        SUPER_DECK = MEnumLevel1.SUPER_DECK,

        /// <summary>
        /// <para>Top of Superstructure (Other).</para>
        /// </summary>
        [shortText("Top of a superstructure")]
        SUPER_TOP = MEnumLevel1.SUPER_TOP,

        /// <summary>
        /// <para>Accomodation deck.</para>
        /// </summary>
        [shortText("Accomodation deck")]
        ACCOM_DECK = MEnumLevel1.ACCOM_DECK,

        /// <summary>
        /// <para>Platform deck in engine room.</para>
        /// </summary>
        [shortText("Platform deck in engine room")]
        PLATFORM_ENG = MEnumLevel1.PLATFORM_ENG,

        /// <summary>
        /// <para>Machinery casing.</para>
        /// </summary>
        [shortText("Machinery casing")]
        CASING = MEnumLevel1.CASING,

        /// <summary>
        /// <para>Hatch cover of weather deck panels.</para>
        /// </summary>
        [shortText("Hatch cover on weather deck")]
        HATCHCOVER_WD = MEnumLevel1.HATCHCOVER_WD,

        /// <summary>
        /// <para>Hatch cover of sheltered deck panels.</para>
        /// </summary>
        [shortText("Hatch cover on sheltered deck")]
        HATCHCOVER_SD = MEnumLevel1.HATCHCOVER_SD,

        /// <summary>
        /// <para>Stringer deck.</para>
        /// </summary>
        [shortText("Stringer deck")]
        STRINGER_DECK = MEnumLevel1.STRINGER_DECK,

        /// <summary>
        /// <para>Border line (for girders).</para>
        /// </summary>
        [shortText("Border line (for girders etc)")]
        BORDER_LINE = MEnumLevel1.BORDER_LINE,

        /// <summary>
        /// <para>Reference path for stiffeners on transverse panels.</para>
        /// </summary>
        [shortText("Path for stiffeners on transv. panels")]
        STIFFENER_PATH = MEnumLevel1.STIFFENER_PATH,

        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined (no rules)")]
        UNDEF_POS = MEnumLevel1.UNDEF_POS,

        /// <summary>
        /// <para>Trunk deck.</para>
        /// </summary>
        [shortText("Trunk deck")]
        TRUNKDECK = MEnumLevel1.TRUNKDECK,

        /// <summary>
        /// <para>Dummy panel.</para>
        /// </summary>
        [shortText("Dummy panel")]
        DUMMY_PANEL = MEnumLevel1.DUMMY_PANEL,
    }
#endregion
    #region MEnumLevel2
    /// <summary>
    /// This enum list the possible positions for girders described by Level 1 property and Level 2 property
    /// </summary>
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("EnumLevel2", "object", false, "Level 2 position in structure")]
    public enum MEnumLevel2
    {
        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined")]
        Undefined = 0,

        /// <summary>
        /// <para>Longitudinal girder.</para>
        /// </summary>
        [shortText("Long. girder")]
        LGIRDER = 201,

        /// <summary>
        /// <para>Transverse girder.</para>
        /// </summary>
        [shortText("Transv. girder")]
        TGIRDER,

        /// <summary>
        /// <para>Vertical girder.</para>
        /// </summary>
        [shortText("Vertical girder")]
        VGIRDER,

        /// <summary>
        /// <para>Transverse web frame. Point of discontinuty for stiffeners.</para>
        /// </summary>
        [shortText("Transverse web frame")]
        WEBFRAME,

        /// <summary>
        /// <para>Transverse web frame. Supporting web for web frames in combined panels.</para>
        /// </summary>
        [shortText("Transverse web frame")]
        TWEBFRAME = 204,

        /// <summary>
        /// <para>Longitudinal web frame.</para>
        /// </summary>
        [shortText("Longitudinal web frame")]
        LWEBFRAME = 205,

        /// <summary>
        /// <para>Stringer in other part sides etc.</para>
        /// </summary>
        [shortText("Stringer")]
        STRINGER,

        /// <summary>
        /// <para>Floor inner sides and stool.</para>
        /// </summary>
        [shortText("Floor")]
        FLOOR,

        /// <summary>
        /// <para>Cross tie in double bottom.</para>
        /// </summary>
        [shortText("Cross tie")]
        CROSSTIE,

        /// <summary>
        /// <para>Bracket in general.</para>
        /// </summary>
        [shortText("Bracket in general")]
        BRACKET,

        /// <summary>
        /// <para>Upper bracket.</para>
        /// </summary>
        [shortText("Upper bracket")]
        UBRACKET,

        /// <summary>
        /// <para>Lower bracket.</para>
        /// </summary>
        [shortText("Lower bracket")]
        LBRACKET,

        /// <summary>
        /// <para>Girder flange.</para>
        /// </summary>
        [shortText("Girder flange")]
        GIRDERFLG,
    }

    /// <summary>
    /// Each member takes its number from MEnumLevel2, so casting between the two keeps the value
    /// (for example LGIRDER is 201 in both). In MEnumLevel2, WEBFRAME is numbered by position (201,
    /// 202, 203, then 204), and TWEBFRAME is set to 204 explicitly. Both names therefore share the
    /// value 204 and carry the same label, so once a value is stored as a number they cannot be
    /// told apart. Here WEBFRAME stands for 204. LWEBFRAME is fixed at 205, so adding a member
    /// between TGIRDER and WEBFRAME would shift WEBFRAME to 205 and make it collide with LWEBFRAME.
    /// </summary>
    public enum MEnumLevel2Test
    {
        /// <summary>
        /// <para>Position not defined.</para>
        /// </summary>
        [shortText("Undefined")]
        Undefined = MEnumLevel2.Undefined,



        /// <summary>
        /// <para>Longitudinal girder.</para>
        /// </summary>
      [shortText("Long. girder")]
        LGIRDER = MEnumLevel2.LGIRDER,

        /// <summary>
        /// <para>Transverse girder.</para>
        /// </summary>
        [shortText("Transv. girder")]
        TGIRDER = MEnumLevel2.TGIRDER,

        /// <summary>
        /// <para>Vertical girder.</para>
        /// </summary>
        [shortText("Vertical girder")]
        VGIRDER = MEnumLevel2.VGIRDER,

        /// <summary>
        /// <para>Transverse web frame. Point of discontinuty for stiffeners.</para>
        /// </summary>
        [shortText("Transverse web frame")]
        WEBFRAME = MEnumLevel2.WEBFRAME,

        /// <summary>
        /// <para>Longitudinal web frame.</para>
        /// </summary>
        [shortText("Longitudinal web frame")]
        LWEBFRAME = MEnumLevel2.LWEBFRAME,

        /// <summary>
        /// <para>Stringer in other part sides etc.</para>
        /// </summary>
        [shortText("Stringer")]
        STRINGER = MEnumLevel2.STRINGER,

        /// <summary>
        /// <para>Floor inner sides and stool.</para>
        /// </summary>
        [shortText("Floor")]
        FLOOR = MEnumLevel2.FLOOR,

        /// <summary>
        /// <para>Cross tie in double bottom.</para>
        /// </summary>
        [shortText("Cross tie")]
        CROSSTIE = MEnumLevel2.CROSSTIE,

        /// <summary>
        /// <para>Bracket in general.</para>
        /// </summary>
        [shortText("Bracket in general")]
        BRACKET = MEnumLevel2.BRACKET,

        /// <summary>
        /// <para>Upper bracket.</para>
        /// </summary>
        [shortText("Upper bracket")]
        UBRACKET = MEnumLevel2.UBRACKET,

        /// <summary>
        /// <para>Lower bracket.</para>
        /// </summary>
        [shortText("Lower bracket")]
        LBRACKET = MEnumLevel2.LBRACKET,

        /// <summary>
        /// <para>Girder flange.</para>
        /// </summary>
        [shortText("Girder flange")]
        GIRDERFLG = MEnumLevel2.GIRDERFLG,
    }
    #endregion
} // end namespace
