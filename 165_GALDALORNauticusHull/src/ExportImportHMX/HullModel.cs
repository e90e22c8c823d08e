/*
 * Declares the XmlSerializer data model of a hull model exchange document, with HullModel as the
 * root element. Its properties map to child elements, wrapped arrays or attributes as their
 * attributes say, and no method here holds logic, so those attributes alone decide element names,
 * nesting and which values are written. Polymorphic children, the ship data and the compartment
 * loads, are object-typed properties whose element name comes from the runtime type of the value.
 * Optional value-type attributes come paired with a bool ...Specified property, which the
 * serializer checks before writing and sets after reading.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.ExportImportHMX;

// The HMX root and the types only it holds: ship data header, frame table, load conditions,
// compartment loads, the 2DLX transverse stiffener and the enumerations of the exchange format.

[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
[XmlRoot(Namespace = "", IsNullable = false)]
public class HullModel
{
   /// <summary>
   /// Written as a child element named after the property; a null value is left out of the output.
   /// </summary>
   public HullModelShipData ShipData { get; set; }

   public HullModelFrameTable FrameTable { get; set; }

   /// <summary>
   /// Written as a Compartments wrapper with one Compartment element per entry; with IsNullable
   /// false, null entries are not written as nil elements.
   /// </summary>
   [XmlArrayItem(IsNullable = false)]
   public Compartment[] Compartments { get; set; }

   /// <summary>
   /// The item name is given, so each entry is read and written as a LoadCondition element inside
   /// Loads, not under the name of HullModelLoadCondition.
   /// </summary>
   [XmlArrayItem("LoadCondition", IsNullable = false)]
   public HullModelLoadCondition[] Loads { get; set; }

   public GlobalElements GlobalData { get; set; }

   /// <summary>
   /// Entries appear as CrossSection elements inside the CrossSections wrapper.
   /// </summary>
   [XmlArrayItem("CrossSection", IsNullable = false)]
   public Section2DLX[] CrossSections { get; set; }

   // the main structural positions and the still water bending moment and shear force curves, which the hmx import
   // (191's ImportFromClassic.ImportHmx) reads
   public HullModelGirderPositions GirderPositions { get; set; }

   /// <summary>
   /// No item name is given, so entries take the element name of their type,
   /// MomentAndShearForceCurves.
   /// </summary>
   [XmlArrayItem(IsNullable = false)]
   public MomentAndShearForceCurves[] MomentsAndShearForces { get; set; }
}

[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class HullModelShipData
{
   /// <summary>
   /// Choice element: on writing, the runtime type of Item picks the element name among CSRH,
   /// MELVENIX and RV5, and on reading the element name picks the type; an object of any other type
   /// makes serialization fail.
   /// </summary>
   [XmlElement("CSRH", typeof(CSRHType))]
   [XmlElement("MELVENIX", typeof(MELVENIXType))]
   [XmlElement("RV5", typeof(RV5Type))]
   public object Item { get; set; }

   /// <summary>
   /// A value-type attribute without a Specified flag is always written, so an unset ShipType goes
   /// out as Tanker, the first member of VesselType.
   /// </summary>
   [XmlAttribute]
   public VesselType ShipType { get; set; }

   [XmlAttribute]
   public string VesselId { get; set; }

   [XmlAttribute]
   public string Info { get; set; }
}

[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class HullModelFrameTable
{
   /// <summary>
   /// Without XmlArray, each entry is a repeated Spacing element directly inside FrameTable, with
   /// no wrapper element.
   /// </summary>
   [XmlElement("Spacing")]
   public HullModelFrameTableSpacing[] Spacing { get; set; }

   /// <summary>
   /// Always written; an unset value goes out as AP, the first member.
   /// </summary>
   [XmlAttribute]
   public HullModelFrameTableFrameRef FrameRef { get; set; }

   [XmlAttribute]
   public double FrameOffset { get; set; }
}

[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class HullModelFrameTableSpacing
{
   /// <summary>
   /// Kept as text, so frame numbers are written back exactly as they were read and are not parsed
   /// here.
   /// </summary>
   [XmlAttribute]
   public string FrameNo { get; set; }

   /// <summary>Frame spacing in m.</summary>
   [XmlAttribute]
   public decimal Spacing { get; set; }
}

[Serializable]
[XmlType(AnonymousType = true)]
public enum HullModelFrameTableFrameRef
{
   AP,
   FP,
}

[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class HullModelLoadCondition
{
   /// <summary>
   /// Repeated CompLoad elements sit directly under the load condition, with no wrapper.
   /// </summary>
   [XmlElement("CompLoad")]
   public CompLoad[] CompLoad { get; set; }

   [XmlAttribute]
   public string Name { get; set; }

   [XmlAttribute]
   public HullModelLoadConditionConditionType ConditionType { get; set; }

   [XmlAttribute]
   public HullModelLoadConditionLoadingType LoadingType { get; set; }

   [XmlAttribute]
   public HullModelLoadConditionFillingOfHolds FillingOfHolds { get; set; }

   /// <summary>
   /// The serializer writes FillingOfHolds only when this flag is true and sets the flag when the
   /// attribute is read; while it is false the attribute is left out, even if FillingOfHolds holds
   /// a value.
   /// </summary>
   [XmlIgnore]
   public bool FillingOfHoldsSpecified { get; set; }

   /// <summary>
   /// Draught, HeelAngle, GM and Kr have no Specified flag, so a value of 0 is written as an
   /// attribute like any other value.
   /// </summary>
   [XmlAttribute]
   public double Draught { get; set; }

   [XmlAttribute]
   public double HeelAngle { get; set; }

   [XmlAttribute]
   public double GM { get; set; }

   [XmlAttribute]
   public double Kr { get; set; }
}

[Serializable]
[XmlType(AnonymousType = true)]
public enum HullModelLoadConditionConditionType
{
   /// <summary>
   /// Undefined comes first, so a condition read without this attribute, or never set, holds
   /// Undefined.
   /// </summary>
   Undefined,
   Prescriptive,
   Fatigue,
   Flooding,
}

[Serializable]
[XmlType(AnonymousType = true)]
public enum HullModelLoadConditionLoadingType
{
   Undefined,
   FullLoad,
   Ballast,
   Homogeneous,
   Alternate,
   Heavyballast,
   Steelcoil,
}

[Serializable]
[XmlType(AnonymousType = true)]
public enum HullModelLoadConditionFillingOfHolds
{
   /// <summary>
   /// Fullyfilled is the default value, but FillingOfHolds reaches the XML only when
   /// FillingOfHoldsSpecified is set.
   /// </summary>
   Fullyfilled,
   Partlyfilled,
   Partlyempty,
}

[Serializable]
[DesignerCategory("code")]
public class CompLoad
{
   /// <summary>
   /// Choice over thirteen load kinds, picked by the exact runtime type of Item. A
   /// CompLoadHBulkEmptyHolds is written as HBulkEmptyHolds, not HeavyBulk, even though it derives
   /// from CompLoadHeavyBulk.
   /// </summary>
   [XmlElement("BulkCargo", typeof(CompLoadBulkCargo))]
   [XmlElement("Flooded", typeof(CompLoadFlooded))]
   [XmlElement("FreshWater", typeof(CompLoadFreshWater))]
   [XmlElement("FuelOil", typeof(CompLoadFuelOil))]
   [XmlElement("HBulkEmptyHolds", typeof(CompLoadHBulkEmptyHolds))]
   [XmlElement("HeavyBulk", typeof(CompLoadHeavyBulk))]
   [XmlElement("HeavyFuelOil", typeof(CompLoadHeavyFuelOil))]
   [XmlElement("HeavyLiquid", typeof(CompLoadHeavyLiquid))]
   [XmlElement("LiquidCargo", typeof(CompLoadLiquidCargo))]
   [XmlElement("LubeOil", typeof(CompLoadLubeOil))]
   [XmlElement("OilCargo", typeof(CompLoadOilCargo))]
   [XmlElement("SteelCoil", typeof(CompLoadSteelCoil))]
   [XmlElement("WaterBallast", typeof(CompLoadWaterBallast))]
   public object Item { get; set; }

   [XmlAttribute]
   public string CompId { get; set; }

   [XmlAttribute]
   public string Info { get; set; }

   /// <summary>Pressure valve setting.</summary>
   [XmlAttribute]
   public double Ppv { get; set; }

   /// <summary>
   /// Ppv is written only when this flag is true, and the flag is set when the attribute is read.
   /// </summary>
   [XmlIgnore]
   public bool PpvSpecified { get; set; }
}

/// <summary>A liquid load: density and filling height.</summary>
[Serializable]
[DesignerCategory("code")]
public class CompLoadLiquid
{
   /// <summary>
   /// Inherited by every liquid and bulk load class below, so all of them carry Density and
   /// FillingHeight attributes.
   /// </summary>
   [XmlAttribute]
   public double Density { get; set; }

   [XmlAttribute]
   public double FillingHeight { get; set; }
}

/// <summary>
/// These classes add no members; they differ only in the element name that CompLoad.Item gives
/// them, and that name tells the load kind.
/// </summary>
[Serializable] public class CompLoadWaterBallast : CompLoadLiquid { }
[Serializable] public class CompLoadFreshWater : CompLoadLiquid { }
[Serializable] public class CompLoadFuelOil : CompLoadLiquid { }
[Serializable] public class CompLoadHeavyFuelOil : CompLoadLiquid { }
[Serializable] public class CompLoadLubeOil : CompLoadLiquid { }
[Serializable] public class CompLoadOilCargo : CompLoadLiquid { }
[Serializable] public class CompLoadLiquidCargo : CompLoadLiquid { }
[Serializable] public class CompLoadHeavyLiquid : CompLoadLiquid { }

/// <summary>A bulk load: density, filling height, angle of repose and permeability.</summary>
[Serializable]
[DesignerCategory("code")]
public class CompLoadBulk : CompLoadLiquid
{
   /// <summary>
   /// The property name is also the attribute name in the XML, so renaming it changes the file
   /// format.
   /// </summary>
   [XmlAttribute]
   public double AngleOfResponse { get; set; }

   [XmlAttribute]
   public double Permeability { get; set; }
}

[Serializable] public class CompLoadBulkCargo : CompLoadBulk { }

[Serializable]
[DesignerCategory("code")]
public class CompLoadHeavyBulk : CompLoadBulk
{
   /// <summary>
   /// Adds BulkCargoMass on top of the bulk attributes; CompLoadHBulkEmptyHolds inherits all of
   /// them unchanged.
   /// </summary>
   [XmlAttribute]
   public double BulkCargoMass { get; set; }
}

[Serializable] public class CompLoadHBulkEmptyHolds : CompLoadHeavyBulk { }

[Serializable]
[DesignerCategory("code")]
public class CompLoadFlooded
{
   /// <summary>
   /// Not derived from CompLoadLiquid: a flooded load carries only Density, with no filling height.
   /// </summary>
   [XmlAttribute]
   public double Density { get; set; }
}

[Serializable]
[DesignerCategory("code")]
public class CompLoadSteelCoil
{
   /// <summary>
   /// XmlSerializer writes a bool attribute as the lowercase literals true and false.
   /// </summary>
   [XmlAttribute]
   public bool ArrBetwFloors { get; set; }

   [XmlAttribute]
   public double CoilDiameter { get; set; }

   [XmlAttribute]
   public double CoilLength { get; set; }

   [XmlAttribute]
   public double CoilMass { get; set; }

   [XmlAttribute]
   public double DistOutmDunn { get; set; }

   [XmlAttribute]
   public double DunnageBreadth { get; set; }

   [XmlAttribute]
   public int KeyCoilIndex { get; set; }

   [XmlAttribute]
   public int NoOfDunnages { get; set; }

   [XmlAttribute]
   public double NoOfTiers { get; set; }

   [XmlAttribute]
   public double Permeability { get; set; }
}

[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class Section2DLXPANELTSTIFF
{
   /// <summary>
   /// BRACKET1 and BRACKET2 are child elements named after the properties, and each is left out
   /// when null.
   /// </summary>
   public Section2DLXPANELTSTIFFBRACKET1 BRACKET1 { get; set; }

   public Section2DLXPANELTSTIFFBRACKET2 BRACKET2 { get; set; }

   /// <summary>
   /// Pos1 goes with RefCode1 and Pos2 with RefCode2; each position is read against its own
   /// PosRefCodeTypes code.
   /// </summary>
   [XmlAttribute]
   public double Pos1 { get; set; }

   [XmlAttribute]
   public PosRefCodeTypes RefCode1 { get; set; }

   [XmlAttribute]
   public double Pos2 { get; set; }

   [XmlAttribute]
   public PosRefCodeTypes RefCode2 { get; set; }

   [XmlAttribute]
   public double Spacing { get; set; }

   [XmlAttribute]
   public int Type { get; set; }

   [XmlAttribute]
   public string RusCode { get; set; }

   [XmlAttribute]
   public double H { get; set; }

   [XmlAttribute]
   public double BF { get; set; }

   [XmlAttribute]
   public double T { get; set; }

   [XmlAttribute]
   public double TF { get; set; }

   [XmlAttribute]
   public Section2DLXPANELTSTIFFSide Side { get; set; }

   [XmlAttribute]
   public Section2DLXPANELTSTIFFCategory Category { get; set; }

   [XmlAttribute]
   public int MaterialId { get; set; }

   /// <summary>
   /// MaterialId is written only when this flag is true, while Yield and K have no flag and are
   /// always written.
   /// </summary>
   [XmlIgnore]
   public bool MaterialIdSpecified { get; set; }

   [XmlAttribute]
   public double Yield { get; set; }

   [XmlAttribute]
   public double K { get; set; }

   [XmlAttribute]
   public string ExternalTag { get; set; }
}

/// <summary>End bracket of a main frame: arm, web, flange and bracket thickness and length.</summary>
[Serializable]
[DesignerCategory("code")]
public class Section2DLXPANELTSTIFFBRACKET1
{
   /// <summary>
   /// Every bracket dimension has its own Specified flag, so any subset can be written; a dimension
   /// whose flag is false is omitted even when it is nonzero.
   /// </summary>
   [XmlAttribute] public double Arm { get; set; }
   [XmlIgnore] public bool ArmSpecified { get; set; }
   [XmlAttribute] public double HW { get; set; }
   [XmlIgnore] public bool HWSpecified { get; set; }
   [XmlAttribute] public double TW { get; set; }
   [XmlIgnore] public bool TWSpecified { get; set; }
   [XmlAttribute] public double BF { get; set; }
   [XmlIgnore] public bool BFSpecified { get; set; }
   [XmlAttribute] public double TF { get; set; }
   [XmlIgnore] public bool TFSpecified { get; set; }
   [XmlAttribute] public double tb { get; set; }
   [XmlIgnore] public bool tbSpecified { get; set; }
   [XmlAttribute] public double lb { get; set; }
   [XmlIgnore] public bool lbSpecified { get; set; }
}

/// <summary>
/// Declares no members of its own and carries exactly the BRACKET1 attributes; the element name
/// comes from the BRACKET2 property.
/// </summary>
[Serializable]
[DesignerCategory("code")]
public class Section2DLXPANELTSTIFFBRACKET2 : Section2DLXPANELTSTIFFBRACKET1 { }

[Serializable]
[XmlType(AnonymousType = true)]
public enum Section2DLXPANELTSTIFFSide
{
   LEFT,
   RIGHT,
}

[Serializable]
[XmlType(AnonymousType = true)]
public enum Section2DLXPANELTSTIFFCategory
{
   MFRAME,
   TDFRAME,
   TSTIFF,
   GIRDER,
}

[Serializable]
[XmlType(AnonymousType = true)]
public enum Section2DLXPANELPLATESide
{
   LEFT,
   RIGHT,
   CENTER,
}

[Serializable]
[XmlType(AnonymousType = true)]
public enum Section2DLXMISCSTRUCTTYPE
{
   SECTION,
   TRVBHD,
   // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
   SINGLE_SKIN,
}

[Serializable]
public enum PosRefCodeTypes
{
   CURVE,
   ABS_Y,
   ABS_Z,
   REL_Y,
   REL_Z,
}

[Serializable]
public enum Materials
{
   STDSTEEL,
   STAINLESS,
   CLADSTEEL,
}

[Serializable]
public enum StiffenerYZContinuation
{
   Constant,
   Horizontal,
   Vertical,
}

/// <summary>Segment position; names as MEnumLevel1, matched by name.</summary>
[Serializable]
public enum Level1Position
{
   /// <summary>
   /// Numeric values follow declaration order, so members appended at the end keep the values of
   /// those before them, and inserting a member earlier renumbers the rest.
   /// </summary>
   Undefined, GBOTTOM, SBOTTOM, DBOTTOM, BILGE, SIDE, SHEER, STRDECK, LONGBHD, LWASHBHD, INNERBOTT,
   HOPPERTANKTOP, INNERSIDE, INNERDECK, TOPSIDE, TRANSVBHD, TWASHBHD, TWEENDECK, CARGODECK,
   WEATHERDECK, DECKHATCH, FCLE_DECK, POOP_DECK, HSIDECOAMING, HENDCOAMING, LSTOOL_LBHD,
   USTOOL_LBHD, LSTOOL_TBHD, USTOOL_TBHD, LSTOOLTOP_LBHD, LSTOOLTOP_TBHD, USTOOLBOT_LBHD,
   USTOOLBOT_TBHD, HOUSE_FRONT, HOUSE_SIDE, HOUSE_AFT, HOUSE_DECK, HOUSE_TOP, SUPER_FRONT,
   SUPER_SIDE, SUPER_AFT, SUPER_DECK, SUPER_TOP, ACCOM_DECK, PLATFORM_ENG, CASING, HATCHCOVER_WD,
   HATCHCOVER_SD, STRINGER_DECK, BORDER_LINE, STIFFENER_PATH, UNDEF_POS, TRUNKDECK, PLATFORM,
   DUMMY_PANEL,
   // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
   AftEndLine,
   Base,
   BlkAfterLowerWbt,
   BlkBeforeLowerWbt,
   BottomShell,
   Bulkhead,
   BulkheadAfterSideBhd,
   DeckAfterMbr,
   DeckPlate,
   InnerBase,
   // the hmx import's dummy panels closing a cargo hold's top (191)
   CenterLine,
}

/// <summary>Girder position; names as MEnumLevel2, matched by name.</summary>
[Serializable]
public enum Level2Position
{
   /// <summary>
   /// As with Level1Position, CenterLine is appended last so the earlier members keep their numeric
   /// values.
   /// </summary>
   Undefined, LGIRDER, TGIRDER, VGIRDER, WEBFRAME, TWEBFRAME, LWEBFRAME, STRINGER, FLOOR, CROSSTIE,
   BRACKET, UBRACKET, LBRACKET, GIRDERFLG,
   // the hmx import's dummy panels closing a cargo hold's top (191)
   CenterLine,
}

/// <summary>Compartment type; names as CSRCompartmentTypeEnum, matched by name.</summary>
[Serializable]
public enum CompartmentType
{
   Undefined, BallastWaterTank, DryBulkCargoHold, OilCargoTank, FuelOilTank, FreshWaterTank,
   VoidSpace, DrySpace, PipeTunnel, LubricationOilTank, MachinerySpace, External,
   CellularContainerHold, ChainLocker, Accommodation, LiquidChemicalsTank, LiquefiedGasTank,
   BrineTank, UreaTank, RSWTank, CargoHold, SpaceContainingIdependentCargoTanks, BilgeTank,
   DrainStorageTank, IndependentLiquefiedGasTank, MudTank, Moonpool, SeaChest,
}

[Serializable]
[XmlType(AnonymousType = true)]
public enum CompartmentGeneralVesselArea
{
   CargoArea,
   MachinerySpace,
   ForwardPart,
   AftPart,
}

[Serializable]
public enum VesselType
{
   Tanker,
   Bulkcarrier,
   Orecarrier,
   Containercarrier,
   MPV,
   FPSO,
   Offshoresupplyvessel,
   Highspeedlightcraft,
   Other,
}

[Serializable]
public enum RuleSet
{
   /// <summary>
   /// Member names are written verbatim, case included.
   /// </summary>
   RV5,
   CSRHarmonized,
   MELVENIX1A1,
   Other,
}

[Serializable]
public enum TankNotation
{
   /// <summary>
   /// Members are written by their exact names, so the lowercase spelling is part of the format.
   /// </summary>
   oil,
   oilproduct,
   chemicalsandoil,
   chemicals,
}

[Serializable]
public enum BulkNotation
{
   /// <summary>
   /// XmlEnum sets the text that is written and read for each member: BCB1 appears as BC-B*,
   /// because an asterisk cannot be part of a C# name.
   /// </summary>
   [XmlEnum("BC-A")] BCA,
   [XmlEnum("BC-B")] BCB,
   [XmlEnum("BC-B*")] BCB1,
   [XmlEnum("BC-C")] BCC,
}

[Serializable]
public enum FreeboardType
{
   A,
   B,
   B60,
   B100,
}

/// <summary>Ice class; values as the vessel's ice code (IceClass.Types), stored by number.</summary>
[Serializable]
public enum IceType
{
   /// <summary>
   /// Because values are stored by number, declaration order is the mapping: none is 0, ICEC 1,
   /// ICE1AX 2 and so on. Reordering or inserting members changes what stored values mean.
   /// </summary>
   none, ICEC, ICE1AX, ICE1AF, ICE1A, ICE1B, ICE1C, ICEBREAKER, SEALER,
}

[Serializable]
public enum PropellerType
{
   FixedPitch,
   ControllablePitch,
}
