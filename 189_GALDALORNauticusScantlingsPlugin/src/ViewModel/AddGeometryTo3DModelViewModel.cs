/*
 * Lets the user pick one of the workspace's geometry parts and add it to the structural model. The
 * part either replaces the outer shell of the current 3D model or is added as geometry to a newly
 * created 3D model part. The constructor fixes which of the two Apply performs and fills the
 * choices at once; UpdateGeometryParts can refill them later. Apply ends by publishing a
 * WorkspaceChanged Modified event.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class AddGeometryTo3DModelViewModel : Observable
    {
        private readonly bool _replaceHullForm;

        public List<KeyValuePair<GeometryPartConcept, string>> GeometryParts { get; } = new List<KeyValuePair<GeometryPartConcept, string>>();

        public GeometryPartConcept SelectedGeometryPart { get; set; }

        public AddGeometryTo3DModelViewModel(bool replaceHullForm)
        {
            _replaceHullForm = replaceHullForm;

            UpdateGeometryParts();
        }

        public void UpdateGeometryParts()
        {
            IWorkspace workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace;

            GeometryParts.Clear();
            if (workspace != null)
            {
                // Entries are labelled with each part's file name, in workspace order.
                foreach (GeometryPartConcept geometryPartConcept in workspace.Items.OfType<GeometryPartConcept>())
                {
                    GeometryParts.Add(new KeyValuePair<GeometryPartConcept, string>(geometryPartConcept, geometryPartConcept.FileName));
                }
            }

            // With no parts, FirstOrDefault yields a default pair whose Key is null, so
            // SelectedGeometryPart becomes null.
            SelectedGeometryPart = GeometryParts.FirstOrDefault().Key;
        }

        public void Apply()
        {
            // The replace branch returns without an event when there is no plugin workspace. If
            // the current 3D model is not a StructuralPart, nothing is replaced, but the change
            // event is still published.
            if (_replaceHullForm)
            {
                var workspace = PluginWorkspace.CurrentInstance();
                if (workspace == null)
                {
                    return;
                }

                if (workspace.Current3DModel is StructuralPart part)
                {
                    part.ReplaceOuterShellUsingResources(SelectedGeometryPart);
                }

                ServiceContainer.Current.Resolve<IEventAggregator>()?.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, workspace));
            }
            else
            {
                // A new 3D model part is created on every Apply in this mode, so applying twice
                // yields two parts.
                var sm = StructuralModelCommands.Create3DModelPart();
                sm.AddGeometry(SelectedGeometryPart);

                ServiceContainer.Current.Resolve<IEventAggregator>()?.Publish(new WorkspaceChanged(WorkspaceChangeAction.Modified, PluginWorkspace.CurrentInstance()));
            }
        }
    }
}
