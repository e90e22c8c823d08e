/*
 * Drives a dialog that edits the coordinates of a UV node. Initialize creates the node view model
 * that the commands and the selection handler work on. Once it exists, each SelectionChanged
 * message carrying a UVNode switches editing to that node. Apply writes both coordinates as
 * frame-and-distance into the node and clears the change flag. OK applies and then closes, and
 * Cancel only closes, by clearing the dialog-open flag on the shared Commands object.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class EditNodeCoordinatesViewModel
    {
        protected readonly Commands _commands;

        public UVNodePositionViewModel UVNodePositionViewModel { get; set; }
		                
        public DelegateCommand CancelCommand { get; private set; }
        public DelegateCommand OKCommand { get; private set; }
        public DelegateCommand ApplyCommand { get; private set; }

        public EditNodeCoordinatesViewModel(Commands commands)
        {
            // The subscription is made at construction, before Initialize, so selection messages
            // that arrive earlier are dropped by the null check in the handler.
            ServiceContainer.Current.Resolve<IEventAggregator>().Subscribe<SelectionChanged>(SelectionChanged);
            _commands = commands;
            CancelCommand = new DelegateCommand(Cancel, () => { return true; });
            OKCommand = new DelegateCommand(Ok, () => { return CanOK; });
            ApplyCommand = new DelegateCommand(Apply, () => { return CanOK; });
        }

        private void SelectionChanged(SelectionChanged selMessage)
        {
            if (UVNodePositionViewModel != null)
            {
                UVNode uVNode = selMessage.Selected as UVNode;
                if (uVNode != null)
                {
                    UVNodePositionViewModel.EditNode(uVNode);
                }
            }          
        }

        internal void Initialize(UVNode selectedNode)
        {
            UVNodePositionViewModel = new UVNodePositionViewModel(selectedNode);
        }

        private void Cancel()
        {
            _commands.IsEditNodeCoordinatesDialogOpen = false;
        }

        private void Ok()
        {
            Apply();
            _commands.IsEditNodeCoordinatesDialogOpen = false;
        }

        private void Apply()
        {
            // Both axes are forced to frame-and-distance before committing, replacing whatever
            // coordinate type was set on the node view model.
            UVNodePositionViewModel.CoordinateTypeUGUIExpression = EnumCoordinateType.FrameAndDistance;
            UVNodePositionViewModel.CoordinateTypeVGUIExpression = EnumCoordinateType.FrameAndDistance;
            UVNodePositionViewModel.CommitChangesToUVNode(true);
            // After this, CanOK reports false until the node is edited again, so OK and Apply are
            // not offered for values that are already committed.
            UVNodePositionViewModel.HasChanged = false;
        }

        private bool CanOK
        {
            get
            {
                // Both conditions must hold: the edited position must be committable and must
                // differ from what was last applied.
                return UVNodePositionViewModel.CanCommit && UVNodePositionViewModel.HasChanged;
            }
        }



    }
}
