/*
 * Computes default mesh element counts for one patch of a section model from the overall model
 * size. The element size is the plan-view diagonal of the model divided by 50. The diagonal comes
 * from the model geometry's bounding box, or, when there is no geometry, from the extreme X and Y
 * of every section point in every patch. The across count comes from the straight-line distance
 * between the first points of the patch's first and last sections, and the along count from the
 * mean length of those two sections. Missing data or a degenerate size gives 5 elements each way.
 */
using System;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.HydroD.HydroModeling
{
    public static class SectionModelExtensions
    {
        /// <summary>
        /// Lower bound for both counts, and the result for every fallback case.
        /// </summary>
        private const int MinimumElements = 5;
        /// <summary>
        /// The model diagonal is split into this many parts to get one element edge length.
        /// </summary>
        private const double ElementSizeDivisor = 50.0;

        /// <summary>
        /// Calculates default element counts across and along a patch from the size of the section model.
        /// </summary>
        public static (int ElementsAcross, int ElementsAlong) CalculateElementGridParameters(this SectionModelPatch patch,
            SectionModel sectionModel)
        {
            // A patch with no sections has nothing to measure, so the minimum grid is used.
            if (patch == null || !patch.PatchSections.Any())
            {
                return (MinimumElements, MinimumElements);
            }

            double sizeX;
            double sizeY;
            var model = sectionModel.GetModel();
            // Geometry, when present, takes precedence over the section points.
            if (model != null)
            {
                var boundingBox = model.GetBoundingBox();
                sizeX = boundingBox.SizeX;
                sizeY = boundingBox.SizeY;
            }
            else
            {
                // The span is taken over the points of all patches in the model, not just this
                // patch, so every patch gets the same element size.
                var points = sectionModel.Patches
                    .SelectMany(p => p.PatchSections)
                    .SelectMany(s => s.SectionPoints)
                    .ToList();
                if (points.Count == 0)
                {
                    return (MinimumElements, MinimumElements);
                }

                var minX = points.Min(pt => pt.X.Value);
                var maxX = points.Max(pt => pt.X.Value);
                var minY = points.Min(pt => pt.Y.Value);
                var maxY = points.Max(pt => pt.Y.Value);
                sizeX = maxX - minX;
                sizeY = maxY - minY;
            }

            // Example: sizeX 100 and sizeY 20 give sqrt(10400) ≈ 101.98, and dividing by 50 gives
            // an element size of about 2.04.
            var elementSize = Math.Sqrt(sizeX * sizeX + sizeY * sizeY) / ElementSizeDivisor;

            var firstSection = patch.PatchSections.First();
            if (!firstSection.SectionPoints.Any())
            {
                return (MinimumElements, MinimumElements);
            }

            var firstPoint = firstSection.SectionPoints.First();
            var lastSection = patch.PatchSections.Last();
            if (!lastSection.SectionPoints.Any())
            {
                return (MinimumElements, MinimumElements);
            }

            var lastSectionFirstPoint = lastSection.SectionPoints.First();
            var start = new Point3D(firstPoint.X.Value, firstPoint.Y.Value, firstPoint.Z.Value);
            var end = new Point3D(lastSectionFirstPoint.X.Value, lastSectionFirstPoint.Y.Value, lastSectionFirstPoint.Z.Value);
            // Only the first point of each end section is used, so the distance is measured
            // between those two points and not between the section curves.
            var distanceBetweenSections = (end - start).Length;
            var averageSectionLength = (firstSection.GetLengthOfSection() + lastSection.GetLengthOfSection()) / 2.0;

            // The size is zero when all points share X and Y, and dividing by it would give
            // infinite counts.
            if (elementSize <= 0 || double.IsNaN(elementSize) || double.IsInfinity(elementSize))
            {
                return (MinimumElements, MinimumElements);
            }

            // Example: a distance of 30 with an element size of about 2.04 gives 14.7, which
            // truncates to 14.
            var elementsAcross = ToElementCount(distanceBetweenSections / elementSize);
            var elementsAlong = ToElementCount(averageSectionLength / elementSize);
            return (elementsAcross, elementsAlong);
        }

        private static int ToElementCount(double value)
        {
            // A value must be finite and strictly above 5 to be used. It is truncated toward zero,
            // so 7.9 gives 7, while 4.2 or NaN give 5.
            return !double.IsNaN(value) && !double.IsInfinity(value) && value > MinimumElements
                ? (int)value
                : MinimumElements;
        }
    }
}
