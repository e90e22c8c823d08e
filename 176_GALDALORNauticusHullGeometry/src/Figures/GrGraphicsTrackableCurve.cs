using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// Graphical figure representing a track able cuvre used by polygon
    /// </summary>
   public class GrGraphicsTrackableCurve : FigureBaseNH,IGrGraphicsTrackableCurve
    {
        public GraphicsTrackableCurve ReferenceCurve { get; private set; }

        /// <summary>
        /// Indicated if this line seqment represnts a free edge
        /// </summary>
        public bool IsFreeEdge { get; private set; }

        public void Initialize(GraphicsTrackableCurve refCurve)
        {
            ReferenceCurve = refCurve;

            if (refCurve is GALDALOR.Commons.StructuralModel.Panel2DIntersection)
                Tag = ((GALDALOR.Commons.StructuralModel.Panel2DIntersection) refCurve).TagForGraphicModel;                
            
            IsFreeEdge = refCurve.IsFreeEdge;

        }


        public IEnumerable<DynamicGeometry.IFigure> Clear()
        {
            /*
             * Any subSegment generate will have as a dependency the parent segment
             */
            var dependencies = Dependencies.ToList();
            // The result holds every removed figure, including dependents found deeper down, so
            // the caller can undo or refresh all of them.
            var retVal = dependencies.ToList();

            // Each round removes the current level and then moves on to their dependents, because
            // sub-segments hang off the parent segment; the loop stops at a level with no
            // dependents.
            while (dependencies.Any())
            {
                DynamicGeometry.Actions.RemoveMany(Drawing, dependencies);
                dependencies = dependencies.SelectMany(d => d.Dependencies).ToList();
                retVal.AddRange(dependencies);
            }

            return retVal;
        }


        /// <summary>
        /// This figure only holds the reference curve; what is shown comes from its segment
        /// figures, so style, hit test and generation do nothing.
        /// </summary>
        public override void ApplyStyle()
        {
            // Must be Empty
        }

        public override DynamicGeometry.IFigure HitTest(System.Windows.Point point)
        {
            //Must be empty
            return null;
        }

        public override void Generate()
        {
            //Empty On purpose
        }

        /// <summary>
        /// Used to set or retrieve the selected prop
        /// </summary>
        public override bool Selected
        {
            get { return base.Selected; }
            set
            {
                // A curve whose reference is missing or not selectable can never become selected,
                // whatever value is assigned.
                if (ReferenceCurve?.IsSelectable ?? false)
                {
                    base.Selected = value;
                }
                else
                {
                    base.Selected = false;
                }
            }
        }
    }
}
