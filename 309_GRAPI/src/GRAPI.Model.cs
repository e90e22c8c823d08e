// The GRAPI model-document elements that XMLDiff reads (and the FEM commands write): typed wrappers over System.Xml
// nodes, as in GRAPI.cs; element lists and attributes are named as in the document, a "2" ending a name that clashes.
using System.Xml;
using Altova.Xml;

namespace GRAPI
{
    /// <summary>
    /// Wraps one beam curve node. Its "Plane" children come back as PlaneGeometryIDType and not as
    /// PlaneType, which PlanesType uses for the same element name. A given element name can
    /// therefore mean a different wrapper depending on its parent.
    /// </summary>
    public class BeamCurveType : TypeBase
    {
        /// <summary>
        /// Like every constructor here, it only hands the node to TypeBase. The class declares no
        /// fields, so all reading goes through the base helpers.
        /// </summary>
        public BeamCurveType(XmlNode node) : base(node) { }
        /// <summary>
        /// The property is expression-bodied, so Elements runs again on every read and the lambda
        /// builds new wrappers each time. Nothing in this class caches the result, so keep a local
        /// when walking the list more than once.
        /// </summary>
        public ElementList<PlaneGeometryIDType> Plane => Elements("Plane", n => new PlaneGeometryIDType(n));
        /// <summary>
        /// "Plates" here maps to SupportPlatesType, whose Plate children read "PlateID".
        /// SurfacePressureLoadType maps the same element name to PlatesType2, whose children read
        /// "PlateId". XML names are case-sensitive, so mixing the two wrappers would not match the
        /// attribute.
        /// </summary>
        public ElementList<SupportPlatesType> Plates => Elements("Plates", n => new SupportPlatesType(n));
    }

    /// <summary>
    /// Wraps a beam group: geometry sits in child lists (BeamLine, BoundingBox, UnitNormalVector,
    /// BeamCurve) and identifiers and references sit in attributes. SystemType.Beams and
    /// CompartmentType.Beams both return this same wrapper.
    /// </summary>
    public class BeamsType : TypeBase
    {
        public BeamsType(XmlNode node) : base(node) { }
        public ElementList<BeamLineType> BeamLine => Elements("BeamLine", n => new BeamLineType(n));
        public ElementList<BoundingBoxType> BoundingBox => Elements("BoundingBox", n => new BoundingBoxType(n));
        /// <summary>
        /// Read with XsParse.Int, so this and StructureType surface as int values. The ID and Ref
        /// attributes pass through the identity lambda as the raw string.
        /// </summary>
        public AttributeValue<int> FacePlate => Attribute("FacePlate", XsParse.Int);
        public ElementList<UnitVector2Type> UnitNormalVector => Elements("UnitNormalVector", n => new UnitVector2Type(n));
        public ElementList<BeamCurveType> BeamCurve => Elements("BeamCurve", n => new BeamCurveType(n));
        /// <summary>
        /// The identity lambda s =&gt; s hands back the attribute text unchanged, so no trimming or
        /// conversion happens here.
        /// </summary>
        public AttributeValue<string> BeamID => Attribute("BeamID", s => s);
        /// <summary>
        /// CorrosionAddition and CorrosionAdditionRef are read as two independent attributes. The
        /// same pair appears on CompartmentType and PlatesType, and nothing in these classes
        /// chooses between a value and its reference.
        /// </summary>
        public AttributeValue<double> CorrosionAddition => Attribute("CorrosionAddition", XsParse.Double);
        public AttributeValue<string> CorrosionAdditionRef => Attribute("CorrosionAdditionRef", s => s);
        /// <summary>
        /// MaterialRef and SectionRef are plain strings. Nothing in this class looks them up in
        /// SystemType.Materials or SystemType.Sections; any resolution is left to the caller.
        /// </summary>
        public AttributeValue<string> MaterialRef => Attribute("MaterialRef", s => s);
        public AttributeValue<string> SectionRef => Attribute("SectionRef", s => s);
        public AttributeValue<int> StructureType => Attribute("StructureType", XsParse.Int);
    }

    /// <summary>
    /// Reached through SystemType.Slicer, then SlicerType.CargoTanks, then
    /// CargoTanksType.CargoTank. MinX and MaxX are read independently, and this class does not
    /// relate the two bounds to each other.
    /// </summary>
    public class CargoTankType : TypeBase
    {
        public CargoTankType(XmlNode node) : base(node) { }
        /// <summary>
        /// Frames leads on through FramesType, FrameType and LineLoadsType to LineLoadType. This is
        /// the same wrapper that LoadConditionType.LineLoad returns, so line-load handling code can
        /// serve both paths.
        /// </summary>
        public ElementList<FramesType> Frames => Elements("Frames", n => new FramesType(n));
        public AttributeValue<double> MaxX => Attribute("MaxX", XsParse.Double);
        public AttributeValue<double> MinX => Attribute("MinX", XsParse.Double);
    }

    /// <summary>
    /// Offers three load-kind lists side by side, plus a LoadType string. Nothing here ties
    /// LoadType to which list is filled, so a reader has to inspect each list.
    /// </summary>
    public class CompartmentLoadType : TypeBase
    {
        public CompartmentLoadType(XmlNode node) : base(node) { }
        public ElementList<DryCargoLoadType> DryCargoLoad => Elements("DryCargoLoad", n => new DryCargoLoadType(n));
        public ElementList<TemperatureCargoLoadType> TemperatureCargoLoad => Elements("TemperatureCargoLoad", n => new TemperatureCargoLoadType(n));
        public ElementList<LiquidCargoLoadType> LiquidCargoLoad => Elements("LiquidCargoLoad", n => new LiquidCargoLoadType(n));
        public AttributeValue<string> LoadType => Attribute("LoadType", s => s);
        /// <summary>
        /// Same element name and PointType wrapper as CompartmentType.PointInCompartment, so a
        /// point read here can be compared with the compartment's own point without conversion.
        /// </summary>
        public ElementList<PointType> PointInCompartment => Elements("PointInCompartment", n => new PointType(n));
    }

