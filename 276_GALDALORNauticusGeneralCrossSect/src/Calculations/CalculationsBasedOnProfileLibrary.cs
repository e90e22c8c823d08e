/*
 * Builds closed polygons from 2D cross-section intersections, runs them through the profile
 * library's general-profile calculation, and copies the calculated section properties into an
 * enclosed-area result record in millimetre units. Two entry points gather the points: one walks
 * panels, plates and segments in their stored order; the other chains geometry intersections whose
 * first point matches the current end of the chain. Both close the polygon and call
 * CreateStiffenerProfileFromPlotPoints. They then pass its properties and a segment count to
 * UpdateEnclosedAreaResults. Point matching uses a 1e-4 tolerance on X and Y.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations
{
    internal static class CalculationsBasedOnProfileLibrary
    {
        /// <summary>
        /// Reads the start node only from the first segment that yields a Node2D, then appends each
        /// segment's end node. The outline is therefore right only when segments are stored
        /// end-to-start in order: segments A→B and B→C give points A, B, C.
        /// </summary>
        internal static void CreateEnclosedResultFromProfileLibrary(Intersection2D interSection2D, List<Segment2D> usedSegments, ref Nv5012EnclosedAreaResults enclosedAreaResults)
        {
            int nSegments = 0;
            Node2D? lastNode = null;
            var points = new List<PlottingPoint>();
            foreach (IPanelIntersection panel in interSection2D.Panels)
            {
                foreach (IPlate2DIntersect plate in panel.Plates)
                {
                    if (plate is Plate2DIntersect platePanel)
                    {
                        foreach (ISegment2D segment in platePanel.Segments)
                        {
                            if (segment is Segment2D sgm)
                            {
                                if (lastNode == null)
                                {
                                    lastNode = sgm.StartNode as Node2D;
                                    // If the start node is not a Node2D, lastNode stays null and
                                    // the next segment's start node is tried instead.
                                    if (lastNode != null)
                                    {
                                        var plotPoint = new PlottingPoint(lastNode.Point.X, lastNode.Point.Y, 0);
                                        points.Add(plotPoint);
                                    }
                                }
                                var endNode = sgm.EndNode;
                                var plotPointEnd = new PlottingPoint(endNode.Point.X, endNode.Point.Y, 0);
                                points.Add(plotPointEnd);
                                // Counts every Segment2D, including ones walked before a start
                                // point was found.
                                nSegments++;
                            }
                        }
                    }
                }
            }
            
            // With no segments nothing is calculated and enclosedAreaResults keeps its previous
            // values.
            if (points.Count == 0)
                return;

            // Closes the ring within tolerance, and only with at least three points.
            // CreateStiffenerProfileFromPlotPoints also applies its own != closing check.
            if(points.Count > 2 && !IsEqualPlotPoints(points.First(),points.Last()))
            {   
                points.Add(points[0]);
            }
            // The averageArea output is discarded; only the calculated properties of the outer
            // ring are used.
            UpdateEnclosedAreaResults(CreateStiffenerProfileFromPlotPoints(out double _ ,points).ResultsFromCalculation, nSegments, ref enclosedAreaResults);
        }

        /// <summary>
        /// Each intersection is visited once in list order. It is appended only if its first point
        /// matches the chain's current end. With lists [P0..P1], [P2..P3], [P1..P2], the first and
        /// third are used and the second is skipped, because it is tested before the chain reaches
        /// P2.
        /// </summary>
        internal static void CreateResultFromProfileLibraryBasedOnGeometry(GeometryConceptIntersection2D? geoInterSection2D, 
            ref Nv5012EnclosedAreaResults enclosedAreaResults, out IList<ISegment2D> enclosedSegmentList)
        {
            enclosedSegmentList = new List<ISegment2D>();
            if (geoInterSection2D == null || geoInterSection2D.GeneralPanelIntersections.Count < 1)
                return;

            // Starts at -1 so that after n points it equals n-1, the number of edges between
            // consecutive points. A junction point shared by two lists is appended twice, which
            // adds a near-zero-length edge to that count.
            int nIndex = -1;
            var points = new List<PlottingPoint>();
            // Seeds the chain with the first point of the first intersection, so that intersection
            // always matches itself.
            var firstPoint = geoInterSection2D.GeneralPanelIntersections[0].Point2Ds.FirstOrDefault();
            if (firstPoint == null)
                return;

            // Start from the first point of the intersection
            IPoint2D startPoint = firstPoint;
            IPoint2D? lastPoint = null;

            foreach (var geoInterSection in geoInterSection2D.GeneralPanelIntersections)
            {
                var firstGeoInterPoint = geoInterSection.Point2Ds.FirstOrDefault();
                if (firstGeoInterPoint != null && IsEqualGeoPoints(startPoint, firstGeoInterPoint))
                {
                    for (var i = 0; i < geoInterSection.Point2Ds.Count; i++)
                    {
                        var porint = geoInterSection.Point2Ds[i];
                        var plotPoint = new PlottingPoint(porint.X, porint.Y, 0);
                        points.Add(plotPoint);
                        nIndex++;

                        // Update startPoint to last added point
                        startPoint = porint;

                        // Set lastPoint for segment creation
                        if (lastPoint == null)
                            lastPoint = porint;
                        else
                        {
                            // Each consecutive pair of points becomes a two-point segment. When
                            // points exist, enclosedSegmentList ends with nIndex entries; the
                            // closing point added below has no segment.
                            var newSegment = new Segment2D();
                            newSegment.CurvePoints.Add(lastPoint);
                            newSegment.CurvePoints.Add(porint);
                            enclosedSegmentList.Add(newSegment);
                            lastPoint = porint; // Move to the next segment
                        }
                    }
                }
            }

            // Ensure the polygon is closed
            if (points.Count > 2 && !IsEqualPlotPoints(points.First(), points.Last()))
            {
                // Reuses the first point object, so the closing check in
                // CreateStiffenerProfileFromPlotPoints finds the ring already closed.
                points.Add(points[0]);
            }

            UpdateEnclosedAreaResults(CreateStiffenerProfileFromPlotPoints(out double _, points).ResultsFromCalculation, nIndex, ref enclosedAreaResults);
        }

        internal static bool IsEqualGeoPoints(IPoint2D point1, IPoint2D point2)
        {
            // The tolerance is an absolute square box per axis, not a Euclidean distance.
            if (Math.Abs(point1.X - point2.X) <= 1e-4 && Math.Abs(point1.Y - point2.Y) <= 1e-4)
                return true;
            return false;
        }

        internal static bool IsEqualPlotPoints(PlottingPoint point1, PlottingPoint point2)
        {
            if (Math.Abs(point1.PosX - point2.PosX) <= 1e-4 && Math.Abs(point1.PosY - point2.PosY) <= 1e-4)
                return true;
            return false;
        }

        /// <summary>
        /// Closes both point lists in place and requires points to be non-empty. When innerPoints
        /// is given, the ring with the larger area becomes the outer boundary and the other becomes
        /// the hole. averageArea is then their mean: outer 0.5 m² and inner 0.3 m² give 0.4.
        /// Without innerPoints, averageArea stays 0.
        /// </summary>
        internal static StiffenerProfile CreateStiffenerProfileFromPlotPoints(out double averageArea,
            List<PlottingPoint> points, List<PlottingPoint>? innerPoints = null)
        {
            averageArea = 0;
            if (points[0] != points[points.Count - 1])
            {
                points.Add(points[0]);
            }
            var dim = new DimensionsForGeneralProfile { OuterCircumferentialPoints = points };

            if (innerPoints != null)
            {
                if (innerPoints[0] != innerPoints[innerPoints.Count - 1])
                {
                    innerPoints.Add(innerPoints[0]);
                }
                var profile = new StiffenerProfile(ProfileType.GeneralProfile, dim, string.Empty)
                {
                    CalculationOption = CalculationOptions.UseNewVbCode
                };
                // These two profiles are only used to compare areas; neither is returned.
                profile.RecalculateProperties();
                var averageProfileValue = profile.ResultsFromCalculation.CrossSectionAreaInSquareMeter;

                var dimInner = new DimensionsForGeneralProfile { OuterCircumferentialPoints = innerPoints };
                var innerProfile = new StiffenerProfile(ProfileType.GeneralProfile, dimInner, string.Empty)
                {
                    CalculationOption = CalculationOptions.UseNewVbCode
                };
                innerProfile.RecalculateProperties();
                var averageInnerProfileValue = innerProfile.ResultsFromCalculation.CrossSectionAreaInSquareMeter;

                if (averageProfileValue >= averageInnerProfileValue)
                {
                    dim.InnerCircumferentialPoints = innerPoints;
                }
                else
                {
                    // The rings are swapped: the inner list becomes the outer boundary, and the
                    // original points form the hole.
                    dim = dimInner;
                    dim.InnerCircumferentialPoints = points;
                }

                averageArea = (averageInnerProfileValue + averageProfileValue) / 2;
            }

            // Need to do last calculation to ensure the correct profile is calculated!
            var profileToUse = new StiffenerProfile(ProfileType.GeneralProfile, dim, string.Empty)
            {
                CalculationOption = CalculationOptions.UseNewVbCode
            };
            // Recalculated on the final dim so the result includes the hole, if any.
            profileToUse.RecalculateProperties();

            return profileToUse;
        }

        /// <summary>
        /// Converts library units to millimetres: area ×1e6 (m² to mm²), moments ×1e12 (m⁴ to mm⁴),
        /// moduli ×1e9 (m³ to mm³) and the angle to degrees. Centroids are taken as already given
        /// in mm. The library's Z maps to the result's vertical Y, and its Y maps to the horizontal
        /// X.
        /// </summary>
        private static void UpdateEnclosedAreaResults(PropertiesForHeavyCalculations profRes, int nSegments, ref Nv5012EnclosedAreaResults enclosedAreaResults)
        {
            var localAreaAreaMm2 = profRes.CrossSectionAreaInSquareMeter * 1e6;
            enclosedAreaResults.EnclosedArea01 = localAreaAreaMm2;
            var localVcog4MeterToMm = profRes.GravityCentreZInMillimeter;
            enclosedAreaResults.VerticalCogY04 = localVcog4MeterToMm;
            var localHcog5MeterToMm = profRes.GravityCentreYInMillimeter;
            enclosedAreaResults.HorisontCogX05 = localHcog5MeterToMm;
            var localIyyNa10Mm4 = profRes.IyyInMeter4 * 1e12;
            enclosedAreaResults.InertiaNaIox10 = localIyyNa10Mm4;
            var localIzzNa11Mm4 = profRes.IzzInMeter4 * 1e12;
            enclosedAreaResults.InertiaNaIoy11 = localIzzNa11Mm4;
            var localIyzNa12Mm4 = profRes.IyzInMeter4 * 1e12;
            enclosedAreaResults.CentrMomIoxy12 = localIyzNa12Mm4;
            var locallIPrimary1_13Mm4 = profRes.PrimaryI1InMeter4 * 1e12;
            enclosedAreaResults.Inertia1Prim14 = locallIPrimary1_13Mm4;
            var localIPrimary2_14Mm4 = profRes.PrimaryI2InMeter4 * 1e12;
            enclosedAreaResults.Inertia2Prim15 = localIPrimary2_14Mm4;
            var localAnglePrimaryDegRadian = profRes.AngleFromLocalToPrimaryAxisInRadians / Math.PI * 180;
            enclosedAreaResults.AngleTo1Prim16 = localAnglePrimaryDegRadian;
            enclosedAreaResults.NoOfSegments17 = nSegments;
            // The minimum and maximum are taken across all four Wz moduli, top and bottom,
            // negative and positive.
            enclosedAreaResults.SecModulMinY18 = Math.Min(profRes.WzBotNegInMeter3, Math.Min(profRes.WzBotPosInMeter3, Math.Min(profRes.WzTopNegInMeter3, profRes.WzTopPosInMeter3)))*1e9;
            enclosedAreaResults.SecModulMaxY19 = Math.Max(profRes.WzBotNegInMeter3, Math.Max(profRes.WzBotPosInMeter3, Math.Max(profRes.WzTopNegInMeter3, profRes.WzTopPosInMeter3)))* 1e9;
            enclosedAreaResults.SecModulMinX20 = Math.Min(profRes.WyBotInMeter3, profRes.WyTopInMeter3)* 1e9;
            enclosedAreaResults.SecModulMaxX21 = Math.Max(profRes.WyBotInMeter3, profRes.WyTopInMeter3)* 1e9;
            
            
            // Reads back the mm² area just stored so the shift below uses mm throughout.
            var localAreaMm2 = enclosedAreaResults.EnclosedArea01;
            var yForceGCMm = profRes.GravityCentreYInMillimeter;
            var zForceGCMm = profRes.GravityCentreZInMillimeter;

            // Steiner shift: adds area times squared centroid offset to the centroidal value,
            // giving moments about the reference origin in mm4. Ixx pairs the Iyy result with the
            // Z offset and Iyy pairs Izz with Y.
            var Ixxmm = profRes.IyyInMeter4 * 1e12 + localAreaMm2 * zForceGCMm * zForceGCMm;
            var Iyymm = profRes.IzzInMeter4 * 1e12 + localAreaMm2 * yForceGCMm * yForceGCMm;
            var Ixymm = profRes.IyzInMeter4 * 1e12 + localAreaMm2 * yForceGCMm * zForceGCMm;
            enclosedAreaResults.InertiaIxxNa06 = Ixxmm;
            enclosedAreaResults.InertiaIyyNa07 = Iyymm;
            enclosedAreaResults.InertiaIxyNa08 = Ixymm;

            // Summed from the two centroidal moments stored above, not from the origin-based Ixx
            // and Iyy.
            enclosedAreaResults.PolarInMoIop13 = enclosedAreaResults.InertiaNaIox10 + enclosedAreaResults.InertiaNaIoy11;
        }
    }
}
