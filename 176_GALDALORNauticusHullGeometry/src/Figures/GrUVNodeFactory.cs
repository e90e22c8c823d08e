/*
 * Builds node figures from UV nodes. It picks the knuckle or plain type, resolves the style, adds
 * the figure to the drawing and labels it with the node's index in its panel. ReplaceByNew
 * rebuilds an existing figure in its place, keeping its selection, and removes the old figure and
 * its label. The style fields are static and shared by every node figure. ApplicableStyles returns
 * a new list of those same objects, which PointSize changes in place. An always-hidden node
 * variant that keeps its label out of the drawing is declared alongside.
 */
using System ;
using System.Collections.Generic ;
using System.Globalization;
using System.Windows.Media ;
using GALDALOR.Commons.SurfaceConcepts ;
using DynamicGeometry ;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    internal class GrUVNodeFactory
    {
        /// <summary>
        /// Precondition: IsKnuckle must have a value, because .Value on an empty nullable throws.
        /// Knuckle nodes get the square knuckle figure and all other nodes the round one.
        /// </summary>
        internal static GrUVNode CreateGrNode(
            UVNode            node,
            Drawing           drawing,
            int             nodeIndex = - 1 )
        {
            GrUVNode grNode ;

            if ( ! node.IsKnuckle.Value) {
                grNode = new GrUVNode ( node )
                {
                    ScriptId = node.ScriptableName ,
                    Tag      = node
                };
            }
            else {
                grNode = new GrUVKnuckleNode ( node )
                {
                    ScriptId = node.ScriptableName ,
                    Tag      = node
                };
            }

            // The style is resolved before the figure enters the drawing.
            grNode.SetStyle();

            Actions.Add ( drawing , grNode ) ;

            // An index of -1 means the node's position in its parent panel is looked up, so the
            // third node is labelled "2". Without a panel the label stays "-1", and a node missing
            // from its panel also gets -1 from IndexOf.
            if (nodeIndex < 0 && node.ParentPanel != null) {
                nodeIndex = node.ParentPanel.UVNodes.IndexOf ( node ) ;
            }

            // Invariant culture keeps the digits and minus sign the same whatever the user's
            // locale.
            grNode.SetLabel ( nodeIndex.ToString(CultureInfo.InvariantCulture), drawing ) ;

            // The label is null while IsDrawingGeometryCache is set. Otherwise it is created
            // hidden and shown here.
            if ( grNode.NodeLabel != null )
            {
                grNode.NodeLabel.Visible = true ;
            }

            return grNode ;
        }

        /// <summary>
        /// Returns null when the figure has no node or no drawing. The new figure re-resolves its
        /// type, style and panel index, because CreateGrNode is called without an index.
        /// </summary>
        internal static GrUVNode ReplaceByNew(GrUVNode grNode)
        {
            if ( grNode?.Node == null ) {
                return null;
            }

            if ( grNode.Drawing == null ) {
                return null ;
            }

            var drawing  = grNode.Drawing ;
            // Selection is read before the old figure is removed, then applied to the replacement
            // at the end.
            var selected = grNode.Selected ;

            var newGrNode = CreateGrNode ( grNode.Node , drawing ) ;
            // The replacement is wired in before the old figure and its label are removed from the
            // drawing.
            Actions.ReplaceWithExisting ( grNode , newGrNode ) ;

            var items = new List<IFigure> { grNode } ;

            if ( grNode.NodeLabel != null )
            {
                items.Add ( grNode.NodeLabel ) ;
            }

            Actions.RemoveMany ( drawing , items ) ;

            newGrNode.Selected = selected ;

            return newGrNode ;
        }

        internal readonly static PointStyle PointStyle = new PointStyle
                                                         {
                                                         Fill        = Brushes.BurlyWood ,
                                                         Color       = Colors.Black ,
                                                         Size        = 10 ,
                                                         StrokeWidth = 0.7
                                                         } ;

        internal readonly static PointStyle SnapPointStyle = new PointStyle
                                                             {
                                                             Fill        = Brushes.DarkTurquoise ,
                                                             Color       = Colors.Black ,
                                                             Size        = 10 ,
                                                             StrokeWidth = 0.7
                                                             } ;

        internal readonly static PointStyle EndPointNotConnectedStyle = new PointStyle
                                                                        {
                                                                        Fill        = Brushes.White ,
                                                                        Color       = Colors.Black ,
                                                                        Size        = 10 ,
                                                                        StrokeWidth = 0.7
                                                                        } ;


        /// <summary>
        /// Same fill and size as PointStyle. Invalid nodes are told apart by the red outline and
        /// the thicker stroke, 1.2 instead of 0.7.
        /// </summary>
        internal readonly static PointStyle InvalidPointStyle = new PointStyle
                                                                {
                                                                Fill = Brushes.BurlyWood ,
                                                                Color = Colors.Red ,
                                                                Size = 10 ,
                                                                StrokeWidth = 1.2
                                                                } ;

        internal readonly static PointStyle MarkedAsReferenceStyle = new PointStyle
                                                                     {
                                                                     Fill        = Brushes.Red ,
                                                                     Color       = Colors.Black,
                                                                     Size        = 10 ,
                                                                     StrokeWidth = 0.7
                                                                     };

        internal readonly static PointStyle KnucklePointStyle = new PointStyle
                                                                {
                                                                Fill        = Brushes.DarkGoldenrod ,
                                                                Color       = Colors.Black ,
                                                                Size        = 10 ,
                                                                StrokeWidth = 0.7
                                                                } ;

        /// <summary>
        /// A new list is built on each call, so adding to it changes nothing, but its elements are
        /// the shared static styles. PointStyle must stay first because PointSize reads index 0.
        /// </summary>
        internal static List<PointStyle> ApplicableStyles
        {
            get
            {
                return new List<PointStyle>
                       {
                           PointStyle,
                           SnapPointStyle,
                           EndPointNotConnectedStyle,
                           InvalidPointStyle,
                           MarkedAsReferenceStyle,
                           KnucklePointStyle
                       };
            }
        }
    }

    /// <summary>
    /// With Visible always false, ResolveStyle gives this node plain PointStyle. SetLabel ignores
    /// IsDrawingGeometryCache. Each call replaces NodeLabel with an invisible label that is never
    /// added to the drawing and has no dependency, so that label's UpdateVisual returns without
    /// doing anything.
    /// </summary>
    public class GrUVNodeInvisible : GrUVNode
    {
        public GrUVNodeInvisible(UVNode point)
            : base(point)
        {
        }

        public override bool Visible => false ;

        public override void SetLabel( string label, Drawing ddrawing)
        {
            NodeLabel = new GrUVNodeLabelInvisible
                        {
                        Drawing = ddrawing ,
                        Text    = label ,
                        Offset  = new Point ( - 0.15 , - 0.15 ) ,
                        Visible = false
                        } ;
        }
    }
}
