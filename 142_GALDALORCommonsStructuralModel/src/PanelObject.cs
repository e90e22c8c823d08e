/*
 * Extends WorkspaceObject with an overridable method that resolves IDataFlowService from the
 * current service container on each call.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Commons.StructuralModel
{
    public class PanelObject : WorkspaceObject
    {
		protected virtual IDataFlowService GetDataFlowService()
		{
			return ServiceContainer.Current.Resolve<IDataFlowService>();
		}

    }
}
