/*
 * Keeps the curve's points as relational point concepts owned by this curve and builds a 3D spline
 * Curve from them. Points are added by CreateSimpleCurvePointConcept or by CopyFrom. BuildGeometry
 * resets Curve, applies properties, rebuilds every point concept, adds the ones not flagged as
 * near-duplicates of a neighbour and creates the segments. GetSources exposes the sources of all
 * points, and Clear empties both the point list and the geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class CurveConceptSpline3D : CurveConcept
    {
        #region Relational members

        private ModelCore.RelationalList<PointConceptBase> _curvePoints;

        /// <summary>
        /// Created lazily with this concept as owner and "CurvePoints" as its list name, so it is
        /// never null once read.
        /// </summary>
        public ModelCore.RelationalList<PointConceptBase> CurvePoints
        {
            get
            {
                if (_curvePoints == null)
                {
                    _curvePoints = new ModelCore.RelationalList<PointConceptBase>(this, "CurvePoints", true);
                }

                return _curvePoints;
            }
        }

        #endregion

        #region Constructors

        public CurveConceptSpline3D()
        {
        }

        public CurveConceptSpline3D(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #endregion

        /// <summary>
        /// Names the new point from ScriptableName plus "CP" plus the count taken before the add,
        /// so numbering starts at zero: with ScriptableName "S" and two points present, the new one
        /// is "SCP2".
        /// </summary>
        private CurvePointConceptSimple CreateSimpleCurvePointConcept()
        {
            // we expect that all parents have been added to the model tree
            var curvePointConcept = new CurvePointConceptSimple();
                
            curvePointConcept.ScriptableName = ScriptableName + "CP" + CurvePoints.Count.ToString();

            CurvePoints.Add(curvePointConcept);

            return curvePointConcept;
        }
        
        /// <summary>
        /// Public entry for adding one point: appends a new simple point concept to CurvePoints and
        /// stores curvePoint in it.
        /// </summary>
        public void CreateSimpleCurvePointConcept(CurvePoint curvePoint)
        {
            CreateSimpleCurvePointConcept().SetPoint(curvePoint);
        }

        public override void BuildGeometry()
        {
            Curve.Clear();

            SetProperties();

            Curve.ProjectionPlane = EnumProjection.XYZ;
            Curve.CurvePlane = EnumProjection.XYZ;

            // Point concepts must be built before AddCurvePoints, which reads each concept's
            // Point.
            CreateCurvePoints();

            AddCurvePoints();

            Curve.CreateCurveSegments();

            Curve.ParentConceptScriptableName = ScriptableName;
        }

        /// <summary>
        /// Creates curve points in Curve, the curve properties must be set carefully prior to calling this
        /// method.
        /// </summary>
        private void CreateCurvePoints()
        {
            // Empties the geometry's own point list before the point concepts are rebuilt.
            Curve.CurvePoints.Clear();

            foreach (var curvePointConcept in CurvePoints)
            {
                curvePointConcept.BuildGeometry();
            }
        }
        
        /// <summary>
        /// Prunes curve point concepts that are very close and adds curve points
        /// to the Curve geometry.
        /// </summary>
        private void AddCurvePoints()
        {
            // Index i is tested against its neighbours in CurvePoints, so a skipped point still
            // serves as the neighbour of the next index.
            for (int i = 0; i < CurvePoints.Count; i++)
            {
                var curvePointConcept = CurvePoints[i];
                if (!IsCurvePointEqualToNeighbour(CurvePoints, i))
                {
                    Curve.AddCurvePoint(curvePointConcept.Point);
                }
            }
        }

        /// <summary>
        /// Copy all attributes from another curve.
        /// Throws InvalidOperationException if the other curve is 
        /// not a CurveConceptSpline3D.
        /// </summary>
        /// <param name="originalCurve"></param>
        public override void CopyFrom(CurveConcept originalCurve, TransformationInfo transInfo, ICopyMappings copyMap)
        {
            var originalCurveConcept = originalCurve as CurveConceptSpline3D;

            // A null or other concept type fails this test and throws before originalCurveConcept
            // is dereferenced.
            if (!(originalCurve is CurveConceptSpline3D))
            {
                throw new InvalidOperationException();
            }

            Curve.CopyFrom(originalCurve.Curve, transInfo);

            CopyPropertiesFrom(originalCurve, transInfo, copyMap);

            // Each source point is recreated with the factory for its type and then filled from
            // it, so the copies keep their kind and follow source order. A point that is neither a
            // CurvePointConcept nor a CurvePointConceptSimple is not copied.
            foreach (var curvePointConceptToCopy in originalCurveConcept.CurvePoints)
            {
                if (curvePointConceptToCopy is CurvePointConcept curvePointConceptToCopy1)
                {
                    var curvePointConcept = CreateCurvePointConcept();
                    curvePointConcept.CopyFrom(curvePointConceptToCopy1, transInfo, copyMap);
                }
                else if (curvePointConceptToCopy is CurvePointConceptSimple curvePointConceptSimple)
                {
                    var curvePointConcept = CreateSimpleCurvePointConcept();
                    curvePointConcept.CopyFrom(curvePointConceptSimple, transInfo, copyMap);
                }
            }
        }
        
        public override IEnumerable<ISortableObject> GetSources()
        {
            // Deferred LINQ: the point sources are read when the result is enumerated, not when
            // this method is called.
            return CurvePoints.SelectMany(cp => cp.GetSources());
        }

        public override void Clear()
        {
            CurvePoints.Clear();
            Curve.Clear();
        }
    }
}
