using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Tests
{
    [Collection("Program workspace")]
    public class NodeEditPopupTests
    {
        private readonly IWorkspaceService service;

        public NodeEditPopupTests(ProgramWorkspace workspace)
        {
            service = workspace.Service;
        }

        /// <summary>
        /// A general panel's node, given a new U in the view model of its properties grid row's edit popup (the converter
        /// that makes it is WPF's, which Mono can't load) and committed as the popup's OK button does, moves there, in one
        /// step that Undo takes back.
        /// </summary>
        [Fact]
        public void NodeMovedByItsEditPopupMovesBackOnUndo()
        {
            var section = service.CreateConcept<CrossSectionPart>(service.CurrentWorkspace, "Section");
            section.PositionExpression = "50m";
            var panel = section.CreateGeneralPanel("Deck").CreateGeneralPanel(EnumProjection.LocationPlane_XY, "50m");
            panel.CreateNode("1000 mm", "2000 mm", false, false);
            panel.CreateNode("3000 mm", "2000 mm", false, false);
            PluginWorkspace.CurrentInstance().CurrentItem = section;
            var node = panel.UVNodes[1];

            var popup = new UVNodePositionViewModel(node);
            popup.UGUIExpression = "4000 mm";
            popup.CommitChangesToUVNode(false);

            Assert.Equal(4.0, node.UPos.ValueInMeter, 6);
            ServiceContainer.Current.Resolve<IUndoRedoService>().Undo();
            Assert.Equal(3.0, node.UPos.ValueInMeter, 6);
        }
    }
}