    /// <summary>
    /// Wraps one compartment and mixes identity attributes (CompartmentID, CompartmentName,
    /// UpdateName) with geometry lists. It also holds its own Beams and Plates lists, which reuse
    /// the system-level BeamsType and PlatesType wrappers.
    /// </summary>
    public class CompartmentType : TypeBase
    {
        public CompartmentType(XmlNode node) : base(node) { }
        public ElementList<BoundingBoxType> BoundingBox => Elements("BoundingBox", n => new BoundingBoxType(n));
        public AttributeValue<string> CompartmentID => Attribute("CompartmentID", s => s);
        public ElementList<CompartmentVolumeType> CompartmentVolume => Elements("CompartmentVolume", n => new CompartmentVolumeType(n));
        public AttributeValue<double> CorrosionAddition => Attribute("CorrosionAddition", XsParse.Double);
        public AttributeValue<string> CorrosionAdditionRef => Attribute("CorrosionAdditionRef", s => s);
        public ElementList<PointsType> Points => Elements("Points", n => new PointsType(n));
        public AttributeValue<string> UpdateName => Attribute("UpdateName", s => s);
        public ElementList<BeamsType> Beams => Elements("Beams", n => new BeamsType(n));
        public AttributeValue<string> CompartmentName => Attribute("CompartmentName", s => s);
        /// <summary>
        /// Returns PlatesType, the full plate wrapper with geometry and attributes, as
        /// SystemType.Plates does. It is not the PlateId-only PlatesType2.
        /// </summary>
        public ElementList<PlatesType> Plates => Elements("Plates", n => new PlatesType(n));
        public ElementList<PointType> PointInCompartment => Elements("PointInCompartment", n => new PointType(n));
    }

    /// <summary>
    /// Describes a dry cargo load through double attributes, a string PartlyFilledVolume, and three
    /// lists of load functions or per-plate loads.
    /// </summary>
    public class DryCargoLoadType : TypeBase
    {
        public DryCargoLoadType(XmlNode node) : base(node) { }
        public AttributeValue<double> AngleOfRepose => Attribute("AngleOfRepose", XsParse.Double);
        /// <summary>
        /// The C# name ends in 2 but the XML attribute read is "Density". A search by the
        /// document's name must look for Density2; LinearIsotropicType and LiquidCargoLoadType
        /// follow the same rule.
        /// </summary>
        public AttributeValue<double> Density2 => Attribute("Density", XsParse.Double);
        public AttributeValue<double> DryBulkCargoVolume => Attribute("DryBulkCargoVolume", XsParse.Double);
        /// <summary>
        /// NormalPressure yields LoadFunctionType, while ShearTraction yields DryTractionType,
        /// which extends it. Both therefore expose Grid, JSFunction and K1 to K4.
        /// </summary>
        public ElementList<LoadFunctionType> NormalPressure => Elements("NormalPressure", n => new LoadFunctionType(n));
        /// <summary>
        /// Kept as a raw string by the identity lambda, so any flag-like or numeric reading of its
        /// value is up to the caller.
        /// </summary>
        public AttributeValue<string> PartlyFilledVolume => Attribute("PartlyFilledVolume", s => s);
        /// <summary>
        /// Each PlateLoadType entry carries its own NormalPressure and ShearTraction, of the same
        /// wrapper types as the lists above, keyed by a "PlateID" attribute.
        /// </summary>
        public ElementList<PlateLoadType> PlateLoad => Elements("PlateLoad", n => new PlateLoadType(n));
        public ElementList<DryTractionType> ShearTraction => Elements("ShearTraction", n => new DryTractionType(n));
        public AttributeValue<double> TopBreadthRatio => Attribute("TopBreadthRatio", XsParse.Double);
    }

    /// <summary>
    /// Serves as the base class of DryTractionType. One node can carry a Grid list, a JSFunction
    /// list and the K1 to K4 attributes at the same time, and nothing here decides which form
    /// applies.
    /// </summary>
    public class LoadFunctionType : TypeBase
    {
        public LoadFunctionType(XmlNode node) : base(node) { }
        /// <summary>
        /// "Grid" here yields GridPressurePointBasisType. That type has its own "Grid" list
        /// yielding GridType, so the same element name resolves to different wrappers at the two
        /// nesting levels.
        /// </summary>
        public ElementList<GridPressurePointBasisType> Grid => Elements("Grid", n => new GridPressurePointBasisType(n));
        public ElementList<JSPressureFunctionType> JSFunction => Elements("JSFunction", n => new JSPressureFunctionType(n));
        /// <summary>
        /// K1 to K4 are four separate double attributes, each looked up on its own read with
        /// XsParse.Double.
        /// </summary>
        public AttributeValue<double> K1 => Attribute("K1", XsParse.Double);
        public AttributeValue<double> K2 => Attribute("K2", XsParse.Double);
        public AttributeValue<double> K3 => Attribute("K3", XsParse.Double);
        public AttributeValue<double> K4 => Attribute("K4", XsParse.Double);
    }

    /// <summary>
    /// Derives from LoadFunctionType, and the constructor forwards the node up that chain. One
    /// wrapper therefore exposes the inherited Grid, JSFunction and K1 to K4 members together with
    /// LoadDirection and TractionType, and can be passed wherever a LoadFunctionType is expected.
    /// </summary>
    public class DryTractionType : LoadFunctionType
    {
        public DryTractionType(XmlNode node) : base(node) { }
        /// <summary>
        /// LoadDirectionType keeps FirstPoint and SecondPoint as separate PointType lists. No
        /// direction vector is computed from them in this code.
        /// </summary>
        public ElementList<LoadDirectionType> LoadDirection => Elements("LoadDirection", n => new LoadDirectionType(n));
        public AttributeValue<string> TractionType => Attribute("TractionType", s => s);
    }

