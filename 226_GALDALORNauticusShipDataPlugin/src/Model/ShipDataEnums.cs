namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    // Kinds of the ship data's template tables: slots, stiffener attachments, openings and the ice-class bow form.

    /// <summary>Slot identifiers of the slot templates (the hull model numbers them the same way).</summary>
    public enum SlotTypes
    {
        Unknown,
        ID1,
        ID2,
        ID3,
        ID4,
        ID5,
        ID6,
        ID7,
        ID8,
        ID9,
        // the slot template kinds the libraries plugin (207) adds on the main deck and the topside
        MainDeckExpTank,
        MainDeckLoadLine,
        MainLnDeckLoadLine,
        MainStrengthBulkhead,
        TopsideExpTank,
        TopsideLoadLine,
        TopsideLnDeckLoadLine,
        TopsideStrengthBulkhead,
        // names the cross-section plugin (269) uses
        Automatic,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        LONGITUDINAL_BULKHEAD_SIDE,
        LONGITUDINAL_BULKHEAD_WT,
        LONGITUDINAL_BULKHEAD_WT_SIDE,
        LONGITUDINAL_BULKHEAD_WT_SIDE_II,
        LONGITUDINAL_DB,
        TRANSVERSE_BULKHEAD_SIDE,
        TRANSVERSE_BULKHEAD_WT,
        TRANSVERSE_BULKHEAD_WT_SIDE_II,
        TRANSVERSE_DB,
    }

    /// <summary>Primary slot types, stored by name in the stiffener connection defaults.</summary>
    public enum PrimarySlotTypes
    {
        None,
        WT,
        D,
        DL,
        LL,
        S,
        // a key-hole slot, drawn by the scantlings connection preview (189)
        KeyHole
    }

    /// <summary>How a bracket template attaches to the stiffener (mAttachmentType).</summary>
    public enum StiffenerAttachmentTypes
    {
        Undefined,
        None,
        TripBracket,
        WebStiff,
        BackingBracket,
        // a backing plate (libraries plugin, 207)
        BackPl,
        // names the cross-section plugin (269) uses
        BottomPart,
        TopPart,
    }

    /// <summary>Shape of an opening template (mOpeningType).</summary>
    public enum OpeningTypes
    {
        Standard,
        TwoRadii,
        // names the FE analysis plugin's exporters (162) use
        Circular, Rectangular
    }

    /// <summary>Bow form for the ice-class rules (mBluntOrWedgeBow).</summary>
    public enum BluntOrWedgeBowEnum
    {
        Blunt,
        Wedge
    }

    /// <summary>Islands of a high speed craft's superstructure (mNumberOfIslands): one, the default, or two.</summary>
    public enum NumberOfIslands
    {
        [System.ComponentModel.Description("One")]
        One = 1,
        [System.ComponentModel.Description("Two")]
        Two = 2
    }

    /// <summary>Bracket of an end connection on either side (mBracketTypeAft, mBracketTypeFwd).</summary>
    public enum ELongBracketType
    {
        NoBracket = 0,
        Straight = 1,
        Curved = 2
    }

    /// <summary>
    /// Additional notation codes (mAdditionalNotation) of offshore service vessels and standby vessels, as
    /// AdditionalNotations numbers them.
    /// </summary>
    public enum AdditionalNotationShip
    {
        OffshoreServiceVesselsNoNotation = 0,
        Plus = 8,
        S = 9,
        Sc = 10,
        PlusS = 12
    }

    /// <summary>End of the stiffener a connection default applies to.</summary>
    public enum StiffenerAttachmentOrientatations
    {
        [System.ComponentModel.Description("Head")]
        Head,
        [System.ComponentModel.Description("Tail")]
        Tail,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        AT_FORWARD_LONGITUDINAL_BULKHEAD,
    }

    /// <summary>Construction the stiffener connection defaults apply to.</summary>
    public enum StiffConConstructionTypes
    {
        [System.ComponentModel.Description("Single skin")]
        SingleSkin,
        [System.ComponentModel.Description("Double skin")]
        DoubleSkin,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        WING,
    }

    /// <summary>Data-flow groups the ship data registers its parameters in.</summary>
    public enum DataFlowChannel
    {
        Geometry
    }
}
