/*
 * Keeps an ordered, in-memory list of curve point concepts and turns it into the Curve geometry.
 * Points arrive through CreateCurvePointConcept or CopyFrom. BuildGeometry resets Curve, applies
 * the concept's properties, builds each point, passes the points that are not near-duplicates to
 * Curve and then creates its segments. Clear empties both the list and the geometry, so a rebuild
 * after Clear yields an empty curve.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class CurveConceptNonRelational : CurveConcept
    {
        #region Relational members

        private List<CurvePointNonRelational> _curvePoints;

        /// <summary>
        /// Created on first access, so callers can add to it without a null check.
        /// </summary>
        public List<CurvePointNonRelational> CurvePoints
        {
            get
            {
                if (_curvePoints == null)
                {
                    _curvePoints = new List<CurvePointNonRelational>();
                }

                return _curvePoints;
            }
        }

        #endregion

        #region Constructors

        public CurveConceptNonRelational()
        {
        }

        public CurveConceptNonRelational(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #endregion

        public override void CreateCurvePointConcept(CurvePoint curvePoint)
        {
            CurvePointNonRelational pointConcept = new CurvePointNonRelational(curvePoint);

            CurvePoints.Add(pointConcept);
        }

        public override void BuildGeometry()
        {
            // Curve is cleared first so that repeated builds do not pile up points from earlier
            // builds.
            Curve.Clear();

            SetProperties();

            Curve.ProjectionPlane = EnumProjection.XYZ;
            Curve.CurvePlane = EnumProjection.XYZ;

            AddCurvePoints();

            Curve.CreateCurveSegments();

            Curve.ParentConceptScriptableName = ScriptableName;
        }
       
        private void AddCurvePoints()
        {
            // Every point concept is built in its own pass before any filtering, so when index i
            // is tested, its neighbour at i + 1 has already been built.
            foreach (var curvePointConcept in CurvePoints)
            {
                curvePointConcept.BuildGeometry();
            }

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
        /// Decides whether point i is dropped as a near-duplicate by comparing squared distances
        /// with Tolerance.SnapSquared. Each point is compared with its original predecessor, not
        /// with the last kept point. Only the second-to-last point is also tested against its
        /// successor, so the first and last points always stay. Example: in A, B, C with B within
        /// snap of C, B (index 1 = Count - 2) is dropped and A, C remain. A one-point list keeps
        /// its point.
        /// </summary>
        static bool IsCurvePointEqualToNeighbour(IList<CurvePointNonRelational> curvePoints, int i)
        {
            if (i == 0 || i == curvePoints.Count - 1)  // first or last is always kept
            {
                return false;
            }

            var cp = curvePoints[i];
            var cpPrev = curvePoints[i - 1];
            var cpNext = curvePoints[i + 1];

            if ((cp.Point.Point3D - cpPrev.Point.Point3D).LengthSquared < Tolerance.SnapSquared)
            {
                return true;
            }

            if (i == curvePoints.Count - 2)
            {
                   if ((cp.Point.Point3D - cpNext.Point.Point3D).LengthSquared < Tolerance.SnapSquared)
                    {
                     return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// Copy all attributes from another curve. 
        /// Throws InvalidOperationException if the other curve is
        /// not a CurveConceptNonRelational.
        /// </summary>
        /// <param name="originalCurve"></param>
        public override void CopyFrom(CurveConcept originalCurve, TransformationInfo transInfo, ICopyMappings copyMap)
        {
            var originalCurveConcept = originalCurve as CurveConceptNonRelational;

            // A null or differently typed curve fails this test and throws before
            // originalCurveConcept is used.
            if (!(originalCurve is CurveConceptNonRelational))
            {
                throw new InvalidOperationException();
            }

            Curve.CopyFrom(originalCurve.Curve, transInfo);

            CopyPropertiesFrom(originalCurve, transInfo, copyMap);

            // Copies are appended, so any points this concept already holds stay ahead of the
            // copied ones.
            foreach (var curvePointConceptToCopy in originalCurveConcept.CurvePoints)
            {
                var curvePointConcept = new CurvePointNonRelational();
                
                curvePointConcept.CopyFrom(curvePointConceptToCopy, transInfo);

                CurvePoints.Add(curvePointConcept);
            }
        }

        /// <summary>
        /// Produces the empty target of a copy: the part creates a new non-relational curve named
        /// Name followed by nameExtension.
        /// </summary>
        protected override CurveConcept CreateConceptCopy(GeometryPartConceptModel part, string nameExtension)
        {
            return part.CreateCurveConceptNonRelational(Name + nameExtension);
        }

        public override void Clear()
        {
            CurvePoints.Clear();
            Curve.Clear();
        }
    }
}
