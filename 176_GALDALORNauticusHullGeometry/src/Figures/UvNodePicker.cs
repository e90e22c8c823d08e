/*
 * A drag behavior for UV panel views that reports the node the user clicks. A click on a node
 * resolves its scantlings panel and corner label and raises OnItemSelected; a failed resolve sends
 * nulls and "-". A click on a segment instead updates the normal selection and raises selection
 * changed. Two fields track highlighting: the clicked node stays Selected until the next click,
 * and the hovered node is Selected only while the pointer is over it. Exceptions in the mouse
 * handlers are written to the console and switch the drawing back to its default behavior, as
 * Escape does.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// A behavior that selects the Nodes only. It is used to show the UV panel information
    /// </summary>
    public class UvNodePicker : CommonDragger
    {
        /// <summary>
        /// Event raised when the selected item is changed
        /// </summary>
        public event NodeSelectedHandler OnItemSelected;

        /// <summary>
        /// The node from the last click, or null when that click hit no node. It stays Selected.
        /// </summary>
        private GrUVNode _currentSelected;
        /// <summary>
        /// The last node hovered. It may be the same object as _currentSelected, and it is not
        /// cleared when the pointer leaves.
        /// </summary>
        private GrUVNode _currentNodeOver;

        /// <summary>
        /// Event handling: Mouse click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var grNode = Drawing.Figures.HitTest<GrUVNode>(Coordinates(e));
                var node = grNode?.Node;
                if (node != null)
                {
                    //Resolve the UV node belonged to the scantling panel at regular UV coordinate
                    if (ResolveNodeIndex(grNode, node.ParentPanel3D.GetScantlingsPanel(), out var newNode, out var index))
                    {
                        this.OnItemSelected?.Invoke(newNode.ParentPanel3D.GetScantlingsPanel(), newNode, index);
                    }
                    else
                    {
                        // The nulls and "-" tell listeners that no node was resolved for this
                        // click.
                        this.OnItemSelected?.Invoke(null, null, "-");
                    }
                }
                else
                {
                    // Checked only when no node was hit, so nodes take priority over segments at
                    // the same point.
                    var found = Drawing.Figures.HitTest<IGrUVSegment>(Coordinates(e));
                    if (found != null)
                    {
                        //Try select the segment
                        UpdateSelection();
                        Drawing.RaiseSelectionChanged(Drawing.GetSelectedFigures());
                    }
                }

                // Every click, including one on a segment or empty space, deselects the previous
                // node. grNode is then null in those cases, so nothing stays selected.
                if (_currentSelected != null)
                {
                    _currentSelected.Selected = false;
                }
                _currentSelected = grNode;
                if (_currentSelected != null)
                {
                    _currentSelected.Selected = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the console, not the log service, before falling back to
                // the default behavior.
                Console.WriteLine("Failure occurs on mouse down event: " + ex.Message + " (Switch back to default geometry mode)");
                Drawing.SetDefaultBehavior();
            }
        }


        /// <summary>
        /// Resolve the node index in different panels
        /// </summary>
        /// <param name="grNode"></param>
        /// <param name="panel"></param>
        /// <param name="newNode"></param>
        /// <param name="index">the corresponding location point which is either "ll", "lr", "ul", or "ur" </param>
        /// <returns></returns>
        private bool ResolveNodeIndex(GrUVNode grNode, Panel panel, out UVNode newNode, out string index)
        {
            // The defaults "-" and null are what callers see on every false return.
            index = "-";
            newNode = null;
            var node = grNode.Node;
            if (node == null)
            {
                return false;
            }

            var nodePanel = node.ParentPanel3D.GetScantlingsPanel();
            // A match on the node's own panel takes its label directly, for example "ll" for a
            // lower-left corner.
            if (panel == nodePanel)
            {
                newNode = node;
                if (grNode.NodeLabel != null)
                {
                    index = grNode.NodeLabel.Text;
                }

                return true;
            }
            // Otherwise the search moves to linked slave nodes. The first slave on the target
            // panel that also has a drawn figure supplies the node and label. Slaves without a
            // figure are skipped.
            foreach (var slave in node.GetSlaves())
            {
                var slavePanel = slave.ParentPanel3D.GetScantlingsPanel();
                if (panel == slavePanel)
                {
                    // Scans all figures for each matching slave.
                    var gr = Drawing.Figures.OfType<GrUVNode>().FirstOrDefault(n => n.Node == slave);
                    if (gr != null)
                    {
                        newNode = gr.Node;
                        if (gr.NodeLabel != null)
                        {
                            index = gr.NodeLabel.Text;
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        public override void KeyDown(object sender, KeyEventArgs e)
        {
            // The base handler runs first; Escape then leaves this behavior.
            base.KeyDown(sender, e);
            if (e.Key == Key.Escape)
            {
                Drawing.SetDefaultBehavior();
            }
        }

        /// <summary>
        /// Event handling: Mouse move
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // The base drag handling runs before the hover highlight is updated.
                base.MouseMove(sender, e);
                var coordinates = Coordinates(e);
                Highlight(coordinates);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failure occurs on mouse move event: " + ex.Message);
                Drawing.SetDefaultBehavior();
            }
        }

        /// <summary>
        /// Highlight the Figure under the position
        /// </summary>
        /// <param name="coordinates"></param>
        private void Highlight(Point coordinates)
        {
            var nodeOnLocation = Drawing.Figures.HitTest<GrUVNode>(coordinates);

            if (nodeOnLocation != null)
            {
                // When the pointer moves from one node to another, the old one is unhighlighted
                // unless it is the clicked node.
                if (_currentNodeOver != null && _currentNodeOver != _currentSelected)
                {
                    _currentNodeOver.Selected = false;
                }
                _currentNodeOver = nodeOnLocation;
                _currentNodeOver.Selected = true;
            }
            else if (_currentNodeOver != null)
            {
                // Leaving all nodes unhighlights the last hovered one, unless it is the clicked
                // node, which stays Selected.
                if (_currentNodeOver != _currentSelected)
                {
                    _currentNodeOver.Selected = false;
                }
            }
        }
    }
}
