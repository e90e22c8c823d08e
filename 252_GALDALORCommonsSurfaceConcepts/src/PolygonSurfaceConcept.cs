/*
 * Defines a surface by an ordered list of child point concepts and builds it as a closed outline
 * of straight curves. Building first rebuilds every point. GetValidPoints then drops points that
 * nearly coincide and closes the loop, and each consecutive pair becomes one curve on the Surface
 * before it is prepared. Copying creates a new polygon through the part and copies every point
 * with the given transform and mappings. The points also feed the data-flow graph as references
 * and as sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
	public class PolygonSurfaceConcept : SurfaceConceptBase
	{
        public RelationalList<PointConcept> Points
        {
            get
            {
                if (_points == null)
                {
                    _points = new RelationalList<PointConcept>(this, nameof(Points),true);
                }
                return _points;
            }
        }

        public override Surface Surface
        {
            // Created on first read and named after ScriptableName.
            get => _surface ??= new Surface() { Name = ScriptableName };
        }

        #region <<< Fields >>>

        private RelationalList<PointConcept> _points;
        private Surface _surface;
        #endregion

        #region <<< Constructors >>>
        public PolygonSurfaceConcept()
		{
		}

		public PolygonSurfaceConcept(CompositeConcept parent, string name) : base(parent, name)
		{
		}
		#endregion

		#region <<< Methods >>>
		public PointConcept CreateDefinitionPoint()
		{
			// The child is named from the current count before it is added, so a surface "S" gets
			// "S_P0", "S_P1", and so on in order.
			var pointConcept = CreateChild<PointConcept>($"{ScriptableName}_P{Points.Count}","Geometry");
            Points.Add(pointConcept);
            return pointConcept;
		}

        protected override SurfaceConceptBase CreateConceptCopy(GeometryPartConceptModel part, string suggestedNewScriptableName = null, ICopyMappings mapping = null, TransformationInfo transInfo = null)
        {
            // A blank suggested name falls back to this surface's own ScriptableName. If the part
            // returns no polygon, the copy is abandoned with null.
            if (string.IsNullOrWhiteSpace(suggestedNewScriptableName))
            {
                suggestedNewScriptableName = this.ScriptableName;
            }
            PolygonSurfaceConcept newPolygonSurface = part.CreatePolygonSurfaceConcept(suggestedNewScriptableName);
            if (newPolygonSurface == null)
            {
                return null;
            }
            using (var scope = new InitializationScope())
            {
                foreach (var definitionPoint in Points)
                {
                    // Points are recreated in the same order, because their order defines the
                    // outline.
                    var polygonPoint = newPolygonSurface.CreateDefinitionPoint();
                    polygonPoint.CopyFrom(definitionPoint, transInfo, mapping);
                }
            }
            return newPolygonSurface;
        }

        protected override void BuildGeometryTypeSpecific()
        {
            // Points are rebuilt first, so the distance checks in GetValidPoints use current
            // positions.
            foreach (var point in Points)
            {
                point.BuildGeometry();
            }
            if (!GetValidPoints(out var validPoints))
            {
                // On failure the method returns before Clear, so the Surface keeps the curves from
                // the previous build.
                return;
            }
	        Surface.Clear();
	        // N valid points give N - 1 segments, the last one closing the loop. For example,
	        // inputs A,B,C,D with C within snap of B give A,B,D,A and three curves named
	        // _Curve_0_1, _Curve_1_2 and _Curve_2_3.
	        for (var i = 0; i < validPoints.Count - 1; ++i)
	        {
		        var surfaceCurve = Curve.CreateCurveStraightSegments(new CurvePoint[]
		        {
			        validPoints[i].Point,
			        validPoints[i + 1].Point
				});
		        surfaceCurve.Name = $"{ScriptableName}_Curve_{i}_{i + 1}";
		        Surface.AddCurve(surfaceCurve);
	        }

	        Surface.Prepare();
        }

        /// <summary>
        /// Drops points that lie within Tolerance.Snap of the last kept point. The last point is
        /// compared only with the last kept point, and the chain is closed by adding the first
        /// point again. Returns false when there are fewer than 3 input points, or when fewer than
        /// 3 remain, in which case a warning is logged.
        /// </summary>
        private bool GetValidPoints(out List<PointConcept> validPoints)
        {
            validPoints = new List<PointConcept>();
            if (Points.Count < 3)
            {
                return false;
            }
            validPoints.Add(Points[0]);
            for (int i = 1; i < Points.Count -1; ++i)
            {
                if (Points[i].DistanceToSquared(validPoints[validPoints.Count - 1]) > Tolerance.SnapSquared)
                {
                    validPoints.Add(Points[i]);
                }
            }

            if (Points[Points.Count - 1].DistanceToSquared(validPoints[validPoints.Count - 1]) > Tolerance.SnapSquared)
            {
                validPoints.Add(Points[Points.Count - 1]);
            }

	        // An input that is already closed, such as A,B,C,A, ends with A, so no second copy of
	        // the first point is added.
	        if (validPoints.Count > 2 && validPoints[validPoints.Count - 1].DistanceToSquared(validPoints[0]) > Tolerance.SnapSquared)
	        {
		        validPoints.Add(validPoints[0]);
	        }

			if (validPoints.Count < 3)
            {
                LogService.Warning(Constants.LogServiceModellingCategory, $"Failed to build geometry on surface {Name}: Error creating polygon surface: Less than 3 points defined.", null, true, false, true);
                return false;
            }
            return true;
        }

        protected override void PerformActionTypeSpecific(IDataFlowSource[] sourceArray)
        {
	        // The source array is not used; any data-flow update rebuilds the whole outline.
	        BuildGeometryTypeSpecific();
        }

        protected override void UpdateDataFlowRelationsTypeSpecific()
        {
            foreach (PointConcept point in Points)
            {
                // Each point is registered as a reference of this surface before its own relations
                // are refreshed.
                AddReference(point);
                point.UpdateDataFlowRelations();
            }
        }

        protected override void OnDeserializedTypeSpecific()
        {
	        foreach (PointConcept point in Points)
	        {
		        // The parent is restored first, so each point's definition can resolve its
		        // references before relations are rebuilt.
		        point.SetParent(this);
		        point.Definition.UpdateReferences();
	        }
	        UpdateDataFlowRelations();
        }

        public override IEnumerable<ISortableObject> GetSources()
        {
	        // Concatenates each point's sources in point order. A source shared by several points
	        // appears more than once.
	        var sources = new List<ISortableObject>();
	        foreach (PointConcept point in Points)
	        {
                sources.AddRange(point.GetSources());
	        }
	        return sources;
        }
        #endregion
    }
}
