// Written for the OCX reader: the OCX schema binding over System.Xml (generated code of the project, members the readers use).
using OCX_Schema.ocx;
using OCX_Schema.unitsml;
using System;
using System.Xml;
using Altova.Xml;

namespace OCX_Schema.xs
{
    public class stringType : Altova.Xml.TypeBase
    {

        public stringType(XmlNode node) : base(node)
        {
        }
    }

}
