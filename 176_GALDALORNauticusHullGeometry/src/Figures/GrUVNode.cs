/*
 * Draws a UV node as a point figure at the node's X and Y, with an optional index label that
 * depends on it. ResolveStyle picks the marker style from the node's marking, validity, snapping
 * and panel connections, and Update, Mark, Unmark and SetStyle re-run it. Nodes that have a master
 * node read as hidden. The figure also acts as a data-flow source and target through an externally
 * assigned entry. PointSize resizes all the shared node styles at once.
 */
using System ;
using GALDALOR.Commons.DataFlow ;
using GALDALOR.Commons.Plugin.Interfaces ;
using GALDALOR.Commons.Plugin.Model ;
using GALDALOR.Commons.SurfaceConcepts ;
using DynamicGeometry ;
using System.Linq;
using System.Windows ;
using System.Windows.Shapes ;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrUVNode : FreePoint , IDataFlowSource , IDataFlowTarget
    {
        /// <summary>
        /// A static flag shared by all nodes. While it is true, SetLabel creates no label, so those
        /// nodes keep a null NodeLabel.
        /// </summary>
        public static bool IsDrawingGeometryCache { get ; set ; }

        private UVNode            _node ;
        public  GrUVNodeLabel     NodeLabel { get ; protected set ; }
        public  bool CurrentlyMarked { get ; private set ;}

        public GrUVNode(UVNode node)
        {
            DataFlowEntry = null ;
            Node = node ;
        }

        /// <summary>
        /// The getter has a side effect. Reading it on a node that has a master node switches
        /// base.Visible off, so such nodes report as hidden whenever they are queried.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if ( _node != null ) {
                    if ( _node.MasterNode.HasValue
                         && base.Visible )
                    {
                        base.Visible = false ;
                    }
                }

                return base.Visible ;
            }
            set => base.Visible = value ;
        }

        /// <summary>
        /// Style is resolved before the coordinates are refreshed from the node. The label is
        /// redrawn after the point so it follows the new position.
        /// </summary>
        public void Update ()
        {
            Style = ResolveStyle () ;

            Coordinates = new Point (_node.X, _node.Y) ;

            // Update the visibility to something else to force the update of child items, generally a bad approach
            Visible = ! Visible ;
            // On a slave node, the getter resets the value before each set. The stored value
            // therefore ends up true, but any later read still returns false.
            Visible = ! Visible ;

            RaisePropertyChanged ("Visible") ;
            UpdateVisual () ;
            NodeLabel?.UpdateVisual () ;
        }

        public void UpdateValidationGraphics()
        {
            Style = ResolveStyle();
        }
        public void MarkNode() {
            CurrentlyMarked = true;

            Style = ResolveStyle () ;
        }

        public void UnmarkNode() {
            CurrentlyMarked = false;

            Style = ResolveStyle () ;
        }

        /// <summary>
        /// The checks run in priority order and the first match wins. Without a node the type's
        /// default is used. A hidden node gets plain PointStyle, even a knuckle node. Marking beats
        /// an invalid node or slave; invalidity beats snapping. A defined snap shows turquoise on
        /// success and white on failure. A first or last panel node with no connection is also
        /// white. Anything else falls back to the type's default style.
        /// </summary>
        internal IFigureStyle ResolveStyle()
        {
            if ( Node == null ) {
                return ResolveDefaultStyle();
            }

            if ( !Visible ) {
                return GrUVNodeFactory.PointStyle;
            }

            if (CurrentlyMarked) {
                return GrUVNodeFactory.MarkedAsReferenceStyle;
            }

            if ( Node.GetSlaves().Any(s=>s.Validity!=EnumValidation.Valid)) {
                return GrUVNodeFactory.InvalidPointStyle;
            }

            if ( Node.Validity != EnumValidation.Valid ) {
                return GrUVNodeFactory.InvalidPointStyle;
            }

            if ( Node.SnapPanelDefined () && Node.SnapPanelSuccessful () )
            {
                return GrUVNodeFactory.SnapPointStyle;
            }

            if ( Node.SnapPanelDefined () && !Node.SnapPanelSuccessful () )
            {
                return GrUVNodeFactory.EndPointNotConnectedStyle;
            }

            if ( IsNodeAtStartOrEnd () && !IsNodeConnectedToOtherPanels () )
            {
                return GrUVNodeFactory.EndPointNotConnectedStyle;
            }

            return ResolveDefaultStyle();
        }

        /// <summary>
        /// Returns false without a panel or with an empty node list. In a panel with only one node,
        /// that node is both first and last.
        /// </summary>
        private bool IsNodeAtStartOrEnd() {
            var uvNodes = Node?.ParentPanel?.UVNodes ;

            if ( uvNodes == null || uvNodes.Count <= 0  )
            {
                return false ;
            }

            return uvNodes [0] == Node || uvNodes [uvNodes.Count - 1] == Node ;
        }

        /// <summary>
        /// A node counts as connected when its snap succeeded, when it is a slave, or when it has
        /// any slave.
        /// </summary>
        private bool IsNodeConnectedToOtherPanels()
        {
            if (Node == null) {
                return false;
            }
            if ( Node.SnapPanelDefined() && Node.SnapPanelSuccessful() )
            {
                return true;
            }
            var isSlave = Node.MasterNode.HasValue ;
            return isSlave || Node.GetSlaves().Any();
        }

        internal void SetStyle()
        {
            Style = ResolveStyle();
        }

        /// <summary>
        /// Can be overriden, per each type
        /// </summary>
        protected virtual IFigureStyle ResolveDefaultStyle()
        {
            return GrUVNodeFactory.PointStyle;
        }

        /// <summary>
        /// Locked when there is no node, or when the node's edit mode is Exclusion.
        /// </summary>
        public override bool Locked => ( Node == null || Node.EditableMode == EditModeEnum.Exclusion ) ;

        /// <summary>
        /// Returns early while IsDrawingGeometryCache is set. The first call creates a hidden label
        /// that depends on this node, so its position follows the node. Later calls only replace
        /// the text.
        /// </summary>
        public virtual void SetLabel(string label, Drawing drwing )
        {
            if ( IsDrawingGeometryCache)
            {
                return ;
            }

            if ( NodeLabel == null )
            {
                NodeLabel = new GrUVNodeLabel
                {
                    Drawing = drawing ,
                    Text    = label ,
                    Offset  = new Point ( - 0.15 , - 0.15 ) ,
                    Visible = false
                };

                // The dependency is what lets the label's Point(0) resolve to this node's
                // coordinates.
                NodeLabel.Dependencies.Add ( this ) ;

                Actions.Add ( drawing , NodeLabel ) ;
            }
            else
            {
                NodeLabel.Text = label;
            }
        }


        public UVNode Node
        {
            get => _node ;
            // A null node leaves the previous Coordinates unchanged.
            protected set
            {
                _node = value ;
                if (_node != null) {
                    Coordinates = new Point (_node.X, _node.Y) ;
                }
            }
        }

        public IDataFlowEntry DataFlowEntry { get ; set ; }
        public void NotifyChanged() {
            DataFlowEntry?.NotifyChanged(this);
        }
        /// <summary>
        /// The reference is forwarded only when both this node and the source have a data-flow
        /// entry. A source that is not an IDataFlowObject makes the explicit cast throw.
        /// </summary>
        public void AddReference(IDataFlowSource source) {
            if (DataFlowEntry != null && ((IDataFlowObject)source)?.DataFlowEntry != null) {
                DataFlowEntry.AddReference(source);
            }
        }

        public void PerformAction(IDataFlowSource[] sourceArray) {
        }
        public virtual void PerformActionOnException(IDataFlowSource[] sourceArray) {
        }

        public override void OnFinishedMoving()
        {
        }

        #region Size
        /// <summary>
        /// Sets new size for all nodes across the application.
        /// </summary>
        public static double PointSize {
            // Reads the size of the first applicable style, PointStyle. Returns 0 if there are no
            // styles.
            get {
                if (GrUVNodeFactory.ApplicableStyles.Count <= 0) { return 0 ; }
                return GrUVNodeFactory.ApplicableStyles [ 0 ].Size ;
            }
            set {
                if (GrUVNodeFactory.ApplicableStyles.Count <= 0) { return ; }
                // Check size is valid
                if (value < 1 || value > 50 || Math.Abs ( GrUVNodeFactory.ApplicableStyles [ 0 ].Size - value) < 1e-15) {
                    return ;
                }
                foreach (var style in GrUVNodeFactory.ApplicableStyles) {
                    style.Size = value;
                }
            }
        }
        #endregion

        protected override Shape CreateShape ()
        {
            return Factory.CreatePointShape () ;
        }

        /// <summary>
        /// Restores the shape's fill from the resolved style. Nothing happens when that style is
        /// not a PointStyle.
        /// </summary>
        internal void ResetShapeFill ()
        {
            var style = ResolveStyle () as PointStyle ;

            if ( style != null )
            {
                Shape.Fill = style.Fill ;
            }
        }

        /// <summary>
        /// The descriptive form needs both a label and a snappable ancestor on the node's panel. A
        /// stiffener ancestor adds its IdNo, giving for example "Node 3 - name/IdNo". Otherwise the
        /// base text is returned.
        /// </summary>
        public override string ToString()
        {
            if (NodeLabel != null)
            {
                var snapable = Node?.ParentPanel?.AncestorSnappableTo;
                if (snapable != null)
                {
                    if (snapable is GALDALOR.Commons.StructuralModel.Model.Stiffener stf)
                    {
                        return $"Node {NodeLabel.Text} - {stf.Name}/{stf.IdNo}";
                    }
                    return $"Node {NodeLabel.Text} - {snapable.Name}";
                }
            }
            return base.ToString();
        }

    }
}
