/*
 * Finds the plate element that a 3D target point falls on within a hierarchy of super elements,
 * and maps target points into the frame of a panel model that may use mirror symmetry and a
 * translation. FindElementNumberInHierarchy walks the super element instances, moves each bounding
 * box into global coordinates and searches the plates of any instance whose box contains the
 * target. Instances whose boxes miss the target are recorded with their nearest box point and
 * distance. FindClosestElementNumberInHierarchy can take those records and search the nearest
 * instance at that nearest point. Both searches go through GetElementNumber, which falls back from
 * an exact hit to the closest plate, while the transform methods decide mirrored sides from model
 * extents and then fold and shift the point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

public static class PressurePanelHelper
{
    /// <summary>
    /// When no transformed box contains the target, ElementNumberHit and AssemblyIndexHit stay -1
    /// and ClosestPoints holds the instances that were measured instead; when several boxes contain
    /// it, each is searched and the last one visited sets the result.
    /// </summary>
    public static HitInformation FindElementNumberInHierarchy(SuperElementModel superElementModel, Point3D targetPoint)
    {
        int superElementNumberHit;
        int elementNumberHit = -1;
        int assIndexHit = -1;

        // Keyed by hierarchy reference number and super element type number; Dictionary.Add throws
        // if the same pair is recorded twice.
        var closestPoints = new Dictionary<PartIdentifier, PointInformation>();

        superElementModel.TraverseSuperElements(false, false, new Vector3D(0, 0, 0), (shn, se, m) =>
        {
            Rect3D boundingBox = se.GetBoundingBox();
            // Corners are mapped by the instance matrix m, and a rotation or mirror can swap which
            // corner is smaller on an axis, which is why IsPointInside and GetClosestPoint
            // normalise the box themselves.
            Point3D p1 = m.Transform(boundingBox.P1);
            Point3D p2 = m.Transform(boundingBox.P2);
            // An empty box or a corner the transform leaves undefined drops the instance
            // completely, so it is neither searched nor listed among the closest points.
            if (boundingBox.IsEmpty || Point3D.IsUndefined(p1) || Point3D.IsUndefined(p2))
            {
                return;
            }
            if (IsPointInside(targetPoint, p1, p2) == false)
            {
                var partId = new PartIdentifier(shn.HierarchyReferenceNumber, se.SuperElementTypeNumber);
                // Example: a transformed box from (0,0,0) to (2,2,2) and target (3,1,-1) store
                // closest point (2,1,0) at distance √2.
                var pointInfo = new PointInformation(GetClosestPoint(targetPoint, p1, p2), GetDistance(targetPoint, p1, p2));
                closestPoints.Add(partId, pointInfo);

                return;
            }

            assIndexHit = shn.HierarchyReferenceNumber;
            superElementNumberHit = se.SuperElementTypeNumber;

            SuperElement superElement = superElementModel.SuperElements[superElementNumberHit];
            // Only plates contained in load case 1 are candidates, while the nodes are passed
            // unfiltered together with the instance matrix m.
            List<Plate> superElementPlates = superElement.Plates.Where(p => p.IsContainedInLoadCase(1)).ToList();
            List<Node> superElementNodes = superElement.Nodes.ToList();
            elementNumberHit = GetElementNumber(superElementPlates, superElementNodes, targetPoint, m);
        });

        return new HitInformation(elementNumberHit, assIndexHit, closestPoints);
    }

    public static HitInformation FindClosestElementNumberInHierarchy(SuperElementModel superElementModel, Dictionary<PartIdentifier, PointInformation> closestPoints)
    {
        int elementNumberHit = -1;

        // Finding the superElement with the closest point to the target.
        var closestKeyValuePair = closestPoints.MinBy(kv => kv.Value.DistanceToClosestPoint);
        // The search uses the clamped point on the nearest box, not the original target, and
        // closestPoints must hold at least one entry for MinBy to pick from.
        Point3D adjustedTarget = closestKeyValuePair.Value.ClosestPoint;

        int superElementNumberHit = closestKeyValuePair.Key.SuperElementNumber;
        int assemblyIndexHit = closestKeyValuePair.Key.AssemblyIndex;
        superElementModel.TraverseSuperElements(false, false, new Vector3D(0, 0, 0), (shn, se, m) =>
        {
            // Both numbers must match, because one super element type can sit at several hierarchy
            // positions, each with its own matrix.
            if (se.SuperElementTypeNumber != superElementNumberHit || shn.HierarchyReferenceNumber != assemblyIndexHit)
            {
                return;
            }
            SuperElement superElement = superElementModel.SuperElements[superElementNumberHit];
            List<Plate> superElementPlates = superElement.Plates.Where(p => p.IsContainedInLoadCase(1)).ToList();
            List<Node> superElementNodes = superElement.Nodes.ToList();
            elementNumberHit = GetElementNumber(superElementPlates, superElementNodes, adjustedTarget, m);
        });

        // ClosestPoints is null here, and elementNumberHit stays -1 if the traversal never meets
        // the matching pair.
        return new HitInformation(elementNumberHit, assemblyIndexHit, null);
    }

    // Contains logic to decide from transformation matrix where to look for target point based on hierarchy structure.
    public static int GetElementNumber(
            IReadOnlyCollection<Plate> plateList, IReadOnlyCollection<Node> nodeList, Point3D target,
            Matrix3D? matrix3D = null)
    {
        // With no matrix, the plates are searched in their own coordinates.
        Matrix3D m = matrix3D ?? Matrix3D.Identity;
        int hit = ElementModelHelper.FindElementNumberTargetIsOn(plateList, nodeList, m, target);
        // Only a positive number counts as an exact hit; zero or a negative result leads to the
        // closest-element fallback.
        if (hit > 0)
        {
            return hit;
        }

        // NodeIndices are zero-based, so node number n is kept when index n - 1 is used by some
        // plate; for example, a plate using index 0 keeps node 1, and the fallback sees only nodes
        // of the candidate plates.
        HashSet<int> panelModelNodes = new HashSet<int>(plateList.SelectMany(p => p.NodeIndices));
        List<Node> nodes = nodeList.Where(node => panelModelNodes.Contains(node.NodeNumber - 1)).ToList();
        return ElementModelHelper.FindClosestElementNumber(plateList, nodes, m, target);
    }

    public static bool IsPointInside(Point3D target, Point3D p1, Point3D p2)
    {
        // Normalize box
        double xmin = Math.Min(p1.X, p2.X), xmax = Math.Max(p1.X, p2.X);
        double ymin = Math.Min(p1.Y, p2.Y), ymax = Math.Max(p1.Y, p2.Y);
        double zmin = Math.Min(p1.Z, p2.Z), zmax = Math.Max(p1.Z, p2.Z);
        // Bounds are inclusive, so a target exactly on a face, edge or corner counts as inside and
        // is searched directly.
        return target.X >= xmin && target.X <= xmax &&
                target.Y >= ymin && target.Y <= ymax &&
                target.Z >= zmin && target.Z <= zmax;
    }

    /// <summary>
    /// Gets the closest point on bounding box to a given point.
    /// </summary>
    /// <param name="target">Point to find closest point on bounding box to.</param>
    /// <param name="p1">Point 1.</param>
    /// <param name="p2">Point 2, diagonally opposite of point 1.</param>
    /// <returns>Closest point between a point and a bounding box.</returns>
    public static Point3D GetClosestPoint(
            Point3D target, Point3D p1, Point3D p2)
    {
        // Normalize box
        double xmin = Math.Min(p1.X, p2.X), xmax = Math.Max(p1.X, p2.X);
        double ymin = Math.Min(p1.Y, p2.Y), ymax = Math.Max(p1.Y, p2.Y);
        double zmin = Math.Min(p1.Z, p2.Z), zmax = Math.Max(p1.Z, p2.Z);

        // Each axis is clamped on its own to give the nearest box point; a target already inside
        // comes back unchanged, which gives distance zero in GetDistance.
        double x = Math.Max(xmin, Math.Min(target.X, xmax));
        double y = Math.Max(ymin, Math.Min(target.Y, ymax));
        double z = Math.Max(zmin, Math.Min(target.Z, zmax));

        return new Point3D(x, y, z);
    }

    /// <summary>
    /// Gets the distance between a given point and the closest point on bounding box.
    /// </summary>
    /// <param name="target">Point to evaluate distance from.</param>
    /// <param name="p1">Point 1.</param>
    /// <param name="p2">Point 2, diagonally opposite of point 1.</param>
    /// <returns>Distance between a point and a bounding box in metres.</returns>
    public static double GetDistance(
            Point3D target, Point3D p1, Point3D p2)
    {
        Point3D closestPoint = GetClosestPoint(target, p1, p2);

        double dx = closestPoint.X - target.X;
        double dy = closestPoint.Y - target.Y;
        double dz = closestPoint.Z - target.Z;

        // For target (3,1,-1) and box (0,0,0) to (2,2,2), the clamped point is (2,1,0), so dx =
        // -1, dy = 0, dz = 1 and the result is √2 ≈ 1.414.
        return Math.Sqrt((dx * dx) + (dy * dy) + (dz * dz));
    }

    public static Point3D GetMidPoint(Plate element, List<Node> nodes, Matrix3D transformationMatrix)
    {
        // The index i is the node's position in the list, so NodeIndices are treated as zero-based
        // positions into nodes, taken in list order; the centre is found from untransformed
        // coordinates and only then mapped by transformationMatrix.
        Point3D point = Sesam.Commons.Geometry.Evaluation.PolygonHelper.GetCenter(
            nodes.Where((_, i) => element.NodeIndices.Contains(i)).Select(p => new Point3D(p.Position.X, p.Position.Y, p.Position.Z)).ToList());
        return transformationMatrix.Transform(point);

    }

    public static Point3D TransformTargetPointMultiLevelHierarchy(
                                    Point3D targetPoint,
                                    PanelModel panelModel,
                                    SuperElementModel superElementModel)
    {
        // Mirrored sides are judged from the sign of the whole model's bounding box.
        var (xTargetOnTransformedPart, yTargetOnTransformedPart) =
            IsTargetOnTransformedPart(superElementModel.GetBoundingBox(), targetPoint);

        return TransformPoint(targetPoint, panelModel, xTargetOnTransformedPart, yTargetOnTransformedPart);
    }

    public static Point3D TransformTargetPointSingleHierarchy(
                                    Point3D targetPoint,
                                    PanelModel panelModel,
                                    List<Node> nodes)
    {
        var (xTargetOnTransformedPart, yTargetOnTransformedPart)
                            = IsTargetOnTransformedPart(nodes, targetPoint);

        return TransformPoint(targetPoint, panelModel, xTargetOnTransformedPart, yTargetOnTransformedPart);
    }

    private static (bool IsXOnTransformedPart, bool IsYOnTransformedPart)
                    IsTargetOnTransformedPart(List<Node> nodes, Point3D targetPoint)
    {
        // The X and Y samples may come from different nodes; coordinates within 1e-6 of zero are
        // skipped because their sign is not usable.
        double? sampleX = nodes.FirstOrDefault(n => Math.Abs(n.Position.X) > 1e-6)?.Position.X;
        double? sampleY = nodes.FirstOrDefault(n => Math.Abs(n.Position.Y) > 1e-6)?.Position.Y;

        // If either axis lacks a sample, both axes report not mirrored, even when the other axis
        // had one.
        if (!sampleY.HasValue || !sampleX.HasValue)
        {
            return (false, false);
        }

        // A negative product means opposite signs: sample X 5 and target X -3 give -15, so X is on
        // the mirrored side, while a target coordinate of exactly 0 gives 0 and is not.
        bool xOnTransformedPart = sampleX * targetPoint.X < 0;
        bool yOnTransformedPart = sampleY * targetPoint.Y < 0;

        return (xOnTransformedPart, yOnTransformedPart);
    }

    private static (bool IsXOnTransformedPart, bool IsYOnTransformedPart)
                    IsTargetOnTransformedPart(Rect3D bb, Point3D targetPoint)
    {
        if (bb.IsEmpty)
            return (false, false);

        // Only the sign of the corner coordinate with the largest absolute extent matters here; a
        // target on the opposite side of the plane counts as mirrored, and a box with zero extent
        // on an axis reports that axis as not mirrored.
        double maxX = Math.Abs(bb.P1.X) >= Math.Abs(bb.P2.X) ? bb.P1.X : bb.P2.X;
        double maxY = Math.Abs(bb.P1.Y) >= Math.Abs(bb.P2.Y) ? bb.P1.Y : bb.P2.Y;

        // Example: P1.X = -10 and P2.X = 4 select -10; target X 3 gives -30 < 0, so X is mirrored.
        bool xOnTransformedPart = maxX * targetPoint.X < 0;
        bool yOnTransformedPart = maxY * targetPoint.Y < 0;

        return (xOnTransformedPart, yOnTransformedPart);
    }

    private static Point3D TransformPoint(
                Point3D targetPoint, PanelModel panelModel,
                bool xTargetOnTransformedPart, bool yTargetOnTransformedPart)
    {
        // Fold model around YZ plane
        if (panelModel.SymmetryYZ)
        {
            // Negating X brings the target into the half that the panel model describes; when the
            // symmetry flag is off, the side test is ignored.
            if (xTargetOnTransformedPart)
            {
                targetPoint = Matrix3D.Scaling(-1, 1, 1).Transform(targetPoint);
            }
        }

        // Fold model around XZ plane
        if (panelModel.SymmetryXZ)
        {
            if (yTargetOnTransformedPart)
            {
                targetPoint = Matrix3D.Scaling(1, -1, 1).Transform(targetPoint);
            }
        }

        // Translate the model
        if (panelModel.Translation.HasValue == false)
        {
            return targetPoint;
        }

        // Offsets are read in metres from the panel model's translation.
        Matrix3D translationMatrix = panelModel.Translation.ToTranslationMatrix3D(Length.Metre);
        if (translationMatrix.IsIdentity)
        {
            return targetPoint;
        }

        // Without symmetry the full inverse translation is applied, Z included, and this early
        // return skips the separate Z offset at the end.
        if (!panelModel.SymmetryXZ && !panelModel.SymmetryYZ)
        {
            targetPoint = translationMatrix.Inverse().Transform(targetPoint);
            return targetPoint;
        }

        /* Target point is on the symmetry line. Either:
         * Positive X, negative Y, positive Z
         * or
         * Positive X, positive Y, positive Z
         * Need to translate point manually to handle the negative value */

        if (panelModel.SymmetryYZ && !panelModel.SymmetryXZ)
        {
            // Y always has OffsetY subtracted here; for example, with OffsetX = 10 an unmirrored X
            // of 4 becomes -6 and is folded to 6, while a mirrored target already negated to X =
            // 15 becomes 25.
            targetPoint = (xTargetOnTransformedPart ?
                                    Matrix3D.Translation(
                                    translationMatrix.OffsetX, -translationMatrix.OffsetY, 0) :
                                    Matrix3D.Translation(
                                    -translationMatrix.OffsetX, -translationMatrix.OffsetY, 0)).Transform(targetPoint);
            if (targetPoint.X < 0)
            {
                targetPoint = new Point3D(targetPoint.X * -1, targetPoint.Y, targetPoint.Z);
            }
        }
        else if (panelModel.SymmetryXZ && !panelModel.SymmetryYZ)
        {
            // This is the YZ case with the axes swapped: X always has OffsetX subtracted, Y moves
            // by +OffsetY on the mirrored side and by -OffsetY otherwise, then a negative Y is
            // folded back.
            targetPoint = (yTargetOnTransformedPart ?
                                    Matrix3D.Translation(
                                                -translationMatrix.OffsetX, translationMatrix.OffsetY, 0) :
                                    Matrix3D.Translation(
                                                -translationMatrix.OffsetX, -translationMatrix.OffsetY, 0)).Transform(targetPoint);
            if (targetPoint.Y < 0)
            {
                targetPoint = new Point3D(targetPoint.X, targetPoint.Y * -1, targetPoint.Z);
            }
        }
        else // SymmetryXZ and SymmetryYZ are both true
        {
            // X and then Y are shifted and folded one after the other, each by its own side flag,
            // so neither axis affects the other.
            targetPoint = (xTargetOnTransformedPart ?
                                    Matrix3D.Translation(
                                    translationMatrix.OffsetX, 0, 0) :
                                    Matrix3D.Translation(
                                    -translationMatrix.OffsetX, 0, 0)).Transform(targetPoint);
            if (targetPoint.X < 0)
            {
                targetPoint = new Point3D(targetPoint.X * -1, targetPoint.Y, targetPoint.Z);
            }
            targetPoint = (yTargetOnTransformedPart ?
                                    Matrix3D.Translation(
                                                0, translationMatrix.OffsetY, 0) :
                                    Matrix3D.Translation(
                                                0, -translationMatrix.OffsetY, 0)).Transform(targetPoint);
            if (targetPoint.Y < 0)
            {
                targetPoint = new Point3D(targetPoint.X, targetPoint.Y * -1, targetPoint.Z);
            }
        }

        // Z is not mirrored, just need to offset the model in z.
        targetPoint = (Matrix3D.Translation(0, 0, -translationMatrix.OffsetZ)).Transform(targetPoint);

        return targetPoint;
    }

    /// <summary>
    /// Nearest box point and its straight-line distance for one instance whose box did not contain
    /// the target.
    /// </summary>
    public record PointInformation(Point3D ClosestPoint, double DistanceToClosestPoint) { }

    public record PartIdentifier(int AssemblyIndex, int SuperElementNumber) { } // (AssemblyIndex, SuperElementNumber)
    /// <summary>
    /// FindElementNumberInHierarchy reports -1 for both numbers when no box contains the target and
    /// fills ClosestPoints, while FindClosestElementNumberInHierarchy leaves ClosestPoints null.
    /// </summary>
    public record HitInformation(int ElementNumberHit, int AssemblyIndexHit, Dictionary<PartIdentifier, PointInformation> ClosestPoints = null);
}