    /// <summary>
    /// One shape serves all five force and moment elements of TargetValuesTankType, so code written
    /// against it handles each of them. It mixes string attributes (ApplyTargetValue,
    /// TargetValueRange) with double ones.
    /// </summary>
    public class ForceTargetValueTankType : TypeBase
    {
        public ForceTargetValueTankType(XmlNode node) : base(node) { }
        /// <summary>
        /// Read as a string rather than parsed into a bool or number, so callers compare the raw
        /// attribute text.
        /// </summary>
        public AttributeValue<string> ApplyTargetValue => Attribute("ApplyTargetValue", s => s);
        public AttributeValue<double> F_c => Attribute("F_c", XsParse.Double);
        public AttributeValue<double> M_wv_LC => Attribute("M_wv_LC", XsParse.Double);
        public AttributeValue<string> TargetValueRange => Attribute("TargetValueRange", s => s);
        /// <summary>
        /// x_bhd, x_max and x_min are three independent double lookups. No ordering between them is
        /// enforced in this class.
        /// </summary>
        public AttributeValue<double> x_bhd => Attribute("x_bhd", XsParse.Double);
        public AttributeValue<double> x_max => Attribute("x_max", XsParse.Double);
        public AttributeValue<double> x_min => Attribute("x_min", XsParse.Double);
    }

    /// <summary>
    /// Reached through SystemType.Sections, then SectionsType.Section, SectionType.GeneralSection
    /// and GeneralSectionType.GeneralProfile. That is four list levels, each of which may hold
    /// several entries.
    /// </summary>
    public class GeneralProfileType : TypeBase
    {
        public GeneralProfileType(XmlNode node) : base(node) { }
        /// <summary>
        /// The C# name carries the clash suffix, but the attribute read is "Area".
        /// </summary>
        public AttributeValue<double> Area2 => Attribute("Area", XsParse.Double);
        public AttributeValue<double> Ix => Attribute("Ix", XsParse.Double);
        public AttributeValue<double> Iy => Attribute("Iy", XsParse.Double);
        public AttributeValue<double> Iyz => Attribute("Iyz", XsParse.Double);
        public AttributeValue<double> Iz => Attribute("Iz", XsParse.Double);
        /// <summary>
        /// Name is the only attribute of this wrapper read as a string; all the others go through
        /// XsParse.Double.
        /// </summary>
        public AttributeValue<string> Name => Attribute("Name", s => s);
        public AttributeValue<double> Shary => Attribute("Shary", XsParse.Double);
        public AttributeValue<double> Sharz => Attribute("Sharz", XsParse.Double);
        public AttributeValue<double> Shceny => Attribute("Shceny", XsParse.Double);
        public AttributeValue<double> Shcenz => Attribute("Shcenz", XsParse.Double);
        public AttributeValue<double> Wxmin => Attribute("Wxmin", XsParse.Double);
        public AttributeValue<double> Wymin => Attribute("Wymin", XsParse.Double);
        public AttributeValue<double> Wzmin => Attribute("Wzmin", XsParse.Double);
        /// <summary>
        /// The lowercase names "sy" and "sz" are matched exactly as written, since XML attribute
        /// names are case-sensitive.
        /// </summary>
        public AttributeValue<double> sy => Attribute("sy", XsParse.Double);
        public AttributeValue<double> sz => Attribute("sz", XsParse.Double);
    }

    /// <summary>
    /// Groups bulkhead positions, a list of hglaloadcases entries, and several double and string
    /// attributes under one node reached from SystemType.HullGirderLoadAdjuster.
    /// </summary>
    public class HullGirderLoadAdjusterType : TypeBase
    {
        public HullGirderLoadAdjusterType(XmlNode node) : base(node) { }
        /// <summary>
        /// BulkheadPositionsType holds Points lists of the same PointsType used by CompartmentType
        /// and PlatesType.
        /// </summary>
        public ElementList<BulkheadPositionsType> BulkheadPositions => Elements("BulkheadPositions", n => new BulkheadPositionsType(n));
        public AttributeValue<string> ShipRegion => Attribute("ShipRegion", s => s);
        public AttributeValue<double> TorsionalReferenceZ => Attribute("TorsionalReferenceZ", XsParse.Double);
        /// <summary>
        /// The element name, property name and wrapper type all keep the document's lowercase
        /// spelling "hglaloadcases".
        /// </summary>
        public ElementList<hglaloadcasesType> hglaloadcases => Elements("hglaloadcases", n => new hglaloadcasesType(n));
        public AttributeValue<double> mlpp => Attribute("mlpp", XsParse.Double);
        public AttributeValue<double> mlrule => Attribute("mlrule", XsParse.Double);
        /// <summary>
        /// The three subset attributes are plain strings. Nothing in this class checks them against
        /// entries of SystemType.Sets.
        /// </summary>
        public AttributeValue<string> bending_efficient_members_subset => Attribute("bending_efficient_members_subset", s => s);
        public AttributeValue<string> shear_efficient_members_subset => Attribute("shear_efficient_members_subset", s => s);
        public AttributeValue<string> transverse_members_subset => Attribute("transverse_members_subset", s => s);
    }

    /// <summary>
    /// StartPoint and EndPoint use PointType here, while SlicerType's elements of the same names
    /// use IDPointType. px, py and pz are separate double attributes.
    /// </summary>
    public class LineLoadType : TypeBase
    {
        public LineLoadType(XmlNode node) : base(node) { }
        public ElementList<PointType> EndPoint => Elements("EndPoint", n => new PointType(n));
        public ElementList<PointType> StartPoint => Elements("StartPoint", n => new PointType(n));
        public AttributeValue<double> px => Attribute("px", XsParse.Double);
        public AttributeValue<double> py => Attribute("py", XsParse.Double);
        public AttributeValue<double> pz => Attribute("pz", XsParse.Double);
    }

