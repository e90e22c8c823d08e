/*
 * Records what a user clicked in the model: a node, a stiffener, a panel or a free point given by
 * X, Y and Z length expressions. ClickPointType selects which of these properties matter.
 * GetDescription builds a display label from that type, and Equals compares two clicks only by the
 * property for that type. Clear returns the data to the Undefined type.
 */
using DynamicGeometry;


using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Scantlings.Plugin.Model;


namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class ClickPointData
    {
        #region properties
        /// <summary>
        /// Decides which of the following properties are meaningful. The others may hold stale or
        /// null values.
        /// </summary>
        public ClickType ClickPointType { get; set; }
        public Stiffener ClickPointStiffener { get; set; }
        public UVNode ClickPointNode { get; set; }
        public SurfaceConceptBase ClickPointPanel { get; set; }
        /// <summary>
        /// The coordinates are get-only and are created in the constructor, so they are never null;
        /// callers change their expressions rather than replace them.
        /// </summary>
        public LengthParameter X { get; }
        public LengthParameter Y { get; }
        public LengthParameter Z { get; }
        public IFigure CurrentSelection { get; set; }

        #endregion

        #region constructor

        public ClickPointData()
        {
            ClickPointType = ClickType.Undefined;

            X = new LengthParameter();
            Y = new LengthParameter();
            Z = new LengthParameter();
        }

        #endregion

        #region public methods

        public string GetDescription()
        {
            switch (ClickPointType)
            {
                case ClickType.Undefined: return string.Empty;
                // The label number is the node's position in its parent panel's node list. This
                // requires ClickPointNode and its ParentPanel to be set.
                case ClickType.Node: return "Node " + ClickPointNode.ParentPanel.UVNodes.IndexOf(ClickPointNode).ToString();
                case ClickType.Stiffener: return "Stiffener " + ClickPointStiffener.IdNo.ToString();
                case ClickType.Panel: return "Panel " + ClickPointPanel.Name;
                // The point is shown as "(x,y,z)" using the raw expressions, not evaluated values.
                case ClickType.Point: return "(" + X.Expression + "," + Y.Expression + "," + Z.Expression + ")";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The panel and the coordinate expressions keep their values. With the type set to
        /// Undefined, GetDescription and Equals no longer read them.
        /// </summary>
        public void Clear()
        {
            ClickPointType = ClickType.Undefined;
            ClickPointNode = null;
            ClickPointStiffener = null;
            this.CurrentSelection = null;
            
        }

        /// <summary>
        /// This overload takes a ClickPointData and needs a non-null argument. Points of different
        /// types are never equal.
        /// </summary>
        public bool Equals(ClickPointData otherPoint)
        {
            if (this.ClickPointType != otherPoint.ClickPointType ) return false;

            switch (this.ClickPointType)
            {
                case ClickType.Undefined:
                    return true;
                case ClickType.Node:
                    // Nodes, stiffeners and panels are compared with ==, which here means the same
                    // referenced instance unless those types overload the operator.
                    return this.ClickPointNode == otherPoint.ClickPointNode;
                case ClickType.Stiffener:
                    return this.ClickPointStiffener == otherPoint.ClickPointStiffener;
                case ClickType.Panel:
                    return this.ClickPointPanel == otherPoint.ClickPointPanel;
                case ClickType.Point:
                        // Points match only when all three expressions are equal one by one, so
                        // equal coordinates written differently do not match.
                        return this.X.Expression.Equals(otherPoint.X.Expression) &&
                           this.Y.Expression.Equals(otherPoint.Y.Expression) &&
                           this.Z.Expression.Equals(otherPoint.Z.Expression);
                default:
                    // Types with no specific rule count as equal once their types match.
                    return true;
            }

        }

        #endregion
    }
}
