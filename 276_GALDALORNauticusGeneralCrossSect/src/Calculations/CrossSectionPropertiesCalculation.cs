/*
 * Computes section properties of a 2D hull cross-section: areas, centroid, moments of inertia,
 * static moment, torsion and shear terms, section moduli, and the properties of the area the plate
 * outline encloses. Calculate cuts the part at the midpoint of its X range and runs up to two
 * passes. Pass 0 reads each plate's Segments and produces the enclosed-area results; pass 1 reads
 * ActualSegments, offsets each point by half the plate thickness and produces the plate and
 * stiffener results. Each pass turns segments into Nv5012Plate rows and stiffener profiles into
 * Nv5012Area rows. Nv5012Calculate copies them into 1-based arrays and calls Calc5012 and
 * EncloseD, which rely on the circle, angle and axis-rotation helpers below. Optional flags
 * replace or export the results, and a symmetry option mirrors one half onto both sides.
 */
namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations
{
    using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
    using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
    using GALDALOR.Commons.StructuralModel;
    using GALDALOR.Commons.StructuralModel.Model;
    using CrossSection.Plugin.Model;
    using Hull.CrossSection;
    using Hull.ProfileLibrary.ObjectModel;
    using GALDALOR.Commons.SurfaceConcepts.Intersection2D;

    /// <summary>
    /// Calculations for geometric properties for a cross section
    /// </summary>
    public class CrossSectionPropertiesCalculation
    {
        /// <summary>
        /// Is Zero Tolerance
        /// </summary>
        private const double IsZeroTolerance = 0.000001;

        /// <summary>
        /// Max allowed gap between generated curve segments
        /// </summary>
        private const double MaxGapBetweenSegments = 0.001;

        /// <summary>
        /// Value for calculation of enclosed area
        /// </summary>
        private const int CalculatingEnclosedArea = 0;

        /// <summary>
        /// Value for calculation of plates and stiffeners area
        /// </summary>
        private const int CalculatingPlatesAndStiffeners = 1;

        /// <summary>
        /// Create the object m_CrossSection and use isCou for calculations (old program)
        /// </summary>
        public bool TryCreateMCrossSectionObject;

        /// <summary>
        /// Create profile library based for cross-section property calculation
        /// </summary>
        public bool TryProfileLibraryCalculation;

        /// <summary>
        /// Try to save cross section properties to 3d beam library
        /// </summary>
        internal bool TryToSaveAs3dBeamProfile;

        /// <summary>
        /// Gets profile max min in mm
        /// </summary>
        /// <param name="profile">Input profile</param>
        /// <returns>max min values defined for profile</returns>
        private ProfileMaxMin GetProfileMaxMinPlottingValuesInMM(StiffenerProfile profile)
        {
            // The starting bounds come from the ProfileMaxMin constructor. A point only moves a
            // bound when it lies beyond that starting value.
            var csExtremePosMin = new ProfileMaxMin();
            // Outline points are in metres, relative to the profile. Adding TranslationDistance
            // places them in section coordinates before they are scaled to mm.
            PlottingPoint[] plottingPoints = profile.Geometry.OuterCircumferencialPoints;

            // Points from index 1 onward are compared.
            for (int i = 1; i < plottingPoints.Length; i++)
            {
                // Example: PosX 0.05 m with a translation of 0.10 m gives (0.05 + 0.10) × 1000 =
                // 150 mm.
                double plottingPointX = (plottingPoints[i].PosX + profile.Geometry.TranslationDistance.PosX) * 1000; // in mm
                double plottingPointY = (plottingPoints[i].PosY + profile.Geometry.TranslationDistance.PosY) * 1000; // in mm
                if (plottingPointX > csExtremePosMin.XMax)
                {
                    csExtremePosMin.XMax = plottingPointX;
                }

                if (plottingPointX < csExtremePosMin.XMin)
                {
                    csExtremePosMin.XMin = plottingPointX;
                }

                if (plottingPointY > csExtremePosMin.YMax)
                {
                    csExtremePosMin.YMax = plottingPointY;
                }

                if (plottingPointY < csExtremePosMin.YMin)
                {
                    csExtremePosMin.YMin = plottingPointY;
                }
            }

            // Nv5012Calculate uses these mm bounds to widen the section's extreme coordinates
            // beyond the stiffener centroids.
            return csExtremePosMin;
        }

        /// <summary>
        /// Method used to calculate from 2D Intersection
        /// </summary>
        /// <param name="csPart">Cross-section part</param>
        /// <param name="plateAndAreaResults">Plates and areas</param>
        /// <param name="enclosedAreaResults">Enclosed area</param>
        /// <param name="enclosedSegmentList">List of 2d segments that defines enclosed area</param>
        /// <param name="isSymmetricAboutX">Symmetry about X</param>
        /// <param name="isSymmetricAboutY">Symmetry about Y</param>
        public void Calculate(
            CrossSectionPart csPart, 
            out Nv5012PlateAndAreaResults plateAndAreaResults,
            out Nv5012EnclosedAreaResults enclosedAreaResults,
            out IList<ISegment2D> enclosedSegmentList,
            bool isSymmetricAboutX = false,
            bool isSymmetricAboutY = false)
        {
            // The outputs are set at the start so the early fallback return still leaves them
            // defined. enclosedSegmentList collects the raw segments seen in pass 0.
            plateAndAreaResults = default(Nv5012PlateAndAreaResults);
            enclosedAreaResults = default(Nv5012EnclosedAreaResults);
            enclosedSegmentList = new List<ISegment2D>();
            
            // Collects extreme fibre coordinates in mm, including half the plate thickness. It is
            // reset at the start of each pass and only read by
            // AdjustSectionModulusToExtremeCoordinates after pass 1.
            ExtremeFiberCoordinates cs = new ExtremeFiberCoordinates();
            // Create compartments
            GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService ggaric = new GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService();
            // Compartments are built on csPart before the intersection is taken.
            ggaric.CreateCompartments(csPart, false, false, true);

            // The cut is taken halfway along the part. Example: XStart 10 m and XEnd 14 m cut at
            // 12 m.
            double csXPos = (csPart.XStart.ValueInMeter + csPart.XEnd.ValueInMeter) / 2;

            // The intersection supplies the panels, each holding the plates and stiffeners cut at
            // csXPos. Segment coordinates are in metres.
            Intersection2D csIntersection = CapacityModelHelper.CreateIntersection(csPart, csXPos);

            // These hold the previous segment's end point in mm and carry over across segments,
            // plates, panels and passes. They are declared outside the pass loop, so pass 1 starts
            // by comparing against the last end point of pass 0.
            double xStart = 0, yStart = 0, xEnd = 0, yEnd = 0;

            // 2 curves to calculate, CalculatingEnclosedArea and CalculatingPlatesAndStiffeners.
            GeometryConceptIntersection2D gci = csPart.GeometryIntersections2D.FirstOrDefault();
            // By default both passes run. Either calculation flag below limits the run to pass 0.
            int loopCount = 2;
            if (this.TryCreateMCrossSectionObject || this.TryProfileLibraryCalculation)
            {
                loopCount = 1;
            }

            if (loopCount == 3)
            {
                this.TryToSaveAs3dBeamProfile = true;
            }

            // Declared outside the loop so that, once the loop ends, they hold the elements of the
            // last pass run. The symmetry correction reads them.
            List<Nv5012Plate> nvPlateList = null;
            List<Nv5012Area> nvAreaList = null;

            for (int curveType = 0; curveType < loopCount; curveType++)
            {
                // Each pass starts from empty element lists, so the enclosed-area and plate
                // results are built from separate data.
                nvPlateList = new List<Nv5012Plate>();
                nvAreaList = new List<Nv5012Area>();
                // The bounds start at the opposite extremes so the first plate point sets all
                // four.
                cs.XMin = double.MaxValue;
                cs.XMax = double.MinValue; 
                cs.YMin = double.MaxValue;
                cs.YMax = double.MinValue; 
                foreach (var panel in csIntersection.Panels)
                {
                    foreach (var plateIntersect in panel.Plates)
                    {
                        // Only Plate2DIntersect entries carry segments and a plate. Other panel
                        // entries are skipped.
                        Plate2DIntersect plate = plateIntersect as Plate2DIntersect;

                        if (plate is null)
                        {
                            continue;
                        }

                        var name = plate.Plate.ScriptableName;
                        // Plate thickness in mm. It becomes the element thickness and, in pass 1,
                        // the source of the half-thickness offset.
                        var thicknessMm = plate.Plate.T.ValueInMillimeter;

                        // Calculate and add
                        List<ISegment2D> segments = plate.Segments;
                        // Pass 1 uses the plate's ActualSegments in place of Segments.
                        if (curveType == 1)
                        {
                            segments = plate.ActualSegments;
                        }

                        foreach (var tmpSegment in segments)
                        {
                            // Only Segment2D instances expose curve points and radius. Other
                            // segment types contribute nothing.
                            Segment2D segment = tmpSegment as Segment2D;

                            if (segment is null)
                            {
                                continue;
                            }

                            // The segment's own radius converted to mm. For curves with more than
                            // two points, GetRadius replaces it and its sign then records the
                            // turning direction.
                            double radius = radius = 1000 * segment.RadiusInMeter;
                            double tmpXstart = 0.0;
                            double tmpYstart = 0.0;
                            double tmpXend = 1000;
                            double tmpYend = 1000;

                            // Copies of the end coordinates used by the gap test after the
                            // branches. Both branches set them equal to the tmp values.
                            double tXstart = 0.0;
                            double tYstart = 0.0;
                            double tXend = 0.0;
                            double tYend = 0.0;

                            // Stays 0 in pass 0, so the bounds there follow the plate centreline.
                            // In pass 1 it is half the plate thickness, for example 6 mm for a 12
                            // mm plate.
                            double halfThickness = 0.0;
                            // This is a calculation of enclosed area, keep track of it and make a list.
                            if (curveType == 0)
                            {
                                // The original ISegment2D is stored, not the cast copy, so callers
                                // get the objects from plate.Segments.
                                enclosedSegmentList.Add(tmpSegment);
                            }
                            else if (curveType == 1)
                            {
                                // CalculatingPlatesAndStiffeners
                                halfThickness = (thicknessMm / 2.0);
                            }

                            // A straight segment: both end points are scaled from metres to mm.
                            if (segment.CurvePoints.Count == 2)
                            {
                                tmpXstart = 1000 * segment.CurvePoints[0].X;
                                tmpYstart = 1000 * segment.CurvePoints[0].Y;
                                tmpXend   = 1000 * segment.CurvePoints[1].X;
                                tmpYend   = 1000 * segment.CurvePoints[1].Y;
                                tXstart = tmpXstart;
                                tYstart = tmpYstart;
                                tXend = tmpXend;
                                tYend = tmpYend;

                                // The offset is perpendicular to the segment. Angle 0 (a
                                // horizontal plate) gives tX = 0 and tY = halfThickness, so the
                                // plate widens the vertical bounds. Angle π/2 (a vertical plate)
                                // gives tX = halfThickness and tY = 0.
                                var angle = Math.Atan2(tYend - tYstart, tXend - tXstart);
                                double tX = Math.Abs(halfThickness * Math.Sin(angle));
                                double tY = Math.Abs(halfThickness * Math.Cos(angle));

                                // Take into account plate thickness.
                                if ((tmpXstart + tX) > cs.XMax)
                                {
                                    // Each end point is tested at plus and minus the offset on
                                    // both axes. The bounds therefore reach the plate faces, not
                                    // just the centreline.
                                    cs.XMax = (tmpXstart + tX);
                                }

                                if ((tmpXstart - tX) < cs.XMin)
                                {
                                    cs.XMin = (tmpXstart - tX);
                                }

                                if ((tmpYstart + tY) > cs.YMax)
                                {
                                    cs.YMax = (tmpYstart + tY);
                                }

                                if ((tmpYstart - tY) < cs.YMin)
                                {
                                    cs.YMin = (tmpYstart - tY);
                                }

                                if ((tmpXend + tX) > cs.XMax)
                                {
                                    cs.XMax = (tmpXend + tX);
                                }

                                if ((tmpXend - tX) < cs.XMin)
                                {
                                    cs.XMin = (tmpXend - tX);
                                }

                                if ((tmpYend + tY) > cs.YMax)
                                {
                                    cs.YMax = (tmpYend + tY);
                                }

                                if ((tmpYend - tY) < cs.YMin)
                                {
                                    cs.YMin = (tmpYend - tY);
                                }

                                // Nodes are only needed by the node-based routines behind the
                                // flags. They are built at the unscaled metre coordinates and
                                // registered on the intersection so those routines can find them.
                                if (this.TryCreateMCrossSectionObject || this.TryProfileLibraryCalculation || this.TryToSaveAs3dBeamProfile)
                                {
                                    if (segment.StartNode == null)
                                    {
                                        segment.StartNode = new Node2D(new Point2D(segment.CurvePoints[0].X, segment.CurvePoints[0].Y));
                                        csIntersection.AddNode(segment.StartNode as Node2D);
                                    }

                                    if (segment.EndNode == null)
                                    {
                                        segment.EndNode = new Node2D(new Point2D(segment.CurvePoints[1].X, segment.CurvePoints[1].Y));
                                        csIntersection.AddNode(segment.EndNode as Node2D);
                                    }
                                }
                            }
                            else if (segment.CurvePoints.Count > 2)
                            {
                                // A curved segment stored as a polyline. Its first and last points
                                // become the element's end points in mm.
                                tmpXstart = 1000 * segment.CurvePoints[0].X;
                                tmpYstart = 1000 * segment.CurvePoints[0].Y;
                                tmpXend   = 1000 * segment.CurvePoints[segment.CurvePoints.Count - 1].X;
                                tmpYend   = 1000 * segment.CurvePoints[segment.CurvePoints.Count - 1].Y;
                                
                                tXstart = tmpXstart;
                                tYstart = tmpYstart;
                                tXend = tmpXend;
                                tYend = tmpYend;

                                Point2D p1 = segment.CurvePoints[0] as Point2D;
                                var p2 = segment.CurvePoints[segment.CurvePoints.Count - 1];
                                // p3 is the chord midpoint, carrying a normal equal to the chord
                                // vector rotated by −90°. Example: p1 (0,0) and p2 (2,0) give p3
                                // (1,0) with normal (0,−2).
                                Point2D p3 = new Point2D();

                                if (p1 is not null)
                                {
                                    p3.X = (p1.X + p2.X) / 2;
                                    p3.Y = (p1.Y + p2.Y) / 2;

                                    p3.Nx =   p2.Y - p1.Y;
                                    p3.Ny = -(p2.X - p1.X);
                                    
                                    // GetRadius returns a positive length in mm. Negating it for
                                    // clockwise arcs gives CirCen, CirDat, StatPlat and EncloseD
                                    // the signed radius they use to choose the side of the chord
                                    // on which the centre lies.
                                    radius = GetRadius(segment, p1, p3, out var rotationDirection);
                                    if (rotationDirection == MEnumRotationDirection.Clockwise)
                                    {
                                        radius = -radius;
                                    }

                                    // Beam is very long and when it is turning more than 180 degrees 
                                    // need to add conditions to calculate extreme positions correct
                                    for (int j = 1; j < segment.CurvePoints.Count; j++)
                                    {
                                        // Each chord of the polyline is offset by its own angle.
                                        // This lets a bulging arc push the bounds beyond its end
                                        // points.
                                        Point2D tp1 = segment.CurvePoints[j - 1] as Point2D;
                                        Point2D tp2 = segment.CurvePoints[j] as Point2D;

                                        if ((tp1 is not null) && (tp2 is not null))
                                        {
                                            var angle = Math.Atan2(tp2.Y - tp1.Y, tp2.X - tp1.X);
                                            double tX = Math.Abs(halfThickness * Math.Sin(angle));
                                            double tY = Math.Abs(halfThickness * Math.Cos(angle));

                                            // Take into account plate thickness.
                                            if ((1000 * tp2.X + tX) > cs.XMax)
                                            {
                                                // Each chord's far point is tested here, so every
                                                // point after the first is covered once.
                                                cs.XMax = 1000 * tp2.X + tX;
                                            }

                                            if ((1000 * tp2.X - tX) < cs.XMin)
                                            {
                                                cs.XMin = 1000 * tp2.X - tX;
                                            }

                                            if (1000 * tp2.Y + tY > cs.YMax)
                                            {
                                                cs.YMax = 1000 * tp2.Y + tY;
                                            }

                                            if (1000 * tp2.Y - tY < cs.YMin)
                                            {
                                                cs.YMin = 1000 * tp2.Y - tY;
                                            }

                                            if (j == 1)
                                            {
                                                // On the first chord the starting point is tested as
                                                // well. Without this the arc's first point would be
                                                // missing from the bounds.
                                                if (1000 * tp1.X + tX > cs.XMax)
                                                {
                                                    cs.XMax = 1000 * tp1.X + tX;
                                                }

                                                if (1000 * tp1.X - tX < cs.XMin)
                                                {
                                                    cs.XMin = 1000 * tp1.X - tX;
                                                }

                                                if (1000 * tp1.Y + tY > cs.YMax)
                                                {
                                                    cs.YMax = 1000 * tp1.Y + tY;
                                                }

                                                if (1000 * tp1.Y - tY < cs.YMin)
                                                {
                                                    cs.YMin = 1000 * tp1.Y - tY;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // These distances compare this segment's start with the end point
                            // remembered from the previous segment, in mm.
                            double deltaX = Math.Abs(xEnd - tXstart);
                            double deltaY = Math.Abs(yEnd - tYstart);

                            double deltaXOrigSeg = Math.Abs(xStart - tmpXstart);
                            double deltaYOrigSeg = Math.Abs(yStart - tmpYstart);

                            if ((deltaX <= MaxGapBetweenSegments) && (deltaY <= MaxGapBetweenSegments))
                            {
                                // Both tests compare against MaxGapBetweenSegments in mm.
                                if ((deltaXOrigSeg > MaxGapBetweenSegments) || (deltaYOrigSeg > MaxGapBetweenSegments))
                                {
                                    // To ensure closed area a bogus element will be added in the middle of the coordinates.
                                    var nvPlateElement = new Nv5012Plate
                                    {
                                        IdText = name,
                                        Radius = 0f,
                                        Thickness = 0f,
                                        X1 = xStart,
                                        X2 = tmpXstart,
                                        Y1 = yStart,
                                        Y2 = tmpYstart
                                    };

                                    // The bridging element has zero thickness and zero radius.
                                    // CirDat therefore gives it no area or inertia, but in
                                    // EncloseD it still forms one straight edge of the outline.
                                    nvPlateList.Add(nvPlateElement);
                                }
                            }

                            // The radius is signed and in mm, thickness and coordinates in mm.
                            // Nv5012Calculate relies on these units.
                            var plateElement = new Nv5012Plate
                            {
                                IdText = name,
                                Radius = radius,
                                Thickness = thicknessMm,
                                X1 = tmpXstart,
                                X2 = tmpXend,
                                Y1 = tmpYstart,
                                Y2 = tmpYend
                            };

                            nvPlateList.Add(plateElement);
                            // Remembers where this segment ended, for the gap comparison with the
                            // next segment, which may belong to the next plate or panel.
                            xStart = tmpXend;
                            yStart = tmpYend;
                            xEnd = tXend;
                            yEnd = tYend;
                        }
                    }

                    foreach (var str in panel.Stiffeners)
                    {
                        // Only Stiffener2DIntersect entries that carry a stiffener and at least
                        // one profile property entry are turned into area elements.
                        var stiff = str as Stiffener2DIntersect;
                        if (stiff is null)
                        {
                            continue;
                        }

                        var stiffener = stiff.Stiffener;
                        if (stiffener is null)
                        {
                            continue;
                        }

                        var name = stiffener.ScriptableName;
                        // Root point of the stiffener in the section plane, in metres. It is used
                        // both for placing the profile and for the centre-line test below.
                        var actualPoint = stiff.ActualPoint;
                        if (stiffener.ProfilePropertyEntries.Count > 0)
                        {
                            StiffenerProfile stiffenerProfile = StiffenerProfileUtils.GetStiffenerProfile(stiffener);
                            if (stiffenerProfile is null)
                            {
                                // Sometimes profiles are in database but elements hasn't updated profile property to profile library
                                StiffenerProfileUtils.RetrieveStiffenerProfileSelection(out _, (ProfilePropertiesEntry)null, stiffener, false);
                                // After the profile selection has been retrieved, the lookup is
                                // tried once more before falling back to the property entry.
                                stiffenerProfile = StiffenerProfileUtils.GetStiffenerProfile(stiffener);
                            }

                            // If profile library is empty or something missing we do it the old way
                            if (stiffenerProfile is null)
                            {
                                // Fallback: a profile is built from the first property entry only.
                                // Profile height is web height plus flange thickness; for example,
                                // a 300 mm web with a 15 mm flange gives 315 mm.
                                var profile = stiffener.ProfilePropertyEntries[0].Properties;
                                stiffenerProfile = new StiffenerProfile((ProfileType)profile.ProfileType)
                                {
                                    Dimension =
                                    {
                                        WebThicknessInMillimeter = profile.WebThickness.ValueInMillimeter,
                                        ProfileHeightInMillimeter = profile.WebHeight.ValueInMillimeter + profile.FlangeThickness.ValueInMillimeter,
                                        FlangeThicknessInMillimeter = profile.FlangeThickness.ValueInMillimeter,
                                        FlangeWidthInMillimeter = profile.FlangeBreadth.ValueInMillimeter
                                    }
                                };
                            }

                            // Here are coordinates transferred to NA coordinate system
                            if (stiffenerProfile is not null)
                            {
                                // Section X maps to the profile's global Y and section Y to its
                                // global Z. The area element below therefore takes X from the Y
                                // results and Y from the Z results.
                                stiffenerProfile.StiffenerRootPointGlobalYInMeter = actualPoint.X;
                                stiffenerProfile.StiffenerRootPointGlobalZInMeter = actualPoint.Y;

                                Vector2D webDirection = stiff.WebDirection;
                                // AngleBetween gives 0–180 degrees, so a web pointing downwards
                                // gets 360 minus that angle to cover the full circle. The plate
                                // slope is set perpendicular to the web, 90 degrees less.
                                stiffenerProfile.WebSlopeAngleInDegrees = Vector2D.AngleBetween(webDirection, new Vector2D(1, 0));
                                if (webDirection.Y < 0)
                                {
                                    // Sign of angle needs to be changed since it goes always from 0-180 degrees
                                    stiffenerProfile.WebSlopeAngleInDegrees = 360 - stiffenerProfile.WebSlopeAngleInDegrees;
                                }

                                stiffenerProfile.PlateSlopeAngleInDegrees = stiffenerProfile.WebSlopeAngleInDegrees - 90;

                                // Converts the profile results to the units Calc5012 expects. Area
                                // goes from m² to cm² (×10⁴) and inertias from m⁴ to cm⁴ (×10⁸).
                                // Centroids are already in mm.
                                double area = stiffenerProfile.ResultsFromCalculation.CrossSectionAreaInSquareMeter * 10000;
                                double ribCentreY = stiffenerProfile.ResultsFromCalculation.GravityCentreGlobalAxisYInMillimeter;
                                double ribCentreZ = stiffenerProfile.ResultsFromCalculation.GravityCentreGlobalAxisZInMillimeter;
                                double ribIyy = stiffenerProfile.ResultsFromCalculation.IyyGlobalAxisInMeter4 * 1e08;
                                double ribIzz = stiffenerProfile.ResultsFromCalculation.IzzGlobalAxisInMeter4 * 1e08;
                                double ribIyz = stiffenerProfile.ResultsFromCalculation.IyzGlobalAxisInMeter4 * 1e08;
                                double tmpArea1 = stiffenerProfile.ResultsFromCalculation.ShearAreaZInMeter2 * 10000;
                                double tmpArea2 = stiffenerProfile.ResultsFromCalculation.ShearAreaYInMeter2 * 10000;

                                // These outline bounds in mm later widen the section's extreme
                                // coordinates beyond the stiffener centroid.
                                var csExtremePosMin = GetProfileMaxMinPlottingValuesInMM(stiffenerProfile);
                                // The two profile shear areas are projected with |sin| and |cos|
                                // of the web slope. With the web at a right angle to the x axis,
                                // VerShearArea equals ShearAreaZ and HorShearArea equals
                                // ShearAreaY. IsConnectedToPlateAtCl holds when a plate is
                                // attached and the root lies within that plate's thickness of x =
                                // 0; for example, a 0.012 m plate with the root at x = 0.01 m.
                                // Example values are in metres.
                                var nvAreaElement = new Nv5012Area
                                {
                                    IdText = name,
                                    Area = area,
                                    X = ribCentreY,
                                    Y = ribCentreZ,
                                    Ixx = ribIyy,
                                    Iyy = ribIzz,
                                    Ixy = ribIyz,
                                    VerShearArea = (tmpArea1 * Math.Abs(Math.Sin(stiffenerProfile.WebSlopeAngleInRadians)) + tmpArea2 * Math.Abs(Math.Cos(stiffenerProfile.WebSlopeAngleInRadians))),
                                    HorShearArea = (tmpArea1 * Math.Abs(Math.Cos(stiffenerProfile.WebSlopeAngleInRadians)) + tmpArea2 * Math.Abs(Math.Sin(stiffenerProfile.WebSlopeAngleInRadians))),
                                    IsConnectedToPlateAtCl = stiff?.ConnectedPlate is not null && Math.Abs(actualPoint.X) <= IsZeroTolerance + stiff.ConnectedPlate.T.ValueInMeter,
                                    ExtremeCoordinates = csExtremePosMin
                                };

                                nvAreaList.Add(nvAreaElement);
                            }
                        }
                    }
                }

                // With no elements at all, the results come from the profile library instead. The
                // return skips any remaining pass and the symmetry step, and enclosedSegmentList
                // is replaced by the fallback's list built from the first geometry intersection.
                if (((nvPlateList.Count > 0) || (nvAreaList.Count > 0)))
                {
                    if (curveType == CalculatingEnclosedArea)
                    {
                        // Pass 0 keeps only the enclosed-area half of the output.
                        Nv5012Calculate(nvPlateList, nvAreaList, out _, out enclosedAreaResults);
                    }
                    else if (curveType == CalculatingPlatesAndStiffeners)
                    {
                        // Pass 1 keeps only the plate and stiffener half. Its section moduli are
                        // then widened to the plate-face extremes collected in cs.
                        Nv5012Calculate(nvPlateList, nvAreaList, out plateAndAreaResults, out _);
                        this.AdjustSectionModulusToExtremeCoordinates(ref plateAndAreaResults, cs);
                    }
                }
                else
                {
                    CalculationsBasedOnProfileLibrary.CreateResultFromProfileLibraryBasedOnGeometry(gci, ref enclosedAreaResults, out enclosedSegmentList);
                    return;
                }

                if (this.TryCreateMCrossSectionObject)
                {
                    // Overwrites both result sets and replaces csIntersection with the one
                    // produced by the hull girder routine.
                    CalculationsBasedOnHullGirderCalc.CreateResultFromMCrossSectionObject(csPart, ref plateAndAreaResults, ref enclosedAreaResults, out csIntersection);
                }

                if (this.TryProfileLibraryCalculation)
                {
                    // The same empty list is handed to both profile library calls, so whatever the
                    // first call puts in it is visible to the second.
                    List<Segment2D> tmpColl = new List<Segment2D>();
                    PlateCalculationsBasedOnProfileLibrary plateCalculationblaBla = new PlateCalculationsBasedOnProfileLibrary();
                    plateCalculationblaBla.CreatePlateAndStiffResultFromProfileLibrary(csIntersection, tmpColl, ref plateAndAreaResults);

                    CalculationsBasedOnProfileLibrary.CreateEnclosedResultFromProfileLibrary(csIntersection, tmpColl, ref enclosedAreaResults);
                }

                if (this.TryToSaveAs3dBeamProfile && curveType == CalculatingPlatesAndStiffeners)
                {
                    // Export happens only after pass 1, when plateAndAreaResults holds the plate
                    // and stiffener values.
                    GALDALOR.Nauticus.GeneralCrossSection.Plugin.Commands.SaveAs3DBeamProfile.OnExportButtonPressed(csPart.Name, plateAndAreaResults, csIntersection);
                }
            }

            if (isSymmetricAboutY)
            {
                // The plate results are mirrored first. The enclosed-area mirroring then reads
                // MaximumCoorX25, which CreateSymmetryAboutY has already widened to cover both
                // sides, so these two calls must stay in this order.
                this.CreateSymmetryAboutY(ref plateAndAreaResults, nvPlateList, nvAreaList);
                this.CreateEnclosedAreaSymmetryAboutY(ref plateAndAreaResults, ref enclosedAreaResults);
            }
        }

        /// <summary>
        /// Get Radius
        /// </summary>
        /// <param name="seg">Segment 2D</param>
        /// <param name="p1">Point 2D</param>
        /// <param name="p2">Point 2D</param>
        /// <param name="rotDir">MEnumRotationDirection</param>
        /// <returns>Radius</returns>
        private static double GetRadius(Segment2D seg, Point2D p1, Point2D p2, out MEnumRotationDirection rotDir)
        {
            // Straight segments and any failure below return radius 0 with the default direction.
            rotDir = default(MEnumRotationDirection);
            double res = 0;
            if (seg.CurvePoints.Count <= 2)
            {
                return res;
            }

            if (p1 is not null && p2 is not null)
            {
                // The normals at both points are flattened to the XY plane and normalised. Only
                // their directions matter for the intersection below.
                var normal1 = p1.GetNormal(seg);
                var normal2 = p2.GetNormal(seg);
                GALDALOR.Commons.SurfaceGeometry.Vector3DS p1Dir = new GALDALOR.Commons.SurfaceGeometry.Vector3DS(normal1.X, normal1.Y, 0);
                p1Dir.Normalize();
                GALDALOR.Commons.SurfaceGeometry.Vector3DS p2Dir = new GALDALOR.Commons.SurfaceGeometry.Vector3DS(normal2.X, normal2.Y, 0);
                p2Dir.Normalize();

                // At this point we have the curved segments, and we select a point in the middle
                // We then construct two lines from the normals from that first point
                OBBEBEX.One.Geometry.Point3D lineOnePoint = new OBBEBEX.One.Geometry.Point3D(p1.X, p1.Y, 0);
                // Each line runs from a point along its normal. Where the two normal lines cross
                // is taken as the centre of curvature.
                OBBEBEX.One.Geometry.Point3D lineOneOffset = new OBBEBEX.One.Geometry.Point3D(p1.X - p1Dir.X, p1.Y - p1Dir.Y, 0);
                OBBEBEX.One.Geometry.Point3D lineTwoPoint = new OBBEBEX.One.Geometry.Point3D(p2.X, p2.Y, 0);
                OBBEBEX.One.Geometry.Point3D lineTwoOffset = new OBBEBEX.One.Geometry.Point3D(p2.X - p2Dir.X, p2.Y - p2Dir.Y, 0);
                OBBEBEX.One.Geometry.Point3D inter = new OBBEBEX.One.Geometry.Point3D(0, 0, 0);

                // Parallel normals have no crossing, so the segment is treated as having radius 0.
                if (!IntersectTwoLines(lineOnePoint, lineOneOffset, lineTwoPoint, lineTwoOffset, out inter))
                {
                    return res;
                }

                // This distance goes to the point where the two normals from the one point intersect,
                // and in the direction from this point to the center of the circle
                OBBEBEX.One.Geometry.Vector3D radiiDir = inter - lineOnePoint;
                // The sign of the z component of chord × (vector to centre) tells which side of
                // the chord the centre lies on. Example: p1 (0,0), p2 (1,0) and centre (0.5,0.5)
                // give z = 1·0.5 − 0·0.5 = 0.5 > 0, so the arc turns counter-clockwise.
                var radiiSegCross = OBBEBEX.One.Geometry.Vector3D.CrossProduct(lineTwoPoint - lineOnePoint, radiiDir);

                if (radiiSegCross.Z > 0)
                {
                    rotDir = MEnumRotationDirection.CounterClockwise;
                }
                else
                {
                    rotDir = MEnumRotationDirection.Clockwise;
                }

                // The segment's stored radius is preferred when positive. Otherwise the distance
                // to the normals' crossing is used.
                if (seg.RadiusInMeter > 0)
                {
                    res = seg.RadiusInMeter;
                }
                else
                {
                    res = radiiDir.Length;
                }
            }

            // Converts from metres to mm, matching the other plate element values.
            return res * 1000;
        }

        /// <summary>
        /// Find intersection between two lines specified by two points each
        /// </summary>
        /// <param name="p11">point one like first point on the first line</param>
        /// <param name="p12">point two like first point on the first line</param>
        /// <param name="p21">point one like first point on the second line</param>
        /// <param name="p22">point two like first point on the second line</param>
        /// <param name="pI">intersection point of lines, if exist</param>
        /// <returns>true=intersect</returns>
        private static bool IntersectTwoLines(
            OBBEBEX.One.Geometry.Point3D p11,
            OBBEBEX.One.Geometry.Point3D p12,
            OBBEBEX.One.Geometry.Point3D p21,
            OBBEBEX.One.Geometry.Point3D p22,
            out OBBEBEX.One.Geometry.Point3D pI)
        {
            // The lines are infinite, so the crossing may lie outside both point pairs.
            pI = new OBBEBEX.One.Geometry.Point3D(0, 0, 0);
            double p11x = p11.X;
            double p11y = p11.Y;
            double p12x = p12.X;
            double p12y = p12.Y;
            double p21x = p21.X;
            double p21y = p21.Y;
            double p22x = p22.X;
            double p22y = p22.Y;

            // The 2D cross product of the two direction vectors. Below the default tolerance the
            // lines are treated as parallel and no point is returned.
            double denominator = (p11x - p12x) * (p21y - p22y) - (p11y - p12y) * (p21x - p22x);

            if (Math.Abs(denominator) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Default)
            {
                return false;
            }

            // Determinant form of the crossing of two lines through two points each. Example:
            // (0,0)–(1,1) and (0,1)–(1,0) give denominator −2 and a crossing at (0.5,0.5).
            double iX = ((p11x * p12y - p11y * p12x) * (p21x - p22x) - (p11x - p12x) * (p21x * p22y - p21y * p22x)) / denominator;
            double iY = ((p11x * p12y - p11y * p12x) * (p21y - p22y) - (p11y - p12y) * (p21x * p22y - p21y * p22x)) / denominator;
            pI = new OBBEBEX.One.Geometry.Point3D(iX, iY, 0);
            return true;
        }

        /// <summary>
        /// Calculates the specified nv plate element list.
        /// </summary>
        /// <param name="nvPlateElementList">              The nv plate element list.</param>
        /// <param name="nvStiffAreaList"> The nv area element list.</param>
        internal static void Nv5012Calculate(List<Nv5012Plate> nvPlateElementList, List<Nv5012Area> nvStiffAreaList, out Nv5012PlateAndAreaResults plateAndAreaResults, out Nv5012EnclosedAreaResults enclosedAreaResults)
        {
            // With no plate elements both results stay default, even if stiffener elements exist.
            plateAndAreaResults = default(Nv5012PlateAndAreaResults);
            enclosedAreaResults = default(Nv5012EnclosedAreaResults);
            if (nvPlateElementList == null || !nvPlateElementList.Any())
            {
                return;
            }
            
            int i, j, nStatus;
            // One minimum and one maximum slot per axis. The arrays are 1-based, so index 1 is the
            // minimum, index 2 the maximum and index 0 unused.
            const int NP1 = 2;
            const int NP2 = 2;

            double[] xMinMax = new double[NP1 + 1];
            double[] yMinMax = new double[NP2 + 1];

            // Set min max to zero, rows 1 to NP1
            for (j = 1; j <= NP1; j++)
            {
                yMinMax.SetValue(0.0, j);
                xMinMax.SetValue(0.0, j);
            }

            // Allocate In following order startX1, startY1, endX2, endY2, t, r, and allocate 1 more in the negative direction than we need (starts at index 1)
            int alocSize = Math.Max(nvPlateElementList.Count + 1, nvStiffAreaList.Count + 1);
            double[] startX1 = new double[alocSize];
            double[] startY1 = new double[alocSize];
            double[] endX2 = new double[alocSize];
            double[] endY2 = new double[alocSize];
            double[] t = new double[alocSize];
            double[] r = new double[alocSize];

            double[] areaElemArea = new double[alocSize];
            double[] areaElemX = new double[alocSize];
            double[] areaElemY = new double[alocSize];
            // Column 0 holds Ixx, column 1 Iyy and column 2 Ixy of each stiffener, in cm⁴.
            double[,] inertiaIxxIyyIxy = new double[alocSize, 3];

            double maxThickness = 0.0;

            int numberOfPlateSegments = 0;
            foreach (var item in nvPlateElementList)
            {
                numberOfPlateSegments++;
                // Elements keep their list order. EncloseD depends on this order to walk the
                // outline from one segment to the next.
                t[numberOfPlateSegments] = item.Thickness;
                startX1[numberOfPlateSegments] = item.X1;
                startY1[numberOfPlateSegments] = item.Y1;
                endX2[numberOfPlateSegments] = item.X2;
                endY2[numberOfPlateSegments] = item.Y2;
                r[numberOfPlateSegments] = item.Radius;

                if (item.Thickness > maxThickness)
                {
                    // The thickest plate, in mm. It is used later to turn the St Venant value into
                    // a torsion section modulus.
                    maxThickness = item.Thickness;
                }
            }

            int numberOfStiffAreaElements = 0;

            foreach (var item in nvStiffAreaList)
            {
                numberOfStiffAreaElements++;
                areaElemArea[numberOfStiffAreaElements] = item.Area;
                areaElemX[numberOfStiffAreaElements] = item.X;
                areaElemY[numberOfStiffAreaElements] = item.Y;
                inertiaIxxIyyIxy[numberOfStiffAreaElements, 0] = item.Ixx;
                inertiaIxxIyyIxy[numberOfStiffAreaElements, 1] = item.Iyy;
                inertiaIxxIyyIxy[numberOfStiffAreaElements, 2] = item.Ixy;
            }

            // Calc5012 multiplies its results by this factor. With 1 every result stays unscaled,
            // and |ifSym − 2| is also 1, so the product inertia and x centroid are kept.
            int ifSym = 1;

            if (numberOfPlateSegments + numberOfStiffAreaElements > 0)
            {
                if (numberOfPlateSegments > 0)
                {
                    // Bounds from plate end points only, in mm. Plate thickness is added later
                    // through AdjustSectionModulusToExtremeCoordinates.
                    yMinMax[1] = Math.Min(FindMinArrayValue(startY1, numberOfPlateSegments), FindMinArrayValue(endY2, numberOfPlateSegments));
                    yMinMax[2] = Math.Max(FindMaxArrayValue(startY1, numberOfPlateSegments), FindMaxArrayValue(endY2, numberOfPlateSegments));
                    xMinMax[1] = Math.Min(FindMinArrayValue(startX1, numberOfPlateSegments), FindMinArrayValue(endX2, numberOfPlateSegments));
                    xMinMax[2] = Math.Max(FindMaxArrayValue(startX1, numberOfPlateSegments), FindMaxArrayValue(endX2, numberOfPlateSegments));
                }

                if (numberOfStiffAreaElements > 0)
                {
                    // Stiffener centroids and then their outline bounds widen the limits. Plates
                    // are always present at this point, so the comparison starts from real plate
                    // values.
                    yMinMax[1] = Math.Min(yMinMax[1], FindMinArrayValue(areaElemY, numberOfStiffAreaElements));
                    yMinMax[2] = Math.Max(yMinMax[2], FindMaxArrayValue(areaElemY, numberOfStiffAreaElements));
                    xMinMax[1] = Math.Min(xMinMax[1], FindMinArrayValue(areaElemX, numberOfStiffAreaElements));
                    xMinMax[2] = Math.Max(xMinMax[2], FindMaxArrayValue(areaElemX, numberOfStiffAreaElements));

                    // Extreme positions for stiffeners
                    foreach (var item in nvStiffAreaList)
                    {
                        ProfileMaxMin tmpstiffpPos = item.ExtremeCoordinates;
                        yMinMax[1] = Math.Min(yMinMax[1], tmpstiffpPos.YMin);
                        yMinMax[2] = Math.Max(yMinMax[2], tmpstiffpPos.YMax);
                        xMinMax[1] = Math.Min(xMinMax[1], tmpstiffpPos.XMin);
                        xMinMax[2] = Math.Max(xMinMax[2], tmpstiffpPos.XMax);
                    }
                }

                // Calculate all pure plate and global properties
                int arrayLength = 21;
                // Result slots 1 to 21, with index 0 unused. The second half of this method reuses
                // the same layout for the enclosed area, but the slots mean different things
                // there.
                double[] op = new double[arrayLength + 1];
                for (i = 1; i <= arrayLength; i++)
                {
                    op[i] = 0;
                }
                
                // Returns areas in cm², centroids in mm, inertias in cm⁴ and section moduli in
                // cm³. The status value is not read afterwards.
                Calc5012(startX1, startY1, endX2, endY2, t, r, areaElemArea, areaElemX, areaElemY, xMinMax, yMinMax, inertiaIxxIyyIxy, ref op, ifSym, numberOfPlateSegments, numberOfStiffAreaElements, NP1, NP2, arrayLength, out nStatus);
                
                plateAndAreaResults.SumPlateArea01 = op[1];
                plateAndAreaResults.SumStiffArea02 = op[2];
                plateAndAreaResults.SumCrossArea03 = op[3];
                plateAndAreaResults.VerticalCogY04 = op[4];
                plateAndAreaResults.HorisontCogX05 = op[5];
                plateAndAreaResults.InertiaIxxNa06 = op[6];
                plateAndAreaResults.InertiaIyyNa07 = op[7];
                plateAndAreaResults.InertiaIxyNa08 = op[8];
                plateAndAreaResults.StaticMoment09 = op[9];
                plateAndAreaResults.InertiaOnMom10 = op[10];
                plateAndAreaResults.GyrationRadi11 = op[11];
                plateAndAreaResults.StVenantsMod12 = op[12];
                plateAndAreaResults.AnglePriAxis13 = op[13];
                plateAndAreaResults.Inertia1Prim14 = op[14];
                plateAndAreaResults.Inertia2Prim15 = op[15];
                plateAndAreaResults.VerShearArea16 = op[16];
                plateAndAreaResults.HorShearArea17 = op[17];
                plateAndAreaResults.SecModulMinY18 = op[18];
                plateAndAreaResults.SecModulMaxY19 = op[19];
                plateAndAreaResults.SecModulMinX20 = op[20];
                plateAndAreaResults.SecModulMaxX21 = op[21];

                // The bounds used for the section moduli are kept with the results.
                // AdjustSectionModulusToExtremeCoordinates and CreateSymmetryAboutY may later
                // replace them.
                plateAndAreaResults.MinimumCoorY22 = yMinMax[1];
                plateAndAreaResults.MaximumCoorY23 = yMinMax[2];
                plateAndAreaResults.MinimumCoorX24 = xMinMax[1];
                plateAndAreaResults.MaximumCoorX25 = xMinMax[2];
                plateAndAreaResults.TorsionSectMod = 0;

                if (maxThickness > 0)
                {
                    // Example: St Venant value 50 with a 10 mm thickest plate gives 50 / 10 × 10 =
                    // 50.
                    plateAndAreaResults.TorsionSectMod = (plateAndAreaResults.StVenantsMod12 / maxThickness) * 10;
                }

                foreach (var item in nvStiffAreaList)
                {
                    // Calc5012 only counts plate shear areas, so the projected stiffener shear
                    // areas are added here.
                    plateAndAreaResults.VerShearArea16 += item.VerShearArea;
                    plateAndAreaResults.HorShearArea17 += item.HorShearArea;
                }

                // Calculate Enclosed Area
                arrayLength = 21;
                // A fresh zeroed array. EncloseD only writes when the enclosed area is nonzero, so
                // an open or degenerate outline leaves zeros.
                op = new double[arrayLength + 1];
                for (i = 1; i <= arrayLength; i++)
                {
                    op[i] = 0;
                }

                if (numberOfPlateSegments > 0)
                {
                    // Treats the plate end points, in list order, as one closed outline and
                    // integrates its area and moments in mm units.
                    EncloseD(CalculatingPlatesAndStiffeners, startX1, startY1, endX2, endY2, r, numberOfPlateSegments, ref op, arrayLength);

                    // Sectionmodul X-aks
                    double tmp_A = Math.Abs(yMinMax[1] - op[4]);
                    // Centroidal inertia about x (op[10]) divided by the distance from the
                    // centroid to each vertical bound. Example: op[10] = 1000, bounds −50 and 150
                    // with centroid 50 give 1000 / 100 = 10 for both.
                    if (tmp_A > 0)
                    {
                        op[18] = op[10] / tmp_A;
                    }

                    tmp_A = Math.Abs(yMinMax[2] - op[4]);
                    if (tmp_A > 0)
                    {
                        op[19] = op[10] / tmp_A;
                    }

                    // Sectionmodul Y-aks
                    tmp_A = Math.Abs(xMinMax[1] - op[5]);
                    // The same for the y axis: op[11] divided by the distance from the x centroid
                    // (op[5]) to each horizontal bound.
                    if (tmp_A > 0)
                    {
                        op[20] = op[11] / tmp_A;
                    }

                    tmp_A = Math.Abs(xMinMax[2] - op[5]);
                    if (tmp_A > 0)
                    {
                        op[21] = op[11] / tmp_A;
                    }

                    // Slot meanings differ from the plate results: here 2 and 3 are area moments,
                    // 9 and 13 are polar moments and 17 is the segment count.
                    enclosedAreaResults.EnclosedArea01 = op[1];
                    enclosedAreaResults.AreaMomentSx02 = op[2];
                    enclosedAreaResults.AreaMomentSy03 = op[3];
                    enclosedAreaResults.VerticalCogY04 = op[4];
                    enclosedAreaResults.HorisontCogX05 = op[5];
                    enclosedAreaResults.InertiaIxxNa06 = op[6];
                    enclosedAreaResults.InertiaIyyNa07 = op[7];
                    enclosedAreaResults.InertiaIxyNa08 = op[8];
                    enclosedAreaResults.PolarInMomIp09 = op[9];
                    enclosedAreaResults.InertiaNaIox10 = op[10];
                    enclosedAreaResults.InertiaNaIoy11 = op[11];
                    enclosedAreaResults.CentrMomIoxy12 = op[12];
                    enclosedAreaResults.PolarInMoIop13 = op[13];
                    enclosedAreaResults.Inertia1Prim14 = op[14];
                    enclosedAreaResults.Inertia2Prim15 = op[15];
                    enclosedAreaResults.AngleTo1Prim16 = op[16];
                    enclosedAreaResults.NoOfSegments17 = op[17];
                    enclosedAreaResults.SecModulMinY18 = op[18];
                    enclosedAreaResults.SecModulMaxY19 = op[19];
                    enclosedAreaResults.SecModulMinX20 = op[20];
                    enclosedAreaResults.SecModulMaxX21 = op[21];
                }
            }
        }

        /// <summary>
        /// Calcs the 5012.
        /// </summary>
        /// <param name="startX1">The start x1.</param>
        /// <param name="startY1">The start y1.</param>
        /// <param name="endX2">The end x2.</param>
        /// <param name="endY2">The end y2.</param>
        /// <param name="T">T.</param>
        /// <param name="r">The r.</param>
        /// <param name="a">The a.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="h">Horizontal extreme coordinates.</param>
        /// <param name="v">Vertical extreme coordinates.</param>
        /// <param name="stiffInertia">Stiffener inertia values.</param>
        /// <param name="resultArray">The result array.</param>
        /// <param name="ifsym">The ifsym.</param>
        /// <param name="nplat">The nplat.</param>
        /// <param name="narea">The narea.</param>
        /// <param name="nvdar">The nvdar.</param>
        /// <param name="nhdar">The nhdar.</param>
        /// <param name="irgen">The irgen.</param>
        /// <param name="errorStatus">The n status.</param>
        public static void Calc5012(double[] startX1, double[] startY1, double[] endX2, double[] endY2, double[] T, double[] r, double[] a, double[] x, double[] y, double[] h, double[] v, double[,] stiffInertia, ref double[] resultArray, int ifsym, int nplat, int narea, int nvdar, int nhdar, int irgen, out int errorStatus)
        {
            // Local variables
            double xcg = 0.0;
            // xcg and ycg are passed by ref into CirDat and overwritten for every plate, then read
            // straight after that call for the parallel-axis terms.
            double ycg = 0.0;

            errorStatus = 0;
            double axisAngle = 0.0;

            double plateArea = 0.0;
            double stiffArea = 0.0;
            double statMomentX = 0.0;
            double statMomentY = 0.0;
            double inertiaXx = 0.0;
            double inertiaYy = 0.0;
            double inertiaXy = 0.0;
            double centerXc = 0.0;
            double centerYc = 0.0;
            double denom = 0.0;

            // With no elements, resultArray is left as given and errorStatus stays 0.
            if ((nplat + narea) <= 0)
            {
                return;
            }

            if (nplat > 0)
            {
                // Beregn bidrag fra plater
                for (long i = 1; i <= nplat; i++)
                {
                    // Plate inputs are in mm: coordinates, thickness and signed radius.
                    double tpli = T[i];
                    double pointX1 = startX1[i];
                    double pointY1 = startY1[i];
                    double pointX2 = endX2[i];
                    double pointY2 = endY2[i];
                    double radi;

                    // Calculate the cog of the arc of the curved plates
                    if (Math.Abs(r[i]) > IsZeroTolerance)
                    {
                        // For a curved plate the circle centre is needed by CirDat to place the
                        // arc centroid. Its sign tells CirCen which side of the chord the centre
                        // lies on.
                        radi = r[i];
                        CirCen(pointX1, pointY1, pointX2, pointY2, radi, out centerXc, out centerYc);
                    }
                    else
                    {
                        // A straight plate gets radius 1e10, which sends CirDat to its
                        // straight-line branch. The centre values left over from an earlier plate
                        // are not used there.
                        radi = 1e+10;
                    }

                    // Returns the plate length (psix) in mm, the area in cm², the centroid in mm,
                    // static moments in cm³, and own inertias in cm⁴ already rotated to the global
                    // axes.
                    CirDat(pointX1, pointY1, pointX2, pointY2, centerXc, centerYc, radi, tpli, out double psix, out double area, ref xcg, ref ycg, out double smx, out double smy, out double ix1, out double iy1, out double ixy1);

                    // Rule Ix = Ix+A*y²
                    plateArea += area;
                    // Parallel-axis step: cm² × mm² × 0.01 gives cm⁴. Example: 10 cm² at ycg 100
                    // mm adds 10 × 10000 × 0.01 = 1000 cm⁴, the same as 10 cm² × (10 cm)².
                    statMomentX += smx;
                    statMomentY += smy;
                    inertiaXx += ix1 + (area * ycg * ycg * 0.01);
                    inertiaYy += iy1 + (area * xcg * xcg * 0.01);
                    inertiaXy += ixy1 + (area * xcg * ycg * 0.01);

                    // Thin-wall St Venant term: length × t³ / 3 in mm⁴, divided by 10⁴ for cm⁴.
                    // Example: a 1000 mm plate 10 mm thick gives 10⁶ / 30000 ≈ 33.3 cm⁴.
                    denom += psix * tpli * tpli * tpli / 30000;

                    // Shear direction
                    resultArray[16] += tpli * Math.Abs(pointY2 - pointY1) * 0.01;
                    // Shear area is thickness times the projected length, in mm² divided by 100
                    // for cm². Example: a vertical plate 1000 mm tall and 10 mm thick adds 100 cm²
                    // to slot 16 and nothing to slot 17.
                    resultArray[17] += tpli * Math.Abs(pointX2 - pointX1) * 0.01;
                }
            }

            if (narea > 0)
            {
                // Add contribution from profiles
                for (long i = 1; i <= narea; i++)
                {
                    // Rule: Ix = Ix+A*y²
                    if (Math.Abs(a[i]) > IsZeroTolerance)
                    {
                        // Stiffener area is in cm² and its centroid in mm. The 0.1 and 0.01
                        // factors give static moments in cm³ and transfer terms in cm⁴, to which
                        // the profile's own inertias are added.
                        stiffArea += a[i];
                        statMomentX += a[i] * y[i] * 0.1;
                        statMomentY += a[i] * x[i] * 0.1;

                        inertiaXx += (a[i] * y[i] * y[i] * 0.01) + stiffInertia[i, 0];
                        inertiaYy += (a[i] * x[i] * x[i] * 0.01) + stiffInertia[i, 1];
                        inertiaXy += (a[i] * y[i] * x[i] * 0.01) + stiffInertia[i, 2];
                    }
                }
            }

            // The first inertia terms are about the coordinate origin. They are moved to the
            // centroid just below.
            resultArray[1] = plateArea * ifsym;
            resultArray[2] = stiffArea * ifsym;
            resultArray[3] = (plateArea + stiffArea) * ifsym;
            resultArray[6] = inertiaXx * ifsym;
            resultArray[7] = inertiaYy * ifsym;
            resultArray[8] = inertiaXy * Math.Abs(ifsym - 2);

            if (Math.Abs(resultArray[3]) > IsZeroTolerance)
            {
                // Centroid = static moment / area in cm, then × 10 for mm. Example: 500 cm³ over
                // 10 cm² gives 50 cm, that is 500 mm. The inertias then lose A·c² (converted with
                // 0.01) to become centroidal.
                resultArray[4] = statMomentX * ifsym / resultArray[3] * 10;
                resultArray[5] = (statMomentY * Math.Abs(ifsym - 2) / resultArray[3]) * 10;
                resultArray[6] -= resultArray[3] * resultArray[4] * resultArray[4] * 0.01;
                resultArray[7] -= resultArray[3] * resultArray[5] * resultArray[5] * 0.01;
                resultArray[8] -= resultArray[3] * resultArray[4] * resultArray[5] * 0.01 * Math.Abs(ifsym - 2);
            }

            // Shear areas are scaled by the symmetry factor like the other totals.
            resultArray[16] *= ifsym;
            resultArray[17] *= ifsym;

            // Static moment of the plate material above the neutral axis, returned in mm³.
            StatMom(resultArray[4], startX1, startY1, endX2, endY2, T, r, nplat, out double plateStatMom);

            // The factor of 0.001 converts mm³ to cm³.
            resultArray[9] = plateStatMom * MaxGapBetweenSegments;

            if (narea > 0)
            {
                // Stiffener centroids above the neutral axis add area × lever arm, with the 0.1
                // factor giving cm³.
                for (long i = 1; i <= narea; i++)
                {
                    if (y[i] > resultArray[4])
                    {
                        resultArray[9] += a[i] * (y[i] - resultArray[4]) * 0.1;
                    }
                }
            }

            resultArray[9] *= ifsym;
            // Inertia over static moment, in cm. It stays 0 when no material lies above the axis.
            if (Math.Abs(resultArray[9]) > 0)
            {
                resultArray[10] = resultArray[6] / resultArray[9];
            }

            // Sum of the thin-wall terms collected over the plates.
            resultArray[12] = denom * ifsym;

            double alfa = 0.0;
            double inertiaIxx1, inertiaIyy1;
            inertiaIxx1 = resultArray[6];
            inertiaIyy1 = resultArray[7];
            // Principal axes are found unless the factor is 2. In that case the angle stays 0 and
            // the principal values equal the centroidal ones.
            if (ifsym != 2)
            {
                inertiaXx = resultArray[6];
                inertiaYy = resultArray[7];
                inertiaXy = resultArray[8];
                IgenAx(inertiaXx, inertiaYy, inertiaXy, axisAngle, out alfa, out inertiaIxx1, out inertiaIyy1, out _, out _, out _);
            }

            // IgenAx returns the angle in radians. It is stored in degrees.
            resultArray[13] = alfa * 180 / Math.PI;

            if (Math.Abs(resultArray[3]) > 0)
            {
                // Radius of gyration from the smaller principal inertia. Example: 1000 cm⁴ over 10
                // cm² gives √100 = 10 cm, stored as 100 mm.
                resultArray[11] = Math.Sqrt(Math.Abs(Math.Min(inertiaIxx1, inertiaIyy1) / resultArray[3])) * 10;
            }

            resultArray[14] = inertiaIxx1;
            resultArray[15] = inertiaIyy1;

            // v[1] is the lowest and v[2] the highest coordinate, giving slots 18 and 19. Example:
            // 1000 cm⁴ at 500 mm from the centroid gives 1000 / 50 = 20 cm³.
            for (long i = 1; i <= nvdar; i++)
            {
                //Minimum Section Modulus vertical axis
                if (Math.Abs(v[i] - resultArray[4]) > IsZeroTolerance)
                {
                    resultArray[17 + i] = resultArray[6] / (0.1 * Math.Abs(v[i] - resultArray[4]));
                }
            }

            // h[1] and h[2] are the horizontal limits, giving slots 20 and 21 from the inertia
            // about the vertical axis.
            for (long i = 1; i <= nhdar; i++)
            {
                // Minimum Section Modulus horizontal axis
                if (Math.Abs(h[i] - resultArray[5]) > IsZeroTolerance)
                {
                    resultArray[19 + i] = resultArray[7] / (0.1 * Math.Abs(h[i] - resultArray[5]));
                }
            }
        }

        /// <summary>
        /// Circles the cen
        /// </summary>
        /// <param name="pointX1">      The point x1.</param>
        /// <param name="pointY1">      The point y1.</param>
        /// <param name="pointX2">      The point x2.</param>
        /// <param name="pointY2">      The point y2.</param>
        /// <param name="radiusR">      The radiusR.</param>
        /// <param name="centerXc">     The center x.</param>
        /// <param name="centerYc">     The center y.</param>
        public static void CirCen(double pointX1, double pointY1, double pointX2, double pointY2, double radiusR, out /*ByRef*/ double centerXc, out /*ByRef*/ double centerYc)
        {
            double helpDistance, theta;
            double pi = Math.PI;
            centerXc = 0.0;
            centerYc = 0.0;
            theta = 0.0;
            // Chord length. theta below becomes the chord's direction in [0, 2π): the arccosine of
            // the x direction, reflected when the chord runs downward.
            helpDistance = Math.Sqrt(((pointX2 - pointX1) * (pointX2 - pointX1)) + ((pointY2 - pointY1) * (pointY2 - pointY1)));
            if (helpDistance > 0)
            {
                // Clamping to 0 or π protects Math.Acos from ratios that rounding pushes just
                // outside ±1.
                if ((pointX2 - pointX1) / helpDistance >= 1)
                {
                    theta = 0;
                }
                else if ((pointX2 - pointX1) / helpDistance <= -1)
                {
                    theta = pi;
                }
                else
                {
                    theta = Math.Acos((pointX2 - pointX1) / helpDistance);
                }
            }

            if (pointY2 < pointY1)
            {
                theta = (2 * pi) - theta;
            }

            // +1 or −1 from the radius sign, choosing which side of the chord the centre lies on.
            // A radius of 0 gives no usable sign, so callers only pass nonzero radii.
            double thetahelp = radiusR / Math.Abs(radiusR);
            // A circle can only pass through both points when half the chord is no longer than the
            // radius. Otherwise the centre is left at (0,0).
            if (0.5 * helpDistance / Math.Abs(radiusR) <= 1)
            {
                // Rotates the chord direction by the angle whose cosine is half-chord / radius,
                // then steps one radius from the first point. Example: (0,0)→(2,0) with r = 2
                // gives 60° and a centre of (1, 1.732); r = −2 gives (1, −1.732).
                double endtheta = theta + (Math.Acos(0.5 * helpDistance / Math.Abs(radiusR)) * thetahelp);

                // +/-
                centerXc = pointX1 + (Math.Abs(radiusR) * Math.Cos(endtheta));
                centerYc = pointY1 + (Math.Abs(radiusR) * Math.Sin(endtheta));
            }
        }

        /// <summary>
        /// Circles the dat.
        /// </summary>
        /// <param name="pointX1">               The point x1.</param>
        /// <param name="pointY1">               The point y1.</param>
        /// <param name="pointX2">               The point x2.</param>
        /// <param name="pointY2">               The point y2.</param>
        /// <param name="centerXc">              The center x.</param>
        /// <param name="centerYc">              The center y.</param>
        /// <param name="radiusR">               The radius r.</param>
        /// <param name="thicknTpl">             The thickn tpl.</param>
        /// <param name="bpl">                   The bpl.</param>
        /// <param name="area">                  The area.</param>
        /// <param name="xcg">                   Centre of gravity x.</param>
        /// <param name="ycg">                   Centre of gravity y.</param>
        /// <param name="smx">Statical Moment about horisontal axis.</param>
        /// <param name="smy">Statical Moment about vertical axis.</param>
        /// <param name="aix">Moment of inertia about Horisonial axis.</param>
        /// <param name="aiy">Moment of inertia about Vertical axis.</param>
        /// <param name="aixy">Product moment.</param>
        public static void CirDat(double pointX1, double pointY1, double pointX2, double pointY2, double centerXc, double centerYc, double radiusR, double thicknTpl,
            out /*ByRef*/ double bpl, out /*ByRef*/ double area, ref double xcg, ref double ycg, out double smx, out double smy, out /*ByRef*/ double aix,
            out /*ByRef*/ double aiy, out /*ByRef*/ double aixy)
        {
            double theta = 0.0;
            double aix1 = 0.0;
            double aiy1 = 0.0;
            const double Small = 0.0000000001;
            double pi = Math.PI;
            bpl = 0.0;
            bool m_Calculate = true;
            // A plate whose end points coincide contributes nothing. The zero branch at the end
            // then places its centroid at the first point.
            if ((Math.Abs(pointX1 - pointX2) <= IsZeroTolerance) && (Math.Abs(pointY1 - pointY2) <= IsZeroTolerance))
            {
                m_Calculate = false;
            }
            else
            {
                double abs_r = Math.Abs(radiusR);
                // Radii in this range are treated as circular arcs. 1e10, which Calc5012 uses for
                // straight plates, falls to the straight branch.
                if (abs_r < 1e+10 && abs_r > Small)
                {
                    double ds;
                    // For a negative radius the end points are swapped so the swept angle is
                    // measured in the arc's own turning direction.
                    if (radiusR < 0)
                    {
                        VecAng(pointX2, pointY2, centerXc, centerYc, pointX1, pointY1, out ds);
                    }
                    else
                    {
                        VecAng(pointX1, pointY1, centerXc, centerYc, pointX2, pointY2, out ds);
                    }
                    // ds becomes the half angle of the arc. A vanishing half angle is treated as
                    // an empty plate.
                    ds /= 2;
                    if (ds > Small)
                    {
                        double sds = Math.Sin(ds);
                        double cds = Math.Cos(ds);

                        // theta is the chord's direction. The arc centroid lies along the chord's
                        // normal, at theta + π/2 from the centre.
                        if (radiusR < 0)
                        {
                            VecAng(pointX1 + 100, pointY1, pointX1, pointY1, pointX2, pointY2, out theta);
                        }
                        else
                        {
                            VecAng(pointX2 + 100, pointY2, pointX2, pointY2, pointX1, pointY1, out theta);
                        }

                        // Arc length = radius × full angle.
                        bpl = abs_r * ds * 2;

                        // The arc centroid lies r·sin(α)/α from the centre, with α the half angle.
                        double ffg = abs_r * sds / ds;
                        xcg = centerXc + (ffg * Math.Cos(theta + (pi / 2)));
                        ycg = centerYc + (ffg * Math.Sin(theta + (pi / 2)));
                        // Circular-arc inertias of a thin band of thickness t about the arc's own
                        // centroid axes: aix1 about the axis parallel to the chord, aiy1 about the
                        // axis of symmetry. mm⁴ is divided by 10⁴ for cm⁴.
                        aix1 = abs_r * abs_r * abs_r * thicknTpl * (ds + (sds * cds) - (2 * sds * sds / ds)) / 10000;
                        aiy1 = abs_r * abs_r * abs_r * thicknTpl * (ds - (sds * cds)) / 10000;
                    }
                    else
                    {
                        m_Calculate = false;
                    }
                }
                else
                {
                    // Direction of the straight plate, measured from the +x axis at the first
                    // point.
                    VecAng(pointX1 + 1000, pointY1, pointX1, pointY1, pointX2, pointY2, out theta);

                    xcg = .5 * (pointX1 + pointX2);
                    ycg = .5 * (pointY1 + pointY2);
                    bpl = Math.Sqrt(((pointX2 - pointX1) * (pointX2 - pointX1)) + ((pointY2 - pointY1) * (pointY2 - pointY1)));
                    // A thin rectangle's own inertias about its long and short axes, L·t³/12 and
                    // t·L³/12, divided by 10⁴ for cm⁴.
                    aix1 = bpl * thicknTpl * thicknTpl * thicknTpl / 120000;

                    // 6/720000
                    aiy1 = thicknTpl * bpl * bpl * bpl / 120000;
                }
            }

            if (m_Calculate)
            {
                // Area = length × thickness in mm², divided by 100 for cm². The static moments use
                // the centroid in mm divided by 10, giving cm³.
                area = bpl * thicknTpl / 100;

                // Rule: Ix = Ix+A*y²
                smx = area * ycg / 10d;
                smy = area * xcg / 10d;
                
                double aixm = 0;
                // With zero product inertia, IgenAx rotates the plate's own inertias by the
                // direction angle onto the global axes. Example: a horizontal plate keeps aix1 as
                // Ix; a vertical plate has them swapped.
                IgenAx(aix1, aiy1, aixm, -theta, out _, out _, out _, out aix, out aiy, out aixy);
                return;
            }

            // An empty or degenerate plate returns zeros and places its centroid at the first
            // point.
            area = 0.0;
            smx = 0.0;
            smy = 0.0;
            aix = 0.0;
            aiy = 0.0;
            aixy = 0.0;
            xcg = pointX1;
            ycg = pointY1;
        }

        /// <summary>
        /// Circles the int.
        /// </summary>
        /// <param name="pointX1">              The point x1.</param>
        /// <param name="pointY1">              The point y1.</param>
        /// <param name="pointX2">              The point x2.</param>
        /// <param name="pointY2">              The point y2.</param>
        /// <param name="centerXc">             The center x.</param>
        /// <param name="centerYc">             The center y.</param>
        /// <param name="radiusR">              The radius r.</param>
        /// <param name="ihv">                  The ihv.</param>
        /// <param name="xy">                   The xy.</param>
        /// <param name="icase">                The icase.</param>
        /// <param name="pointX3">              The point x3.</param>
        /// <param name="pointY3">              The point y3.</param>
        /// <param name="pointX4">              The point x4.</param>
        /// <param name="pointY4">              The point y4.</param>
        public static void CirInt(double pointX1, double pointY1, double pointX2, double pointY2, double centerXc, double centerYc, double radiusR, int ihv, double xy, ref /*ByRef*/ int icase,
            out double pointX3, out double pointY3, out double pointX4, out double pointY4)
        {
            double MU;
            double help_1 = 0.0;
            double help_2 = 0.0;
            double help_3 = 0.0;
            double help_4 = 0.0;
            double help_5 = 0.0;
            double help_6 = 0.0;
            double help_7 = 0.0;
            double ds1;
            double ds2, ds3, ds4;
            double pi = Math.PI;
            // ihv 1 cuts with the horizontal line y = xy and ihv 2 with the vertical line x = xy.
            // help_1 is the centre coordinate across that line, help_2 and help_3 the end and
            // start coordinates.
            switch (ihv)
            {
                case 1:
                    {
                        help_1 = centerYc;
                        help_2 = pointY2;
                        help_3 = pointY1;
                        break;
                    }

                case 2:
                    {
                        help_1 = centerXc;
                        help_2 = pointX2;
                        help_3 = pointX1;
                        break;
                    }
            }

            // Both output points default to the segment end, which is where the caller starts each
            // sub-arc when there is no crossing.
            MU = pointX2;
            pointX3 = MU;
            pointX4 = MU;
            MU = pointY2;
            pointY3 = MU;
            pointY4 = MU;
            long mx = 0;
            if (Math.Abs(radiusR) < 1e+10)
            {
                // The line misses the whole circle when it lies more than one radius from the
                // centre.
                if (((help_1 + Math.Abs(radiusR)) < xy) || ((help_1 - Math.Abs(radiusR)) > xy))
                {
                    mx = 0;
                }
                else
                {
                    // ds4 is half the chord that the line cuts from the circle, by Pythagoras.
                    if ((radiusR * radiusR) >= ((help_1 - xy) * (help_1 - xy)))
                    {
                        ds4 = Math.Sqrt((radiusR * radiusR) - ((help_1 - xy) * (help_1 - xy)));
                    }
                    else
                    {
                        ds4 = 0;
                    }

                    // The two candidate points on the circle: (help_4, help_6) and (help_5,
                    // help_7).
                    switch (ihv)
                    {
                        case 1:
                            {
                                help_4 = centerXc + ds4;
                                help_5 = centerXc - ds4;
                                help_6 = xy;
                                help_7 = xy;
                                break;
                            }

                        case 2:
                            {
                                help_4 = xy;
                                help_5 = xy;
                                help_6 = centerYc + ds4;
                                help_7 = centerYc - ds4;
                                break;
                            }
                    }

                    // ds1 is the angle the arc sweeps from its start to its end. ds2 and ds3 are
                    // the sweep angles to the two candidates, all measured around the centre from
                    // the start point.
                    VecAng(pointX1, pointY1, centerXc, centerYc, pointX2, pointY2, out ds1);

                    VecAng(pointX1, pointY1, centerXc, centerYc, help_4, help_6, out ds2);
                    VecAng(pointX1, pointY1, centerXc, centerYc, help_5, help_7, out ds3);
                    // For a non-positive radius the arc turns the other way, so all angles are
                    // measured as the complement to 2π.
                    if (radiusR <= 0)
                    {
                        ds1 = 2 * pi - ds1;
                        ds2 = (2 * pi) - ds2;
                        ds3 = (2 * pi) - ds3;
                    }

                    // Sorts the candidates so the one reached first along the arc is (help_4,
                    // help_6).
                    if (ds3 <= ds2)
                    {
                        double hX = help_5;
                        help_5 = help_4;
                        help_4 = hX;
                        double hY = help_7;
                        help_7 = help_6;
                        help_6 = hY;
                        double ds5 = ds3;
                        ds3 = ds2;
                        ds2 = ds5;
                    }

                    // Both candidates within the sweep means two crossings. Only the nearer one
                    // within it means a single crossing.
                    if (ds3 <= ds1)
                    {
                        mx = 2;
                    }

                    if (ds3 > ds1 && ds2 <= ds1)
                    {
                        mx = 1;
                    }
                }
            }
            else if ((Math.Max(help_3, help_2) < xy) || (Math.Min(help_3, help_2) > xy))
            {
                // A straight segment whose end coordinates both lie on one side of the line has no
                // crossing.
                mx = 0;
            }
            else
            {
                // A straight crossing: the coordinate along the line is found by linear
                // interpolation between the end points.
                MU = xy;
                help_4 = MU;
                help_6 = MU;
                if (ihv == 2 && Math.Abs(pointX2 - pointX1) > 0)
                {
                    help_6 = pointY1 + ((pointY2 - pointY1) / (pointX2 - pointX1) * (help_4 - pointX1));
                }

                if (ihv == 1 && Math.Abs(pointY2 - pointY1) > 0)
                {
                    help_4 = pointX1 + ((pointX2 - pointX1) / (pointY2 - pointY1) * (help_6 - pointY1));
                }

                mx = 1;
            }

            // icase outcome: 1 means no crossing and the end lies below or left of the line; 5
            // means no crossing and the end lies above or right; 2 means one crossing at point 3;
            // 3 means two crossings; 4 means two crossings with the end above or right. With no
            // crossing and the end exactly on the line, icase keeps its incoming value.
            switch (mx)
            {
                case 0:
                    {
                        if (help_2 < xy)
                        {
                            icase = 1;
                        }

                        if (help_2 > xy)
                        {
                            icase = 5;
                            break;
                        }

                        break;
                    }

                //' La punto som skal bestemmes ligger paa planet
                case 1:
                    {
                        icase = 2;
                        pointX3 = help_4;
                        pointY3 = help_6;
                        break;
                    }

                case 2:
                    {
                        pointX3 = help_4;
                        pointY3 = help_6;
                        pointX4 = help_5;
                        pointY4 = help_7;
                        icase = 3;
                        if (help_2 > xy)
                        {
                            icase++;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Statical Moment
        /// </summary>
        /// <param name="pointX1">Point X1 start</param>
        /// <param name="pointY1">Point Y1 start</param>
        /// <param name="pointX2">Point X2 end</param>
        /// <param name="pointY2">Point Y2 end</param>
        /// <param name="centerXc">Center X</param>
        /// <param name="centerYc">Center Y</param>
        /// <param name="radiusR">Radius</param>
        /// <param name="yna">Neutral axis position</param>
        /// <param name="tpl">Plate thickness</param>
        /// <param name="statMomentX_Axis">Statical Moment Srx</param>
        public static void Smomc(double pointX1, double pointY1, double pointX2, double pointY2, double centerXc, double centerYc, double radiusR, double yna, double tpl, out double statMomentX_Axis)
        {
            double xcg = 0.0;
            double ycg = 0.0;
            double pointX4, pointY3, pointY4;
            int icase = 0;
            statMomentX_Axis = 0;
            double dcy2x = 0;
            double dcy1x = 0;
            double pointX3;

            // Finds where the arc crosses the neutral axis y = yna, splitting it into up to three
            // sub-arcs P1→P3, P3→P4 and P4→P2.
            CirInt(pointX1, pointY1, pointX2, pointY2, centerXc, centerYc, radiusR, 1, yna, ref icase, out pointX3, out pointY3, out pointX4, out pointY4);

            // Move vertical coordinates to the neutral axis
            pointY1 -= yna;
            // After this shift the neutral axis is y = 0, so each sub-arc's static moment from
            // CirDat is taken about it.
            pointY2 -= yna;
            pointY3 -= yna;
            pointY4 -= yna;
            centerYc -= yna;

            switch (icase)
            {
                case 2:
                    {
                        // With a single crossing the middle sub-arc collapses to nothing.
                        pointX4 = pointX3;
                        pointY4 = pointY3;
                        break;
                    }

                case 5:
                    {
                        // An arc lying wholly above the axis is handled as one piece from P1 to
                        // P2.
                        pointX4 = pointX1;
                        pointY4 = pointY1;
                        dcy2x = 0;
                        dcy1x = 0;
                        break;
                    }
            }

            if (icase >= 2 && icase <= 4)
            {
                dcy2x = 0;
                if (Math.Abs(pointX1 - pointX2) > IsZeroTolerance || Math.Abs(pointY1 - pointY2) > IsZeroTolerance)
                {
                    // Static moment of the first sub-arc about the axis, in cm³.
                    CirDat(pointX1, pointY1, pointX3, pointY3, centerXc, centerYc, radiusR, tpl, out _, out _, ref xcg, ref ycg, out dcy2x, out _, out _, out _, out _);
                }

                dcy1x = 0;
                if (Math.Abs(pointX3 - pointX4) > IsZeroTolerance || Math.Abs(pointY3 - pointY4) > IsZeroTolerance)
                {
                    CirDat(pointX3, pointY3, pointX4, pointY4, centerXc, centerYc, radiusR, tpl, out _, out _, ref xcg, ref ycg, out dcy1x, out _, out _, out _, out _);
                }
            }

            // icase 1 means the whole arc lies below the axis and the moment stays 0.
            if (icase > 1)
            {
                double dcy3x = 0;
                if (Math.Abs(pointX4 - pointX2) > IsZeroTolerance || Math.Abs(pointY4 - pointY2) > IsZeroTolerance)
                {
                    CirDat(pointX4, pointY4, pointX2, pointY2, centerXc, centerYc, radiusR, tpl, out _, out _, ref xcg, ref ycg, out dcy3x, out _, out _, out _, out _);
                }

                // Negative moments belong to pieces below the axis and are dropped, so only
                // material above the axis counts. Example: a 10 cm³ piece above and a −8 cm³ piece
                // below give 10.
                statMomentX_Axis = Math.Max(dcy2x, 0) + Math.Max(dcy1x, 0) + Math.Max(dcy3x, 0);
            }
        }

        /// <summary>
        /// Statical Moment
        /// </summary>
        /// <param name="yna">Neutral axis Y</param>
        /// <param name="x1">Start X</param>
        /// <param name="y1">Start Y</param>
        /// <param name="x2">End X</param>
        /// <param name="y2">End Y</param>
        /// <param name="t">thickness</param>
        /// <param name="r">radius</param>
        /// <param name="nplat">Index</param>
        /// <param name="smom">Statical Moment Smom</param>
        public static void StatMom(double yna, double[] x1, double[] y1, double[] x2, double[] y2, double[] t, double[] r, int nplat, out double smom)
        {
            // Local variables
            smom = 0.0;
            // Plate arrays are 1-based, as filled by Nv5012Calculate.
            if (nplat > 0)
            {
                for (long i = 1; i <= nplat; i++)
                {
                    // Each plate returns the static moment of its part above yna, in mm³.
                    StatPlat(yna, x1[i], y1[i], x2[i], y2[i], r[i], t[i], out double plateMoment);
                    smom += plateMoment;
                }
            }
        }

        /// <summary>
        /// Used for calculating Statistical moment
        /// </summary>
        /// <param name="yna">YNA</param>
        /// <param name="x1">X1</param>
        /// <param name="y1">Y1</param>
        /// <param name="x2">X2</param>
        /// <param name="y2">Y2</param>
        /// <param name="rmm">Rmm</param>
        /// <param name="tmm">Tmm</param>
        /// <param name="smom">Smom</param>
        public static void StatPlat(double yna, double x1, double y1, double x2, double y2, double rmm, double tmm, out double smom)
        {
            // Local variables
            double a;
            double e;
            double ax;
            double ay;

            double yc;
            double xc;
            const double Small = 0.0000001;

            smom = 0.0;
            a = x1;
            e = y1;
            ax = x2;
            ay = y2;
            // A curved plate is split at the neutral axis by Smomc. Its cm³ result is multiplied
            // by 1000 to give mm³, matching the straight branch.
            if (Math.Abs(rmm) > Small)
            {
                CirCen(a, e, ax, ay, rmm, out yc, out xc);
                Smomc(a, e, ax, ay, yc, xc, rmm, yna, tmm, out smom);
                smom *= 1000;
                return;
            }

            // A straight plate counts only when at least one end lies above the axis.
            if (e > yna || ay > yna)
            {
                // When one end is at or below the axis, that end is replaced by the crossing
                // point, found by interpolation. The ends differ in y here, so the divisor is
                // nonzero.
                if (e <= yna || ay <= yna)
                {
                    // At this stage the startpoint is the lowest point.
                    double helpntc = a + ((yna - e) * (a - ax) / (e - ay));
                    // If the end point was the lower one, the start takes its coordinates, so the
                    // upper point ends up in (ax, ay).
                    if (ay <= e)
                    {
                        ax = a;
                        ay = e;
                    }

                    a = helpntc;
                    e = yna;
                }

                // Length above the axis × thickness × height of its midpoint above the axis, in
                // mm³. Example: (0,0)→(0,200) with yna 100 and t 10 gives 100 × 10 × 50 = 50000
                // mm³.
                smom = Math.Sqrt(((ax - a) * (ax - a)) + ((ay - e) * (ay - e))) * tmm * Math.Abs((ay + e) / 2 - yna);
            }
        }

        /// <summary>
        /// General Axies
        /// </summary>
        /// <param name="aix">Aix</param>
        /// <param name="aiy">Aiy</param>
        /// <param name="aixy">Aixy</param>
        /// <param name="alfa">Alfa</param>
        /// <param name="fi">Fi</param>
        /// <param name="aiksi">Aiksi</param>
        /// <param name="aieta">Aieta</param>
        /// <param name="aixm">Aixm</param>
        /// <param name="aiym">Aiym</param>
        /// <param name="aixym">Aixym</param>
        public static void IgenAx(double aix, double aiy, double aixy, double alfa, out double fi, out double aiksi, out double aieta, out double aixm, out double aiym, out double aixym)
        {
            double pi = Math.PI;

            // Local variables
            double cossif;
            double cosmin;
            double sinsif;
            double sinmin;
            double cosm2;
            double sinm2;

            // With equal inertias the principal angle is undefined, and 45° is used.
            if (Math.Abs(aix - aiy) < IsZeroTolerance)
            {
                fi = 45 * pi / 180;
            }
            else
            {
                // Principal axis angle fi in radians, from tan 2fi = −2Ixy / (Ix − Iy). Calc5012
                // reads fi, aiksi and aieta; CirDat reads aixm, aiym and aixym.
                fi = .5 * Math.Atan(((2.0 * -aixy)) / ((aix - aiy)));
            }

            // Squared sines and cosines of the principal angle fi and of the angle between the
            // principal axes and the target angle alfa.
            cossif = Math.Cos(fi) * Math.Cos(fi);

            // cos_sif
            cosmin = Math.Cos((-(fi - alfa))) * Math.Cos((-(fi - alfa)));

            // cs_min
            sinsif = Math.Sin(fi) * Math.Sin(fi);

            // sin_sif
            sinmin = Math.Sin((-(fi - alfa))) * Math.Sin((-(fi - alfa)));

            // si_min
            cosm2 = (cossif * cosmin) + (sinsif * sinmin);
            sinm2 = (sinsif * cosmin) + (cossif * sinmin);
            double deltaI = aixy * Math.Sin(2 * fi) * Math.Cos(2 * (-(fi - alfa)));
            // Inertias about the principal axes. Example: Ix 200, Iy 100 and Ixy 0 give fi 0,
            // aiksi 200 and aieta 100.
            aiksi = (aix * cossif) + (aiy * sinsif) - (aixy * Math.Sin(2 * fi));
            aieta = (aix * sinsif) + (aiy * cossif) + (aixy * Math.Sin(2 * fi));
            // Inertias and product inertia about axes at angle alfa, rebuilt from the principal
            // values.
            aixm = (aix * cosm2) + (aiy * sinm2) - deltaI;
            aiym = (aix * sinm2) + (aiy * cosm2) + deltaI;
            aixym = .5 * (aiksi - aieta) * (Math.Sin(2 * (-(fi - alfa))));
        }

        /// <summary>
        /// Vector angle
        /// </summary>
        /// <param name="pointX1">X1</param>
        /// <param name="pointY1">Y1</param>
        /// <param name="pointX2">X2</param>
        /// <param name="pointY2">Y2</param>
        /// <param name="pointX3">X3</param>
        /// <param name="pointY3">Y3</param>
        /// <param name="angle">Angle</param>
        public static void VecAng(double pointX1, double pointY1, double pointX2, double pointY2, double pointX3, double pointY3, out double angle)
        {
            double pi = Math.PI;

            // Tolerance is 0,5. Theese values corresponds to values in program 5012
            double teps = .5;
            angle = 0;
            // The angle is 0 when P3 coincides with P1 or with P2.
            if (Math.Abs(pointX3 - pointX1) >= IsZeroTolerance || Math.Abs(pointY3 - pointY1) >= IsZeroTolerance)
            {
                if (Math.Abs(pointX3 - pointX2) >= IsZeroTolerance || Math.Abs(pointY3 - pointY2) >= IsZeroTolerance)
                {
                    // x2,y2 is center of circle
                    double tmpxa = pointX1 - pointX2;
                    // Vectors from the vertex P2 to P1 and to P3. The angle is the
                    // counter-clockwise turn from the first vector to the second, in [0, 2π).
                    double tmpya = pointY1 - pointY2;
                    double L1 = Math.Sqrt((tmpxa * tmpxa) + (tmpya * tmpya));

                    // Calculate radius from center of circle
                    double tmpxr = pointX3 - pointX2;
                    double tmpyr = pointY3 - pointY2;
                    double R1 = Math.Sqrt((tmpxr * tmpxr) + (tmpyr * tmpyr));
                    double r1r2 = L1 * R1;
                    if (Math.Abs(r1r2 - teps) <= 0 || Math.Abs(r1r2) < IsZeroTolerance)
                    {
                        angle = 0;
                        return;
                    }

                    // Clamped so rounding cannot push Math.Acos outside its domain.
                    double arcCos = ((tmpxa * tmpxr) + (tmpya * tmpyr)) / r1r2;
                    arcCos = Math.Max(arcCos, -1);
                    arcCos = Math.Min(arcCos, 1);
                    angle = Math.Acos(arcCos);
                    // A negative cross product means the turn is clockwise, so the reflex angle is
                    // returned. Example: P1 (1,0), vertex (0,0), P3 (0,−1) gives 3π/2.
                    if ((tmpxa * tmpyr) - (tmpxr * tmpya) < 0)
                    {
                        angle = (2 * pi) - angle;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the minimum value in an array, starting at index 1.
        /// </summary>
        /// <param name="arr">Values</param>
        /// <param name="nElements">Number of elements</param>
        /// <returns>Minimum value</returns>
        private static double FindMinArrayValue(double[] arr, int nElements)
        {
            // Expects at least one element at index 1. The callers only pass counts above 0.
            double minValue = arr[1];
            for (int i = 2; i <= nElements; i++)
            {
                if (arr[i] < minValue)
                {
                    minValue = arr[i];
                }
            }

            return minValue;
        }

        /// <summary>
        /// Finds the maximum value in an array, starting at index 1.
        /// </summary>
        /// <param name="arr">Values</param>
        /// <param name="nElements">Number of elements</param>
        /// <returns>Maximum value</returns>
        private static double FindMaxArrayValue(double[] arr, int nElements)
        {
            // The same 1-based rule as FindMinArrayValue.
            double maxValue = arr[1];
            for (int i = 2; i <= nElements; i++)
            {
                if (arr[i] > maxValue)
                {
                    maxValue = arr[i];
                }
            }

            return maxValue;
        }

        /// <summary>
        /// Enclose
        /// </summary>
        /// <param name="isfull">Isfull</param>
        /// <param name="x1">X1</param>
        /// <param name="y1">Y1</param>
        /// <param name="x2">X2</param>
        /// <param name="y2">Y2</param>
        /// <param name="r">Radius</param>
        /// <param name="nseg">Nseg</param>
        /// <param name="res">Result</param>
        /// <param name="nres">Nres</param>
        public static void EncloseD(int isfull, double[] x1, double[] y1, double[] x2, double[] y2, double[] r, int nseg, ref double[] res, int nres)
        {
            // Local variables
            long j;
            long k;
            long ipt;
            double xc;
            double yc;
            double x4;
            double y4;
            double xArc;
            double yArc;
            double ar12;
            double sx12;
            double sy12;
            double ix12;
            double iy12;
            double ixy12;
            double ang1;
            double ang2;
            double dang;
            double ang;
            double delar;

            bool anom;
            const double Small = 0.0000000001;
            // Gap allowed in mm between one segment's end and the next segment's start before the
            // outline is closed early.
            double Missing2Closed = MaxGapBetweenSegments;
            double pi = Math.PI;
            // The outline starts with a leg from the origin to the first point and ends with a leg
            // back to the origin. Swapping a leg's ends negates every Seg_Prop term, so the two
            // legs cancel.
            delar = 0;
            ar12 = 0;
            sx12 = 0;
            sy12 = 0;
            ix12 = 0;
            iy12 = 0;
            ixy12 = 0;
            ipt = 0;
            anom = false;
            // Segments are taken in array order, forming one chain around the area.
            for (j = 1; j <= nseg; j++)
            {
                if (anom)
                {
                    continue;
                }
                
                if (j == 1)
                {
                    Seg_Prop(delar, delar, x1[j], y1[j], ref ar12, ref sx12, ref sy12, ref ix12, ref iy12, ref ixy12);
                }
                else if (Math.Abs(x1[j] - x2[j - 1]) > Missing2Closed || Math.Abs(y1[j] - y2[j - 1]) > Missing2Closed)
                {
                    // When a segment does not start where the previous one ended, the outline
                    // closes from that end back to the first point. All remaining segments are
                    // then ignored, so only the first unbroken chain is measured.
                    Seg_Prop(x2[j - 1], y2[j - 1], x1[1], y1[1], ref ar12, ref sx12, ref sy12, ref ix12, ref iy12, ref ixy12);
                    Seg_Prop(x1[1], y1[1], delar, delar, ref ar12, ref sx12, ref sy12, ref ix12, ref iy12, ref ixy12);
                    anom = true;
                    continue;
                }

                // Curved segments are replaced by 100 straight chords along the arc.
                if (Math.Abs(r[j]) > Small)
                {
                    CirCen(x1[j], y1[j], x2[j], y2[j], r[j], out xc, out yc);
                    // Angles of both end points are measured around the centre from the direction
                    // xc + r. For a negative radius that direction is −x, and the arc points below
                    // use the same signed r, so they land back on the same circle.
                    VecAng(xc + r[j], yc, xc, yc, x1[j], y1[j], out ang1);
                    VecAng(xc + r[j], yc, xc, yc, x2[j], y2[j], out ang2);
                    if (Math.Abs(ang1 - ang2) > IsZeroTolerance)
                    {
                        // Ensures a positive radius sweeps counter-clockwise from ang1 to ang2 and
                        // a negative radius clockwise, by moving one angle back a full turn.
                        if (r[j] > 0 && ang1 > ang2)
                        {
                            ang1 -= 2 * pi;
                        }

                        if (r[j] < 0 && ang1 < ang2)
                        {
                            ang2 -= 2 * pi;
                        }

                        // Each step covers one hundredth of the sweep. The last step lands on the
                        // segment's end point.
                        dang = (ang2 - ang1) / 100;
                        x4 = x1[j];
                        y4 = y1[j];
                        ang = ang1 + dang;

                        for (k = 1; k <= 100; ++k)
                        {
                            xArc = xc + (r[j] * Math.Cos(ang));
                            yArc = yc + (r[j] * Math.Sin(ang));
                            Seg_Prop(x4, y4, xArc, yArc, ref ar12, ref sx12, ref sy12, ref ix12, ref iy12, ref ixy12);
                            x4 = xArc;
                            y4 = yArc;
                            ang += dang;
                        }
                    }
                }
                else
                {
                    Seg_Prop(x1[j], y1[j], x2[j], y2[j], ref ar12, ref sx12, ref sy12, ref ix12, ref iy12, ref ixy12);
                }

                // Counts the segments taken into the outline, stored in slot 17.
                ipt++;
            }

            // Closes an unbroken chain from the last end point back to the first start point.
            if (!anom)
            {
                Seg_Prop(x2[nseg], y2[nseg], x1[1], y1[1], ref ar12, ref sx12, ref sy12, ref ix12, ref iy12, ref ixy12);
                Seg_Prop(x1[1], y1[1], delar, delar, ref ar12, ref sx12, ref sy12, ref ix12, ref iy12, ref ixy12);
            }

            // A counter-clockwise outline gives a positive area. Flipping the sign for a clockwise
            // outline makes results independent of traversal direction. An area of exactly 0
            // leaves res untouched.
            if (Math.Abs(ar12) > 0)
            {
                double theTable = isfull;
                if (ar12 < 0)
                {
                    theTable = -isfull;
                }

                // Slots 1 to 8 hold area, first moments, centroid and second moments about the
                // origin, in mm units.
                res[1] = ar12 * theTable;
                res[2] = sx12 * theTable;
                res[3] = sy12 * theTable * (2 - isfull);
                res[4] = res[2] / res[1];
                res[5] = res[3] / res[1];
                res[6] = ix12 * theTable;
                res[7] = iy12 * theTable;
                res[8] = ixy12 * theTable * (2 - isfull);

                // Polar moment of inertia
                res[9] = res[6] + res[7];
                // Parallel-axis step to the centroid for Ix, Iy and Ixy, using the centroid y in
                // slot 4 and x in slot 5.
                res[10] = res[6] - (res[1] * res[4] * res[4]);
                res[11] = res[7] - (res[1] * res[5] * res[5]);
                res[12] = res[8] - (res[1] * res[4] * res[5] * (2 - isfull));
                res[13] = res[10] + res[11];
                // Principal inertias from Mohr's circle. Example: 300 and 100 with zero product
                // give 300 and 100.
                res[14] = ((res[10] + res[11]) / 2.0) + Math.Sqrt(((res[10] - res[11]) * (res[10] - res[11]) / 4.0) + (res[12] * res[12]));
                res[15] = ((res[10] + res[11]) / 2.0) - Math.Sqrt(((res[10] - res[11]) * (res[10] - res[11]) / 4.0) + (res[12] * res[12]));
                // Principal angle in degrees, 45 when the two centroidal inertias are equal.
                if (Math.Abs(res[11] - res[10]) > IsZeroTolerance)
                {
                    res[16] = .5 * Math.Atan(2 * res[12] / (res[11] - res[10])) * 180 / pi;
                }
                else
                {
                    res[16] = 45;
                }

                res[17] = ipt;
            }
        }

        /// <summary>
        /// Calculates segment properties.
        /// </summary>
        /// <param name="x1">The x1.</param>
        /// <param name="y1">The y1.</param>
        /// <param name="x2">The x2.</param>
        /// <param name="y2">The y2.</param>
        /// <param name="ar">The ar.</param>
        /// <param name="sx">The sx.</param>
        /// <param name="sy">The sy.</param>
        /// <param name="inertiaIx">The Ix.</param>
        /// <param name="inertiaIy">The Iy.</param>
        /// <param name="inertiaIxy">The Ixy.</param>
        public static void Seg_Prop(double x1, double y1, double x2, double y2, ref double ar, ref double sx, ref double sy, ref double inertiaIx, ref double inertiaIy, ref double inertiaIxy)
        {
            // Contribution of the directed edge P1→P2 to the Green's-theorem integrals: area, ∫y
            // dA, ∫x dA, ∫y² dA, ∫x² dA and ∫xy dA. Example: a counter-clockwise unit square gives
            // area 1, ∫y dA 0.5 and ∫y² dA 1/3.
            ar += (x1 - x2) * (y1 + y2) / 2.0;
            sx += (x1 - x2) * ((y1 * y1) + (y1 * y2) + (y2 * y2)) / 6.0;
            sy += (x1 - x2) * ((2 * x2 * y2) + (y1 * x2) + (x1 * y2) + (2 * x1 * y1)) / 6.0;
            inertiaIx += (x1 - x2) * (y1 + y2) * ((y1 * y1) + (y2 * y2)) / 12.0;
            inertiaIy += (x1 - x2) * ((3 * x2 * x2 * y2) + (x2 * x2 * y1) + (2 * x1 * x2 * y2) + (2 * x1 * x2 * y1) + (x1 * x1 * y2) + (3 * x1 * x1 * y1)) / 12.0;
            inertiaIxy += (x1 - x2) * ((3 * x2 * y2 * y2) + (2 * y1 * x2 * y2) + (y1 * y1 * x2) + (x1 * y2 * y2) + (3 * x1 * y1 * y1) + (2 * x1 * y1 * y2)) / 24.0;
        }

        /// <summary>
        /// Creates and add symmetrical properties for plates and stiffeners.
        /// </summary>
        /// <param name="plateAndAreaResults">         The plate and area results.</param>
        /// <param name="nvPlateElementList">              The nv plate list.</param>
        /// <param name="nvStiffAreaList"> The nv area list.</param>
        private void CreateSymmetryAboutY(ref Nv5012PlateAndAreaResults plateAndAreaResults, List<Nv5012Plate> nvPlateElementList, List<Nv5012Area> nvStiffAreaList)
        {
            // Holds StVenantsMod12 / TorsionSectMod, which equals the thickest plate divided by
            // 10. It lets the torsion modulus be rebuilt after the doubling.
            double saveInertia = 0f;
            
            if (plateAndAreaResults.TorsionSectMod > 0)
            {
                // Save Inertia for Torsion Mod
                saveInertia = plateAndAreaResults.StVenantsMod12 / plateAndAreaResults.TorsionSectMod;
            }

            // The half-section totals are doubled about x = 0. Iyy also gains the transfer term
            // for both halves, with x in mm, area in cm² and /100 for cm⁴. Example: Iyy 500, x 100
            // mm and A 20 cm² give 1000 + 4000 = 5000.
            plateAndAreaResults.InertiaIxxNa06 = 2 * plateAndAreaResults.InertiaIxxNa06;
            plateAndAreaResults.InertiaIyyNa07 = 2 * plateAndAreaResults.InertiaIyyNa07 + (2 * plateAndAreaResults.HorisontCogX05 * plateAndAreaResults.HorisontCogX05 * plateAndAreaResults.SumCrossArea03 / 100);
            // The mirrored halves cancel the product inertia and place the x centroid on the
            // centre line.
            plateAndAreaResults.InertiaIxyNa08 = 0 * plateAndAreaResults.InertiaIxyNa08;
            plateAndAreaResults.SumPlateArea01 = 2 * plateAndAreaResults.SumPlateArea01;
            plateAndAreaResults.SumStiffArea02 = 2 * plateAndAreaResults.SumStiffArea02;
            plateAndAreaResults.SumCrossArea03 = 2 * plateAndAreaResults.SumCrossArea03;
            plateAndAreaResults.HorisontCogX05 = 0 * plateAndAreaResults.HorisontCogX05;
            plateAndAreaResults.StaticMoment09 = 2 * plateAndAreaResults.StaticMoment09;
            plateAndAreaResults.StVenantsMod12 = 2 * plateAndAreaResults.StVenantsMod12;
            plateAndAreaResults.VerShearArea16 = 2 * plateAndAreaResults.VerShearArea16;
            plateAndAreaResults.HorShearArea17 = 2 * plateAndAreaResults.HorShearArea17;

            // remove any duplicated plate and stiffener data
            this.RemoveDuplicatedPlateAndStiffenersAtCl(ref plateAndAreaResults, nvPlateElementList, nvStiffAreaList);

            // The x section moduli use the larger of the two horizontal extents, since the
            // mirrored section reaches that far on both sides. Example: bounds 400 and −100 with
            // Iyy 5000 cm⁴ give 5000 / 400 × 10 = 125 cm³ for both.
            if (Math.Abs(plateAndAreaResults.MaximumCoorX25) > 0)
            {
                if (plateAndAreaResults.MaximumCoorX25 > -plateAndAreaResults.MinimumCoorX24)
                {
                    plateAndAreaResults.SecModulMinX20 = Math.Abs(-plateAndAreaResults.InertiaIyyNa07 / plateAndAreaResults.MaximumCoorX25 * 10);
                }
                else
                {
                    plateAndAreaResults.SecModulMinX20 = Math.Abs(-plateAndAreaResults.InertiaIyyNa07 / -plateAndAreaResults.MinimumCoorX24 * 10);
                }

                if (plateAndAreaResults.MaximumCoorX25 > -plateAndAreaResults.MinimumCoorX24)
                {
                    plateAndAreaResults.SecModulMaxX21 = Math.Abs(plateAndAreaResults.InertiaIyyNa07 / plateAndAreaResults.MaximumCoorX25 * 10);
                }
                else
                {
                    plateAndAreaResults.SecModulMaxX21 = Math.Abs(plateAndAreaResults.InertiaIyyNa07 / -plateAndAreaResults.MinimumCoorX24 * 10);
                }
            }

            // The vertical moduli keep their distances and use the doubled Ixx, with the
            // corrections above already removed.
            if (Math.Abs(plateAndAreaResults.MinimumCoorY22 - plateAndAreaResults.VerticalCogY04) > 0)
            {
                plateAndAreaResults.SecModulMinY18 = Math.Abs(plateAndAreaResults.InertiaIxxNa06 / (plateAndAreaResults.MinimumCoorY22 - plateAndAreaResults.VerticalCogY04) * 10);
            }

            if (Math.Abs(plateAndAreaResults.MaximumCoorY23 - plateAndAreaResults.VerticalCogY04) > 0)
            {
                plateAndAreaResults.SecModulMaxY19 = Math.Abs(plateAndAreaResults.InertiaIxxNa06 / (plateAndAreaResults.MaximumCoorY23 - plateAndAreaResults.VerticalCogY04) * 10);
            }

            // Mirrors the horizontal bounds. Example: 400 and −100 become −400 and 400.
            plateAndAreaResults.MinimumCoorX24 = Math.Min(plateAndAreaResults.MinimumCoorX24, -plateAndAreaResults.MaximumCoorX25);
            plateAndAreaResults.MaximumCoorX25 = Math.Max(plateAndAreaResults.MaximumCoorX25, -plateAndAreaResults.MinimumCoorX24);

            // Inertia over static moment, recomputed from the doubled values.
            if (plateAndAreaResults.StaticMoment09 > 0)
            {
                plateAndAreaResults.InertiaOnMom10 = plateAndAreaResults.InertiaIxxNa06 / plateAndAreaResults.StaticMoment09;
            }

            if (plateAndAreaResults.SumCrossArea03 > 0)
            {
                // Radius of gyration about x: √(cm⁴ / cm²) in cm, × 10 for mm.
                plateAndAreaResults.GyrationRadi11 = Math.Sqrt(plateAndAreaResults.InertiaIxxNa06 / plateAndAreaResults.SumCrossArea03) * 10;
            }

            // Reapplies the saved thickness factor to the doubled St Venant value.
            if (saveInertia > 0)
            {
                plateAndAreaResults.TorsionSectMod = plateAndAreaResults.StVenantsMod12 / saveInertia;
            }

            // A section symmetric about x = 0 has its principal axes along x and y.
            plateAndAreaResults.AnglePriAxis13 = 0;
            plateAndAreaResults.Inertia1Prim14 = plateAndAreaResults.InertiaIxxNa06;
            plateAndAreaResults.Inertia2Prim15 = plateAndAreaResults.InertiaIyyNa07;
        }

        /// <summary>
        /// Creates enclosed area symmetry about Y.
        /// </summary>
        /// <param name="plateAndAreaResults">         The plate and area results.</param>
        /// <param name="enclosedAreaResults">The enclosed area results.</param>
        private void CreateEnclosedAreaSymmetryAboutY(ref Nv5012PlateAndAreaResults plateAndAreaResults, ref Nv5012EnclosedAreaResults enclosedAreaResults)
        {
            // Iyy must be computed before the area and x centroid change, because it reads the
            // half-section values of both.
            enclosedAreaResults.InertiaIyyNa07 = (2 * enclosedAreaResults.InertiaIyyNa07) + (2 * enclosedAreaResults.HorisontCogX05 * enclosedAreaResults.HorisontCogX05 * enclosedAreaResults.EnclosedArea01 / 100);
            enclosedAreaResults.EnclosedArea01 = 2 * enclosedAreaResults.EnclosedArea01;
            enclosedAreaResults.AreaMomentSx02 = 2 * enclosedAreaResults.AreaMomentSx02;
            enclosedAreaResults.HorisontCogX05 = 0 * enclosedAreaResults.HorisontCogX05;
            enclosedAreaResults.InertiaIxxNa06 = 2 * enclosedAreaResults.InertiaIxxNa06;
            enclosedAreaResults.InertiaIxyNa08 = 0 * enclosedAreaResults.InertiaIxyNa08;
            // The y section moduli are doubled along with the inertia, since their distances do
            // not change.
            enclosedAreaResults.SecModulMinY18 = 2 * enclosedAreaResults.SecModulMinY18;
            enclosedAreaResults.SecModulMaxY19 = 2 * enclosedAreaResults.SecModulMaxY19;
            // The area moment about y is left as NaN for the mirrored section.
            enclosedAreaResults.AreaMomentSy03 = double.NaN;
            enclosedAreaResults.PolarInMomIp09 = enclosedAreaResults.InertiaIxxNa06 + enclosedAreaResults.InertiaIyyNa07;
            enclosedAreaResults.InertiaNaIox10 = 2 * enclosedAreaResults.InertiaNaIox10;
            enclosedAreaResults.InertiaNaIoy11 = enclosedAreaResults.InertiaIyyNa07;
            enclosedAreaResults.CentrMomIoxy12 = 0;
            enclosedAreaResults.PolarInMoIop13 = enclosedAreaResults.InertiaNaIox10 + enclosedAreaResults.InertiaNaIoy11;
            enclosedAreaResults.Inertia1Prim14 = enclosedAreaResults.InertiaIyyNa07;
            enclosedAreaResults.Inertia2Prim15 = enclosedAreaResults.InertiaIxxNa06;
            enclosedAreaResults.AngleTo1Prim16 = 0;

            // The x section moduli use the mirrored plate extent, with the minimum carrying a
            // negative sign. With no extent they are set to 0.
            if (Math.Abs(plateAndAreaResults.MaximumCoorX25) > 0)
            {
                enclosedAreaResults.SecModulMinX20 = -enclosedAreaResults.InertiaIyyNa07 / plateAndAreaResults.MaximumCoorX25 * 10;
                enclosedAreaResults.SecModulMaxX21 = enclosedAreaResults.InertiaIyyNa07 / plateAndAreaResults.MaximumCoorX25 * 10;
            }
            else
            {
                enclosedAreaResults.SecModulMinX20 = 0;
                enclosedAreaResults.SecModulMaxX21 = 0;
            }
        }

        /// <summary>
        /// Remove plate and stiffener contributions at the centre line that are counted twice by the symmetry
        /// </summary>
        /// <param name="plateAndAreaResults">Plates and areas</param>
        /// <param name="nvPlateElementList">The nv plate list.</param>
        /// <param name="nvStiffAreaList">The nv area list.</param>
        private void RemoveDuplicatedPlateAndStiffenersAtCl(ref Nv5012PlateAndAreaResults plateAndAreaResults, List<Nv5012Plate> nvPlateElementList, List<Nv5012Area> nvStiffAreaList)
        {
            // First remove duplicates
            if (nvPlateElementList != null)
            {
                // A straight plate whose ends both lie within its own thickness of x = 0 counts as
                // lying on the centre line. The doubling counted it twice, so one copy is removed
                // here. Example: with t = 12 mm, ends at X = 5 mm qualify.
                foreach (Nv5012Plate nvPlateElement in nvPlateElementList)
                {
                    // if x1 and x2 is close to zero we assume a plate at or close to the cl
                    if (Math.Abs(nvPlateElement.X1) <= 0.000000001 + nvPlateElement.Thickness && Math.Abs(nvPlateElement.X2) <= 0.000000001 +nvPlateElement.Thickness && Math.Abs(nvPlateElement.Radius) <= 0.000000001)
                    {
                        // we need to remove any duplicated inertia values from a plate that are not attached to the other side 
                        // of a symmetric section.
                        var tmp = nvPlateElement.Thickness * Math.Abs(nvPlateElement.Y2 - nvPlateElement.Y1);
                        // tmp is the plate's area in mm², tmpIx its thin-wall torsion term, and
                        // tmpIy its own inertia about the vertical axis, all in mm units.
                        var tmpIx = Math.Abs(nvPlateElement.Y2 - nvPlateElement.Y1) * Math.Pow(nvPlateElement.Thickness, 3) / 3;
                        var tmpIy = Math.Pow(nvPlateElement.Thickness, 3) * Math.Abs(nvPlateElement.Y2 - nvPlateElement.Y1) / 12;

                        // Lever arm from the plate's mid-height to the section centroid, used for
                        // the Ixx transfer term.
                        var A1a = (nvPlateElement.Y1 + nvPlateElement.Y2) / 2 - plateAndAreaResults.VerticalCogY04; // Distance to own CoG
                        var tmpIxx = Math.Pow(Math.Abs(nvPlateElement.Y2 - nvPlateElement.Y1), 3) * (nvPlateElement.Thickness) / 12 + Math.Pow(A1a, 2) * (tmp);

                        // mm⁴ / 10⁴ gives cm⁴ and mm² / 100 gives cm². Example: a 1000 mm plate 10
                        // mm thick gives 100 cm² of area.
                        plateAndAreaResults.InertiaIxxNa06 -= tmpIxx / 10000;
                        plateAndAreaResults.InertiaIyyNa07 -= tmpIy / 10000;
                        plateAndAreaResults.SumPlateArea01 -= tmp / 100;
                        plateAndAreaResults.SumCrossArea03 -= tmp / 100;
                        plateAndAreaResults.StVenantsMod12 -= tmpIx / 10000;
                        plateAndAreaResults.VerShearArea16 -= tmp / 100;
                    }
                }
            }

            // remove stiffener profiles at or very close to the symmetry cl from the section properties since they are already accounted for 
            // by the symmetry
            if (nvStiffAreaList != null)
            {
                // Stiffeners on the centre line, or attached to a centre-line plate, lose one copy
                // of their stored area, own inertias and shear areas.
                foreach (var itme in nvStiffAreaList)
                {
                    if (Math.Abs(itme.X) <= 0.000000001 || itme.IsConnectedToPlateAtCl)
                    {
                        plateAndAreaResults.InertiaIxxNa06 -= itme.Ixx;
                        plateAndAreaResults.InertiaIyyNa07 -= itme.Iyy;
                        plateAndAreaResults.InertiaIxyNa08 -= itme.Ixy;
                        plateAndAreaResults.SumStiffArea02 -= itme.Area;
                        plateAndAreaResults.SumCrossArea03 -= itme.Area;
                        plateAndAreaResults.VerShearArea16 -= itme.VerShearArea;
                        plateAndAreaResults.HorShearArea17 -= itme.HorShearArea;
                    }
                }
            }
        }

        /// <summary>
        /// Replace section modulus with maximum and minimum values for section. 
        /// This is needed since calculation is done in Na coordinate system but
        /// it will have an effect since we are taking extreme positions on geometry.
        /// </summary>
        /// <param name="plateAndAreaResults">Plate and area results</param>
        /// <param name="extremePos">Extreme Fiber Coordinates</param>
        private void AdjustSectionModulusToExtremeCoordinates(ref Nv5012PlateAndAreaResults plateAndAreaResults, ExtremeFiberCoordinates extremePos)
        {
            // cs holds pass 1 extremes including plate thickness. Each call replaces a modulus
            // only when that extreme lies farther from the centroid than the stored bound.
            this.UpdateSectionModulus(ref plateAndAreaResults.SecModulMaxX21, plateAndAreaResults.HorisontCogX05, ref plateAndAreaResults.MaximumCoorX25, extremePos.XMax, plateAndAreaResults.InertiaIyyNa07);
            this.UpdateSectionModulus(ref plateAndAreaResults.SecModulMinX20, plateAndAreaResults.HorisontCogX05, ref plateAndAreaResults.MinimumCoorX24, extremePos.XMin, plateAndAreaResults.InertiaIyyNa07);
            this.UpdateSectionModulus(ref plateAndAreaResults.SecModulMaxY19, plateAndAreaResults.VerticalCogY04, ref plateAndAreaResults.MaximumCoorY23, extremePos.YMax, plateAndAreaResults.InertiaIxxNa06);
            this.UpdateSectionModulus(ref plateAndAreaResults.SecModulMinY18, plateAndAreaResults.VerticalCogY04, ref plateAndAreaResults.MinimumCoorY22, extremePos.YMin, plateAndAreaResults.InertiaIxxNa06);
        }

        /// <summary>
        /// Replace section modulus with maximum and minimum values for section.
        /// </summary>
        /// <param name="oldSectMod">Old Section Modulus</param>
        /// <param name="cogPos">Section CoG position</param>
        /// <param name="posSecMod">Section Modulus Position</param>
        /// <param name="posExtreme">Extreme Position on geometry</param>
        /// <param name="inertia">Section Inertia</param>
        private void UpdateSectionModulus(ref double oldSectMod, double cogPos, ref double posSecMod, double posExtreme, double inertia)
        {
            // Distances from the centroid to the stored bound and to the geometric extreme, in mm.
            double deltaX = Math.Abs(posSecMod - cogPos);
            double deltaExtremeX = Math.Abs(posExtreme - cogPos);
            // Example: centroid 500, stored bound 1000 and extreme 1006 give I / 506 × 10, and the
            // bound becomes 1006. A nearer extreme leaves both unchanged.
            if (deltaExtremeX > 0 && (deltaExtremeX > (deltaX + IsZeroTolerance)))
            {
                var newSecMod = inertia / deltaExtremeX * 10;
                posSecMod = posExtreme;
                oldSectMod = newSecMod;
            }
        }
    }
}
