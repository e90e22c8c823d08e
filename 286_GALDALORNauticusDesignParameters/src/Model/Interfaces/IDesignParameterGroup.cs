/*
 * Contract for a named group whose parameters serialize as Parameter elements.
 */
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Model.Interfaces
{
    public interface IDesignParameterGroup
    {
        string Name { get; set; }
        [XmlArrayItem("Parameter")]
        RelationalList<DesignParameter> Children { get; }
    }
}