    /// <summary>
    /// Reached through SystemType.Materials, then MaterialsType.Material and
    /// MaterialType.LinearIsotropic. Every value except Name is read with XsParse.Double.
    /// </summary>
    public class LinearIsotropicType : TypeBase
    {
        public LinearIsotropicType(XmlNode node) : base(node) { }
        public AttributeValue<double> Damping => Attribute("Damping", XsParse.Double);
        /// <summary>
        /// Maps to the XML attribute "Density", as in the cargo load wrappers.
        /// </summary>
        public AttributeValue<double> Density2 => Attribute("Density", XsParse.Double);
        public AttributeValue<string> Name => Attribute("Name", s => s);
        /// <summary>
        /// The underscores in Poissons_Ratio, Thermal_Expansion and Youngs_Modulus match the
        /// document's attribute names exactly.
        /// </summary>
        public AttributeValue<double> Poissons_Ratio => Attribute("Poissons_Ratio", XsParse.Double);
        public AttributeValue<double> Thermal_Expansion => Attribute("Thermal_Expansion", XsParse.Double);
        public AttributeValue<double> Youngs_Modulus => Attribute("Youngs_Modulus", XsParse.Double);
    }

    /// <summary>
    /// Reuses PointType for both AccelerationVector and ReferencePoint, so either one is read with
    /// the same point accessors. It shares NormalPressure and PlateLoad with DryCargoLoadType.
    /// </summary>
    public class LiquidCargoLoadType : TypeBase
    {
        public LiquidCargoLoadType(XmlNode node) : base(node) { }
        public ElementList<PointType> AccelerationVector => Elements("AccelerationVector", n => new PointType(n));
        /// <summary>
        /// Maps to the XML attribute "Density".
        /// </summary>
        public AttributeValue<double> Density2 => Attribute("Density", XsParse.Double);
        public ElementList<LoadFunctionType> NormalPressure => Elements("NormalPressure", n => new LoadFunctionType(n));
        public ElementList<PlateLoadType> PlateLoad => Elements("PlateLoad", n => new PlateLoadType(n));
        public ElementList<PointType> ReferencePoint => Elements("ReferencePoint", n => new PointType(n));
        /// <summary>
        /// TypeOfLiquid is returned as raw text; no set of allowed values is checked here.
        /// </summary>
        public AttributeValue<string> TypeOfLiquid => Attribute("TypeOfLiquid", s => s);
        /// <summary>
        /// "fix" and "fiy" are lowercase attribute names and are matched exactly as written.
        /// </summary>
        public AttributeValue<double> fix => Attribute("fix", XsParse.Double);
        public AttributeValue<double> fiy => Attribute("fiy", XsParse.Double);
    }

    /// <summary>
    /// A container reached from SystemType.LoadConditions; its LoadCondition children are the
    /// individual load conditions.
    /// </summary>
    public class LoadConditionsType : TypeBase
    {
        public LoadConditionsType(XmlNode node) : base(node) { }
        public ElementList<LoadConditionType> LoadCondition => Elements("LoadCondition", n => new LoadConditionType(n));
    }

    /// <summary>
    /// Gathers every load form of one condition as sibling lists. Each list is read independently,
    /// so a consumer has to visit every one to see the whole condition.
    /// </summary>
    public class LoadConditionType : TypeBase
    {
        public LoadConditionType(XmlNode node) : base(node) { }
        public AttributeValue<string> Description => Attribute("Description", s => s);
        public AttributeValue<string> LoadConditionID => Attribute("LoadConditionID", s => s);
        public ElementList<SurfaceTractionLoadType> SurfaceTractionLoad => Elements("SurfaceTractionLoad", n => new SurfaceTractionLoadType(n));
        public ElementList<CompartmentLoadType> CompartmentLoad => Elements("CompartmentLoad", n => new CompartmentLoadType(n));
        public AttributeValue<string> DesignCondition => Attribute("DesignCondition", s => s);
        /// <summary>
        /// Draught is read with XsParse.Double, unlike the ID, name and DesignCondition attributes,
        /// which stay strings.
        /// </summary>
        public AttributeValue<double> Draught => Attribute("Draught", XsParse.Double);
        public ElementList<ExternalSeaPressureLoadType> ExternalSeaPressureLoad => Elements("ExternalSeaPressureLoad", n => new ExternalSeaPressureLoadType(n));
        public ElementList<GravityLoadType> GravityLoad => Elements("GravityLoad", n => new GravityLoadType(n));
        public ElementList<LineLoadType> LineLoad => Elements("LineLoad", n => new LineLoadType(n));
        public AttributeValue<string> LoadConditionName => Attribute("LoadConditionName", s => s);
        public ElementList<PointLoadType> PointLoad => Elements("PointLoad", n => new PointLoadType(n));
        public ElementList<SurfacePressureLoadType> SurfacePressureLoad => Elements("SurfacePressureLoad", n => new SurfacePressureLoadType(n));
        /// <summary>
        /// TargetValues and TargetValuesTank are distinct element names with distinct wrappers. A
        /// condition may carry either or both, and nothing here merges them.
        /// </summary>
        public ElementList<TargetValuesType> TargetValues => Elements("TargetValues", n => new TargetValuesType(n));
        public ElementList<TargetValuesTankType> TargetValuesTank => Elements("TargetValuesTank", n => new TargetValuesTankType(n));
    }

    /// <summary>
    /// Reached from PlaneType.MasterNode. Its "Co_ordinates" has a lowercase o, whereas IDPointType
    /// reads "Co_Ordinates", and the two spellings do not match each other.
    /// </summary>
    public class MasterNodeType : TypeBase
    {
        public MasterNodeType(XmlNode node) : base(node) { }
        public ElementList<BoundaryConditionsType> BoundaryConditions => Elements("BoundaryConditions", n => new BoundaryConditionsType(n));
        public ElementList<PointType> Co_ordinates => Elements("Co_ordinates", n => new PointType(n));
    }

