using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    /// <summary>
    /// Type specific version of StiffenerConnectionConcept for CrossSectionPart.
    /// </summary>
    public class StiffenerConnectionConcept_LongitudinalOnCrossSection : StiffenerConnectionConcept
    {
        /// <summary>
        /// True once the user has placed this connection point, so it counts as user-defined.
        /// </summary>
        private bool _hasXPositionUserOverride;

        public bool HasXPositionUserOverride
        {
            get { return _hasXPositionUserOverride; }
            set { SetValue(ref _hasXPositionUserOverride, value, () => HasXPositionUserOverride); }
        }

        /// <summary>
        /// A user-positioned X counts as a user definition, in addition to whatever the base class
        /// already reports.
        /// </summary>
        public override bool IsSomethingUserDefined => HasXPositionUserOverride || base.IsSomethingUserDefined;

        /// <summary>
        /// Sets the position of the node
        /// </summary>
        public void SetUserDefinedPosition_WithoutUndoScope(Point3D newPoint)
        {
            // Moves this node and the ends of the spans next to it without opening an undo scope,
            // so the caller is expected to manage undo.
            LogicalPosition = newPoint;
            HasXPositionUserOverride = true;
            
            Stiffener stiffener = ParentStiffener;
            // Connection concept i sits between span i-1 and span i. The last node starts no span
            // and the first ends none, so for example with 3 nodes and 2 spans, node 1 ends span 0
            // and starts span 1.
            int index = stiffener.StiffenerConnectionConcepts.IndexOf(this);
            if (index < stiffener.StiffenerConnectionConcepts.Count - 1)
            {
                stiffener.Spans[index].StartPoint = newPoint;
            }

            if (index > 0)
            {
                stiffener.Spans[index - 1].EndPoint = newPoint;
            }
        }

        /// <summary>
        /// Resets the position of the node to the given default position
        /// </summary>
        public void ResetToDefaultPosition_WithoutUndoScope(Point3D newPoint)
        {
            // Same span end update as when setting a position, but the override flag is cleared so
            // the node no longer counts as user-defined.
            LogicalPosition = newPoint;
            HasXPositionUserOverride = false;
            
            Stiffener stiffener = ParentStiffener;
            int index = stiffener.StiffenerConnectionConcepts.IndexOf(this);
            if (index < stiffener.StiffenerConnectionConcepts.Count - 1)
            {
                stiffener.Spans[index].StartPoint = newPoint;
            }

            if (index > 0)
            {
                stiffener.Spans[index - 1].EndPoint = newPoint;
            }
        }

        /// <summary>
        /// Creates new object of the same type
        /// </summary>
        /// <returns></returns>
        protected override StiffenerConnectionConcept CreateNewObjectOfSameType()
        {
            return new StiffenerConnectionConcept_LongitudinalOnCrossSection();
        }

        /// <summary>
        /// Copies all properties from another StiffenerConnectionConcept
        /// </summary>
        /// <param name="originalConcept">The other concept to copy from</param>
        protected override void CopyFromTypeSpecific(StiffenerConnectionConcept originalConcept)
        {
            // A source of another concept type adds nothing to copy beyond what the base class
            // copies.
            if (!(originalConcept is StiffenerConnectionConcept_LongitudinalOnCrossSection o))
            {
                return;
            }

            HasXPositionUserOverride = o.HasXPositionUserOverride;
        }
    }
}
