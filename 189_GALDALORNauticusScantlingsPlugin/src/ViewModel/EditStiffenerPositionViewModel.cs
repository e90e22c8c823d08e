using System.Windows.Controls;
using Panel = GALDALOR.Commons.StructuralModel.Model.Panel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Edits where a stiffener runs: the node it is positioned from is picked in the 2D editor, which hands each picked
    /// node here while the dialog is open (EditorViewViewModel.SetChooseNode).
    /// </summary>
    public class EditStiffenerPositionViewModel : Observable
    {
        public EditStiffenerPositionViewModel(Stiffener stiffener)
        {
            Stiffener = stiffener;
        }

        public Stiffener Stiffener { get; }

        /// <summary>The dialog's node box; a picked node's index is written into it.</summary>
        public TextBox ValidationTextBox { get; set; }

        public UVNode SelectedNode { get; private set; }

        /// <summary>The node the stiffener's position is measured from (its start's, else its end's); null when none.</summary>
        public UVNode GetOriginalNodeReferenced()
        {
            var path = Stiffener?.Path as PathPositions;
            var start = path?.StartPosition?.StructureReference.ReferenceNode;
            var end = path?.EndPosition?.StructureReference.ReferenceNode;
            return start?.HasValue == true ? start.Value.Value : end?.HasValue == true ? end.Value.Value : null;
        }

        public void UpdateSelectedNode(Panel panel, UVNode node, string index)
        {
            SelectedNode = node;
            if (ValidationTextBox != null)
                ValidationTextBox.Text = index;
            RaisePropertyChanged(nameof(SelectedNode));
        }
    }
}
