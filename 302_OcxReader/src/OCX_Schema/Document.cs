// Written for the OCX reader: the document root of the OCX schema binding (generated code of the project) over System.Xml.
using System.Xml;
using Altova.Xml;

namespace OCX_Schema
{
    /// <summary>Type table of the binding; generated types look their entry up by index.</summary>
    public static class OCX_Schema_TypeInfo
    {
        public const int _altova_ti_ocx_altova_Equipment_T = 0;

        public static readonly TypeTable binder = new TypeTable(new object[] { typeof(ocx.Equipment_T) });

        public class TypeTable
        {
            public TypeTable(object[] types) { Types = types; }

            public object[] Types { get; }
        }
    }
}

namespace OCX_Schema.ocx
{
    /// <summary>An OCX XML document loaded from a file.</summary>
    public class OCX_Schema2 : TypeBase
    {
        public OCX_Schema2(XmlNode node) : base(node) { }

        public static OCX_Schema2 LoadFromFile(string fileName)
        {
            var document = new XmlDocument();
            document.Load(fileName);
            return new OCX_Schema2(document);
        }

        public ElementList<ocxXML_T> ocxXML => Elements("ocxXML", n => new ocxXML_T(n));
    }
}

namespace OCX_Schema.unitsml
{
    /// <summary>UnitsML SI prefixes; "m" (milli) is em2, as "M" (mega) holds eM.</summary>
    public class prefixType
    {
        public enum EnumValues
        {
            Invalid = -1,
            eG,
            eM,
            ek,
            eh,
            ec,
            em2,
        }

        public static EnumValues Parse(string text) => text == "m" ? EnumValues.em2 : XsParse.Enum<EnumValues>(text);
    }
}
