namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Type of support bracket
    /// </summary>
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("EnumBracketType", "object", false, "Type of Support bracket")]
    public enum EBracketType
    {
        /// <summary> No bracket</summary>
        [Basis.shortText("No bracket")] NOBRACKET,

        /// <summary> Triangular bracket </summary>
        [Basis.shortText("Triangular")] TRIANGULAR,

        /// <summary> Circular bracket</summary>
        [Basis.shortText("Circular")] CIRCULAR
    }

    /// <summary>
    /// Type of heel
    /// </summary>
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("EnumHeelType", "object", false, "Type of Heel")]
    public enum EHeelType
    {
        /// <summary> Conventional heel</summary>
        CONVENTIONAL,

        /// <summary> Soft heel </summary>
        SOFTHEEL,

        /// <summary> Tight collar</summary>
        TIGHTCOLLAR
    }

    /// <summary>
    /// Type of support
    /// </summary>
    [GALDALOR.ShipRules.Common.RuleInterfaceVisible("EnumSupportType", "object", false, "Type of Support")]
    public enum ESuppStiffener
    {
        /// <summary>
        /// No web stiffener
        /// </summary>
        NOWEBSTIFF,
        /// <summary>
        /// Supporting web stiffener aft
        /// </summary>
        SUPPWEBSTIFFAFT,
        /// <summary>
        /// Supporting web stiffener forward
        /// </summary>
        SUPPWEBSTIFFFWD,
        /// <summary>
        /// Triangular bracket aft
        /// </summary>
        TRIBRACKETAFT,
        /// <summary>
        /// Triangular bracket forward
        /// </summary>
        TRIBRACKETFWD
    }

    /// <summary>
    /// Undefined is first, so it is the value 0 and the default of an unset field.
    /// </summary>
    public enum EWeldedTo
    {
        Undefined,
        STIFF_FLANGE,
        STIFF_WEB
    }

    public enum EndConn
    {
        /// <summary>
        /// The values are fixed at 0 to 20 and are in step with their positions, so they can be
        /// used as indexes from 0 to 20.
        /// </summary>
        WEBSTIFF1 = 0,
        WEBSTIFF2 = 1,
        WEBSTIFF3 = 2,
        WEBSTIFF4 = 3,
        WEBSTIFF5 = 4,
        WEBSTIFF6 = 5,
        WEBSTIFF7 = 6,
        WEBSTIFF8 = 7,
        WEBSTIFF9 = 8,
        STIFFSOFTTOE4 = 9,
        STIFFSOFTTOE5 = 10,
        STIFFSOFTTOE6 = 11,
        STIFFSOFTTOE7 = 12,
        TBRACKET4 = 13,
        TBRACKET5 = 14,
        TBRACKET6 = 15,
        TBRACKET7 = 16,
        TBRACKETSOFTTOE4 = 17,
        TBRACKETSOFTTOE5 = 18,
        TBRACKETSOFTTOE6 = 19,
        TBRACKETSOFTTOE7 = 20,
    }

    /// <summary>
    /// Type of selection
    /// </summary>
    public enum EnumSelectType
    {
        /// <summary>
        /// Undefined is 0 and is the default selection type. The other members count up from 1 in
        /// the order they are listed, so inserting a member shifts every value after it.
        /// </summary>
        Undefined,
        Extent,
        CrossSection,
        Panel,
        Segment,
        Plate,
        Stiffener,
        Node,
        Lcp,
        Epp,
        Compartment,
        Cell,
        FEAResult,
        Status,
        CutOut,
        TransStiffener,
        HotSpot,
    }

    /// <summary>
    /// Type of Stiffener
    /// </summary>
    public enum HgEnumStiffeningGrad
    {
        /// <summary>
        /// Undefined is 0, so an unset stiffening grade does not read as Primary.
        /// </summary>
        Undefined,
        /// <summary> Primary stiffener </summary>
        Primary,
        /// <summary> Stiffener</summary>
        Secondary,
        /// <summary> Transverse frame</summary>
        TransverseFrame
    }

    public enum MEnumAnalysisObjectType
    {
        /// <summary>
        /// Undefined is 0. Adding members anywhere except at the end changes the values of the
        /// members that follow.
        /// </summary>
        Undefined,
        HullGirderCalc,
        GlobalULS,
        PrescriptiveCalc,
        ShearFlow,
        Fatigue,
        ShearFlowS11A,
    }

    /// <summary>
    /// Type of measurements 
    /// </summary>
    public enum MEnumAngMode
    {
        /// <summary>
        /// RADIANS is 0, so it is the default mode for an unset field.
        /// </summary>
        RADIANS, DEGREES
    }

    /// <summary>
    /// Type of BitMap
    /// </summary>
    public enum MEnumBitMapRC
    {
        /// <summary>
        /// Undefined type
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// This is the only named bitmap value besides Undefined. Any other integer cast to this
        /// enum is still accepted but has no name.
        /// </summary>
        CM_3_PLATE = 693,
    }

    /// <summary>
    /// Comparison for calculation
    /// </summary>
    public enum MEnumComparison
    {
        // \brief To be used in the distribution of non-structural mass

        ///<summary>
        ///Less than or equal
        ///</summary>
        LEQ,
        ///<summary>
        ///Greater than or equal
        ///</summary>
        GEQ,
        ///<summary>
        ///Equal
        ///</summary>
        EQ,
        ///<summary>
        ///Nearest
        ///</summary>
        NEAREST
    }

    public enum MEnumCompartmentType
    {
        Undefined = 0,
        /// <summary>
        /// VOIDSPACE is 100, which leaves the values between 1 and 99 without names. The default of
        /// 0 reads as Undefined.
        /// </summary>
        VOIDSPACE = 100
    }

    public enum MEnumCutOutplacement
    {
        /// <summary>
        /// The first value is 1, so the default value 0 of an MEnumCutOutplacement field does not
        /// match any named member.
        /// </summary>
        Panel = 1,  //Nodetyp A
        Segment,
        Node,
        Stiffener
    }

    public enum MEnumDirection
    {
        Undefined,
        LEFT,
        RIGHT
    }

    /// <summary>
    /// Reference for distance measurement
    /// </summary>
    public enum MEnumDistRef
    {
        /// <summary> Undefined</summary>
        [Basis.shortText("Undefined")]
        UNDEFINED,

        /// <summary> Local X</summary>
        [Basis.shortText("Local X")]
        LOCALX,

        /// <summary> Local Y</summary>
        [Basis.shortText("Local Y")]
        LOCALY,

        /// <summary> Local Z</summary>
        [Basis.shortText("Local Z")]
        LOCALZ,

        /// <summary> Along curve</summary>
        [Basis.shortText("Along Curve")]
        DISTCURVE,

        /// <summary> Global X</summary>
        [Basis.shortText("Global X")]
        GLOBALX,

        /// <summary> Global Y</summary>
        [Basis.shortText("Global Y")]
        GLOBALY,

        /// <summary> Global Z</summary>
        [Basis.shortText("Global Z")]
        GLOBALZ
    }

    /// <summary>
    /// Type of element
    /// </summary>
    public enum MEnumElementType
    {
        Undefined = 0,
        S3longitudinal,
        U3element,
        CurvedElement,
        CutOutCN301,
        FreeEdgeElement,
        S3transverse,
        /// <summary>
        /// The explicit 7 matches the position that follows on from S3transverse (6). The members
        /// after it continue from this value: CutOutLongStiffened is 8 and CutOutTransvStiffened is
        /// 11.
        /// </summary>
        DummyPanel = 7,
        CutOutLongStiffened,
        CutOutTransvStiffenedWithSecStiff,
        CutOutU3,
        CutOutTransvStiffened,
    }
    /// <summary>
    /// Number of end brackets
    /// </summary>
    public enum MEnumEndBracket
    {
        NONE,
        SINGLE,
        DOUBLE,
    }
    /// <summary>
    /// Type of end connection
    /// </summary>
    public enum MEnumEndConnectionTypes
    {
        Undefined = 0,
        ACONNECT,
        BCONNECT,
        CCONNECT
    }
    /// <summary>
    /// Type of Error
    /// </summary>
    public enum MEnumError
    {
        /// <summary>
        /// Success is 0 and every failure is negative, so callers can check for failure with a
        /// result &lt; 0.
        /// </summary>
        MSuccess = 0,
        MFailed = -1,
        MNullPointer = -2,
        MNegativeValueNotApplicable = -3,
        MZeroValueNotApplicable = -4,
        MPositiveValueNotApplicable = -5,
        MAbnormalValue = -6,
        MNotValidType = -7
    }

    public enum MEnumFatLogFileOption
    {
        /// <summary> if selected, no logfile will be written </summary>
        DoNotWrite,

        /// <summary> if selected, the new logfile will be written to the fatigue directory </summary>
        WriteToFatigueDir,

        /// <summary> if selected, the new logfile will be written to the temp directory </summary>
        WriteToTemp
    }
    /// <summary>
    /// Flange side of sturdy
    /// </summary>
    public enum MEnumFlangeOrientation
    {
        Undefined,
        Left,
        Right
    }
    /// <summary>
    /// Line Form type
    /// </summary>
    public enum MEnumForm
    {
        /// <summary> No form/line type </summary>
        [Basis.shortText("None")]
        NoForm = 0,

        /// <summary> Straight line</summary>
        [Basis.shortText("Straight")]
        Straight = 1,

        /// <summary> Circular line </summary> 
        [Basis.shortText("Circular")]
        Circular = 2,

        /// <summary> Corrugated </summary> 
        [Basis.shortText("Corrugated")]
        Corrugated = 3,

        /// <summary> Vertical Corrugated </summary> 
        [Basis.shortText("Vertical Corrugated")]
        VerticalCorrugated = 4
    }

    public enum MEnumFormGUI
    {
        // Constrained the form type to the two line types that are supported.
        // Need to make sure that user sees only "Straight" and "Circular" as FormType options in the table.
        // DO NOT add & DO NOT change the below two enum sequence ID, else, it will impact the MCM Level 2 component and which will give wrong relation on Table text.
        /// <summary> Straight </summary>
        [Basis.shortText("Straight")]
        Straight = 1 /* do not change priority */,

        /// <summary> Circular </summary> 
        [Basis.shortText("Circular")]
        Circular = 2 /* do not change priority */,
    }
    /// <summary>
    /// Type of Hull States Analysis type
    /// </summary>
    public enum MEnumHULSAnalysisType
    {
        /// <summary>
        /// Loads for container ship scantling
        /// </summary>
        ContainerULS,
        /// <summary>
        /// Loads for offshore ship scantling
        /// </summary>
        OffshoreULS,
        // Analysis kind the commands use that no copy holds, appended.
        Efficiency
    }
    /// <summary>
    /// Type of line-line intersections 
    /// </summary>
    public enum MEnumIntersect
    {
        /// <summary>
        /// Zero is kept for Undefined, so an intersection result that has never been set does not
        /// read as a real case. Note that CIRX2B, with a value of 3, comes before CIRX2A, which is
        /// 4.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Single point intersection
        /// </summary>
        CIRX0A = 1,
        /// <summary>
        /// At least one common point  
        /// </summary>
        CIRX1,
        /// <summary>
        /// Lines intersect in one common straight segment
        /// </summary>
        CIRX2B,
        /// <summary>
        /// At least two common points. In this case straight lines intersect 
        /// in one common segment
        /// </summary>
        CIRX2A,
        /// <summary>
        /// Zero length intersection 
        /// </summary>
        CIRX0B
    }

    /// <summary>
    /// Level 2 element types shown in the GUI
    /// </summary>
    public enum MEnumLevel2GUI
    {
        /// <summary> Undefined</summary>
        [Basis.shortText("Undefined")]
        Undefined = 0,            // Undefined (only for initialization)

        // Primary GUI Class
        /// <summary> Longitudinal girder</summary>
        [Basis.shortText("Long. girder")]
        LGIRDER = 201,      // Longitudinal girder - for displaying ore girder

        /// <summary> Transverse girder</summary>
        [Basis.shortText("Transv. girder")]
        TGIRDER = (int)MEnumLevel3Element.TGIRDER,      // Transverse girder

        /// <summary> Vertical Girder</summary>
        [Basis.shortText("Vertical girder")]
        VGIRDER = 203,      // Vertical girder

        /// <summary> Transverse web frame</summary>
        [Basis.shortText("Transverse web frame")]
        WEBFRAME = 204,   // Transverse web frame

        /// <summary> Longitudinal web frame</summary>
        [Basis.shortText("Longitudinal web frame")]
        LWEBFRAME = 205,      // Longitudinal web frame

        /// <summary> Stringer</summary>
        [Basis.shortText("Stringer")]
        STRINGER = 206,     // Stringer

        /// <summary> Floor</summary>
        [Basis.shortText("Floor")]
        FLOOR = 207,     // Floor

        /// <summary> Transverse break</summary>
        [Basis.shortText("Cross tie")]
        CROSSTIE = 208,    // Transverse break

        /// <summary> In general</summary>
        [Basis.shortText("Bracket in general")]
        BRACKET = 209,      // In general

        /// <summary> Upper bracket</summary>
        [Basis.shortText("Upper bracket")]
        UBRACKET = 210,    // Upper bracket

        /// <summary> lower bracket</summary>
        [Basis.shortText("Lower bracket")]
        LBRACKET = 211,

        /// <summary> Girder flange</summary>
        [Basis.shortText("Girder flange")]
        GIRDERFLG = 212,
    }

    /// <summary>
    /// Level 3 element types
    /// </summary>
    public enum MEnumLevel3Element
    {
        // Sequence may NOT BE MANIPULATED - see HULL_MAT_MigrateTGIRDERs !!!
        // also used in LevelChange !!
        Undefined = 0, // Undefined (only for initialization)
        /// <summary>
        /// TGIRDER is 202, which is inside the range used by MEnumLevel2GUI. MEnumLevel2GUI.TGIRDER
        /// takes its value from this member, so changing it also changes the GUI value.
        /// </summary>
        TGIRDER = 202,		// Transverse girder

        // Secondary Section Classes
        PLATE = 301,			// Plate
        /// <summary>
        /// The members from here on count up from PLATE = 301: LSTIF is 302 and LBRACKET_MFRAME is
        /// 315. Inserting or reordering members shifts every value after that point.
        /// </summary>
        LSTIF ,			// Longitudinal stiffener
        TSTIF ,			// Transverse stiffener
        HSTIF ,			// Horizontal stiffener (in the o-o-x-section)
        VSTIF ,			// Vertical stiffener
        GSTIF ,			// Girder stiffener (in the o-o-cross-section)
        MFRAME ,		// Main frame
        TDFRAME ,		// Tween deck frame

        // Supp. Sect Classes
        STRUT ,			// Strut
        FREEFLANGE ,	// Free stiffener web flange
        FLANGERING ,	// Ring flange /a hole

        SHEDDERPLATE ,	// Vertical end connection

        GUSSETPLATE ,	// Diagonal instead of a vertical end connection
        UBRACKET_MFRAME,// Upper bracket for transverse web frames

        LBRACKET_MFRAME // Lower bracket for transverse web frames
    }

    /// <summary>
    /// Direction of lines
    /// </summary>
    public enum MEnumLineDirection
    {
        Undefined,
        Horizontal,
        Vertical
    }

    /// <summary>
    /// 	extrapolation types of curves
    /// </summary>
    public enum MEnumLinearityType
    {
        /// <summary>
        /// Horizontal extrapolation till x_max
        /// in which x_max is the biggest x-Wert of curvepart.
        /// </summary>
        LinearFrom,

        /// <summary>
        /// Horizontal extrapolation till x_min
        /// in which x_min is the minimum x-Wert of curvepart
        ///  </summary>
        LinearTo,

        /// <summary>
        /// Horizontal extrapolation be tween the given strict,
        /// so the points between x_min and x_max are approtiated linear
        /// otherwise the value of x_min then x_max
        /// </summary>
        LinearBetween
    }

    /// <summary>
    /// Type of load
    /// </summary>
    public enum MEnumLoadType
    {
        /// <summary>
        /// Zero is the default value of any MEnumLoadType field, so a load that has never been
        /// assigned reads as UNDEF.
        /// </summary>
        UNDEF = 0,       // for initialization zero is meaningful
        WB,
        OIL,
        LIQUID,
        HEAVYLIQ,
        BULK,
        ORE,
        HC,
        /// <summary>
        /// HVYBULK is an alias with the same value as HC, so switch statements and dictionaries
        /// cannot use both as separate keys, and ToString returns only one of the two names.
        /// </summary>
        HVYBULK = HC,
        HCE,
        HVYBULKE = HCE,
        /// <summary>Heavy Cargo explicite with level from cargo configuration</summary>
        HCEA,
        /// <summary>
        /// HVYBULKEA has the same value as HCEA, so the name after the alias, CONTLOAD, continues
        /// counting from HCEA rather than from the alias.
        /// </summary>
        HVYBULKEA = HCEA,
        CONTLOAD,
        HCADJ,
        FBULK,
        POINTLOAD,
        FATIGUELOAD,
        EMPTYHOLD,
        FUELOIL,
        HFUELOIL,
        FRESHW,
        LUBEOIL,
        /// <summary>
        /// The explicit 21 only lines up with the counting above while every member from WB through
        /// LUBEOIL keeps its place; WB is 1 and LUBEOIL is 20. Inserting a member before GENCARGO
        /// makes LUBEOIL also 21, so it silently collides with GENCARGO.
        /// </summary>
        GENCARGO = 21,
        /// <summary>
        /// VEHICLE, SEA and GENCARGO restart the numbering at 31, 41 and 21. The members after
        /// VEHICLE and SEA follow on from these: LHVEHICLE is 32, TRAILER 33 and MINLOAD 42.
        /// </summary>
        VEHICLE = 31,
        LHVEHICLE,
        TRAILER,
        SEA = 41,
        MINLOAD,
    }

    /// <summary>
    /// Offset on body lines
    /// </summary>
    public enum MEnumMaterialSide
    {
        /// <summary> Center </summary>
        [Basis.shortText("Centered")]
        Center,

        /// <summary> Port side </summary>
        [Basis.shortText("Left side")]
        Left,

        /// <summary> Starboard side </summary>
        [Basis.shortText("Right side")]
        Right
    }

    public enum MEnumMovingDirection
    {
        UNDEF,
        ALONGSTIF,
        ACROSS_STIF,
        MOVESFREE,
        ALONGSHIP,
        ATHWARTSHIPS
    }

    public enum MEnumPanelSides
    {
        Undefined,
        FrontSide,
        BackSide
    }

    public enum MEnumProceed
    {
        Forward,
        Backward
    }

    public enum MEnumPulsStiffenerType
    {
        /// <summary>
        /// The values are explicit, 0 to 5, so they stay fixed if members are reordered. stAngle is
        /// 0, which makes it the default for an unset field.
        /// </summary>
        stAngle = 0,
        stT = 1,
        stFlatbar = 2,
        stUser = 3,
        stBulb = 4,
        stDoubleBulb = 5,
    }

    public enum MEnumReferencePoint
    {
        /// <summary> Forward of corrugation </summary>
        [Basis.shortText("Forward of corrugation")]
        Forward,

        /// <summary> Aft of corrugation </summary>
        [Basis.shortText("Aft of corrugation")]
        Aft,
        // Reference point not yet chosen, appended.
        CS_REF_POINT_NOT_SET
    }

    public enum MEnumRotationDirection
    {
        NoRotation = 0,
        /// <summary>
        /// The sign of the value gives the direction: -1 is clockwise and +1 is counter-clockwise.
        /// Multiplying by the value flips or zeroes an angle, for example 30 * Clockwise gives -30.
        /// </summary>
        Clockwise = -1,
        CounterClockwise = 1,
    }

    /// <summary>
    /// The values are spaced in steps of 10 from 20 to 60, and Undefined is 0, so a category that
    /// has never been set reads as Undefined.
    /// </summary>
    public enum MEnumRuleCategories
    {
        /// <summary>nothing specified</summary>
        Undefined = 0,
        /// <summary>Classification notes 30.2 + 30.7</summary>
        RENDAFEN = 20,
        /// <summary>Joint Tanker Project - Guidelines for offshore scantlings - TSA - global hull bending stresses</summary>
        JTPRULES = 30,
        /// <summary>Joint BULK Project - Guidelines for offshore scantlings - TSA - global hull bending stresses</summary>
        JBPRULES = 40,
        /// <summary>Common Structural Rules for Bulk Carriers and Tankers</summary>
        CSRHRULES = 50,
        /// <summary>Rules for Ships 2005 -2016, Sep 2005, Nov 2008 and Jul 2014</summary>
        GALRETORULES = 60
    }

    public enum MEnumSegmentSide
    {
        /// <summary>
        /// The shortText labels for the plain names and the ...Side aliases match because each pair
        /// shares one value.
        /// </summary>
        [Basis.shortText("No side")]
        MNoSide = 0,

        [Basis.shortText("Left")]
        MLeft = 1,

        [Basis.shortText("Right")]
        MRight = 2,

        [Basis.shortText("Front")]
        MFront = 3,

        [Basis.shortText("Aft")]
        MAft = 4,

        /// <summary>
        /// MLeftSide, MRightSide, MFrontSide and MAftSide are aliases of the values 1 to 4. Parsing
        /// either name gives the same value, and ToString or Enum.GetName returns only one name per
        /// value.
        /// </summary>
        [Basis.shortText("Left")]
        MLeftSide = MLeft,
        [Basis.shortText("Right")]
        MRightSide = MRight,
        [Basis.shortText("Front")]
        MFrontSide = MFront,
        [Basis.shortText("Aft")]
        MAftSide = MAft,
    }

    public enum MEnumSelectFilter
    {
        /// <summary> All selectable </summary>
        SEL_ALL = 0,

        /// <summary> Node selectable </summary>
        SEL_NODE = 1,

        /// <summary> Segment selectable </summary>
        SEL_SEGMENT = 2,

        /// <summary> Plate selectable </summary>
        SEL_PLATE = 3,

        /// <summary> Stiffener selectable </summary>
        SEL_STIFFENER = 4,

        /// <summary> Girder selectable </summary>
        SEL_GIRDER = 5,

        /// <summary> Cutout selectible </summary>
        SEL_CUTOUT = 6,

        /// <summary> Transverse plate element selectable </summary>
        SEL_TRANS_PLATE = 8,

        /// <summary> Transverse stiffener selectable </summary>
        SEL_TRANS_STIFFENER = 7,

        // Added to support FEA
        SEL_FACE = 8,

        /// <summary> Decklod </summary>
        SEL_DECKLOAD = 9,

        /// <summary> Vehicle </summary>
        SEL_VEHICLE = 10,

        /// <summary> None selectable </summary>
        SEL_NONE = 11,

        /// <summary>
        /// This member has no summary. Its value of 12 keeps it distinct from the neighbouring
        /// filters.
        /// </summary>
        SEL_CANCELSEG = 12,

        /// <summary> Compartment </summary>
        SEL_COMPARTMENT = 13,

        /// <summary> EPP selectible </summary>
        SEL_EPP = 14,

        /// <summary> LCP </summary>
        SEL_LCP = 15,
    }

    /// <summary>
    /// Each member copies its value from MEnumSelectFilter, so a value cast between the two enums
    /// keeps its meaning. Only the subset listed here is offered in the GUI. SEL_TRANS_PLATE is 8,
    /// the same value as MEnumSelectFilter.SEL_FACE, so casting SEL_FACE into this enum gives
    /// SEL_TRANS_PLATE.
    /// </summary>
    public enum MEnumSelectFilterGUI
    {
        /// <summary> All selectable </summary>
        [Basis.shortText("None")]
        SEL_ALL = MEnumSelectFilter.SEL_ALL,

        /// <summary> Node selectable </summary>
        [Basis.shortText("Node")]
        SEL_NODE = MEnumSelectFilter.SEL_NODE,

        /// <summary> Segment selectable </summary>
        [Basis.shortText("Segment")]
        SEL_SEGMENT = MEnumSelectFilter.SEL_SEGMENT,

        /// <summary> Plate selectable </summary>
        [Basis.shortText("Plate")]
        SEL_PLATE = MEnumSelectFilter.SEL_PLATE,

        /// <summary> Stiffener selectable </summary>
        [Basis.shortText("Stiffener")]
        SEL_STIFFENER = MEnumSelectFilter.SEL_STIFFENER,

        /// <summary> Girder selectable </summary>
        [Basis.shortText("Girder")]
        SEL_GIRDER = MEnumSelectFilter.SEL_GIRDER,

        /// <summary> Cutout selectible </summary>
        [Basis.shortText("Cutout")]
        SEL_CUTOUT = MEnumSelectFilter.SEL_CUTOUT,

        /// <summary> Transverse plate element selectable </summary>
        [Basis.shortText("Transv. plate")]
        SEL_TRANS_PLATE = MEnumSelectFilter.SEL_TRANS_PLATE,

        /// <summary> Transverse stiffener selectable </summary>
        [Basis.shortText("Transv. stiff")]
        SEL_TRANS_STIFFENER = MEnumSelectFilter.SEL_TRANS_STIFFENER,

        /// <summary> EPP selectible </summary>
        [Basis.shortText("Epp")]
        SEL_EPP = MEnumSelectFilter.SEL_EPP,

        /// <summary> LCP </summary>
        [Basis.shortText("Lcp")]
        SEL_LCP = MEnumSelectFilter.SEL_LCP
    }

    public enum MEnumStepDirection
    {
        /// <summary> Forward to aft </summary>
        [Basis.shortText("Forward to aft")]
        Dec,

        /// <summary> Aft to forward </summary>
        [Basis.shortText("Aft to forward")]
        Inc
    }

    public enum MEnumStiffening
    {
        /// <summary>
        /// The values start at 1, so an unset field holds 0, which has no name here.
        /// </summary>
        LONGITUD = 1,
        TRANSV = 2,
        HORIZ = 3,
        VERT = 4,
        HCORRUG = 5,
        VCORRUG = 6,
        PLANEPLATE = 7,

        // IF THERE ARE NEW UPDATES TO THIS ENUM, pls ensure another UPDATE for MEnumLevel2GUI additions
    }


    public enum MEnumSymmetry
    {
        /// <summary> Port side </summary>
        [Basis.shortText("Port side")]
        Port,

        /// <summary> Both sides </summary>
        [Basis.shortText("Both sides")]
        Both
    }

    public enum MEnumTBHDrelation
    {
        /// <summary>
        /// The values are fixed at 0 to 2. Otherwise, being 0, is the default for an unset field.
        /// </summary>
        Otherwise = 0,		// placement in segment
        AtTBHD = 1,		// placement in segment
        SwashBHD = 2,		// placement in segment
    }

    public enum MEnumTopSideTank
    {
        Undefined = 0,
        /// <summary>
        /// The number of sides in each name matches its value only by its spelling; the values
        /// themselves are 1 and 2, with 0 reserved for Undefined.
        /// </summary>
        FiveSided = 1,
        FourSided = 2
    }

    public enum MEnumWebDirection
    {
        /// <summary> Undefined </summary>
        [Basis.shortText("Undefined")]
        Undefined = 0,

        /// <summary> Horizontal </summary>
        [Basis.shortText("Horizontal")]
        Horizontal = 1,

        /// <summary> Vertical </summary>
        [Basis.shortText("Vertical")]
        Vertical = 2,

        /// <summary> Normal </summary>
        [Basis.shortText("Normal")]
        Normal = 3
    }
    /// <summary>
    /// Object types for error
    /// </summary>
    public enum MStatusObjectTypes
    {
        /// <summary>
        /// These values depend on their order alone, starting with Plate as 0, so adding a member
        /// before the end changes the values of the members after it.
        /// </summary>
        Plate,
        Stiffener,
        Epp,
        GlobalULS,
        /// <summary> for transv stiffener tab display to be shown </summary>
        TrvStiffener
    }

    /// <summary>
    /// This enum is internal, so only code in this assembly can use SideEnum. Port is 0 and is the
    /// default.
    /// </summary>
    internal enum SideEnum
    {
        Port,
        SB,
        Centre
    }
}
