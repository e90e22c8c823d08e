/*
 * Workspace object that adds no state of its own, and its PerformAction ignores the data-flow
 * sources passed to it.
 */
using GALDALOR.Commons.DataFlow;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class GeometryContainer : GALDALOR.Commons.Plugin.Service.Model.WorkspaceObject
    {
        public GeometryContainer() : base() { }        

        public GeometryContainer(GALDALOR.Commons.Plugin.Service.Model.WorkspaceObject parent, string name) : base(parent, name) { }

        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }
    }
}
