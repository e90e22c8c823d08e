/*
 * Counterpart of the parameter base built on WorkspaceObject, which stores ParentPart instead of
 * looking it up through ancestors.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class CrossSectionParameterBaseNonScriptable : WorkspaceObject
    {
        public string Name { get; set; }

        /// <summary>
        /// XmlSerializer skips this property, so after loading ParentPart stays unset until
        /// UpdateRelations assigns it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public GeometryPartConceptModel ParentPart { get; set; }

        public virtual void UpdateRelations(GeometryPartConceptModel part)
        {
            ParentPart = part;
        }

        public CrossSectionParameterBaseNonScriptable()
        {
        }

        public CrossSectionParameterBaseNonScriptable(WorkspaceObject parent, string name)
            : base(parent, name)
        {
        }

        public override void PerformAction(Commons.DataFlow.IDataFlowSource[] sourceArray)
        {
        }

        public override void UpdateDataFlowRelations()
        {
        }
    }
}
