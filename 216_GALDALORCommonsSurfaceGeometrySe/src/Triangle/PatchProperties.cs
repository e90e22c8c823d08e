/*
 * Measures a trimmed surface patch and records what the tessellation code needs: 3D area, per-axis
 * UV scaling factors, largest sampled curvature, UV bounds, and whether the patch has collapsed to
 * a curve. PatchPropertiesProvider first builds a regular sampling grid over the bounding box of
 * the trim points. It flags grid rows and columns that lie near degenerate edges and marks which
 * nodes fall inside the trim contour. Curvature, area and scaling are then computed from the
 * inside, non-degenerate nodes of that grid. PatchProperties converts areas between scaled UV
 * space and 3D space by the ratio of the two total areas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.NurbsLib;

namespace GALDALOR.Commons.SurfaceGeometry.Services.Triangle;

/// <summary>
/// All values are set once in the constructor except IsCollapsedToCurve, whose setter is internal.
/// </summary>
public class PatchProperties
{
    public PatchProperties(double area3d, double scalingU, double scalingV,
                           double curvature, Tuple<double, double> uMinMax, Tuple<double, double> vMinMax, NurbsSurface surface)
    {
        Area3d = area3d;
        ScalingU = scalingU;
        ScalingV = scalingV;
        Curvature = curvature;
        UMinMax = uMinMax;
        VMinMax = vMinMax;
        Surface = surface;
    }

    public double Area3d { get; }
    public double ScalingU { get; }
    public double ScalingV { get; }
    public double Curvature { get; }
    /// <summary>
    /// Scaled area of the UV bounding rectangle; with a U range of 2, a V range of 1, ScalingU 3
    /// and ScalingV 1 it is 6.
    /// </summary>
    public double AreaUv { get { return ScalingU * ScalingV * URange * VRange; } }
    public Tuple<double, double> UMinMax { get; }
    public Tuple<double, double> VMinMax { get; }
    public double URange { get { return UMinMax.Item2 - UMinMax.Item1; } }
    public double VRange { get { return VMinMax.Item2 - VMinMax.Item1; } }
    public NurbsSurface Surface { get; }

    /// <summary>
    /// Linear conversion by the ratio of total areas: with Area3d 12 and AreaUv 6, a UV area of 2
    /// maps to 4 in 3D. ToAreaUv is the inverse.
    /// </summary>
    public double ToArea3d(double areaUv)
    {
        return Area3d / AreaUv * areaUv;
    }

    public double ToAreaUv(double area3d)
    {
        return AreaUv / Area3d * area3d;
    }

    public bool IsCollapsedToCurve { get; internal set; }
}

public class PatchPropertiesProvider
{
    /// <summary>
    /// Fraction of the sampled range; with a U range of 2, nodes within 0.1 of a degenerate U end
    /// are skipped.
    /// </summary>
    private static readonly double MinDistanceFromDegenerateEnd = 0.05; // 5% of EdgeRange from degenerate end
    /// <summary>
    /// Samples above this are skipped, not clamped.
    /// </summary>
    private static readonly double MaxReasonableCurvature = 100.0; // Filter out infinite or unreasonably high curvature
    /// <summary>
    /// Ratio of 3D area to the squared bounding-box diagonal below which the patch counts as
    /// collapsed.
    /// </summary>
    private static readonly double MinAreaRatio = 1e-6; // Minimal ratio of area vs bottomBoundPerimeter squared to be considered collapsed

    /// <summary>
    /// Returns null for fewer than three trim points. The grid must be built first, since
    /// curvature, area and scaling all read its inside and degenerate flags.
    /// </summary>
    public static PatchProperties? GetProperties(SurfaceTrimmedPatch patch, List<Point3DS> trimCurvePoints, int numSamplesU = 20, int numSamplesV = 20)
    {
        if (trimCurvePoints == null || trimCurvePoints.Count < 3)
        {
            return null;
        }

        var grid = ComputePatchProperties(patch, trimCurvePoints, numSamplesU, numSamplesV);
        var maxCurvature = ComputeMaxCurvature(grid);
        var totalArea = ComputeTotalArea(grid);

        // GetUvMaxLengths returns the V length first, and the deconstruction follows that order.
        var (maxLengthV, maxLengthU) = GetUvMaxLengths(grid);
        double scalingU;
        double scalingV;
        // The direction with the larger 3D length per UV unit gets the ratio and the other gets 1.
        // Example: maxLengthU 4 and maxLengthV 2 give ScalingU 2 and ScalingV 1.
        if (maxLengthU > maxLengthV)
        {
            scalingU = maxLengthU / maxLengthV;
            scalingV = 1;
        }
        else
        {
            scalingU = 1;
            scalingV = maxLengthV / maxLengthU;
        }

        if (grid.URange < 0)
        {
            scalingU /= grid.URange;
            scalingV /= grid.URange;
        }

        if (grid.VRange * scalingV < 0)
        {
            scalingU /= grid.VRange * scalingV;
            scalingV /= grid.VRange * scalingV;
        }

        var properties = new PatchProperties(totalArea,
                                             scalingU,
                                             scalingV,
                                             maxCurvature,
                                             new Tuple<double, double>(grid.UMin, grid.UMax),
                                             new Tuple<double, double>(grid.VMin, grid.VMax),
                                             patch.NurbsSurface)
                         {
                             IsCollapsedToCurve = IsSurfaceCollapsedToCurve(patch, totalArea, trimCurvePoints)
                         };

        return properties;
    }

    /// <summary>
    /// Steps are the range divided by the sample count, and indices run from 0 to count−1, so the
    /// maximum bound is never sampled. For example, U in [0,1] with 20 samples gives nodes 0, 0.05,
    /// …, 0.95.
    /// </summary>
    private static UvSamplingGrid ComputePatchProperties(SurfaceTrimmedPatch patch, List<Point3DS> trimCurvePoints, int numSamplesU, int numSamplesV)
    {
        var bb = new BoundingBox(trimCurvePoints.Select(p => new Point3D(p.X, p.Y)).ToList());
        var uMin = bb.MinPoint.X;
        var uMax = bb.MaxPoint.X;
        var vMin = bb.MinPoint.Y;
        var vMax = bb.MaxPoint.Y;

        var uRange = uMax - uMin;
        var vRange = vMax - vMin;

        var uStep = (uMax - uMin) / numSamplesU;
        var vStep = (vMax - vMin) / numSamplesV;

        var degenerateUTolerance = uRange * MinDistanceFromDegenerateEnd;
        var degenerateVTolerance = vRange * MinDistanceFromDegenerateEnd;
        // A patch that is linear in one direction and curved in the other is treated as possibly
        // degenerate at both ends of both axes.
        var isTriangular = patch.DegreeU == 1 && patch.DegreeV > 1 || patch.DegreeV == 1 && patch.DegreeU > 1;

        var insidePoints = new bool[numSamplesU][];
        var degenerateU = new bool[numSamplesU];
        var degenerateV = new bool[numSamplesV];

        for (int i = 0; i < numSamplesU; i++)
        {
            var u = uMin + i * uStep;
            degenerateU[i] = IsOnDegeneratedU(patch, u, degenerateUTolerance, isTriangular);
        }

        for (int j = 0; j < numSamplesV; j++)
        {
            var v = vMin + j * vStep;
            degenerateV[j] = IsOnDegeneratedV(patch, v, degenerateVTolerance, isTriangular);
        }

        // Nodes in degenerate rows or columns stay false, so every later pass ignores them too.
        for (int i = 0; i < numSamplesU; i++)
        {
            insidePoints[i] = new bool[numSamplesV];
        }

        // Widened after the sampling bounds were read, so only the bounding-box rejection inside
        // the point test sees the margin, and nodes on the box's edge still get the ray cast.
        bb.Expand(1e-6); // Add a small margin to account for missing boundary points

        for (int i = 0; i < numSamplesU; i++)
        {
            var u = uMin + i * uStep;
            if (degenerateU[i])
            {
                continue;
            }

            for (int j = 0; j < numSamplesV; j++)
            {
                var v = vMin + j * vStep;
                if (degenerateV[j])
                {
                    continue;
                }

                insidePoints[i][j] = PatchHelper.IsPointInsideTrimCurves(patch, u, v, trimCurvePoints, bb);
            }
        }

        var grid = new UvSamplingGrid(patch, trimCurvePoints, numSamplesU, numSamplesV, uMin, uMax, uStep, vMin, vMax, vStep, uRange, vRange, insidePoints, degenerateU, degenerateV);
        return grid;
    }

    /// <summary>
    /// Maps the trim points to 3D and uses the diagonal of their bounding box as the size measure.
    /// The patch counts as collapsed if that diagonal is below Tolerance.Snap, or if area divided
    /// by the squared diagonal is below MinAreaRatio; with a diagonal of 10, any area under 1e-4
    /// counts.
    /// </summary>
    private static bool IsSurfaceCollapsedToCurve(SurfaceTrimmedPatch patch, double totalArea, List<Point3DS> trimCurvePoints)
    {
        if (patch.NurbsSurface == null)
        {
            return false;
        }

        // Degenerated case
        var bb = new BoundingBox(trimCurvePoints.Select(p => patch.GetPoint3D(p.X, p.Y)).ToList());
        var perimeter = bb.MaxPoint.DistanceTo(bb.MinPoint);
        if (perimeter < Tolerance.Snap)
        {
            return true;
        }

        var perimeterSquare = perimeter * perimeter;
        if (perimeterSquare > 0 && totalArea / perimeterSquare < MinAreaRatio)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// For each non-degenerate column, sums the 3D distances between successive inside nodes along
    /// V. Outside nodes are skipped without breaking the chain, so a run jumps across holes. The
    /// longest column gives the V length and the longest row gives the U length, each divided by
    /// its UV range to give 3D length per UV unit. Enumerable.Max throws if every column or every
    /// row is degenerate, because the list is then empty.
    /// </summary>
    private static (double maxLengthV, double maxLengthU) GetUvMaxLengths(UvSamplingGrid grid)
    {
        List<double> distancesAlongU = [];

        // Iterate along the vertical direction (V fixed for each step U) to find the distance taken by iso-U line to go from one side of the patch to the other
        for (int i = 0; i < grid.NumSamplesU; i++)
        {
            var u = grid.UMin + i * grid.DeltaU;
            if (grid.IsDegenerateU[i])
            {
                continue;
            }

            // Calculate the length of the diagonal in our 3d space. We use the 3DGeometry because the deformation is reflected in it.
            var startPoint = Point3D.Undefined;
            var totalLength = 0.0;
            for (int j = 0; j < grid.NumSamplesV; j++)
            {
                var v = grid.VMin + j * grid.DeltaV;
                if (grid.IsDegenerateV[j])
                {
                    continue;
                }

                if (!grid.IsPointInside[i][j])
                {
                    continue;
                }

                var point = GetPoint(grid.Patch, u, v);

                if (Point3D.IsUndefined(startPoint))
                {
                    startPoint = point;
                    continue;
                }

                totalLength += point.DistanceTo(startPoint);
                startPoint = point;
            }

            // A column with no inside node, or only one, adds 0.
            distancesAlongU.Add(totalLength);
        }

        var maxLengthV = distancesAlongU.Max(); // Is the maximum because singular cases ()

        distancesAlongU = [];

        // Iterate along the horizontal direction (U fixed for each step V) to find the distance taken by iso-V line to go from one side of the patch to the other
        for (int j = 0; j < grid.NumSamplesV; j++)
        {
            var v = grid.VMin + j * grid.DeltaV;
            if (grid.IsDegenerateV[j])
            {
                continue;
            }

            // Calculate the length of the diagonal in our 3d space. We use the 3DGeometry because the deformation is reflected in it.
            var startPoint = Point3D.Undefined;
            var totalLength = 0.0;
            for (int i = 0; i < grid.NumSamplesU; i++)
            {
                var u = grid.UMin + i * grid.DeltaU;
                if (grid.IsDegenerateU[i])
                {
                    continue;
                }

                if (!grid.IsPointInside[i][j])
                {
                    continue;
                }

                var point = GetPoint(grid.Patch, u, v);

                if (Point3D.IsUndefined(startPoint))
                {
                    startPoint = point;
                    continue;
                }

                totalLength += point.DistanceTo(startPoint);
                startPoint = point;
            }

            distancesAlongU.Add(totalLength);
        }

        var maxLengthU = distancesAlongU.Max(); // Is the maximum because singular cases ()

        // Adjust the size to match our scaling in UV space
        maxLengthU /= grid.URange;
        // Example: an iso-V run of 3D length 6 over a U range of 2 gives 3 per unit of U.
        maxLengthV /= grid.VRange;

        return ValueTuple.Create(maxLengthV, maxLengthU);
    }

    /// <summary>
    /// Returns 0 when no node qualifies, and never less than 0 because the maximum starts there.
    /// </summary>
    private static double ComputeMaxCurvature(UvSamplingGrid grid)
    {
        var maxCurvature = 0.0;
        for (int i = 0; i < grid.NumSamplesU; i++)
        {
            var u = grid.UMin + i * grid.DeltaU;

            if (grid.IsDegenerateU[i])
            {
                continue;
            }

            for (int j = 0; j < grid.NumSamplesV; j++)
            {
                var v = grid.VMin + j * grid.DeltaV;
                if (grid.IsDegenerateV[j])
                {
                    continue;
                }

                if (!grid.IsPointInside[i][j])
                {
                    continue;
                }

                var curvature = grid.Patch.NurbsSurface.GetCurvature(u, v);
                if (curvature > MaxReasonableCurvature)
                {
                    continue;
                }

                maxCurvature = Math.Max(maxCurvature, curvature);
            }
        }
        return maxCurvature;
    }

    /// <summary>
    /// Sums the area element at inside nodes and multiplies by the cell area, a midpoint-style
    /// estimate. Every row and column of the grid is counted.
    /// </summary>
    private static double ComputeTotalArea(UvSamplingGrid grid)
    {
        var totalArea = 0.0;

        // The central difference samples around each node itself, so every node is included
        for (int i = 0; i < grid.NumSamplesU; i++)
        {
            var u = grid.UMin + i * grid.DeltaU;

            if (grid.IsDegenerateU[i])
            {
                continue;
            }

            for (int j = 0; j < grid.NumSamplesV; j++)
            {
                var v = grid.VMin + j * grid.DeltaV;
                if (grid.IsDegenerateV[j])
                {
                    continue;
                }

                if (!grid.IsPointInside[i][j])
                {
                    continue;
                }

                var surfaceElement = ComputeSurfaceAreaElement(grid.Patch, u, v);
                totalArea += surfaceElement;
            }
        }

        // Example: for P(u,v) = (2u, 3v, 0) the area element is 6 everywhere, so 400 inside nodes
        // over [0,1]² with steps of 0.05 give 400 × 6 × 0.0025 = 6.
        totalArea *= grid.DeltaU * grid.DeltaV;
        return totalArea;
    }

    private static Point3D GetPoint(SurfaceTrimmedPatch patch, double u, double v)
    {
        return patch.GetPoint3D(u, v);
    }

    /// <summary>
    /// Compared against the patch's own UMin and UMax, while the tolerance comes from the range of
    /// the trim points.
    /// </summary>
    private static bool IsOnDegeneratedU(SurfaceTrimmedPatch patch, double u, double tolerance, bool isTriangular)
    {
        return (patch.NurbsSurface.IsDegeneratedUStart | isTriangular) && Math.Abs(u - patch.UMin) < tolerance ||
               (patch.NurbsSurface.IsDegeneratedUEnd | isTriangular) && Math.Abs(u - patch.UMax) < tolerance;
    }

    /// <summary>
    /// The same test along V, against the patch's VMin and VMax.
    /// </summary>
    private static bool IsOnDegeneratedV(SurfaceTrimmedPatch patch, double v, double tolerance, bool isPathTriangular)
    {
        var isTriangular = patch.DegreeU == 1 && patch.DegreeV > 1 || patch.DegreeV == 1 && patch.DegreeU > 1;
        return (patch.NurbsSurface.IsDegeneratedVStart | isTriangular) && Math.Abs(v - patch.VMin) < tolerance ||
               (patch.NurbsSurface.IsDegeneratedVEnd | isTriangular) && Math.Abs(v - patch.VMax) < tolerance;
    }

    /// <summary>
    /// Evaluates the surface four times around (u, v): du and dv hold the points at u+eps and
    /// u−eps, and dp and dm hold those at v+eps and v−eps.
    /// </summary>
    private static double ComputeSurfaceAreaElement(SurfaceTrimmedPatch patch, double u, double v)
    {
        // Compute surface element |dS| = |N_u × N_v| where N_u = ∂P/∂u, N_v = ∂P/∂v (central difference)
        // Step size for central‑difference (small enough to local changes, large enough to avoid rounding error)
        const double eps = 1e-6;

        var du = patch.GetPoint3D(u + eps, v);
        var dv = patch.GetPoint3D(u - eps, v);
        var pU = new Vector3DS((du.X - dv.X) / (2 * eps),
                               (du.Y - dv.Y) / (2 * eps),
                               (du.Z - dv.Z) / (2 * eps));

        var dp = patch.GetPoint3D(u, v + eps);
        var dm = patch.GetPoint3D(u, v - eps);
        var pV = new Vector3DS((dp.X - dm.X) / (2 * eps),
                               (dp.Y - dm.Y) / (2 * eps),
                               (dp.Z - dm.Z) / (2 * eps));

        // Cross product N_u × N_v
        var cross = new Vector3DS(pU.Y * pV.Z - pU.Z * pV.Y,
                                  pU.Z * pV.X - pU.X * pV.Z,
                                  pU.X * pV.Y - pU.Y * pV.X);

        // Magnitude = local surface element area
        return Math.Sqrt((cross.X * cross.X) + (cross.Y * cross.Y) + (cross.Z * cross.Z));
    }
}