    /// <summary>
    /// The wrapper for SystemType.Planes entries. It nests PlaneGeometryIDType through
    /// PlaneGeometryID, the same type that BeamCurveType and SupportCurveType return for "Plane".
    /// </summary>
    public class PlaneType : TypeBase
    {
        public PlaneType(XmlNode node) : base(node) { }
        /// <summary>
        /// Curve leads to CurveType and then PlateSegmentType, whose plate reference attribute is
        /// "PlateId" with a lowercase d.
        /// </summary>
        public ElementList<CurveType> Curve => Elements("Curve", n => new CurveType(n));
        public ElementList<MasterNodeType> MasterNode => Elements("MasterNode", n => new MasterNodeType(n));
        public ElementList<PointType> PlaneExtent => Elements("PlaneExtent", n => new PointType(n));
        public ElementList<PlaneGeometryIDType> PlaneGeometryID => Elements("PlaneGeometryID", n => new PlaneGeometryIDType(n));
    }

    /// <summary>
    /// Keyed by "PlateID" with an uppercase D, matching PlatesType and SupportPlateType but not
    /// PlateType or PlateSegmentType.
    /// </summary>
    public class PlateLoadType : TypeBase
    {
        public PlateLoadType(XmlNode node) : base(node) { }
        public ElementList<LoadFunctionType> NormalPressure => Elements("NormalPressure", n => new LoadFunctionType(n));
        public AttributeValue<string> PlateID => Attribute("PlateID", s => s);
        public ElementList<DryTractionType> ShearTraction => Elements("ShearTraction", n => new DryTractionType(n));
    }

    /// <summary>
    /// Reads "PlateId" with a lowercase d, matching PlateType. Joining it to PlatesType.PlateID
    /// means comparing two attributes whose names differ in case.
    /// </summary>
    public class PlateSegmentType : TypeBase
    {
        public PlateSegmentType(XmlNode node) : base(node) { }
        public ElementList<BoundaryConditionsType> BoundaryConditions => Elements("BoundaryConditions", n => new BoundaryConditionsType(n));
        public AttributeValue<string> PlateId => Attribute("PlateId", s => s);
    }

    public partial class PlatesType : TypeBase
    {
        /// <summary>
        /// The full plate wrapper used by SystemType.Plates and CompartmentType.Plates. It carries
        /// geometry lists together with identity, corrosion and structure attributes.
        /// </summary>
        public PlatesType(XmlNode node) : base(node) { }
        public ElementList<BoundingBoxType> BoundingBox => Elements("BoundingBox", n => new BoundingBoxType(n));
        public ElementList<PointsType> Points => Elements("Points", n => new PointsType(n));
        public ElementList<UnitVector2Type> UnitNormalVector => Elements("UnitNormalVector", n => new UnitVector2Type(n));
        public AttributeValue<double> CorrosionAddition => Attribute("CorrosionAddition", XsParse.Double);
        public AttributeValue<string> CorrosionAdditionRef => Attribute("CorrosionAdditionRef", s => s);
        public AttributeValue<string> PlateID => Attribute("PlateID", s => s);
        /// <summary>
        /// Parsed with XsParse.Int, as on BeamsType, so plates and beams expose this attribute with
        /// the same type.
        /// </summary>
        public AttributeValue<int> StructureType => Attribute("StructureType", XsParse.Int);
        /// <summary>
        /// WetSurface is a string attribute on the plate. SurfacePressureLoadType.WetSurfaces is a
        /// separate element list, and nothing here links the two.
        /// </summary>
        public AttributeValue<string> WetSurface => Attribute("WetSurface", s => s);
    }

    /// <summary>
    /// Six double attributes, FX through MZ, are each read independently. Position is a PointType
    /// list, so a single load may carry several Position entries.
    /// </summary>
    public class PointLoadType : TypeBase
    {
        public PointLoadType(XmlNode node) : base(node) { }
        public AttributeValue<double> FX => Attribute("FX", XsParse.Double);
        public AttributeValue<double> FY => Attribute("FY", XsParse.Double);
        public AttributeValue<double> FZ => Attribute("FZ", XsParse.Double);
        public AttributeValue<double> MX => Attribute("MX", XsParse.Double);
        public AttributeValue<double> MY => Attribute("MY", XsParse.Double);
        public AttributeValue<double> MZ => Attribute("MZ", XsParse.Double);
        public ElementList<PointType> Position => Elements("Position", n => new PointType(n));
    }

    /// <summary>
    /// Has the same four attributes as PolygonPointType but is a separate class, so the compiler
    /// will not accept one where the other is expected.
    /// </summary>
    public class PressurePointType : TypeBase
    {
        public PressurePointType(XmlNode node) : base(node) { }
        public AttributeValue<double> X => Attribute("X", XsParse.Double);
        public AttributeValue<double> Y => Attribute("Y", XsParse.Double);
        public AttributeValue<double> Z => Attribute("Z", XsParse.Double);
        /// <summary>
        /// The lowercase "p" is matched exactly, as in PolygonPointType.
        /// </summary>
        public AttributeValue<double> p => Attribute("p", XsParse.Double);
    }

    /// <summary>
    /// Reads "name" in lowercase. Its EntityRef children expose their "ref" attribute through
    /// EntityRefType.ref2.
    /// </summary>
    public class SetType : TypeBase
    {
        public SetType(XmlNode node) : base(node) { }
        public ElementList<EntityRefType> EntityRef => Elements("EntityRef", n => new EntityRefType(n));
        public AttributeValue<string> name => Attribute("name", s => s);
    }

    /// <summary>
    /// Reached from SystemType.Slicer. It combines cargo tanks, start and end points, segment
    /// spacings and bounds under one node.
    /// </summary>
    public class SlicerType : TypeBase
    {
        public SlicerType(XmlNode node) : base(node) { }
        public ElementList<CargoTanksType> CargoTanks => Elements("CargoTanks", n => new CargoTanksType(n));
        /// <summary>
        /// EndPoint and StartPoint are IDPointType here, whose coordinates sit under
        /// "Co_Ordinates". LineLoadType's elements of the same names are plain PointType.
        /// </summary>
        public ElementList<IDPointType> EndPoint => Elements("EndPoint", n => new IDPointType(n));
        /// <summary>
        /// Segments leads to RelativeSpacingType entries, each holding one double Spacing.
        /// </summary>
        public ElementList<SegmentsType> Segments => Elements("Segments", n => new SegmentsType(n));
        public ElementList<SlicerBoundsType> SlicerBounds => Elements("SlicerBounds", n => new SlicerBoundsType(n));
        public ElementList<IDPointType> StartPoint => Elements("StartPoint", n => new IDPointType(n));
    }

