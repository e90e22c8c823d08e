/*
 * Exposes a beach line under a limit surface as a list of 3D points and declares what it depends
 * on. The point list is rebuilt on each read. If the parent's first child is a limit surface
 * result sheet, and that sheet's first child is a criterion, the criterion's calculations are run
 * and the end point of every resulting segment is taken. Otherwise the locally held point array is
 * used, but only when the parent is not a limit surface. Dependencies are the parent limit surface
 * and its enabled stability analyses, and each point is wrapped in a small read-only type that
 * gives its X, Y and Z lengths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using MELVENIX.Sesam.Telemetry.Logger;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using OBBEBEX.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.Sigma.Quantities;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using QuantityType = OBBEBEX.Sigma.ModelCore.QuantityType;

namespace GALDALOR.HydroD.Analysis
{

    /// <summary>
    /// Must sit under a LimitSurface; GetLimitSurface casts Parent to that type directly.
    /// </summary>
    [RequiredParent(typeof(LimitSurface))]
    public class BeachLine : ResultsConcept, IRenderable
    {

        private Point3D[] beachLineSegments;
        private Rect3D bounds;

        private Length level;
        private Color color;

        public BeachLine()
            : base()
        {

        }

        public BeachLine(CompositeConcept parent, string name)
            : base(parent, name)
        {

        }

        [XmlIgnore]
        public List<BeachLineSegmentPoint> BeachLineSegments
        {
	        get

            {
                List<Point3D>? points = null;

                var beachLine = Parent as LimitSurface;


                // The stored array is a fallback only when the parent is not a limit surface; with
                // a limit surface parent and no criterion found, the getter returns an empty list.
                if (beachLine == null)
                {
                    // With no stored points the getter returns at once and skips the criterion
                    // lookup entirely.
                    if (beachLineSegments == null)
                    {
                        return new List<BeachLineSegmentPoint>();
                    }

                    points = beachLineSegments.ToList();
                }

                LimitSurfaceCriterion? curve = null;


                if (Parent != null)
                {
                    // Only the parent's first child, and that sheet's first child, are examined;
                    // any other type in those places leaves curve null.
                    var limitSurfaceSheet = Parent.Children.FirstOrDefault() as LimitSurfaceResultSheet;

                    if (limitSurfaceSheet != null)
                    {
                        curve = limitSurfaceSheet.Children.FirstOrDefault() as LimitSurfaceCriterion;
                    }
                }


                if (curve != null)
                {
                    var results = new List<LimitSurfaceResult>();

                    // Results are collected through the callback, and every read of this property
                    // runs the calculation again.
                    curve.ExecuteCalculations(results.Add);

                    // Takes Point2 of each segment, so a result with three segments adds three
                    // points; results are flattened in the order they were added.
                    points = results.SelectMany(r => r.Criterion.Segments.Select(s => s.Point2)).ToList();
                }

                if (points != null)
                {
                    return points.Select(s => new BeachLineSegmentPoint(s)).ToList();
                }

                return new List<BeachLineSegmentPoint>();
            }
        }

        void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {

            // Bounds are reset on every render, before the emptiness check.
            bounds = Rect3D.Empty;

            if (beachLineSegments == null || !beachLineSegments.Any())
            {
                return;
            }
        }

        protected override void UpdateCore(CancellationToken cancellationToken)
        {       
        }

        internal void ExportResults(IEnumerable<BeachLineSegmentPoint> results)
        {
        }

        /// <summary>
        /// Yields nothing when there is no parent.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
	        LimitSurface? limitSurface = GetLimitSurface();

            if (limitSurface != null)
            {
	            yield return limitSurface;

                // Null entries and disabled stability runs are left out, so changes to them do not
                // mark this item as out of date.
                foreach (Reference<StabilityAnalysis> analysis in limitSurface.StabilityAnalyses.Where(a => a != null && a.IsEnabled))
                {
	                yield return analysis.Object;
                }
            }
        }

        private LimitSurface GetLimitSurface()
        {
	        // A parent of another type makes the cast throw; a null parent gives null.
	        return (LimitSurface)Parent;
        }

        [DataMember]
        [Scriptable(true)]
        public Length Level
        {
	        get => level;
	        set
            {

            }
        }

        [Scriptable(true)]
        [DataMember]
        public Color Color
        {
	        get => color;
	        set
            {
            }
        }

        public class BeachLineSegmentPoint
        {

            /// <summary>
            /// Readonly, so a point never changes once built.
            /// </summary>
            private readonly Position3D segmentPoint;

            public BeachLineSegmentPoint(Position3D segmentPoint)
            {
                this.segmentPoint = segmentPoint;
            }

            public Length X
            {
                get { return segmentPoint.X; }
            }

            public Length Y
            {
                get { return segmentPoint.Y; }
            }

            public Length Z
            {
                get { return segmentPoint.Z; }
            }
        }
    }
}
