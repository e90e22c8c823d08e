/*
 * Wraps one equivalent panel (an EPP cut from a transverse-bulkhead plate) as a rectangular panel
 * that the rule calculation can query for geometry, material, position and compartment facts. The
 * constructor does almost all the set-up. It reads the EPP's equivalent rectangle (2D points whose
 * X is ship Y and whose Y is ship Z, in metres) and from it sets the extents, side lengths and a
 * single load calculation point, and it records the slope there and the attached compartments.
 * After that the many classification properties are answered from the two position codes, the
 * compartments and the plate, and several of them are cached in nullable fields on first read.
 * Result lists are filled through the Add methods and emptied by ClearResults. While the structure
 * part is iterating, positive Iterate values replace the side lengths and the yield.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Helpers;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ShipData;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
    /// <summary>
    /// Class to wrap EPP plate fields and values into a PcRectPanel instance. This class is used to access the CalculationModel when solving LR.
    /// </summary>
    public class TrvBhdPcRectPanel : TrvBhdLocalScantling, IPcRectPanel, IPcLocalScantlings
    {
        /// <summary>
        /// Holds each distinct compartment type of the attached compartments. AddCompartmentType
        /// keeps it free of duplicates, and GetCompartmentTypes hands out this same live list.
        /// </summary>
        private readonly ListCSRCompartmentTypeEnum _compartmentTypelist = new();
        /// <summary>
        /// These result lists are created once and never replaced. Their getters return the same
        /// instances, the Add methods append to them, and ClearResults empties them in place.
        /// </summary>
        private readonly List<object> _corrosionAdditionResults = [];
        private readonly List<object> _slendernessResults = [];
        private readonly List<object> _minThicknessResults = [];
        private readonly List<object> _grabResults = [];
        private readonly List<object> _yieldingResults = [];
        private readonly List<object> _yieldingResultsBilge = [];
        private readonly List<object> _bucklingResults = [];
        private readonly List<object> _seaImpactResults = [];
        private readonly List<object> _bowImpactResults = [];
        /// <summary>
        /// The constructor writes the new Id and the load calculation point in metres back onto
        /// this intersection.
        /// </summary>
        public EppPlateIntersection EppPlateIntersection { get; }

        public bool IsLongMember { get; }

        /// <summary>
        /// Nothing in this class computes this value; it stays false unless a caller sets
        /// IsShellPlateDividedByMainFrameTrippingBrackets.
        /// </summary>
        private bool _isShellPlateDividedByMainFrameTrippingBrackets;

        /// <summary>
        /// Computed once in the constructor from the load calculation point. If it is NaN, the
        /// Slope getter replaces it with 90.
        /// </summary>
        private double _slope;

        /// <summary>
        /// Null until PlateSlopeAngleInwardsAndUpwards is first read, then it holds the computed
        /// angle.
        /// </summary>
        private double? _plateSlopeAngleInwardsAndUpwards;

        /// <summary>
        /// An iteration override for the short side. It counts only when it is above 0.001 and the
        /// structure part is in iteration mode.
        /// </summary>
        public double _iterateShortSideLength;

        /// <summary>
        /// Holds the short side as set by the constructor, rounded to 8 decimals by the setter of
        /// ShortSideLength.
        /// </summary>
        private double _shortSideLength;

        public double _iterateLongSideLength;

        private double _longSideLength;

        /// <summary>
        /// The EPP bounding box in metres. The start and end points, the centreline test and the
        /// lower-part tests all read it.
        /// </summary>
        private BoundingBox boundingBox { get; set; }

        /// <summary>
        /// The first attached compartment, or null when the EPP has none.
        /// </summary>
        private Compartment _currentCompartment { get; set; }

        /// <summary>
        /// The second attached compartment, or null when fewer than two are attached.
        /// </summary>
        private Compartment _adjacentCompartment { get; set; }

        /// <summary>
        /// In this nullable flag and the ones below, null means the value has not been computed
        /// yet. The first read of the matching property fills it, and later reads reuse it.
        /// </summary>
        private bool? _isBhdBetweenTankAndDrySpaceOrDryCH;

        private bool? _isBetweenDrySpaces;

        private bool? _isTransverseBoundaryOfWBTank;

        private bool? _isLowerStoolTopLongitudinalBhd;

        private bool? _isUpperStoolBottomLongitudinalBhd;

        private bool? _isUpperStoolBottomTransverseBhd;

        /// <summary>
        /// Built lazily from the bounding box minimum, in millimetres.
        /// </summary>
        private PcPoint _startPoint;

        /// <summary>
        /// Built lazily from the bounding box maximum, in millimetres.
        /// </summary>
        private PcPoint _endPoint;

        /// <summary>
        /// An iteration override for the yield, read through IterateYield under the same rules as
        /// the side-length overrides.
        /// </summary>
        public double _iterateYield;

        /// <summary>
        /// Main constructor to create instances from the EPPs
        /// </summary>
        /// <param name="plate"></param>
        /// <param name="pcPlate"></param>
        /// <param name="trvBhdEpp"></param>
        /// <param name="xInMM"></param>
        /// <param name="eppPlateIntersection"></param>
        public TrvBhdPcRectPanel(Plate plate, IPcPlate pcPlate, TrvBhdEpp trvBhdEpp, double xInMM, EppPlateIntersection eppPlateIntersection, TrvBhdPcPanel pcPanel)
        {
            Plate = plate;
            PcPlate = pcPlate;
            PcPanel = pcPanel;
            // The Id is created first so it can be stamped onto the intersection for the analysis.
            Id = CreateRectPanelId();
            EppPlateIntersection = eppPlateIntersection;
            eppPlateIntersection.IdForAnalysis = Id;
            // The position codes are looked up from the EPP and the plate's parent panel, so Plate
            // and EppPlateIntersection must be assigned before this call.
            GetPosCodes(out var level1, out var level2);
            Level1Position = level1;
            Level2Position = level2;
            IsWatertight = Utilities.GetWatertight(EppPlateIntersection.Epp, Plate.ParentGroup.ParentPanel);
            IsExposedPartOfMachineryCasing = Utilities.GetMachineryCasing(EppPlateIntersection.Epp, Plate.ParentGroup.ParentPanel);

            // MinY, MaxY and MinZ must be set before GetLcpInMeter runs, because the load-point
            // search reads them.
            SetMinMaxYZ(trvBhdEpp.EquivalentRectangle);
            SetPointWithMaxZ(trvBhdEpp.EquivalentRectangle);

            // The r0–r1 edge is stored as the long side and the r0–r3 edge as the short side; the
            // two lengths are not compared.
            GetValuesFromRectangle(trvBhdEpp.EquivalentRectangle, out var a, out var dirA, out var b, out var dirB);
            LongSideLength = ConvertMToMM(a);
            ShortSideLength = ConvertMToMM(b);

            // Horizontal framing is assumed when the r0–r1 edge runs more in ship Y than in Z. For
            // example, dirA = (0.8, 0.6) gives true, and (0.2, 0.98) gives false.
            var lcp = GetLcpInMeter(trvBhdEpp.EquivalentRectangle, pcPlate, Math.Abs(dirA.X) > Math.Abs(dirA.Y));
            var rectanglePointsLcpPoint = new Point2D(lcp.X, lcp.Y);
            // The point is kept in metres on the intersection. The load calculation point below is
            // in millimetres, with the longitudinal X supplied by the caller.
            eppPlateIntersection.Lcp = rectanglePointsLcpPoint;
            var loadCalculationPoint = new PcLoadCalculationPoint
            {
                pcPosition = new PcPoint
                {
                    X = xInMM,
                    Y = ConvertMToMM(lcp.X),
                    Z = ConvertMToMM(lcp.Y)
                }
            };
            // This becomes index 0, the entry that PcLCP returns.
            LoadCalculationPoints.Add(loadCalculationPoint);

            // PcLCP is read here, so this line must follow the Add above. The division by 1000
            // turns its millimetre position into the metres that GetSlopeAt takes.
            _slope = GetSlopeAt(PcLCP.pcPosition.X / 1000, PcLCP.pcPosition.Y / 1000, PcLCP.pcPosition.Z / 1000);

            _currentCompartment = null;
            _adjacentCompartment = null;

            // Attachment order decides roles: index 0 is the current compartment and index 1 the
            // adjacent one. Any further compartments only add their types to the list.
            if (trvBhdEpp.AttachedCompartments.Count >= 1)
            {
                _currentCompartment = trvBhdEpp.AttachedCompartments[ 0 ];
            }

            if (trvBhdEpp.AttachedCompartments.Count >= 2)
            {
                _adjacentCompartment = trvBhdEpp.AttachedCompartments[ 1 ];
            }

            foreach (Compartment comp in trvBhdEpp.AttachedCompartments)
            {
                AddCompartmentType( ( CSRCompartmentTypeEnum ) comp.GetCompartmentType() );
            }

            boundingBox = trvBhdEpp.Epp.GetBoundingBox();
            // The panel counts as centreline structure when both bounding-box Y limits lie within
            // 0.001 m of zero.
            IsOnCentreLineStrucure = Math.Abs(boundingBox.MinPoint.Y) < 0.001 && Math.Abs(boundingBox.MaxPoint.Y) < 0.001 ;
        }

        /// <summary>
        /// Detects rectangle values of width and length form rectangle points following the shape r0, r1, r2, r3
        /// </summary>
        /// <param name="rectanglePoints"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public static void GetValuesFromRectangle(List<Point2D> rectanglePoints, out double a, out Vector2D dirA,
            out double b, out Vector2D dirB)
        {
            // These zero defaults are what callers get when the list does not have exactly four
            // points.
            a = 0.0;
            dirA = new Vector2D(0, 0);
            b = 0.0;
            dirB = new Vector2D(0, 0);
            // Assuming rectanglePoints are in order r0-r3: r0-r1, r1-r2, r2-r3, r3-r0
            if (rectanglePoints.Count == 4)
            {
                // Example: with r0 = (0, 0), r1 = (3, 0) and r3 = (0, 1), this gives a = 3 with
                // dirA = (1, 0), and b = 1 with dirB = (0, 1).
                dirA = rectanglePoints[1] - rectanglePoints[0];
                a = dirA.Length;
                dirA.Normalize();

                dirB = rectanglePoints[3] - rectanglePoints[0];
                b = dirB.Length;
                dirB.Normalize();
            }
        }

        /// <summary>
        /// Sets the rectangle extents in millimetres. Point X maps to ship Y and point Y to ship Z.
        /// Any point count other than four leaves all four extents at zero.
        /// </summary>
        private void SetMinMaxYZ(List<Point2D> rectanglePoints)
        {
            if (rectanglePoints.Count == 4)
            {
                // The first vertex seeds both min and max, and the loop widens them in metres
                // before the values are converted.
                MinY = MaxY = rectanglePoints[ 0 ].X;
                MinZ = MaxZ = rectanglePoints[ 0 ].Y;

                for (int i = 1; i < rectanglePoints.Count; i++)
                {
                    MinY = Math.Min(MinY, rectanglePoints[ i ].X);
                    MaxY = Math.Max(MaxY, rectanglePoints[ i ].X);
                    MinZ = Math.Min(MinZ, rectanglePoints[ i ].Y);
                    MaxZ = Math.Max(MaxZ, rectanglePoints[ i ].Y);
                }
                MinY = ConvertMToMM(MinY);
                MaxY = ConvertMToMM(MaxY);
                MinZ = ConvertMToMM(MinZ);
                MaxZ = ConvertMToMM(MaxZ);
            }
            else
            {
                MinY = MaxY = MinZ = MaxZ = 0.0;
            }
        }

        /// <summary>
        /// Finds the rectangle vertex with the highest Z and stores it in millimetres with X = 0.
        /// Because the test is a strict greater-than, the first of several equally high vertices is
        /// kept.
        /// </summary>
        private void SetPointWithMaxZ(List<Point2D> rectanglePoints)
        {
            PointWithMaxZ ??= new PcPoint();
            PointWithMaxZ.X = 0;
            // The -1e99 start makes sure the first vertex always replaces it. With an empty list
            // the sentinel itself is what gets converted.
            PointWithMaxZ.Y = -1e99;
            PointWithMaxZ.Z = -1e99;

            for (int i = 0; i < rectanglePoints.Count; i++)
            {
                if (rectanglePoints[ i ].Y > PointWithMaxZ.Z)
                {
                    PointWithMaxZ.X = 0;
                    PointWithMaxZ.Y = rectanglePoints[ i ].X;
                    PointWithMaxZ.Z = rectanglePoints[ i ].Y;
                }
            }
            PointWithMaxZ.Y = ConvertMToMM(PointWithMaxZ.Y);
            PointWithMaxZ.Z = ConvertMToMM(PointWithMaxZ.Z);
        }

        /// <summary>
        /// Returns whichever value lies further from the centreline, but y1 wins only if its
        /// magnitude beats y2's by more than the tolerance, so near-ties go to y2. Example: with
        /// tolerance 0.001, y1 = -5 and y2 = 4.9995 returns -5.
        /// </summary>
        private static double GetOutboardY(double tolerance, double y1, double y2)
        {
            return Math.Abs(y1) > Math.Abs(y2) + tolerance ? y1 : y2;
        }

        /// <summary>
        /// This function converts the value passed to meters without rounding it in advance. As this function is used to calculate a y- or z-value from an edgepoint (minus it's tolerance), it is necasary to display this value more exactly if the result would be rounded to the nearest mm.
        /// </summary>
        private static double ConvertMMToMWithoutRounding(double v)
        {
            return v / 1000.0;
        }

        /// <summary>
        /// Picks the load calculation point (in metres) on the part of the rectangle covered by the
        /// plate. First, when the plate starts higher than the rectangle, it cuts the rectangle at
        /// the plate's bottom Z and takes the outboard end of that cut, clipped to the plate's Y
        /// range. Otherwise it clips the rectangle's lower edge to the plate's Y range and takes
        /// the lower end if the edge is inclined, or the outboard end if it is level. If neither
        /// works, it falls back to the outboard extent at zInMeter.
        /// </summary>
        private Point2D GetLcpInMeter(List<Point2D> rectanglePoints, IPcPlate pcPlate, bool horizontalFraming)
        {
            double tolerance = Tolerance.Snap1D;
            double jistVerticalTolerance = Tolerance.MinAngleGrad;

            // With horizontal framing the rectangle's own bottom is used. Otherwise it is the
            // higher of the plate and rectangle bottoms, both in millimetres, converted to metres.
            double zInMeter = ConvertMMToMWithoutRounding(horizontalFraming ? MinZ : Math.Max(pcPlate.MinZ, MinZ));
            // This branch runs only when the plate bottom sits more than the tolerance above the
            // rectangle bottom. If the cut finds no crossing, control falls through to the
            // lower-edge search.
            if (zInMeter > ConvertMMToMWithoutRounding(MinZ) + tolerance)
            {
                // Moved up on inner edge
                // Find minY and minZ
                double y1 = 0;
                double y2 = 0;
                if (GetYAtZLevelInMeter(rectanglePoints, zInMeter, tolerance, out y1, out y2))
                {
                    // Boarded by straigt vertical line
                    double minYInMeter = ConvertMMToMWithoutRounding(pcPlate.MinY);
                    // The cut is narrowed to the plate's Y range only where a plate limit lies
                    // strictly inside it. Example: a cut from 2 to 6 with plate MaxY = 5000 mm
                    // becomes 2 to 5, and the outboard end, 5, is returned.
                    if (minYInMeter > y1 + tolerance && minYInMeter < y2 - tolerance)
                    {
                        y1 = minYInMeter;
                    }
                    double maxYInMeter = ConvertMMToMWithoutRounding(pcPlate.MaxY);
                    if (maxYInMeter > y1 + tolerance && maxYInMeter < y2 - tolerance)
                    {
                        y2 = maxYInMeter;
                    }
                    return new Point2D(GetOutboardY(tolerance, y2, y1), zInMeter);
                }
            }

            if (GetLowerEdgeOfEpp(rectanglePoints, out var boundPoint1, out var boundPoint2))
            {
                // Orders the lower-edge ends by Y so that minY holds the lower-Y end and maxY the
                // higher-Y end.
                bool boundPoint2Largest = boundPoint1.X > boundPoint2.X;
                Point2D minY = boundPoint2Largest ? boundPoint2 : boundPoint1;
                Point2D maxY = boundPoint2Largest ? boundPoint1 : boundPoint2;

                double yDif = maxY.X - minY.X; // minY.X will always be less than maxY.X
                // If the lower edge has practically no Y extent, its higher-Y end is returned
                // directly. This also keeps yDif from being zero in the interpolations below.
                if (Math.Abs(yDif) < tolerance)
                {
                    // vertical
                    return new Point2D(maxY.X, maxY.Y);
                }

                Point2D yMinLcp = minY;
                // Check if minYInMeter is in between minY and maxY.
                var minYInMeter = ConvertMMToMWithoutRounding(pcPlate.MinY);
                // The Z at the plate's MinY is interpolated linearly along the edge. Example: with
                // ends (2, 1) and (6, 3) and plate MinY = 3000 mm, yInput = 1 and z = 1 + 2 × 1 /
                // 4 = 1.5.
                if (minYInMeter > minY.X + tolerance && minYInMeter < maxY.X - tolerance)
                {
                    // Interpolate ZMinLcp
                    var yInput = minYInMeter - minY.X;
                    var zMinLcp = minY.Y + ((maxY.Y - minY.Y) * yInput / yDif);
                    yMinLcp = new Point2D(minYInMeter, zMinLcp);
                }

                var zMaxLcp = maxY;
                // Check if maxYInMeter is in between minY and maxY.
                var maxYInMeter = ConvertMMToMWithoutRounding(pcPlate.MaxY);
                // The same interpolation is applied at the plate's MaxY. If that limit is outside
                // the edge, the higher-Y end is kept.
                if (maxYInMeter > minY.X + tolerance && maxYInMeter < maxY.X - tolerance)
                {
                    // Interpolate ZMaxLcp
                    var yInput = maxYInMeter - minY.X;
                    var zAtMaxY = minY.Y + ((maxY.Y - minY.Y) * yInput / yDif);
                    zMaxLcp = new Point2D(maxYInMeter, zAtMaxY);
                }

                var length = boundPoint1.DistanceTo(boundPoint2);

                // This is the edge inclination in degrees, from the vertical rise over the edge
                // length. Example: a rise of 2 over a length of 4.47 gives asin(0.447), about
                // 26.6°.
                double jistAngle = (180.0d / Math.PI) * Math.Asin(Math.Abs(minY.Y - maxY.Y) / length);
                // On an inclined edge the clipped end with the lower Z is chosen, and its own Y is
                // returned with that Z.
                if (Math.Abs(jistAngle) >= jistVerticalTolerance)
                {
                    // Slip between yMinLcp and zMaxLcp
                    double zMax = Math.Min(zMaxLcp.Y, yMinLcp.Y);
                    return new Point2D(Math.Abs(zMaxLcp.Y - zMax) < tolerance ? zMaxLcp.X : yMinLcp.X, zMax);
                }

                // On a practically level edge the clipped end further from the centreline is
                // chosen, with near-ties going to the lower-Y end.
                return Math.Abs(zMaxLcp.X) > Math.Abs(yMinLcp.X) + tolerance ? zMaxLcp : yMinLcp;
            }

            // Fail back
            return new Point2D(ConvertMMToMWithoutRounding(GetOutboardY( tolerance, MaxY, MinY)), zInMeter);
        }

        /// <summary>
        /// Adds y to a running range. The first value sets both ends and raises found, and each
        /// later value only widens the range.
        /// </summary>
        private static void SetMinMaxY(ref bool found, ref double minY, ref double maxY, double y)
        {
            if (found)
            {
                minY = Math.Min(minY, y);
                maxY = Math.Max(maxY, y);
            }
            else
            {
                minY = y;
                maxY = y;
                found = true;
            }
        }

        /// <summary>
        /// Cuts the closed four-point outline at height zInMeter and returns the smallest and
        /// largest Y where edges cross it. Returns false, with the range left at the infinities,
        /// when the list is not four points or no edge crosses.
        /// </summary>
        private bool GetYAtZLevelInMeter(List<Point2D> rectanglePoints, double zInMeter, double tolerance,
            out double minY, out double maxY)
        {
            bool found = false;
            minY = Double.PositiveInfinity;
            maxY = Double.NegativeInfinity;
            if (rectanglePoints.Count != 4)
            {
                return false;
            }

            for (int i = 0; i < rectanglePoints.Count; i++)
            {
                // The last vertex wraps to the first, so the closing edge r3–r0 is also checked.
                int nextI = (i < (rectanglePoints.Count - 1)) ? (i + 1) : 0;
                var dwz = rectanglePoints[ nextI ].Y - rectanglePoints[ i ].Y;
                // A level edge has no single crossing Y, and dividing by dwz below would blow up,
                // so it is skipped.
                if (Math.Abs(dwz) < Tolerance.Snap1D)
                {
                    // Horisontal edge; skipped
                    continue;
                }
                var minZ = Math.Min(rectanglePoints[ i ].Y, rectanglePoints[ nextI ].Y);
                var maxZ = Math.Max(rectanglePoints[ i ].Y, rectanglePoints[ nextI ].Y);
                // The tolerance widens the edge's Z span, so a level just beyond a vertex still
                // counts.
                if (zInMeter <= (minZ - tolerance) || zInMeter >= (maxZ + tolerance))
                {
                    // Not on line
                    continue;
                }
                bool belowTolerance = false;
                // Check limits of line (within tolerance)
                if (Math.Abs(zInMeter - rectanglePoints[ i ].Y) < tolerance)
                {
                    // Line end in point
                    belowTolerance = true;
                    SetMinMaxY(ref found, ref minY, ref maxY, rectanglePoints[ i ].X);
                }
                if (Math.Abs(zInMeter - rectanglePoints[ nextI ].Y) < tolerance)
                {
                    // Line ends in next point
                    belowTolerance = true;
                    SetMinMaxY(ref found, ref minY, ref maxY, rectanglePoints[ nextI ].X);
                }
                if (belowTolerance)
                {
                    continue;
                }
                // Line passes point between vertices
                var dz = zInMeter - rectanglePoints[ i ].Y;
                // Linear interpolation along the edge. Example: for the edge from (0, 0) to (2, 4)
                // at z = 1, y = 0 + 2 × 1 / 4 = 0.5.
                var y = rectanglePoints[ i ].X + ((rectanglePoints[ nextI ].X - rectanglePoints[ i ].X) * dz / dwz);
                SetMinMaxY(ref found, ref minY, ref maxY, y);
            }

            return found;
        }

        /// <summary>
        /// Returns true if one of the edges of the quad passed is identified as the lower edge of the EPP or false if it can not be identified.
        /// </summary>
        /// <param name="rectanglePoints"></param>
        private bool GetLowerEdgeOfEpp(List<Point2D> rectanglePoints, out Point2D startPoint, out Point2D endPoint)
        {
            // Finds the first vertex lying at the rectangle's MinZ (converted back to metres,
            // within Snap1D) and, of its two edges, chooses the flatter one. Example: at vertex
            // (0, 0), with the previous vertex (0, 2) and the next vertex (3, 0), the incoming
            // direction has |Y| = 1 and the outgoing has |Y| = 0, so the edge runs from the vertex
            // to the next one.
            startPoint = new Point2D();
            endPoint = new Point2D();
            if (rectanglePoints.Count == 4)
            {
                var minZ = ConvertMMToM(MinZ);
                for (int i = 0; i < rectanglePoints.Count; i++)
                {
                    if (Math.Abs(rectanglePoints[ i ].Y - minZ) < Tolerance.Snap1D)
                    {
                        int pre = i > 0 ? (i - 1) : rectanglePoints.Count - 1;
                        int next = (i < (rectanglePoints.Count - 1)) ? (i + 1) : 0;
                        var pInDir = rectanglePoints[ i ] - rectanglePoints[ pre ];
                        pInDir.Normalize();
                        var inNextDir = rectanglePoints[ next ] - rectanglePoints[ i ];
                        inNextDir.Normalize();

                        // The comparison is strict, so at a 45° tie the outgoing edge is chosen.
                        if (Math.Abs(pInDir.Y) < Math.Abs(inNextDir.Y))
                        {
                            //this is the lower edge
                            startPoint = rectanglePoints[ pre ];
                            endPoint = rectanglePoints[ i ];
                        }
                        else
                        {
                            startPoint = rectanglePoints[ i ];
                            endPoint = rectanglePoints[ next ];
                        }

                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This unit is sometimes doing iterations with a first check that it is 
        /// ok to actually run the code later.  
        /// There is a potential risk that ClearResults is called  without the class has been passed for calculation the first time.
        /// If the updateollections is called before this then there may be problems
        /// </summary>
        public void ClearResults()
        {
            // In iteration mode the lists are cleared only when CalculateThisEPP is true. Outside
            // iteration they are always cleared.
            var calcCheck = true;
            if (PcPanel.PcStructurePart.IsIteration)
            {
                calcCheck = CalculateThisEPP;
            }
            else
            {
                calcCheck = true;
            }

            if (calcCheck)
            {
                _corrosionAdditionResults.Clear();
                _slendernessResults.Clear();
                _minThicknessResults.Clear();
                _grabResults.Clear();
                _yieldingResults.Clear();
                _yieldingResultsBilge.Clear();
                _bucklingResults.Clear();
                _seaImpactResults.Clear();
                _bowImpactResults.Clear();
            }
        }

        /// <summary>
        /// Starts as true so that the first pass computes and clears every panel.
        /// </summary>
        public bool CalculateThisEPP { get ; set; } = true; //The first time at least

        private Plate Plate { get; set; }

        public IPcPlate PcPlate { get; set; }

        /// <summary>
        /// The panel is taken from the plate's parent group each time it is read.
        /// </summary>
        public override Panel Panel
        {
            get { return Plate.ParentGroup.ParentPanel; }
        }

        public override IPcLoadCalculationPoint PcLCP
        {
            get
            {
                // If no point exists, a placeholder is added and an error is logged. Since the
                // placeholder stays in the list, later reads return it without logging again.
                if (LoadCalculationPoints.Count <= 0)
                {
                    // This is just a fail back to prevent nullpointers
                    var loadCalculationPoint = new PcLoadCalculationPoint
                    {
                        pcPosition = new PcPoint
                        {
                            X = 0,
                            Y = 1e8,
                            Z = -1e8
                        }
                    };
                    LoadCalculationPoints.Add(loadCalculationPoint);
                    LogService.ErrorMessage("Missing LCP", "TrvBhdPcRectPanel.pcLCP");
                }
                return LoadCalculationPoints[ 0 ];
            }
        }

        public List<IPcLoadCalculationPoint> LoadCalculationPoints { get;  } = new List<IPcLoadCalculationPoint>();
        /// <summary>
        /// Returns the stored override only when it exceeds 0.001 and the plate's structure part is
        /// iterating; otherwise it returns 0 so callers fall back to the geometric length. This
        /// reads IsIteration through PcPlate, whereas ClearResults reads it through PcPanel.
        /// </summary>
        public double IterateShortSideLength
        {
            get
            {
                if (_iterateShortSideLength > 0.001 && PcPlate.PcPanel.PcStructurePart.IsIteration)
                {
                    return _iterateShortSideLength;
                }

                return 0.0;
            }
            set
            {
                _iterateShortSideLength = value;
            }
        }

        public double ShortSideLength
        {
            get
            {
                // A positive iteration override takes precedence over the geometric short side.
                if (IterateShortSideLength > 0.001)
                {
                    return IterateShortSideLength;
                }

                return _shortSideLength;
            }
            private set
            {
                // Rounds to 8 decimals. Example: 1234.567891234 is stored as 1234.56789123.
                var roundTheValue = Math.Round(value * 1e8);
                _shortSideLength = roundTheValue / 1e8;
            }
        }

        public double IterateLongSideLength
        {
            get
            {
                if (_iterateLongSideLength > 0.001 && PcPlate.PcPanel.PcStructurePart.IsIteration)
                {
                    return _iterateLongSideLength;
                }

                return 0.0;
            }
            set
            {
                _iterateLongSideLength = value;
            }
        }

        /// <summary>
        /// Works like ShortSideLength, but the setter is public and stores the value without
        /// rounding.
        /// </summary>
        public double LongSideLength
        {
            get
            {
                if (IterateLongSideLength > 0.001)
                {
                    return IterateLongSideLength;
                }

                return _longSideLength;
            }
            set
            {
                _longSideLength = value;
            }
        }

        /// <summary>
        /// Bilge compartment plate
        /// </summary>
        public bool IsBilge
        {
            get
            {
                return PcUtils.IsBilge(Level1Position, Level2Position);
            }
        }

        public bool IsVerticallyCorrugatedBhd(out double bf, out double bw)
        {
            if (TransverseBulkheadPart.IsFullyImplemented)
            {
                LogService.ErrorMessage("Not Implemented", "TrvBhdPcRectPanel.IsVerticallyCorrugatedBhd");
            }
            bf = 0.0;
            bw = 0.0;
            return false;
        }

        public bool IsHorizontallyCorrugatedBhd(out double b)
        {
            if (TransverseBulkheadPart.IsFullyImplemented)
            {
                LogService.ErrorMessage("Not Implemented", "TrvBhdPcRectPanel.IsHorizontallyCorrugatedBhd");
            }
            b = 0.0;
            return false;
        }

        /// <summary>
        /// Watertight bulkheads, tank bottom, deck and side (including MSS internal sides), sheer strakes and wet decks as defined in Ch.2, Sec.1, [1.2.1]. Watertight venting trunks and air pipes penetrating wetted decks to be considered part of the hull envelope in accordance with Ch.2, Sec.4, [1.7.2] and Ch.2, Sec.4, [1.7.3]
        /// </summary>
        public bool IsWatertight { get; }

        /// <summary>
        /// True for a sheer strake whose intersection faces are not all planar. With an empty face
        /// list IsPlane is true, so the result is false.
        /// </summary>
        public bool IsRoundedSheerStrake
        {
            get
            {
                return IsSheerStrake && !IsPlane();
            }
        }

        /// <summary>
        /// LongSideDirection is fixed at Transverse, so this is always true.
        /// </summary>
        public bool IsTransverselyStiffened
        {
            get
            {
                return LongSideDirection == LongSideDirectionEnum.Transverse;
            }
        }

        /// <summary>
        /// Every watertight panel is treated as a compartment boundary, and only watertight panels
        /// are.
        /// </summary>
        public override bool IsCompartmentBoundary
        {
            get
            {
                return IsWatertight;
            }
        }

        public bool IsBhdBetweenTankAndDrySpaceOrDryCH
        {
            get
            {
                if (_isBhdBetweenTankAndDrySpaceOrDryCH == null)
                {
                    // The first argument is passed as null, and the two compartments may also be
                    // null when the EPP has fewer attachments.
                    _isBhdBetweenTankAndDrySpaceOrDryCH = PcCompartmentHelper.IsBhdBetweenTankAndDrySpaceOrDryCH(
                        null,
                        GetCurrentCsisCompartment(),
                        GetAdjacentCsisCompartment(),
                        IsInnerBottom,
                        IsCompartmentBoundary);
                }

                return _isBhdBetweenTankAndDrySpaceOrDryCH.Value;
            }
        }

        /// <summary>
        /// This may be under the inner bottom without watertight boundaries
        /// </summary>
        public bool IsBetweenDrySpaces
        {
            get
            {
                if (_isBetweenDrySpaces == null)
                {
                    _isBetweenDrySpaces = PcCompartmentHelper.IsBetweenDrySpaces(GetCurrentCsisCompartment(), GetAdjacentCsisCompartment());
                }

                return _isBetweenDrySpaces.Value;
            }
        }

        /// <summary>
        /// Transverse boundary of wing water ballast tank
        /// </summary>
        public bool IsTransverseBoundaryOfWBTank
        {
            get
            {
                if (_isTransverseBoundaryOfWBTank == null)
                {
                    _isTransverseBoundaryOfWBTank = PcUtils.IsTransverseBoundaryOfWBTank(IsTransverseBulkhead,
                        IsTransverseWebFrame, IsBottomFloor, IsCompartmentBoundary, GetCurrentCsisCompartment(),
                        GetAdjacentCsisCompartment());
                }

                return _isTransverseBoundaryOfWBTank.Value;
            }
        }

        public bool IsCargoHoldBoundary
        {
            get
            {
                // Requires a watertight panel with a ballast water tank or a cargo hold on either
                // side.
                return IsBoundaryOf(CSRCompartmentTypeEnum.BallastWaterTank, CSRCompartmentTypeEnum.CargoHold);
            }
        }

        public bool IsLowerStoolTopLongitudinalBhd
        {
            get
            {
                if (_isLowerStoolTopLongitudinalBhd == null)
                {
                    _isLowerStoolTopLongitudinalBhd = PcUtils.IsLowerStoolTopLongitudinalBhd(Level1Position, Level2Position);
                }

                return _isLowerStoolTopLongitudinalBhd.Value;
            }
        }

        public bool IsUpperStoolBottomLongitudinalBhd
        {
            get
            {
                if (_isUpperStoolBottomLongitudinalBhd == null)
                {
                    _isUpperStoolBottomLongitudinalBhd = PcUtils.IsUpperStoolBottomLongitudinalBhd(Level1Position, Level2Position);
                }

                return _isUpperStoolBottomLongitudinalBhd.Value;
            }
        }

        public bool IsUpperStoolBottomTransverseBhd
        {
            get
            {
                if (_isUpperStoolBottomTransverseBhd == null)
                {
                    _isUpperStoolBottomTransverseBhd = PcUtils.IsUpperStoolBottomTransverseBhd(Level1Position, Level2Position);
                }

                return _isUpperStoolBottomTransverseBhd.Value;
            }
        }

        public bool IsLongitudinalBhdBetweenWBandDryCH
        {
            get
            {
                LogService.ErrorMessage("Not Implemented", "TrvBhdPcRectPanel.IsTransverseBoundaryOfWBTank");
                return false;
            }
        }

        public bool IsDeckInternalTankBoundary
        {
            get
            {
                // True only for one of three deck codes with Level2 ND, and then only when the
                // panel is watertight.
                if (Level1Position == MEnumLevel1.Deck_MainOrQuarterDeck ||
                    Level1Position == MEnumLevel1.Deck_ForeDecAft ||
                    Level1Position == MEnumLevel1.Deck_ForecastleDeck)
                {
                    if (Level2Position == MEnumLevel2.ND)
                    {
                        return IsCompartmentBoundary;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Casing situated above a deck. Casing denomination to be in accordance with CSR definition, nevertheless superstructure shall not be assigned this denomination
        /// </summary>
        public bool IsCasing
        {
            get
            {
                return Level1Position == MEnumLevel1.ShellPlating_Casing && Level2Position == MEnumLevel2.ND;
            }
        }

        public string Id { get; private set; }

        public double CorrosionAddition { get; set; }

        public double CorrosionAdditionLeft { get; set; }

        public double CorrosionAdditionRight { get; set; }

        public bool IsCorrosionAdditionOverridden
        {
            get
            {
                //Used for debugging purposes. Change to true to disable corrosion addition for certain plates.
                return false;
            }
        }

        /// <summary>
        /// Example: a gross thickness of 12 and a corrosion addition of 2 give 10. Without a
        /// PcPlate the result is minus the corrosion addition.
        /// </summary>
        public double MinNetThickness
        {
            get
            {
                return GetMinimumGrossThickness() - CorrosionAddition;
            }
        }

        public double GetMinimumGrossThickness()
        {
            if (PcPlate == null)
            {
                return 0.0;
            }
            return PcPlate.GrossThickness;
        }

        public double MinYield
        {
            get
            {
                return Yield;
            }
        }

        /// <summary>
        /// Constant, so every panel here is reported with transverse long sides.
        /// </summary>
        public LongSideDirectionEnum LongSideDirection
        {
            get
            {
                return LongSideDirectionEnum.Transverse;
            }
        }

        /// <summary>
        /// Returns the same cached bounding-box points as pcStartPoint and pcEndPoint.
        /// </summary>
        public IPcPoint StartPoint_forReportingOnly
        {
            get { return pcStartPoint; }
        }

        public IPcPoint EndPoint_forReportingOnly
        {
            get { return pcEndPoint; }
        }

        /// <summary>
        /// The bounding-box minimum, scaled from metres to millimetres. Each axis is the box
        /// minimum, so the point need not be a vertex of the plate. The setter ignores assigned
        /// values.
        /// </summary>
        public override IPcPoint pcStartPoint
        {
            get
            {
                if (_startPoint == null)
                {
                    _startPoint = new PcPoint
                    {
                        X = boundingBox.MinPoint.X*1000,
                        Y = boundingBox.MinPoint.Y*1000,
                        Z = boundingBox.MinPoint.Z*1000
                    };
                }
                return _startPoint;
            }
            set { }
        }

        public override IPcPoint pcEndPoint
        {
            get
            {
                if (_endPoint == null)
                {
                    _endPoint = new PcPoint
                    {
                        X = boundingBox.MaxPoint.X*1000,
                        Y = boundingBox.MaxPoint.Y*1000,
                        Z = boundingBox.MaxPoint.Z*1000
                    };
                }
                return _endPoint;
            }
            set { }
        }

        /// <summary>
        /// Follows the same override rules as IterateShortSideLength.
        /// </summary>
        public double IterateYield
        {
            get
            {
                if (_iterateYield > 0.001 && PcPlate.PcPanel.PcStructurePart.IsIteration)
                {
                    return _iterateYield;
                }

                return 0.0;
            }
            set
            {
                _iterateYield = value;
            }
        }
        public double Yield
        {
            get
            {
                // Falls back to the plate's yield when no iteration override is active.
                if (IterateYield > 0.001)
                {
                    return IterateYield;
                }

                return PcPlate.Yield;
            }
        }

        public double MinY { get; set; }

        public double MaxY { get; set; }

        public double MinZ { get; set; }

        public double MaxZ { get; set; }

        public IPcPoint PointWithMaxZ { get; set; }

        public int PressurePlotSide { get; set; }

        public List<object> CorrosionAdditionResults
        {
            get { return _corrosionAdditionResults; }
        }

        public List<object> SlendernessResults
        {
            get { return _slendernessResults; }
        }

        public List<object> MinThicknessResults
        {
            get { return _minThicknessResults; }

        }

        public List<object> GrabResults
        {
            get { return _grabResults; }

        }

        public List<object> YieldingResults
        {
            get { return _yieldingResults; }
        }

        public List<object> YieldingResultsBilge
        {
            get { return _yieldingResultsBilge; }
        }

        public List<object> BucklingResults
        {
            get { return _bucklingResults; }
        }

        public List<object> SeaImpactResults
        {
            get { return _seaImpactResults; }
        }

        /// <summary>
        /// A new empty list is returned on each read, so anything added to it is lost.
        /// </summary>
        public List<object> CorrugatedBHDResults
        {
            get
            {
                return new List<object>();
            }
        }

        public List<object> CorrugatedBHDSMResults
        {
            get
            {
                return new List<object>();
            }
        }

        public List<object> BowImpactResults
        {
            get { return _bowImpactResults; }
        }

        /// <summary>
        /// A new container is created on every read.
        /// </summary>
        public IPcResultsContainer ResultsContainer
        {
            get { return new TrvBhdPcResultsContainer(); }
        }

        /// <summary>
        /// Null results are ignored. Only five of the lists have an Add method here; the others are
        /// reached only through their properties.
        /// </summary>
        public void AddCorrosionAdditionResult(object result)
        {
            if (result != null)
            {
                _corrosionAdditionResults.Add(result);
            }
        }

        public void AddMinThicknessResult(object result)
        {
            if (result != null)
            {
                _minThicknessResults.Add(result);
            }
        }

        public void AddGrabResult(object result)
        {
            if (result != null)
            {
                _grabResults.Add(result);
            }
        }

        public void AddSlendernessResult(object result)
        {
            if (result != null)
            {
                _slendernessResults.Add(result);
            }
        }

        public void AddYieldingResult(object result)
        {
            if (result != null)
            {
                _yieldingResults.Add(result);
            }
        }

        /// <summary>
        /// Returns null when there is no current compartment.
        /// </summary>
        public override CCompartment GetCurrentCsisCompartment()
        {
            return _currentCompartment?.CsisComp;
        }

        public override CCompartment GetAdjacentCsisCompartment()
        {
            return _adjacentCompartment?.CsisComp;
        }

        /// <summary>
        /// Returns Undefined when there is no current compartment or it has no CSIS compartment.
        /// </summary>
        public CSRCompartmentTypeEnum GetCurrentCompartmentType()
        {
            if (_currentCompartment?.CsisComp != null)
            {
                return (CSRCompartmentTypeEnum)_currentCompartment.GetCompartmentType();
            }
            return CSRCompartmentTypeEnum.Undefined;
        }

        /// <summary>
        /// True when this watertight piece has a compartment of one of the given types on either side.
        /// </summary>
        public bool IsBoundaryOf(params CSRCompartmentTypeEnum[] compartmentTypes)
        {
            return IsCompartmentBoundary && (compartmentTypes.Contains(GetCurrentCompartmentType()) || compartmentTypes.Contains(GetAdjacentCompartmentType()));
        }

        /// <summary>
        /// Returns Undefined when there is no adjacent compartment; this check does not look at
        /// CsisComp.
        /// </summary>
        public CSRCompartmentTypeEnum GetAdjacentCompartmentType()
        {
            if (_adjacentCompartment != null)
            {
                return (CSRCompartmentTypeEnum)_adjacentCompartment.GetCompartmentType();
            }
            return CSRCompartmentTypeEnum.Undefined;
        }

        /// <summary>
        /// Name of the compartment passed
        /// </summary>
        /// <param name="curComp">Current of adjacent compartment</param>
        /// <returns></returns>
        public string GetCompartmentName(CCompartment curComp)
        {
            return PcCompartmentHelper.GetCompartmentName(curComp);
        }

        public string GetCompartmentTypeAsString(CSRCompartmentTypeEnum compType)
        {
            return PcCompartmentHelper.GetCompartmentTypeAsString(compType);
        }

        public double RequiredThicknessYielding { get; set; }

        /// <summary>
        /// Height of the panel
        /// </summary>
        /// <returns></returns>
        public double GetSpacing()
        {
            return ShortSideLength;
        }

        public bool StartPointYLessThanEndPointY
        {
            get
            {
                return pcStartPoint.Y < pcEndPoint.Y;
            }
        }

        public double Slope
        {
            get
            {
                // A NaN slope is logged with the bounding box and load point, then overwritten
                // with 90. The log is therefore written only on the first read.
                if (double.IsNaN(_slope))
                {
                    LogService.ErrorMessage(Constants.LogServiceCalculateCategory, "Could not find slope of EPP at LCP point.",
                        null, true, $"EPP bounding box: [{boundingBox.MinPoint.X}, {boundingBox.MinPoint.Y}, {boundingBox.MinPoint.Z}] to [{boundingBox.MaxPoint.X}, {boundingBox.MaxPoint.Y}, {boundingBox.MaxPoint.Z}]\n" +
                                              $"LCP point: [{PcLCP.pcPosition.X / 1000.0}, {PcLCP.pcPosition.Y / 1000.0}, {PcLCP.pcPosition.Z / 1000.0}]\n" +
                                              $"Default to 90 degree (vertical)");
                    _slope = 90.0; //fall back to 90.
                }
                return _slope;
            }
        }

        public double PlateSlopeAngleInwardsAndUpwards
        {
            get
            {
                // Computed from Slope on first read, so a NaN slope is replaced by 90 before it is
                // used.
                _plateSlopeAngleInwardsAndUpwards ??= GetPlateSlopeAngleInwardsAndUpwards(Slope);
                return Convert.ToDouble(_plateSlopeAngleInwardsAndUpwards);
            }
        }

        /// <summary>
        /// True if plate is lower boundary of a ship tank in z direction
        /// </summary>
        public bool IsInnerBottom
        {
            get
            {
                return PcUtils.IsInnerBottom(Level1Position, Level2Position);
            }
        }

        public double EndPointY
        {
            get
            {
                LogService.ErrorMessage("Not Implemented", "TrvBhdPcRectPanel.EndPointY");
                return 0;
            }
        }

        private bool? _isTransFramedEPPofSingleSideBC;

        public bool IsTransFramedEPPofSingleSideBC
        {
            get
            {
                // CalculateIsTransFramedEPPofSingleSideBC always assigns the field before it
                // returns, so the calculation runs at most once.
                if (!_isTransFramedEPPofSingleSideBC.HasValue)
                {
                    CalculateIsTransFramedEPPofSingleSideBC();
                }
                return _isTransFramedEPPofSingleSideBC.HasValue
                    ? _isTransFramedEPPofSingleSideBC.Value
                    : false;
            }
        }

        /// <summary>
        /// Is shell plate an upper part of a SL1 or SL2 shell plate divided by main frame tripping brackets
        /// True if rectPanel share coordinate to another rectpanel in z, and lower boundary is betwen tresholds, and rectpanel has another rectpanel above bounded by mainframe tripping bracket.
        /// Is shell plate an upper part of a SL1 or SL2 shell plate divided by main frame trippin brackets. 
        /// This method is used within the LocalScantlings static method LocalScantlings.Instance.COMMON_troundtubearea to determine the expression for longArea.
        /// </summary>
        public bool IsShellPlateDividedByMainFrameTrippingBrackets
        {
            get
            {
                return _isShellPlateDividedByMainFrameTrippingBrackets;
            }
            set
            {
                _isShellPlateDividedByMainFrameTrippingBrackets = value;
            }
        }

        public override bool IsStructureAboveFreeboardDeckNotContributingToLongitudinalStrength
        {
            get
            {
                // Requires the panel to be above the freeboard deck with a bending efficiency
                // below 0.1.
                return IsStructureAboveFreeboardDeck && BendingEfficiency < 0.1;
            }
        }

        public bool IsExposedDeck
        {
            get
            {
                return PcUtils.IsExposedDeck(Level1Position, Level2Position);
            }
        }

        public bool IsLowerStoolTopTransverseBhd
        {
            get
            {
                return PcUtils.IsLowerStoolTopTransverseBhd(Level1Position, Level2Position);
            }
        }

        public bool IsTankBoundary
        {
            get
            {
                return IsBoundaryOf(PcUtils.GetTankCompartmentTypes());
            }
        }

        public ListCSRCompartmentTypeEnum GetCompartmentTypes()
        {
            return _compartmentTypelist;
        }

        private void AddCompartmentType(CSRCompartmentTypeEnum compartmentType)
        {
            if (!_compartmentTypelist.Contains(compartmentType))
            {
                _compartmentTypelist.Add(compartmentType);
            }
        }

        /// <summary>
        /// SuperstructureTier derived from lower Z value
        /// </summary>
        public int SuperstructureTierAtLowerPoint
        {
            get
            {
                // The tier is looked up from the panel's lowest Z, in millimetres.
                return TrvBhdPart.SuperstructureTier(MinZ);
            }
        }

        public bool IsTransom
        {
            get
            {
                // Matches the transom code directly, or the general bulkhead code when the owning
                // part is a transverse bulkhead of type Transom.
                return Level1Position == MEnumLevel1.CoffInternalBoundary_Transom ||
                       (Level1Position == MEnumLevel1.CoffInternalBoundary_BulkheadOtherwiseNsp &&
                        PcPanel.PcStructurePart is TransverseBulkheadPart
                        {
                            BulkheadType: TransverseBulkheadTypes.Transom,
                        });
            }
        }

        public bool IsBottom
        {
            get
            {
                return PcUtils.IsBottom(Level1Position, Level2Position);
            }
        }

        public bool IsWeatherDeck
        {
            get
            {
                return PcUtils.IsWeatherDeck(Level1Position, Level2Position);
            }
        }

        public bool IsPoopDeck
        {
            get
            {
                return PcUtils.IsPoopDeck(Level1Position, Level2Position);
            }
        }

        public bool IsForcastleDeck
        {
            get
            {
                return PcUtils.IsForcastleDeck(Level1Position, Level2Position);
            }
        }

        public bool IsHullEnvelope
        {
            get
            {
                // Any of the listed envelope positions is enough on its own.
                if (IsBottom || IsBilge || IsWetDeck || IsSide || IsSheerStrake || IsWeatherDeck || IsPoopDeck || IsForcastleDeck)
                {
                    return true;
                }

                // A strength deck also counts when exactly one side has a compartment.
                if (IsStrengthDeck)
                {
                    //also within Tscant and Tmin
                    if ((GetCurrentCsisCompartment() != null && GetAdjacentCsisCompartment() == null)
                        || (GetCurrentCsisCompartment() == null && GetAdjacentCsisCompartment() != null))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public IPcLocalScantlings GetIPcLocalScantlings()
        {
            return this;
        }

        public bool IsExposedPartOfMachineryCasing { get; }

        /// <summary>
        /// Compares the current compartment's bottom with the EPP's bottom, both read from bounding
        /// boxes. Returns false when there is no current compartment.
        /// </summary>
        public bool IsLowerPartCurrent(Ship ship)
        {
            if (_currentCompartment != null)
            {
                return PcCompartmentHelper.IsLowerPart(ship, GetCurrentCompartmentType(), _currentCompartment.BoundingBox.MinPoint.Z, boundingBox.MinPoint.Z);
            }
            return false;
        }

        /// <summary>
        /// The same as IsLowerPartCurrent, but for the adjacent compartment.
        /// </summary>
        public bool IsLowerPartAdjacent(Ship ship)
        {
            if (_adjacentCompartment != null)
            {
                return PcCompartmentHelper.IsLowerPart(ship, GetAdjacentCompartmentType(), _adjacentCompartment.BoundingBox.MinPoint.Z, boundingBox.MinPoint.Z);
            }
            return false;
        }

        public bool IsUpperSurfaceOfInternalDeckCurrent()
        {
            if (TransverseBulkheadPart.IsFullyImplemented)
            {
                LogService.ErrorMessage("Not fully Implemented", "TrvBhdPcRectPanel.IsUpperSurfaceOfInternalDeckCurrent, see methods called in IsUpperSurfaceOfInternalDeck ");
            }
            return PcUtils.IsUpperSurfaceOfInternalDeck(IsWatertight, Level1Position, Level2Position, false);
        }

        public bool IsUpperSurfaceOfInternalDeckAdjacent()
        {
            if (TransverseBulkheadPart.IsFullyImplemented)
            {
                LogService.ErrorMessage("Not fully Implemented", "TrvBhdPcRectPanel.IsUpperSurfaceOfInternalDeckAdjacent, see methods called in IsUpperSurfaceOfInternalDeck ");
            }
            return PcUtils.IsUpperSurfaceOfInternalDeck(IsWatertight, Level1Position, Level2Position, false);
        }


        public bool IsPrimarySupportMember
        {
            get
            {
                return PcUtils.IsPrimarySupportMember(Level1Position, Level2Position);
            }
        }

        public bool IsGirderFlange
        {
            get
            {
                return PcUtils.IsGirderFlange(Level2Position);
            }
        }

        /// <summary>
        /// True for a longitudinal wash bulkhead plate that stays within 0.1 mm of the centreline
        /// and whose bottom is no more than 0.1 mm above the lowest surface with the same position
        /// codes. The surface boxes are in metres, hence the factor of 1000. If no such surfaces
        /// are found, the height test is skipped and the result is true.
        /// </summary>
        public bool IsLowerStrakeOfCLWashBulkhead
        {
            get
            {
                // For reporting output only
                if (!IsLongitudinalWashBulkhead)
                {
                    return false;
                }

                if (Math.Abs(PcPlate.MinY) > 0.1 || Math.Abs(PcPlate.MaxY) > 0.1)
                {
                    return false;
                }

                List<Surface> nodeList = Panel.GetSurfaces((EnumSurfaceFunctionType)Level1Position, (EnumSurfaceFunctionTypeLevel2)Level2Position);
                if (nodeList.Count > 0)
                {
                    // This local box, which hides the field of the same name, is grown to cover
                    // every matching surface.
                    var boundingBox = nodeList[0].BoundingBox;
                    for (int i = 1; i < nodeList.Count; i++)
                    {
                        boundingBox.Update(nodeList[i].BoundingBox);
                    }

                    if (PcPlate.MinZ - 0.1 > boundingBox.MinPoint.Z * 1000)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        private bool IsPlane()
        {
            // All returns true for an empty face list.
            return EppPlateIntersection.Faces.All(f => f.IsPlane);
        }

        private void GetPosCodes(out MEnumLevel1 level1, out MEnumLevel2 level2)
        {
            CapacityModelHelper.GetPosCodes(EppPlateIntersection.Epp, Panel, out level1, out level2);
        }

        private void CalculateIsTransFramedEPPofSingleSideBC()
        {
            // The field is set to false first, so each early return below leaves a cached false.
            _isTransFramedEPPofSingleSideBC = false;
            // Transversly stiffened plates in the sheer strake area belonging to single side bulk carriers.  
            if (!IsSide)
            {
                return;
            }
            if (!IsTransverselyStiffened)
            {
                return;
            }
            if (TrvBhdPart == null)
            {
                return;
            }

            if (!IsSingleSidedBulkCarrier())
            {
                return;
            }

            // Reads the hopper end heights and the top wing tank data from the owning part; only
            // outerZ and bmTopWingTank are used below.
            double centreZ = 0;
            double outerZ = 0;
            TrvBhdPart.GetHopperEndPoint(out centreZ, out outerZ);
            double zhTopWingTank = 0;
            double bhTopWingTank = 0;
            double cwTopWingTank = 0;
            double bmTopWingTank = 0;
            TrvBhdPart.GetTopWingData(out zhTopWingTank, out bhTopWingTank, out cwTopWingTank, out bmTopWingTank);

            // The panel's mid height, in millimetres, must lie strictly between the hopper's outer
            // Z and bmTopWingTank.
            var pcPointZ = (pcStartPoint.Z + pcEndPoint.Z) / 2;
            if (pcPointZ > outerZ && pcPointZ < bmTopWingTank)
            {
                _isTransFramedEPPofSingleSideBC = true;
            }
        }

        private bool IsSingleSidedBulkCarrier()
        {
            ShipData.Plugin.Model.ShipData curShipData = ShipData.Plugin.Model.ShipData.CurrentInstance();
            bool isBulkCarrier = false;
            if (curShipData != null)
            {
                // By operator precedence this is true for a bulk carrier, for dry cargo with BC_A,
                // or for any ship whose dry cargo type is BC_ESP_ESPT.
                if (curShipData.CsisShipData.IsBulkCarrier() ||
                    ((curShipData.CsisShipData.IsDryCargo() && curShipData.CsisShipData.GetDryCargoType() == DryCargoNotationsEnum.Notation_BC_A) || curShipData.CsisShipData.GetDryCargoType() == DryCargoNotationsEnum.Notation_BC_ESP_ESPT))
                {
                    isBulkCarrier = GetCrossSectionIsSingleSidedBulkCarrier(TrvBhdPart, curShipData.MainDimensions.D.ValueInMeter, curShipData.MainDimensions.B.ValueInMeter);
                }

                // When this second test passes it overwrites the first result, so its outcome
                // wins.
                if (curShipData.CsisShipData.IsGALRETO())
                {
                    if ((curShipData.ApplicableRules.AdditionalNotation == AdditionalNotation.ESP) ||
                        (curShipData.ApplicableRules.AdditionalNotation == AdditionalNotation.ESPT))
                    {
                        isBulkCarrier = GetCrossSectionIsSingleSidedBulkCarrier(TrvBhdPart, curShipData.MainDimensions.D.ValueInMeter, curShipData.MainDimensions.B.ValueInMeter);
                    }
                }
            }
            return isBulkCarrier;
        }

        /// <summary>
        /// A part with any surface of the side longitudinal bulkhead code counts at once. Otherwise
        /// the hold breadth is taken halfway between the higher of the inner-bottom top and the
        /// hopper tops and the lowest hatch-coaming bottom. It must exceed 0.95 × B after dividing
        /// by 1000. Example: B = 32 and a breadth of 31000 give 31 &gt; 30.4, so the result is
        /// true.
        /// </summary>
        private static bool GetCrossSectionIsSingleSidedBulkCarrier(TransverseBulkheadPart trvBhdPart, double D, double B)
        {
            if (trvBhdPart == null)
            {
                return false;
            }
            Boolean isOneSideBulk = false;
            if (trvBhdPart.GetAllSurfaces((EnumSurfaceFunctionType)(int)MEnumLevel1.SideLongitudinalBhd_OilTightBhd_ObstructionBhd,
                    (EnumSurfaceFunctionTypeLevel2)(int)MEnumLevel2.ND, true).Any())
            {
                isOneSideBulk = true;
            }
            else
            {
                double maxZinnerBottom = trvBhdPart.GetMaxZInnerbottom();
                // DefaultIfEmpty() yields 0 when there are no hopper surfaces, so only the
                // inner-bottom value is left for zmax.
                double minZHold = trvBhdPart.GetAllSurfaces((EnumSurfaceFunctionType)(int)MEnumLevel1.SlopingHopper_BhdOrBhdWithManhole, (EnumSurfaceFunctionTypeLevel2)(int)MEnumLevel2.ND, true).Select(x => x.BoundingBox.MaxPoint.Z).DefaultIfEmpty().Max();
                // When there are no hatch-coaming surfaces, D is used as the upper level.
                double maxZHold = trvBhdPart.GetAllSurfaces((EnumSurfaceFunctionType)(int)MEnumLevel1.TopInternalHold_Hatchcoaming, (EnumSurfaceFunctionTypeLevel2)(int)MEnumLevel2.ND, true).Select(x => x.BoundingBox.MinPoint.Z).DefaultIfEmpty(D).Min();
                double zmax = Math.Max(maxZinnerBottom, minZHold);
                double zmin = maxZHold;
                double breadth = trvBhdPart.GetCargoHoldBreadthAtz((zmax + zmin) / 2);
                if (breadth / 1000 > 0.95 * B)
                {
                    isOneSideBulk = true;
                }
            }
            return isOneSideBulk;
        }

        public bool IsPSMInDoubleSkinConstruction()
        {
            if (!(Level2Position == MEnumLevel2.IslandGirderOrKeelOrAtCenterline ||
                  Level2Position == MEnumLevel2.BhdOrBhdWithManhole))
            {
                return false;
            }

            List<MEnumLevel1> listLevel1AsDoubleSkin = new List<MEnumLevel1>
            {
                MEnumLevel1.DD_HD_Doublebottom_ForLength, //101
                MEnumLevel1.ScreenBhd, //104
                MEnumLevel1.Centerline_OilTightBhd_ObstructionBhd, //105
                MEnumLevel1.Centerline_ScreenBhd, //106
                MEnumLevel1.PipeTunnelCfg_ToHoldLoadBoundary, //119                    
                MEnumLevel1.CoffInternalBoundary_SideHolds, //107
                MEnumLevel1.CoffInternalBoundary_Centerline, //110
                MEnumLevel1.SideLongitudinalBhd_OilTightBhd_ObstructionBhd, //112
                MEnumLevel1.SlopingHopper_BhdOrBhdWithManhole, //111
                MEnumLevel1.Deck_MainOrQuarterDeck, //113                    
                MEnumLevel1.CoffInternalBoundary_TransverseHolds, //108
                MEnumLevel1.Deck_ForeDecAft, //117
            };

            if (!listLevel1AsDoubleSkin.Contains(Level1Position))
            {
                return false;
            }

            LogService.ErrorMessage("Not Implemented", "TrvBhdPcRectPanel.IsPSMInDoubleSkinConstruction()");

            return false;
        }

        public bool IsPSMSupporting(params CSRCompartmentTypeEnum[] compartmentTypes)
        {
            // An empty type list returns false; otherwise either side's type may match.
            if (compartmentTypes.Length == 0)
            {
                return false;
            }
            return compartmentTypes.Contains(GetAdjacentCompartmentType()) ||
                   compartmentTypes.Contains(GetCurrentCompartmentType());
        }

        public bool IsDoubleBottomCenterlineGirder
        {
            get
            {
                // The panel's Y extents are in millimetres, so the girder must lie within 0.1 mm
                // of the centreline.
                return PcUtils.IsDoubleBottomGirder(Level1Position, Level2Position) &&
                       Math.Abs(this.MinY) < 0.1 &&
                       Math.Abs(this.MaxY) < 0.1;
            }
        }

        public bool IsOtherBottomGirder
        {
            get
            {
                return !IsDoubleBottomCenterlineGirder && PcUtils.IsOtherBottomGirder(Level1Position, Level2Position);
            }
        }

        public bool IsBottomFloor
        {
            get
            {
                return PcUtils.IsBottomFloor(Level2Position);
            }
        }

        public bool IsSideStringer
        {
            get
            {
                return PcUtils.IsSideStringer(Level1Position, Level2Position);
            }
        }

        public bool IsSeaChestBoundary
        {
            get
            {
                return IsBoundaryOf(CSRCompartmentTypeEnum.SeaChest);
            }
        }

        public bool IsKeel
        {
            get
            {
                bool isKeel = false;
                // Requires a bottom, bilge or side position, one plate edge within 1 mm of the
                // centreline in Y, and the plate end nearer to zero Z within 50 mm of it.
                if (IsBottom || IsBilge || IsSide)
                {
                    if (Math.Abs(PcPlate.MinY) < 1.0 || Math.Abs(PcPlate.MaxY) < 1.0)
                    {
                        if (Math.Min(Math.Abs(PcPlate.MinZ), Math.Abs(PcPlate.MaxZ)) < 50.0)
                        {
                            isKeel = true;
                        }
                    }
                }
                return isKeel;
            }
        }

        public bool IsSuperstructureTop
        {
            get
            {
                return PcUtils.IsSuperstructureTop(Level1Position, Level2Position);
            }
        }

        public bool IsPlattformDeckInEngineRoom
        {
            get
            {
                return PcUtils.IsPlattformDeckInEngineRoom(Level1Position, Level2Position);
            }
        }

        public bool IsInnerDeck
        {
            get
            {
                return PcUtils.IsInnerDeck(Level1Position, Level2Position);
            }
        }

        public bool IsAccommodationDeck
        {
            get
            {
                return PcUtils.IsAccommodationDeck(Level1Position, Level2Position);
            }
        }

        public bool IsSuperstructureDeck
        {
            get
            {
                return PcUtils.IsSuperstructureDeck(Level1Position, Level2Position);
            }
        }

        public bool IsTweenDeck
        {
            get
            {
                return PcUtils.IsTweenDeck(Level1Position, Level2Position);
            }
        }

        public bool IsPlattformDeck
        {
            get
            {
                return PcUtils.IsPlattformDeck(Level1Position, Level2Position);
            }
        }

        public bool IsDeckForCargo
        {
            get
            {
                return PcUtils.IsDeckForCargo(Level1Position, Level2Position);
            }
        }

        public double BendingEfficiency
        {
            get
            {
                return GetBendingEfficiency();
            }
        }

        public double ShearEfficiency
        {
            get
            {
                return GetShearEfficiency();
            }
        }

        public bool IsDeckBetweenHatches
        {
            get
            {
                return PcUtils.IsDeckBetweenHatches(Level1Position, Level2Position);
            }
        }

        public bool IsSuperstructureSide
        {
            get
            {
                return PcUtils.IsSuperstructureSide(Level1Position, Level2Position);
            }
        }

        public bool IsSuperstructureSidePartOfSideShell
        {
            get
            {
                return false;
            }
        }

        public bool IsSuperstructureExposedDeckPartOfShell
        {
            get
            {
                //Only used for top plate. That part does not use platearea in calculation.
                return false;
            }
        }

        public bool IsDeckStringer
        {
            get
            {
                //Only for deck
                return false;
            }
        }

        public bool IsBilgePlatingWithoutLongStiffening()
        {
            return false;
        }

        public bool IsBilgePlatingWithoutLongStiffening(out double R, out double ds1, out double ds2, out double sb)
        {
            //Used by RuleCalculation and CSRH CLC RDV table
            R = 0;
            ds1 = 0;
            ds2 = 0;
            sb = 0;
            return false;
        }

        public bool IsVerticallyCorrugatedBhd(out double b_f, out double b_w, out double b_w_proj)
        {
            // Used to calculate intersections with corrugated bhd plates and other plates
            b_f = 0;
            b_w = 0;
            b_w_proj = 0;
            return false;
        }

        public bool IsHorizontallyCorrugatedBhd(out double b_f, out double b_w, out double b_w_proj)
        {
            b_f = 0;
            b_w = 0;
            b_w_proj = 0;
            return false;
        }

        public bool IsRoundedSheerStrakeOverlappingPlate
        {
            get
            {
                LogService.ErrorMessage("Not Implemented", "TrvBhdPcPlate.IsRoundedSheerStrakeOverlappingPlate");
                return false;
            }
        }

        public double GetConstantYForLongitudinalBottomGirder
        {
            get
            {
                // Valid only for a centreline-type double-bottom girder with no Y extent. Any
                // other panel throws, so callers must check the position codes first.
                if (Level1Position == MEnumLevel1.DD_HD_Doublebottom_ForLength &&
                    Level2Position == MEnumLevel2.IslandGirderOrKeelOrAtCenterline &&
                    Math.Abs(MaxY - MinY) < 0.00001)
                {
                    return MinY;
                }

                throw new Exception("GetConstantYForLongitudinalBottomGirder-property used for RectPanel that is not longitudinal bottom girder");
            }
        }

        protected override double HeightAboveFreeboard
        {
            get
            {
                // The start point carries the bounding-box minimum Z, so this is the panel's
                // lowest Z in millimetres. It is nudged up by 0.00001 only when the panel has some
                // height, and the part's freeboard deck height at side is then subtracted.
                double zValue = Math.Min(pcStartPoint.Z, pcEndPoint.Z);
                if (Math.Abs(pcStartPoint.Z - pcEndPoint.Z) > 0.00001)
                {
                    zValue = zValue + 0.00001 ;
                }
                
                return zValue - PcPanel.PcStructurePart.GetFreeboardDeckHeightAtSide();
            }
        }

        /// <summary>
        /// Uses the same rule as IsHullEnvelope.
        /// </summary>
        public bool HullEnvelope()
        {
            if (IsBottom || IsBilge || IsWetDeck || IsSide || IsSheerStrake || IsWeatherDeck || IsPoopDeck || IsForcastleDeck)
            {
                return true;
            }

            if (IsStrengthDeck)
            {
                //also within Tscant and Tmin
                if ((GetCurrentCsisCompartment() != null && GetAdjacentCsisCompartment() == null)
                    || (GetCurrentCsisCompartment() == null && GetAdjacentCsisCompartment() != null))
                {
                    return true;
                }
            }

            return false;
        }

        private ListVesselAreaEnum _vesselAreas;

        /// <summary>
        /// The list is built once and then reused. It gets Undefined when neither compartment
        /// yields an area.
        /// </summary>
        public ListVesselAreaEnum GetVesselAreas()
        {
            if (_vesselAreas != null)
            {
                return _vesselAreas;
            }

            _vesselAreas = new ListVesselAreaEnum();
            GetVesselAreas(_vesselAreas);
            if (_vesselAreas.Count == 0)
            {
                _vesselAreas.Add(VesselAreaEnum.Undefined);
            }

            return _vesselAreas;
        }

        /// <summary>
        /// Appends the distinct vessel areas of the current and adjacent compartments. The list
        /// passed in is not cleared first.
        /// </summary>
        public void GetVesselAreas(List<VesselAreaEnum> vesselAreas)
        {
            var comp1 = GetCurrentCsisCompartment();
            if (comp1 != null)
            {
                var area1 = (VesselAreaEnum)CompartmentsDSF.GetCSISCompartmentVesselArea(comp1);
                
                if (!vesselAreas.Contains(area1))
                {
                    vesselAreas.Add(area1);
                }
            }

            var comp2 = GetAdjacentCsisCompartment();
            if (comp2 != null)
            {
                var area2 = (VesselAreaEnum)CompartmentsDSF.GetCSISCompartmentVesselArea(comp2);
                if (!vesselAreas.Contains(area2))
                {
                    vesselAreas.Add(area2);
                }
            }
        }

        public object YieldingResultsCorrBhdPlatesWeb { get; set; }

        public object YieldingResultsCorrBhdPlatesFlange { get; set; }
        public object YieldingResultsCorrBhdPlatesSectMod { get; set; }
        bool IPcRectPanel.IsLowestStrakeOfCLBhdConnectedToKeelPlate => false;

        public bool IsBetweenTscantAndTmin()
        {
            // Passes the panel's Z extents, in millimetres.
            return IsBetweenTscantAndTmin(MinZ, MaxZ);
        }

        public bool IsBoundary2HeatedOilTank()
        {
            var comp1 = GetCurrentCsisCompartment();
            var comp2 = GetAdjacentCsisCompartment();

            return IsBoundary2HeatedOilTank(comp1, comp2);
        }

        public bool IsBoundary2HeatedCargoOilTank(CCompartment comp1, CCompartment comp2)
        {
            if (PcPanel.PcStructurePart == null)
            {
                return false;
            }
            // Both sides must be present. The result is true when either side is a heated tank of
            // one of the three oil types.
            if (comp1 != null && comp2 != null)
            {
                var comp1Comp = PcPanel.PcStructurePart.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp1);
                var comp2Comp = PcPanel.PcStructurePart.HullModelShip.Compartments.GetCSRHCompartmentDataSimpleFromCsisComp(comp2);
                if (comp1Comp.Type == CSRCompartmentTypeEnum.NTypeOilFuel ||
                    comp1Comp.Type == CSRCompartmentTypeEnum.NTypeCargoOil ||
                    comp1Comp.Type == CSRCompartmentTypeEnum.NTypeCOW)
                {
                    if (comp1Comp.IsHeated)
                    {
                        return true;
                    }
                }
                if (comp2Comp.Type == CSRCompartmentTypeEnum.NTypeOilFuel ||
                         comp2Comp.Type == CSRCompartmentTypeEnum.NTypeCargoOil ||
                         comp2Comp.Type == CSRCompartmentTypeEnum.NTypeCOW)
                {
                    if (comp2Comp.IsHeated)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool IsBoundary2HeatedCargoOilTank()
        {
            var comp1 = GetCurrentCsisCompartment();
            var comp2 = GetAdjacentCsisCompartment();

            return IsBoundary2HeatedCargoOilTank(comp1, comp2);
        }

        public bool IsBoundary2BallastWaterTank()
        {
            var comp1 = GetCurrentCsisCompartment();
            var comp2 = GetAdjacentCsisCompartment();

            return IsBoundary2BallastWaterTank(comp1, comp2);
        }

        public bool IsInternalBoundary()
        {
            var comp1 = GetCurrentCsisCompartment();
            var comp2 = GetAdjacentCsisCompartment();
            // This compares references, so a panel with no compartments on either side (both null)
            // also returns true.
            if (comp1 == comp2)
            {
                return true;
            }

            return false;
        }

        public bool IsTransverseBHD()
        {
            var structurePart = PcPanel.PcStructurePart;
            if (structurePart == null)
            {
                return false;
            }
            return structurePart.IsTranverseBulkHead;
        }

        public bool IsLowerStoolPlate()
        {
            return false;
        }

        public bool IsFacePlateOfPSM()
        {
            return Level2Position == MEnumLevel2.FaceplateOfPSM;
        }

        public bool IsBottomOfTank()
        {
            // True only for the listed double-bottom or stool codes when Level2 is ND.
            if (Level1Position == MEnumLevel1.DD_HD_DoubleBottom_Unspecified ||
                Level1Position == MEnumLevel1.DD_HD_Doublebottom_ForLength ||
                Level1Position == MEnumLevel1.DD_HD_Doublebottom_ForTransverseFraming ||
                Level1Position == MEnumLevel1.LowerStoolBottom_or_UpperStoolTop_BhdOrBhd_with_Manhole)
            {
                if (Level2Position == MEnumLevel2.ND)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsWithin3mAboveBottomChainLocker()
        {
            return IsWithin3mAboveBottomChainLocker(GetCurrentCsisCompartment(), MinZ) ||
                IsWithin3mAboveBottomChainLocker(GetAdjacentCsisCompartment(), MinZ);
        }

        public bool IsWithinCorrosionZoneBelowDeck()
        {
            // Uses the plate's highest point when it lies below this panel's top; otherwise it
            // uses the panel's own highest point and MaxZ.
            if (PcPlate.PointWithMaxZ.Z < MaxZ)
            {
                return IsWithinCorrosionZoneBelowDeck(PcPlate.PointWithMaxZ.Y, PcPlate.PointWithMaxZ.Z);
            }
            return IsWithinCorrosionZoneBelowDeck(PointWithMaxZ.Y, MaxZ);
        }
        
        public bool IsUpperPartOfHold()
        {
            // The lower of the plate top and the panel top is tested against the upper part of the
            // hold on either side.
            var minZ = Math.Min(PcPlate.MaxZ, MaxZ);
            return IsInUpperPartOfCargoHold(GetCurrentCsisCompartment(), minZ) || 
                   IsInUpperPartOfCargoHold(GetAdjacentCsisCompartment(), minZ);
        }

        public bool IsLowerPartOfHold()
        {
            // The higher of the plate bottom and the panel bottom is tested against the lower part
            // of the hold on either side.
            var maxZ = Math.Max(PcPlate.MinZ, MinZ);
            return IsInLowerPartOfCargoHold(GetCurrentCsisCompartment(), maxZ) || 
                   IsInLowerPartOfCargoHold(GetAdjacentCsisCompartment(), maxZ);
        }
        
        public bool HasContinousWoodenCeiling()
        {
            return MGeometryUtil.HasContinousWoodenCeiling();
        }

        public bool IsSlopedHopperTankPlate()
        {
            if (Level1Position == MEnumLevel1.SlopingHopper_BhdOrBhdWithManhole)
                return true;
            return false;
        }

        bool IPcRectPanel.IsBottomCLGirderBelowLBHD()
        {
            return false;
        }
    }
}