    /// <summary>
    /// Has the same Plane and Plates mapping as BeamCurveType, adding a BoundaryConditions list.
    /// </summary>
    public class SupportCurveType : TypeBase
    {
        public SupportCurveType(XmlNode node) : base(node) { }
        public ElementList<BoundaryConditionsType> BoundaryConditions => Elements("BoundaryConditions", n => new BoundaryConditionsType(n));
        public ElementList<PlaneGeometryIDType> Plane => Elements("Plane", n => new PlaneGeometryIDType(n));
        public ElementList<SupportPlatesType> Plates => Elements("Plates", n => new SupportPlatesType(n));
    }

    /// <summary>
    /// Has the same shape as MasterNodeType, BoundaryConditions plus "Co_ordinates", but is a
    /// distinct class.
    /// </summary>
    public class SupportPointType : TypeBase
    {
        public SupportPointType(XmlNode node) : base(node) { }
        public ElementList<BoundaryConditionsType> BoundaryConditions => Elements("BoundaryConditions", n => new BoundaryConditionsType(n));
        public ElementList<PointType> Co_ordinates => Elements("Co_ordinates", n => new PointType(n));
    }

    /// <summary>
    /// Holds the JSFunction, WetSurfaces, Plates and Polygon lists of one surface pressure load.
    /// </summary>
    public class SurfacePressureLoadType : TypeBase
    {
        public SurfacePressureLoadType(XmlNode node) : base(node) { }
        public ElementList<JSPressureFunctionType> JSFunction => Elements("JSFunction", n => new JSPressureFunctionType(n));
        public ElementList<WetSurfacesType> WetSurfaces => Elements("WetSurfaces", n => new WetSurfacesType(n));
        /// <summary>
        /// Here "Plates" is PlatesType2, a list of Plate entries keyed by "PlateId", and not the
        /// geometric PlatesType.
        /// </summary>
        public ElementList<PlatesType2> Plates => Elements("Plates", n => new PlatesType2(n));
        public ElementList<PolygonType> Polygon => Elements("Polygon", n => new PolygonType(n));
    }

    /// <summary>
    /// Five differently named child elements all map to ForceTargetValueTankType, so one routine
    /// can process each list.
    /// </summary>
    public class TargetValuesTankType : TypeBase
    {
        public TargetValuesTankType(XmlNode node) : base(node) { }
        public ElementList<ForceTargetValueTankType> BendingMoment_Mxy => Elements("BendingMoment_Mxy", n => new ForceTargetValueTankType(n));
        public ElementList<ForceTargetValueTankType> BendingMoment_Mxz => Elements("BendingMoment_Mxz", n => new ForceTargetValueTankType(n));
        public ElementList<ForceTargetValueTankType> ShearForce_Nxy => Elements("ShearForce_Nxy", n => new ForceTargetValueTankType(n));
        public ElementList<ForceTargetValueTankType> ShearForce_Nxz => Elements("ShearForce_Nxz", n => new ForceTargetValueTankType(n));
        public ElementList<ForceTargetValueTankType> TorsionalMoment_Mxx => Elements("TorsionalMoment_Mxx", n => new ForceTargetValueTankType(n));
    }

    /// <summary>
    /// Five double attributes. The lowercase "x" is matched exactly and is distinct from the "X" of
    /// the point wrappers.
    /// </summary>
    public class TargetValuesType : TypeBase
    {
        public TargetValuesType(XmlNode node) : base(node) { }
        public AttributeValue<double> Fy => Attribute("Fy", XsParse.Double);
        public AttributeValue<double> Fz => Attribute("Fz", XsParse.Double);
        public AttributeValue<double> My => Attribute("My", XsParse.Double);
        public AttributeValue<double> Mz => Attribute("Mz", XsParse.Double);
        public AttributeValue<double> x => Attribute("x", XsParse.Double);
    }

    /// <summary>
    /// A two-level container: Materials, then Material, then LinearIsotropic.
    /// </summary>
    public class MaterialsType : TypeBase
    {
        public MaterialsType(XmlNode node) : base(node) { }
        public ElementList<MaterialType> Material => Elements("Material", n => new MaterialType(n));
    }

    public class MaterialType : TypeBase
    {
        public MaterialType(XmlNode node) : base(node) { }
        public ElementList<LinearIsotropicType> LinearIsotropic => Elements("LinearIsotropic", n => new LinearIsotropicType(n));
    }

    /// <summary>
    /// The Sections list, with GeneralSection and GeneralProfile beneath it.
    /// </summary>
    public class SectionsType : TypeBase
    {
        public SectionsType(XmlNode node) : base(node) { }
        public ElementList<SectionType> Section => Elements("Section", n => new SectionType(n));
    }

    public class SectionType : TypeBase
    {
        public SectionType(XmlNode node) : base(node) { }
        public ElementList<GeneralSectionType> GeneralSection => Elements("GeneralSection", n => new GeneralSectionType(n));
    }

    public class GeneralSectionType : TypeBase
    {
        public GeneralSectionType(XmlNode node) : base(node) { }
        public ElementList<GeneralProfileType> GeneralProfile => Elements("GeneralProfile", n => new GeneralProfileType(n));
    }

    /// <summary>
    /// Holds only Plate children carrying a "PlateId" attribute; it is used by
    /// SurfacePressureLoadType.
    /// </summary>
    public class PlatesType2 : TypeBase
    {
        public PlatesType2(XmlNode node) : base(node) { }
        public ElementList<PlateType> Plate => Elements("Plate", n => new PlateType(n));
    }

