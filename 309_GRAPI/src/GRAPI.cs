// The GRAPI XML data binding (the generated classes of the GRAPI finite-element model document), which no part held:
// only the elements and attributes that callers use, as typed wrappers over System.Xml nodes.
using System.IO;
using System.Text;
using System.Xml;
using Altova.Xml;

namespace GRAPI
{
    /// <summary>A GRAPI document: loading, saving and its root element.</summary>
    public class GRAPI2
    {
        /// <summary>
        /// Kept by reference as given, not copied; SaveToString writes whatever state this document
        /// holds when it is called.
        /// </summary>
        public XmlDocument Document { get; }

        public GRAPI2(XmlDocument document) { Document = document; }

        /// <summary>
        /// LoadXml throws XmlException on text that is not well-formed XML, and nothing here
        /// catches it.
        /// </summary>
        public static GRAPI2 LoadFromString(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return new GRAPI2(doc);
        }

        /// <summary>
        /// Load reads the path given; a missing file raises an IO exception and malformed content
        /// an XmlException, both passed on to the caller.
        /// </summary>
        public static GRAPI2 LoadFromFile(string fileName)
        {
            var doc = new XmlDocument();
            doc.Load(fileName);
            return new GRAPI2(doc);
        }

        public string SaveToString(bool prettyPrint)
        {
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(new StringWriter(sb), new XmlWriterSettings { Indent = prettyPrint, OmitXmlDeclaration = true }))
                Document.Save(writer);
            // Read only after the using block has disposed the writer, since XmlWriter buffers its
            // output and flushes it on dispose; read earlier, the text could be cut short.
            return sb.ToString();
        }

        /// <summary>The root element GRAPI.</summary>
        public ElementList<GRAPIType> GRAPI3 => new ElementList<GRAPIType>(Document, "GRAPI", n => new GRAPIType(n));
    }

    /// <summary>A new GRAPI document holding only its empty root element.</summary>
    public class GRAPIDef
    {
        /// <summary>
        /// Each GRAPIDef starts its own document whose only content is an empty GRAPI element, so
        /// two instances never share nodes.
        /// </summary>
        private readonly GRAPI2 _doc = GRAPI2.LoadFromString("<GRAPI/>");

        /// <summary>
        /// Returns the same GRAPI2 on every call, and root() reads from this same instance.
        /// </summary>
        public GRAPI2 doc() => _doc;

        public GRAPIType root() => _doc.GRAPI3.First;
    }

    public class GRAPIType : TypeBase
    {
        public GRAPIType(XmlNode node) : base(node) { }
        public ElementList<AdminType> Admin => Elements("Admin", n => new AdminType(n));
        /// <summary>
        /// The property is named System2 but maps the XML element named System.
        /// </summary>
        public ElementList<SystemType> System2 => Elements("System", n => new SystemType(n));
    }

    public class AdminType : TypeBase
    {
        public AdminType(XmlNode node) : base(node) { }
        public ElementList<RulesType> Rules => Elements("Rules", n => new RulesType(n));
        public ElementList<UnitsType> Units => Elements("Units", n => new UnitsType(n));
    }

    public class RulesType : TypeBase
    {
        public RulesType(XmlNode node) : base(node) { }
        /// <summary>
        /// The identity lambda passes the attribute text through unchanged; PointType and
        /// BoundaryConditionType use XsParse.Double where a number is wanted.
        /// </summary>
        public AttributeValue<string> Rule => Attribute("Rule", s => s);
    }

    public class UnitsType : TypeBase
    {
        public UnitsType(XmlNode node) : base(node) { }
        public ElementList<ModelUnitsType> ModelUnits => Elements("ModelUnits", n => new ModelUnitsType(n));
    }

    public class ModelUnitsType : TypeBase
    {
        public ModelUnitsType(XmlNode node) : base(node) { }
        public AttributeValue<string> length => Attribute("length", s => s);
        public AttributeValue<string> force => Attribute("force", s => s);
        public AttributeValue<string> angle => Attribute("angle", s => s);
        public AttributeValue<string> time => Attribute("time", s => s);
    }

    public partial class SystemType : TypeBase
    {
        public SystemType(XmlNode node) : base(node) { }
        public ElementList<MainDimensionsType> MainDimensions => Elements("MainDimensions", n => new MainDimensionsType(n));
    }

    public class MainDimensionsType : TypeBase
    {
        public MainDimensionsType(XmlNode node) : base(node) { }
        public ElementList<BoundingBoxType> ModelBoundingBox => Elements("ModelBoundingBox", n => new BoundingBoxType(n));
    }

    public class BoundingBoxType : TypeBase
    {
        public BoundingBoxType(XmlNode node) : base(node) { }
        /// <summary>
        /// Pmax and Pmin share PointType, so both corners carry X, Y and Z attributes.
        /// </summary>
        public ElementList<PointType> Pmax => Elements("Pmax", n => new PointType(n));
        public ElementList<PointType> Pmin => Elements("Pmin", n => new PointType(n));
    }

    public class PointType : TypeBase
    {
        public PointType(XmlNode node) : base(node) { }
        public AttributeValue<double> X => Attribute("X", XsParse.Double);
        public AttributeValue<double> Y => Attribute("Y", XsParse.Double);
        public AttributeValue<double> Z => Attribute("Z", XsParse.Double);
    }

    public class BoundaryConditionsType : TypeBase
    {
        public BoundaryConditionsType(XmlNode node) : base(node) { }
        public ElementList<BoundaryConditionType> BoundaryCondition => Elements("BoundaryCondition", n => new BoundaryConditionType(n));
    }

    public class BoundaryConditionType : TypeBase
    {
        public BoundaryConditionType(XmlNode node) : base(node) { }
        /// <summary>
        /// DOF and BC stay raw strings; only SpringStiffness is parsed, as a double.
        /// </summary>
        public AttributeValue<string> DOF => Attribute("DOF", s => s);
        public AttributeValue<string> BC => Attribute("BC", s => s);
        public AttributeValue<double> SpringStiffness => Attribute("SpringStiffness", XsParse.Double);
    }
}
