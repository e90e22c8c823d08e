using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.Commons.FEA.Model;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.Commons.FEAModels.Helpers
{
    /// <summary>
    /// Searches over plate elements: sheets of plates, their edges and their sections.
    /// </summary>
    public static class ElementsHelper
    {
        /// <summary>
        /// The plates reached from start over shared edges where the normals of the two plates meeting at
        /// the edge differ by at most maxAngleDeg (either way up).
        /// </summary>
        public static List<Element> FindSheetElements(Element start, double maxAngleDeg)
        {
            var sheet = new List<Element> { start };
            var found = new HashSet<Element> { start };
            for (int i = 0; i < sheet.Count; i++)
            {
                var element = sheet[i];
                var normal = element.TopFace.GetNormal();
                foreach (var next in element.Nodes.SelectMany(n => n.Elements).Distinct()
                             .Where(e => !found.Contains(e) && e.Nodes.Intersect(element.Nodes).Count() >= 2))
                {
                    var cos = Math.Min(1.0, Math.Abs(Vector3D.DotProduct(normal, next.TopFace.GetNormal())));
                    if (Math.Acos(cos) * 180.0 / Math.PI <= maxAngleDeg)
                    {
                        found.Add(next);
                        sheet.Add(next);
                    }
                }
            }
            return sheet;
        }

        public static BoundingBox GetBoundingBox(List<Element> elements)
        {
            return new BoundingBox(elements.SelectMany(e => e.Nodes).Select(n => n.TopNode.Point3D));
        }

        public static Node FindNodeClosestTo(List<Element> elements, Point3D point)
        {
            return elements.SelectMany(e => e.Nodes).OrderBy(n => (n.TopNode.Point3D - point).LengthSquared).First();
        }

        /// <summary>
        /// The nodes along a free edge of the sheet (an element side no other plate of the sheet has), from
        /// start. PlaneNormalX and PlaneNormalZ follow a transverse edge (X kept within tolerance of the node
        /// before) away from start; PlaneNormalY and PositionY follow a longitudinal edge (Y kept) towards
        /// the bow (F, towards smaller X) or aft (A), each step to the neighbour that advances furthest, until
        /// none does.
        /// </summary>
        public static List<Node> FindEdge(List<Element> sheet, Node start, EnumSortCriterion criterion, EnumScantlingsDirection direction, double tolerance)
        {
            var sideCount = new Dictionary<(Node, Node), int>();
            foreach (var element in sheet)
            {
                for (int i = 0; i < element.Nodes.Count; i++)
                {
                    var side = Side(element.Nodes[i], element.Nodes[(i + 1) % element.Nodes.Count]);
                    sideCount[side] = sideCount.TryGetValue(side, out var count) ? count + 1 : 1;
                }
            }
            var freeSides = sideCount.Where(s => s.Value == 1).Select(s => s.Key).ToList();

            bool transverse = criterion == EnumSortCriterion.PlaneNormalX || criterion == EnumSortCriterion.PlaneNormalZ;
            Func<Point3D, double> kept = transverse ? p => p.X : (Func<Point3D, double>)(p => p.Y);
            double sign = direction == EnumScantlingsDirection.A ? 1.0 : -1.0;
            var origin = start.TopNode.Point3D;
            Func<Point3D, Point3D, double> advance = transverse ? (here, p) => (p - origin).Length - (here - origin).Length
                : (Func<Point3D, Point3D, double>)((here, p) => sign * (p.X - here.X));

            var path = new List<Node> { start };
            var current = start;
            while (true)
            {
                var here = current.TopNode.Point3D;
                var next = freeSides.Where(s => s.Item1 == current || s.Item2 == current)
                    .Select(s => s.Item1 == current ? s.Item2 : s.Item1)
                    .Where(n => !path.Contains(n) && Math.Abs(kept(n.TopNode.Point3D) - kept(here)) <= tolerance
                                && advance(here, n.TopNode.Point3D) > 0.0)
                    .OrderByDescending(n => advance(here, n.TopNode.Point3D))
                    .FirstOrDefault();
                if (next == null)
                    return path;
                path.Add(next);
                current = next;
            }
        }

        private static (Node, Node) Side(Node a, Node b)
        {
            return a.Id < b.Id ? (a, b) : (b, a);
        }

        public static List<Point3D> ConvertToPoints3D(List<Node> nodes)
        {
            return nodes.Select(n => n.TopNode.Point3D).ToList();
        }

        /// <summary>
        /// Adds a point beyond the last one, on the line of the last step, length further on.
        /// </summary>
        public static void ExtendAtEnd(List<Point3D> points, double length)
        {
            if (points.Count < 2)
                return;
            var last = points[points.Count - 1];
            var step = (last - points[points.Count - 2]).Normalized();
            points.Add(new Point3D(last.X + step.X * length, last.Y + step.Y * length, last.Z + step.Z * length));
        }

        /// <summary>
        /// The points where the plate sides cross the plane at x, points closer than mergeDistance taken
        /// once, in path order from the lowest one nearest the centre plane (each next the nearest of those left).
        /// </summary>
        public static List<Point3D> FindElementsIntersectionAtX(List<Element> elements, double x, double mergeDistance, double toleranceY, double toleranceZ)
        {
            var points = new List<Point3D>();
            foreach (var element in elements)
            {
                for (int i = 0; i < element.Nodes.Count; i++)
                {
                    var a = element.Nodes[i].TopNode.Point3D;
                    var b = element.Nodes[(i + 1) % element.Nodes.Count].TopNode.Point3D;
                    if ((a.X - x) * (b.X - x) > 0.0 || a.X == b.X)
                        continue;
                    var t = (x - a.X) / (b.X - a.X);
                    var p = new Point3D(x, a.Y + t * (b.Y - a.Y), a.Z + t * (b.Z - a.Z));
                    if (!points.Any(q => (q - p).Length < mergeDistance))
                        points.Add(p);
                }
            }

            var path = new List<Point3D>();
            if (points.Count == 0)
                return path;
            var current = points.OrderBy(p => p.Z).ThenBy(p => Math.Abs(p.Y)).First();
            while (true)
            {
                path.Add(current);
                points.Remove(current);
                if (points.Count == 0)
                    return path;
                var from = current;
                current = points.OrderBy(p => (p - from).LengthSquared).First();
            }
        }
    }
}