    /// <summary>
    /// Reads "PlateId" with a lowercase d, the same as PlateSegmentType.
    /// </summary>
    public class PlateType : TypeBase
    {
        public PlateType(XmlNode node) : base(node) { }
        public AttributeValue<string> PlateId => Attribute("PlateId", s => s);
    }

    /// <summary>
    /// Used by BeamCurveType and SupportCurveType. Its Plate children are SupportPlateType, not
    /// PlateType.
    /// </summary>
    public class SupportPlatesType : TypeBase
    {
        public SupportPlatesType(XmlNode node) : base(node) { }
        public ElementList<SupportPlateType> Plate => Elements("Plate", n => new SupportPlateType(n));
    }

    /// <summary>
    /// Reads "PlateID" with an uppercase D, in contrast to PlateType.
    /// </summary>
    public class SupportPlateType : TypeBase
    {
        public SupportPlateType(XmlNode node) : base(node) { }
        public AttributeValue<string> PlateID => Attribute("PlateID", s => s);
    }

    /// <summary>
    /// Holds the PolygonPoint entries of a surface pressure load, in document order as returned by
    /// Elements.
    /// </summary>
    public class PolygonType : TypeBase
    {
        public PolygonType(XmlNode node) : base(node) { }
        public ElementList<PolygonPointType> PolygonPoint => Elements("PolygonPoint", n => new PolygonPointType(n));
    }

    public class PolygonPointType : TypeBase
    {
        public PolygonPointType(XmlNode node) : base(node) { }
        public AttributeValue<double> X => Attribute("X", XsParse.Double);
        public AttributeValue<double> Y => Attribute("Y", XsParse.Double);
        public AttributeValue<double> Z => Attribute("Z", XsParse.Double);
        public AttributeValue<double> p => Attribute("p", XsParse.Double);
    }

    /// <summary>
    /// The "g" element is wrapped as a PointType, so it is read with the ordinary point accessors.
    /// </summary>
    public class GravityLoadType : TypeBase
    {
        public GravityLoadType(XmlNode node) : base(node) { }
        public ElementList<PointType> g => Elements("g", n => new PointType(n));
    }

    /// <summary>
    /// Can carry PressurePoint entries, a nested Grid list of GridType and JSFunction entries
    /// together. Both LoadFunctionType.Grid and ExternalSeaPressureLoadType use this wrapper.
    /// </summary>
    public class GridPressurePointBasisType : TypeBase
    {
        public GridPressurePointBasisType(XmlNode node) : base(node) { }
        public ElementList<PressurePointType> PressurePoint => Elements("PressurePoint", n => new PressurePointType(n));
        public ElementList<GridType> Grid => Elements("Grid", n => new GridType(n));
        public ElementList<JSPressureFunctionType> JSFunction => Elements("JSFunction", n => new JSPressureFunctionType(n));
    }

    /// <summary>
    /// DeckPressure and SideBottomPressure are distinct element names that share one wrapper type.
    /// </summary>
    public class ExternalSeaPressureLoadType : TypeBase
    {
        public ExternalSeaPressureLoadType(XmlNode node) : base(node) { }
        public ElementList<GridPressurePointBasisType> DeckPressure => Elements("DeckPressure", n => new GridPressurePointBasisType(n));
        public ElementList<GridPressurePointBasisType> SideBottomPressure => Elements("SideBottomPressure", n => new GridPressurePointBasisType(n));
    }

    /// <summary>
    /// Both points use PointType.
    /// </summary>
    public class LoadDirectionType : TypeBase
    {
        public LoadDirectionType(XmlNode node) : base(node) { }
        public ElementList<PointType> FirstPoint => Elements("FirstPoint", n => new PointType(n));
        public ElementList<PointType> SecondPoint => Elements("SecondPoint", n => new PointType(n));
    }

    /// <summary>
    /// The Sets container; each SetType holds a lowercase "name" and EntityRef children.
    /// </summary>
    public class SetsType : TypeBase
    {
        public SetsType(XmlNode node) : base(node) { }
        public ElementList<SetType> Set => Elements("Set", n => new SetType(n));
    }

    /// <summary>
    /// "ref" is a C# keyword, so the property is named ref2 while still reading the attribute
    /// "ref".
    /// </summary>
    public class EntityRefType : TypeBase
    {
        public EntityRefType(XmlNode node) : base(node) { }
        public AttributeValue<string> ref2 => Attribute("ref", s => s);
    }

    /// <summary>
    /// Coordinates sit under "Co_Ordinates" with an uppercase O, unlike MasterNodeType and
    /// SupportPointType.
    /// </summary>
    public class IDPointType : TypeBase
    {
        public IDPointType(XmlNode node) : base(node) { }
        public ElementList<PointType> Co_Ordinates => Elements("Co_Ordinates", n => new PointType(n));
    }

    /// <summary>
    /// Breadth and Height are separate double attributes.
    /// </summary>
    public class SlicerBoundsType : TypeBase
    {
        public SlicerBoundsType(XmlNode node) : base(node) { }
        public AttributeValue<double> Breadth => Attribute("Breadth", XsParse.Double);
        public AttributeValue<double> Height => Attribute("Height", XsParse.Double);
    }

    public class SegmentsType : TypeBase
    {
        public SegmentsType(XmlNode node) : base(node) { }
        public ElementList<RelativeSpacingType> RelativeSpacing => Elements("RelativeSpacing", n => new RelativeSpacingType(n));
    }

    public class RelativeSpacingType : TypeBase
    {
        public RelativeSpacingType(XmlNode node) : base(node) { }
        public AttributeValue<double> Spacing => Attribute("Spacing", XsParse.Double);
    }

    /// <summary>
    /// A container whose CargoTank entries carry Frames and an X range.
    /// </summary>
    public class CargoTanksType : TypeBase
    {
        public CargoTanksType(XmlNode node) : base(node) { }
        public ElementList<CargoTankType> CargoTank => Elements("CargoTank", n => new CargoTankType(n));
    }

