// Written for the OCX reader: the OCX schema binding over System.Xml (generated code of the project, members the readers use).
using OCX_Schema.ocx;
using OCX_Schema.unitsml;
using System;
using System.Xml;
using Altova.Xml;

namespace OCX_Schema.unitsml
{
    /// <summary>
    /// Wraps a unit element; the constructor binds its UnitName and RootUnits children and its id
    /// attribute, each looked up by the XML name passed in the call.
    /// </summary>
    public class UnitType : Altova.Xml.TypeBase
    {
        public ElementList<Altova.Xml.TypeBase> UnitName;
        public ElementList<RootUnits_T> RootUnits;
        public AttributeValue id;

        public UnitType(XmlNode node) : base(node)
        {
            // UnitName children are wrapped as plain TypeBase, so none of their inner structure is
            // bound here.
            UnitName = Elements("UnitName", n => new Altova.Xml.TypeBase(n));
            RootUnits = Elements("RootUnits", n => new RootUnits_T(n));
            id = Attribute("id");
        }
    }

    /// <summary>
    /// The only content bound here is the UnitSet children, each wrapped as UnitSet_T.
    /// </summary>
    public class UnitsMLType : Altova.Xml.TypeBase
    {
        public ElementList<UnitSet_T> UnitSet;

        public UnitsMLType(XmlNode node) : base(node)
        {
            UnitSet = Elements("UnitSet", n => new UnitSet_T(n));
        }
    }

    /// <summary>
    /// Binds one factor of a unit: the unit attribute, a prefix parsed into prefixType.EnumValues,
    /// and an integer power.
    /// </summary>
    public class EnumeratedRootUnitType : Altova.Xml.TypeBase
    {
        public AttributeValue unit;
        public EnumAttribute<prefixType.EnumValues> prefix;
        public AttributeValue<int> powerNumerator;

        public EnumeratedRootUnitType(XmlNode node) : base(node)
        {
            unit = Attribute("unit");
            prefix = EnumAttribute<prefixType.EnumValues>("prefix", prefixType.Parse);
            // The powerNumerator text is parsed with XsParse.Int.
            powerNumerator = Attribute("powerNumerator", XsParse.Int);
        }
    }

    /// <summary>
    /// Holds the EnumeratedRootUnit factors that a UnitType reaches through its RootUnits list.
    /// </summary>
    public class RootUnits_T : Altova.Xml.TypeBase
    {
        public ElementList<EnumeratedRootUnitType> EnumeratedRootUnit;

        public RootUnits_T(XmlNode node) : base(node)
        {
            EnumeratedRootUnit = Elements("EnumeratedRootUnit", n => new EnumeratedRootUnitType(n));
        }
    }

}
