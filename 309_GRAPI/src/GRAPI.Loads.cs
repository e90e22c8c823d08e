// The GRAPI model-document elements that the FE load and structure commands of 265 write and read: typed
// wrappers over System.Xml nodes, as in GRAPI.cs; a "2" or "3" ends the name of a second type of one name.
using System.Xml;
using Altova.Xml;

namespace GRAPI
{
    public class BeamLineType : TypeBase
    {
        public BeamLineType(XmlNode node) : base(node) { }
        public ElementList<PointType> EndPoint => Elements("EndPoint", n => new PointType(n));
        public ElementList<PointType> StartPoint => Elements("StartPoint", n => new PointType(n));
    }

    public class CompartmentVolumeType : TypeBase
    {
        public CompartmentVolumeType(XmlNode node) : base(node) { }
        public ElementList<PointType> CentreOfGravity => Elements("CentreOfGravity", n => new PointType(n));
        public AttributeValue<double> Volume2 => Attribute("Volume", XsParse.Double);
    }

    public class SurfaceTractionLoadType : TypeBase
    {
        public SurfaceTractionLoadType(XmlNode node) : base(node) { }
        public ElementList<JSPressureFunctionType> JSFunction => Elements("JSFunction", n => new JSPressureFunctionType(n));
        public ElementList<LoadDirectionType> LoadDirection => Elements("LoadDirection", n => new LoadDirectionType(n));
        public ElementList<PlatesType3> Plates => Elements("Plates", n => new PlatesType3(n));
        public ElementList<PolygonType2> Polygon => Elements("Polygon", n => new PolygonType2(n));
    }

    public class PolygonType2 : TypeBase
    {
        public PolygonType2(XmlNode node) : base(node) { }
        public ElementList<PolygonPointType2> PolygonPoint => Elements("PolygonPoint", n => new PolygonPointType2(n));
    }

    public class PolygonPointType2 : TypeBase
    {
        public PolygonPointType2(XmlNode node) : base(node) { }
        public AttributeValue<double> X => Attribute("X", XsParse.Double);
        public AttributeValue<double> Y => Attribute("Y", XsParse.Double);
        public AttributeValue<double> Z => Attribute("Z", XsParse.Double);
        public AttributeValue<double> p => Attribute("p", XsParse.Double);
    }

    public class PlatesType3 : TypeBase
    {
        public PlatesType3(XmlNode node) : base(node) { }
        public ElementList<PlateType> Plate => Elements("Plate", n => new PlateType(n));
    }

    public class WetSurfacesType : TypeBase
    {
        public WetSurfacesType(XmlNode node) : base(node) { }
        public ElementList<WetSurfaceType> WetSurface => Elements("WetSurface", n => new WetSurfaceType(n));
    }

    public class WetSurfaceType : TypeBase
    {
        public WetSurfaceType(XmlNode node) : base(node) { }
        public AttributeValue<string> WetSurfaceId => Attribute("WetSurfaceId", s => s);
    }

    /// <summary>
    /// The StructureType codes of plates: the level-1 position codes of the cross sections (101 bottom,
    /// 104 bilge, 105 side, 106 sheer strake, 113 inner deck, 117 tween deck, 118 cargo deck, 119 weather deck).
    /// </summary>
    public enum PlateUsageEnum
    {
        STR_BOTTOM_SHELL = 101,
        STR_OUTER_SHELL = 104,
        STR_SIDE_SHELL = 105,
        STR_OUTER_BEAM = 106,
        STR_UPPER_PLATFORM = 113,
        STR_FIRST_TIER_DECK = 117,
        STR_LOWER_PLATFORM = 118,
        STR_WEATHER_DECK = 119,
    }

    /// <summary>The StructureType codes of deck beams, as PlateUsageEnum.</summary>
    public enum BeamUsageEnum
    {
        STR_UPPER_PLATFORM = 113,
        STR_FIRST_TIER_DECK = 117,
        STR_LOWER_PLATFORM = 118,
        STR_WEATHER_DECK = 119,
    }

    /// <summary>The StructureType codes of shell stiffeners, as PlateUsageEnum.</summary>
    public enum StiffenerUsageEnum
    {
        STR_BOTTOM_SHELL = 101,
        STR_OUTER_SHELL = 104,
        STR_SIDE_SHELL = 105,
        STR_OUTER_BEAM = 106,
    }
}
