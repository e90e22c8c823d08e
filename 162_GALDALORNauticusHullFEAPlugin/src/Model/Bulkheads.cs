/*
 * Workspace object holding a bulkhead's name and position as strings. Its check flag is left out
 * of XML, so a reloaded bulkhead starts unchecked.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.Annotations;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
    public class Bulkheads : WorkspaceObject
    {
        public Bulkheads() { }

        public Bulkheads(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        public string Name { get; set; }
        public string Pos { get; set; }
        [XmlIgnore]
        public bool IsChecked { get; set; }
    }
}
