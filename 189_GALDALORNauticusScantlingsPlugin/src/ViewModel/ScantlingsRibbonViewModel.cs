using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// The data context of the scantlings ribbon and of the add/copy dialogs it opens: the editor's commands.
    /// </summary>
    public class ScantlingsRibbonViewModel
    {
        public ScantlingsRibbonViewModel(Commands commands)
        {
            ScantlingsRibbonCommands = commands;
            commands.ScantlingsViewModel = this;
        }

        /// <summary>
        /// The ribbon of an editor view: its commands act on the editor's view model and drawing host.
        /// </summary>
        public ScantlingsRibbonViewModel(EditorView editorView)
            : this(new Commands { DrawingViewModel = (EditorViewViewModel)editorView.DataContext, DrawingHost = ((EditorViewViewModel)editorView.DataContext).DrawingHost })
        {
        }

        public Commands ScantlingsRibbonCommands { get; }

        /// <summary>
        /// New and edited compartments are written to the workspace's ship data, frame table and compartments-and-loads,
        /// so the ribbon offers them only while the workspace holds all three.
        /// </summary>
        public bool IsNewCompartmentEnabled => Workspace is { } ws && ws.Children.OfType<ShipData.Plugin.Model.ShipData>().Any() &&
                                                ws.Children.OfType<FrameTable.Plugin.Model.FrameTable>().Any() && ws.Children.OfType<CompAndLoads>().Any();

        public bool IsEditCompartmentEnabled => IsNewCompartmentEnabled;

        /// <summary>
        /// The update writes the 3D model's compartments back to the ship compartments they are mapped to: it has
        /// something to do only when one of them is mapped.
        /// </summary>
        public bool CanUpdateCsisCompartments() => (Workspace?.Children.OfType<StructuralPart>().FirstOrDefault() as GeometryPartConceptModel)?.GetCompartmentGeometryPart()?.Compartments
                                                        .Any(c => c.CsisReference is GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompartment) == true;

        private static PluginWorkspace Workspace => GALDALOR.Commons.ComponentModel.ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

        public void UpdateCsisCompartments() => ScantlingsRibbonCommands.UpdateCompartmentsCommand.Execute();
    }
}
