// Stand-in for the DynamicGeometry library: the grid lines of a rectangular coordinate grid (labelled lines across
// and up), what lies under the pointer and where it snaps; a picked grid line is handed to the coordinate pickers
// as a GridLineInfo.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DynamicGeometry
{
    public class RectangularGridLinesCollection
    {
        public enum GridLineType
        {
            X,
            Y,
            NormalGrid,
            PointReferencing,
            Waterline,
            Plane,
            PlaneRelevant,
        }

        /// <summary>One grid line of the grid, as the pointer picks it.</summary>
        public class GridLineInfo
        {
            public string gridLabel;
            public string axisLabel;
            public GridLineType gridType;
            public double gridPositionInMillimeter = double.MaxValue;
            public double gridDistInMillimeterToPrev;
            public double gridDistInMillimeterToNext;

            /// <summary>Whether picked grid lines are named by their coordinate rather than their label.</summary>
            public static bool UseCoordinate() => UseCoordinates;

            public static bool UseCoordinates { get; set; }
        }

        /// <summary>The labelled grid lines across (at x = key) and up (at y = key); null shows none.</summary>
        public List<KeyValuePair<double, string>> Xgrid { get; set; }

        public List<KeyValuePair<double, string>> Ygrid { get; set; }

        /// <summary>The names of the grid's horizontal and vertical axes.</summary>
        public string XAxisLabel { get; set; }

        public string YAxisLabel { get; set; }

        public bool Visible { get; set; } = true;

        public bool TooltipVisible { get; set; } = true;

        /// <summary>How near, in drawing units, the pointer must be to a grid line to be on it.</summary>
        public double Tolerance { get; set; } = 0.05;

        public bool IsSnappedX => snappedX != null;

        public bool IsSnappedY => snappedY != null;

        private GridLineInfo snappedX;
        private GridLineInfo snappedY;

        /// <summary>The grid lines through the point (across first, then up).</summary>
        public IEnumerable<GridLineInfo> GridLineUnderPoint(Point point)
        {
            var across = Near(Xgrid, point.X, GridLineType.X);
            if (across != null) yield return across;
            var up = Near(Ygrid, point.Y, GridLineType.Y);
            if (up != null) yield return up;
        }

        /// <summary>The point moved onto the grid lines near it, across and/or up as the filter allows.</summary>
        public Point GetSnapToGridPosition(Point point, GridSnapFilter filter)
        {
            snappedX = filter == GridSnapFilter.ONLY_Y ? null : Near(Xgrid, point.X, GridLineType.X);
            snappedY = filter == GridSnapFilter.ONLY_X ? null : Near(Ygrid, point.Y, GridLineType.Y);
            return new Point(snappedX != null ? snappedX.gridPositionInMillimeter / 1000 : point.X,
                snappedY != null ? snappedY.gridPositionInMillimeter / 1000 : point.Y);
        }

        /// <summary>Marks the grid lines near the point as the current snap.</summary>
        public void HighlightGridLine(Point point, GridSnapFilter filter) => GetSnapToGridPosition(point, filter);

        /// <summary>The grid line last snapped to of that type (X: a line across, Y: a line up).</summary>
        public GridLineInfo CurrentSnap(GridLineType type) =>
            type == GridLineType.X ? snappedX : type == GridLineType.Y ? snappedY : snappedX ?? snappedY;

        private GridLineInfo Near(List<KeyValuePair<double, string>> lines, double value, GridLineType type)
        {
            if (lines == null) return null;
            var sorted = lines.OrderBy(l => l.Key).ToList();
            var i = sorted.FindIndex(l => System.Math.Abs(l.Key - value) <= Tolerance);
            if (i < 0) return null;
            return new GridLineInfo
            {
                gridLabel = sorted[i].Value,
                axisLabel = type == GridLineType.X ? "Y" : "Z",
                gridType = type,
                gridPositionInMillimeter = sorted[i].Key * 1000,
                gridDistInMillimeterToPrev = i > 0 ? (sorted[i].Key - sorted[i - 1].Key) * 1000 : 0,
                gridDistInMillimeterToNext = i + 1 < sorted.Count ? (sorted[i + 1].Key - sorted[i].Key) * 1000 : 0,
            };
        }
    }
}
