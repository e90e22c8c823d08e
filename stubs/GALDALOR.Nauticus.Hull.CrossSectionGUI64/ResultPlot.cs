// Stand-in for the classic cross-section GUI's result plot (ResultPlot, Sheet, DrawMode of
// GALDALOR.Nauticus.Hull.CrossSectionGUI64.dll, which no part holds): draws a cross-section's panel segments in the y-z plane
// fitted to the picture, and in plate or stiffener mode colours each plate (line) or stiffener (dot) by its value in the
// result table's current column (in the row named by panel and object), from blue (column minimum) to red (maximum).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public enum DrawMode { None, PlateMode, StiffenerMode }

    public enum EnumPlotType { GlobalPlot }

    public enum EnumScanningType { ScanElementsOnly }

    public class ResultPlot
    {
        public EnumPlotType PlotType { get; set; }
        public EnumScanningType ScanningType { get; set; }
        public Sheet Sheet { get; set; }

        public void GeneratePlateGraphics(MCrossSection crossSection, MTable table) =>
            Generate(crossSection.Panels.SelectMany(p => p.Plates).Cast<MPanelObject>(), table);

        public void GenerateStiffenerGraphics(MCrossSection crossSection, MTable table) =>
            Generate(crossSection.Panels.SelectMany(p => p.Stiffeners).Cast<MPanelObject>(), table);

        /// <summary>
        /// Takes each object's value from the table row whose row id is its panel's script id followed by its own, compared
        /// without spaces and case (as the result rows are matched to plates and stiffeners).
        /// </summary>
        private void Generate(IEnumerable<MPanelObject> objects, MTable table)
        {
            string Key(object id) => id.ToString().Replace(" ", "").ToLower();
            var rows = new Dictionary<string, MRow>();
            foreach (var row in table.Rows)
                if (!rows.ContainsKey(Key(row.Cells[table.TableInfo.RowIDColumn])))
                    rows[Key(row.Cells[table.TableInfo.RowIDColumn])] = row;
            Sheet.Values.Clear();
            foreach (var o in objects)
                if (rows.TryGetValue(Key(o.Parent.ScriptId + o.ScriptId), out var row))
                    Sheet.Values[o] = Convert.ToDouble(row.Cells[table.TableInfo.CurrentColumn]);
            var column = table.TableInfo.Columns[table.TableInfo.CurrentColumn];
            Sheet.Min = column.Min <= column.Max ? column.Min : Sheet.Values.Values.DefaultIfEmpty().Min();
            Sheet.Max = column.Min <= column.Max ? column.Max : Sheet.Values.Values.DefaultIfEmpty().Max();
        }
    }

    public class Sheet
    {
        internal readonly Dictionary<MPanelObject, double> Values = new Dictionary<MPanelObject, double>();
        internal double Min, Max;

        public Rectangle DrawRect { get; set; }
        public object ViewCase { get; set; }
        private object _selected;

        public void OnSelectObject(object selected, object sender) => _selected = selected;

        public void DrawCrossSectionWithMode(Graphics graphics, Rectangle rect, DrawMode mode, MCrossSection crossSection, CrossSectionComponent component)
        {
            if (crossSection == null)
                return;
            var segments = crossSection.Panels.SelectMany(p => p.Segments).ToList();
            var points = segments.SelectMany(s => new[] { s.StartPoint, s.EndPoint }).ToList();
            if (points.Count == 0)
                return;
            double minY = points.Min(p => p.Y), maxY = points.Max(p => p.Y), minZ = points.Min(p => p.Z), maxZ = points.Max(p => p.Z);
            var scale = 0.9 * Math.Min(rect.Width / Math.Max(maxY - minY, 1e-9), rect.Height / Math.Max(maxZ - minZ, 1e-9));
            PointF At(MPoint p) => new PointF((float)(rect.X + rect.Width / 2.0 + (p.Y - (minY + maxY) / 2) * scale),
                (float)(rect.Y + rect.Height / 2.0 - (p.Z - (minZ + maxZ) / 2) * scale));

            foreach (var s in segments)
                graphics.DrawLine(Pens.Black, At(s.StartPoint), At(s.EndPoint));
            if (mode == DrawMode.None)
                return;
            foreach (var entry in Values)
            {
                var t = Max > Min ? Math.Max(0, Math.Min(1, (entry.Value - Min) / (Max - Min))) : 0;
                var colour = Color.FromArgb((int)(255 * t), 0, (int)(255 * (1 - t)));
                if (mode == DrawMode.PlateMode)
                    using (var pen = new Pen(colour, 3))
                        graphics.DrawLine(pen, At(entry.Key.StartPoint), At(entry.Key.EndPoint));
                else
                    using (var brush = new SolidBrush(colour))
                    {
                        var p = At(entry.Key.Position);
                        graphics.FillEllipse(brush, p.X - 4, p.Y - 4, 8, 8);
                    }
            }
        }
    }
}