    /// <summary>
    /// Part of the chain from a cargo tank down to its line loads: Frames, then Frame, LineLoads
    /// and LineLoad.
    /// </summary>
    public class FramesType : TypeBase
    {
        public FramesType(XmlNode node) : base(node) { }
        public ElementList<FrameType> Frame => Elements("Frame", n => new FrameType(n));
    }

    public class FrameType : TypeBase
    {
        public FrameType(XmlNode node) : base(node) { }
        public ElementList<LineLoadsType> LineLoads => Elements("LineLoads", n => new LineLoadsType(n));
    }

    public class LineLoadsType : TypeBase
    {
        public LineLoadsType(XmlNode node) : base(node) { }
        public ElementList<LineLoadType> LineLoad => Elements("LineLoad", n => new LineLoadType(n));
    }

    /// <summary>
    /// A container reached from SystemType.Compartments.
    /// </summary>
    public class CompartmentsType : TypeBase
    {
        public CompartmentsType(XmlNode node) : base(node) { }
        public ElementList<CompartmentType> Compartment => Elements("Compartment", n => new CompartmentType(n));
    }

    /// <summary>
    /// A container whose Plane entries are full PlaneType wrappers.
    /// </summary>
    public class PlanesType : TypeBase
    {
        public PlanesType(XmlNode node) : base(node) { }
        public ElementList<PlaneType> Plane => Elements("Plane", n => new PlaneType(n));
    }

    /// <summary>
    /// Splits supports into curve and point lists, each wrapped in its own container type.
    /// </summary>
    public class SupportsType : TypeBase
    {
        public SupportsType(XmlNode node) : base(node) { }
        public ElementList<SupportCurvesType> SupportCurves => Elements("SupportCurves", n => new SupportCurvesType(n));
        public ElementList<SupportPointsType> SupportPoints => Elements("SupportPoints", n => new SupportPointsType(n));
    }

    public class SupportCurvesType : TypeBase
    {
        public SupportCurvesType(XmlNode node) : base(node) { }
        public ElementList<SupportCurveType> SupportCurve => Elements("SupportCurve", n => new SupportCurveType(n));
    }

    public class SupportPointsType : TypeBase
    {
        public SupportPointsType(XmlNode node) : base(node) { }
        public ElementList<SupportPointType> SupportPoint => Elements("SupportPoint", n => new SupportPointType(n));
    }

    public class BulkheadPositionsType : TypeBase
    {
        public BulkheadPositionsType(XmlNode node) : base(node) { }
        public ElementList<PointsType> Points => Elements("Points", n => new PointsType(n));
    }

    /// <summary>
    /// The Point list shared by compartments, plates and bulkhead positions.
    /// </summary>
    public class PointsType : TypeBase
    {
        public PointsType(XmlNode node) : base(node) { }
        public ElementList<PointType> Point => Elements("Point", n => new PointType(n));
    }

    /// <summary>
    /// Holds the PlateSegment entries of one plane curve.
    /// </summary>
    public class CurveType : TypeBase
    {
        public CurveType(XmlNode node) : base(node) { }
        public ElementList<PlateSegmentType> PlateSegment => Elements("PlateSegment", n => new PlateSegmentType(n));
    }

    /// <summary>
    /// Describes a plane through Point and UnitNormalVector lists. It is returned for "Plane" under
    /// beam and support curves and for "PlaneGeometryID" under PlaneType.
    /// </summary>
    public class PlaneGeometryIDType : TypeBase
    {
        public PlaneGeometryIDType(XmlNode node) : base(node) { }
        public ElementList<PointType> Point => Elements("Point", n => new PointType(n));
        public ElementList<UnitVector2Type> UnitNormalVector => Elements("UnitNormalVector", n => new UnitVector2Type(n));
    }

    /// <summary>
    /// The vector is stored as StartPoint and EndPoint lists; this class computes no components or
    /// length from them.
    /// </summary>
    public class UnitVector2Type : TypeBase
    {
        public UnitVector2Type(XmlNode node) : base(node) { }
        public ElementList<PointType> EndPoint => Elements("EndPoint", n => new PointType(n));
        public ElementList<PointType> StartPoint => Elements("StartPoint", n => new PointType(n));
    }

    /// <summary>
    /// Exposes only the lowercase "encoding" attribute of the function node.
    /// </summary>
    public class JSPressureFunctionType : TypeBase
    {
        public JSPressureFunctionType(XmlNode node) : base(node) { }
        public AttributeValue<string> Encoding => Attribute("encoding", s => s);
    }

    public partial class SystemType
    {
        /// <summary>
        /// These properties are the entry points to the model tree, from which most other wrappers
        /// in this file are reached. Each one re-runs Elements on every read.
        /// </summary>
        public ElementList<BeamsType> Beams => Elements("Beams", n => new BeamsType(n));
        public ElementList<CompartmentsType> Compartments => Elements("Compartments", n => new CompartmentsType(n));
        public ElementList<HullGirderLoadAdjusterType> HullGirderLoadAdjuster => Elements("HullGirderLoadAdjuster", n => new HullGirderLoadAdjusterType(n));
        public ElementList<LoadConditionsType> LoadConditions => Elements("LoadConditions", n => new LoadConditionsType(n));
        public ElementList<MaterialsType> Materials => Elements("Materials", n => new MaterialsType(n));
        public ElementList<PlanesType> Planes => Elements("Planes", n => new PlanesType(n));
        /// <summary>
        /// Returns the same PlatesType wrapper as CompartmentType.Plates, so plate-handling code
        /// applies at both levels.
        /// </summary>
        public ElementList<PlatesType> Plates => Elements("Plates", n => new PlatesType(n));
        public ElementList<SectionsType> Sections => Elements("Sections", n => new SectionsType(n));
        public ElementList<SetsType> Sets => Elements("Sets", n => new SetsType(n));
        public ElementList<SlicerType> Slicer => Elements("Slicer", n => new SlicerType(n));
        public ElementList<SupportsType> Supports => Elements("Supports", n => new SupportsType(n));
    }
}
