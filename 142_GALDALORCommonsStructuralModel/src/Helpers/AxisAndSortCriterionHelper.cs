/*
 * Works out which coordinate plane to intersect a panel with and in which order to sort the
 * resulting pieces. Every panel overload reaches the five-parameter overload, which asks the
 * panel's first reference surface for a coordinate axis and sort criterion and turns the axis into
 * an intersect plane. Strake and stiffener variants ask for the orthogonal direction; the plain
 * panel variants do not. The direction comes from the panel's plate strake direction or from a
 * stiffener type. The class also maps a 2D projection to two axis and sort pairs, and tests
 * bounding-box flatness.
 */
using System;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class AxisAndSortCriterionHelper
    {
        public static void GetPanelIntersectionAxisAndSortCriterion(Panel panel, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion)
        {
            GetPanelIntersectionAxisAndSortCriterion(panel, false, out axis, out sortCriterion);
        }

        public static void GetPanelIntersectionAxisAndSortCriterion(Panel panel, bool isEndCurve, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion)
        {
            // The strake direction is mapped here, so a strake direction value outside the four
            // handled ones throws before any surface is queried.
            GetPanelIntersectionAxisAndSortCriterion(panel, ToEnumScantlingsDirection(panel.PlateStrakeDirection), false, isEndCurve, out axis, out sortCriterion);
        }

        /// <summary>
        /// The outputs start as Undefined, so a panel without a usable first reference surface
        /// reports Undefined for both instead of throwing.
        /// </summary>
        public static void GetPanelIntersectionAxisAndSortCriterion(Panel panel, EnumScantlingsDirection scantlingsDirection, bool findOrthogonalDirection, bool isEndCurve, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion)
        {
            axis = EnumIntersectPlane.Undefined;
            sortCriterion = EnumSortCriterion.Undefined;
            if (panel.RefSurfaces.Count == 0 || panel.RefSurfaces[0].Surface is null)
            {
                 return;
            }

            panel.RefSurfaces[0].Surface.GetScantlingsAxisAndSortCriterion(scantlingsDirection, isEndCurve, findOrthogonalDirection, out EnumCoordinate coordinateAxis,
                                                                           out sortCriterion);
            // The surface reports a coordinate axis; callers receive it as the matching intersect
            // plane.
            axis = coordinateAxis.ToEnumIntersectPlane();
        }

        /// <summary>
        /// Uses the stiffener-type overload with isEndCurve false and discards the axis.
        /// </summary>
        public static EnumSortCriterion GetPanelSortCriterion(Panel panel, StiffenerType type)
        {
            GetPanelIntersectionAxisAndSortCriterion(panel, type, false, out _, out var sortCriterion);
            return sortCriterion;
        }

        public static void GetPanelIntersectionAxisAndSortCriterion(Panel panel, StiffenerType type, bool isEndCurve, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion)
        {
            GetPanelIntersectionAxisAndSortCriterion(panel, EnumHelper.ToEnumScantlingsDirection(type), false, isEndCurve, out axis, out sortCriterion);
        }

        public static void GetStrakeIntersectionAxisAndSortCriterion(Panel panel, out EnumSortCriterion sortCriterion)
        {
            GetStrakeIntersectionAxisAndSortCriterion(panel, false, out _, out sortCriterion);
        }

        public static void GetStrakeIntersectionAxisAndSortCriterion(Panel panel, bool isEndCurve, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion)
        {
            // Passing true for findOrthogonalDirection is the only difference from the isEndCurve
            // panel overload, which passes false with the same strake direction.
            GetPanelIntersectionAxisAndSortCriterion(panel, ToEnumScantlingsDirection(panel.PlateStrakeDirection), true, isEndCurve, out axis, out sortCriterion);
        }

        public static void GetStiffenerIntersectionAxisAndSortCriterion(Panel panel, StiffenerType type, out EnumIntersectPlane stiffenerAxis, out EnumSortCriterion sortCriterion)
        {
            // Stiffener intersections always ask for the orthogonal direction and never for an end
            // curve.
            GetPanelIntersectionAxisAndSortCriterion(panel, EnumHelper.ToEnumScantlingsDirection(type), true, false, out stiffenerAxis, out sortCriterion);
        }

        static EnumScantlingsDirection ToEnumScantlingsDirection(EnumStrakeDirection strakesDir)
        {
            switch (strakesDir)
            {
                case EnumStrakeDirection.Undefined:
                    return EnumScantlingsDirection.Undefined;
                case EnumStrakeDirection.Vertical:
                    return EnumScantlingsDirection.Vertical;
                case EnumStrakeDirection.Longitudinal:
                    return EnumScantlingsDirection.Longitudinal;
                case EnumStrakeDirection.Transverse:
                    return EnumScantlingsDirection.Transverse;
                default:
                    // Any enum value beyond the four listed throws ArgumentOutOfRangeException
                    // rather than falling back to Undefined.
                    throw new ArgumentOutOfRangeException(nameof(strakesDir), strakesDir, null);
            }
            
        }

        /// <summary>
        /// Returns the two in-plane axes of a projection. Each intersect plane is paired with
        /// sorting along the other in-plane coordinate. For XY, cuts at constant Y are sorted by
        /// increasing X, and cuts at constant X by increasing Y. Mirrored projections such as YX
        /// give the same result; other values return false with all outputs Undefined.
        /// </summary>
        public static bool GetAxesAndSortCriterionsBasedOnProjection(EnumProjection projection, out EnumIntersectPlane axisOne,
                                                                     out EnumSortCriterion sortCriterionOne,
                                                                     out EnumIntersectPlane axisTwo,
                                                                     out EnumSortCriterion sortCriterionTwo)
        {
            switch (projection)
            {
                case EnumProjection.XY:
                case EnumProjection.YX:
                    axisOne = EnumIntersectPlane.Y;
                    sortCriterionOne = EnumSortCriterion.IncreasingX;
                    axisTwo = EnumIntersectPlane.X;
                    sortCriterionTwo = EnumSortCriterion.IncreasingY;
                    return true;
                    
                case EnumProjection.XZ:
                case EnumProjection.ZX:
                    axisOne = EnumIntersectPlane.Z;
                    sortCriterionOne = EnumSortCriterion.IncreasingX;
                    axisTwo = EnumIntersectPlane.X;
                    sortCriterionTwo = EnumSortCriterion.IncreasingZ;
                    return true;
                    
                case EnumProjection.YZ:
                case EnumProjection.ZY:
                    axisOne = EnumIntersectPlane.Z;
                    sortCriterionOne = EnumSortCriterion.IncreasingY;
                    axisTwo = EnumIntersectPlane.Y;
                    sortCriterionTwo = EnumSortCriterion.IncreasingZ;
                    return true;
                    
                default:
                    axisOne = EnumIntersectPlane.Undefined;
                    sortCriterionOne = EnumSortCriterion.Undefined;
                    axisTwo = EnumIntersectPlane.Undefined;
                    sortCriterionTwo = EnumSortCriterion.Undefined;
                    return false;
            }
        }

        public static bool IsFlatOnX(Panel panel)
        {
            var bbox = panel.BoundingBox;
            // Flat means the bounding box spans less than 0.1 along X, in the model's length
            // units.
            return (Math.Abs(bbox.MaxPoint.X - bbox.MinPoint.X) < 0.1d);
        }

        public static bool IsFlatOnY(Panel panel)
        {
            var bbox = panel.BoundingBox;
            return (Math.Abs(bbox.MaxPoint.Y - bbox.MinPoint.Y) < 0.1d);
        }

        public static bool IsFlatOnZ(Panel panel)
        {
            var bbox = panel.BoundingBox;
            return (Math.Abs(bbox.MaxPoint.Z - bbox.MinPoint.Z) < 0.1d);
        }

        /// <summary>
        /// Compares the Z extent with one third of the Y extent. For example, Y from 0 to 9 and Z
        /// from 0 to 2 gives 2 &lt; 3, so true; a Z extent of 3 gives false because the test is
        /// strict.
        /// </summary>
        public static bool IsFlatterInZThanY(Panel panel)
        {
            var bbox = panel.BoundingBox;
            var width = bbox.MaxPoint.Y - bbox.MinPoint.Y;
            var height = bbox.MaxPoint.Z - bbox.MinPoint.Z;
            
            if (height < (1d / 3d) * width)
            {
                return true;
            }

            return false;
        }
    }
}
