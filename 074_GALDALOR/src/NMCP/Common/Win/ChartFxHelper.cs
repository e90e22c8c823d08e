/*
 * Static helpers for ChartFX WinForms charts, in three groups. The export pair resizes a chart and
 * shrinks its fonts by the screen DPI scale, logging each font swap in a ChartExportLayoutState.
 * The restore call must get that same state back to reset the dock, size and fonts and to dispose
 * the temporary fonts. The axis routines pick round step sizes, label decimals and snapped bounds
 * for linear Y and X axes, and power-of-ten bounds for logarithmic Y axes. The rest build arrow
 * and text annotations as polygon vertex lists attached by alignment, or draw straight lines as
 * extra chart series.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ChartFX.WinForms;
using ChartFX.WinForms.Annotation;
using StringAlignment = System.Drawing.StringAlignment;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Apart from the three shared fonts this class keeps no state; each method acts only on the
    /// chart or annotation collection passed in.
    /// </summary>
    public static class ChartFxHelper
    {
        /// <summary>
        /// Export width in pixels offered to callers; no method in this class reads it, because
        /// FormatChartForDeterministicRtfExport takes the width as a parameter.
        /// </summary>
        public const int DefaultExportWidthPx = 800;
        /// <summary>
        /// Shared regular fonts at 9, 10 and 7 points; the trailing 0 in each constructor call is
        /// the GDI character set byte.
        /// </summary>
        public static readonly System.Drawing.Font BaseFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        public static readonly System.Drawing.Font TitleFont = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
        public static readonly System.Drawing.Font LegendBoxFont = new Font("Microsoft Sans Serif", 7F, FontStyle.Regular, GraphicsUnit.Point, 0);

        /// <summary>
        /// Prepares a chart for export. It captures dock and size, undocks, applies the export size
        /// and then shrinks fonts against the screen DPI. The returned state must later go to
        /// RestoreAfterDpiIndependentExport. isTvcChart adds a right plot margin and a legend font
        /// change.
        /// </summary>
        public static ChartExportLayoutState FormatChartForDeterministicRtfExport(Chart chartResult, int exportWidthPx, int? exportHeightPx = null, bool isTvcChart = false)
        {
            if (chartResult == null)
            {
                // A null chart gives a null state, and RestoreAfterDpiIndependentExport does
                // nothing when handed that null.
                return null;
            }

            // Captured before any change, so it holds the on-screen dock and size that the restore
            // call puts back.
            var state = new ChartExportLayoutState(chartResult.Dock, chartResult.Width, chartResult.Height);
            // A docked control takes its size from its parent's layout, so docking is cleared
            // first; otherwise the width and height set below would not hold.
            chartResult.Dock = DockStyle.None;
            chartResult.Width = exportWidthPx;

            // An explicit height wins. Otherwise the original aspect ratio is kept, so a 400x300
            // chart exported 800 wide becomes 800x600. If either original side is zero or less,
            // the height is left as it was.
            if (exportHeightPx.HasValue)
            {
                // Clamped to at least 1 pixel, so a zero or negative request still yields a
                // drawable height.
                chartResult.Height = Math.Max(1, exportHeightPx.Value);
            }
            else if (state.Width > 0 && state.Height > 0)
            {
                // Rounded to the nearest pixel; e.g. 500 wide from an original 300x200 gives
                // 500*200/300 = 333.3, so 333.
                chartResult.Height = Math.Max(1, (int)Math.Round(exportWidthPx * (double)state.Height / state.Width));
            }
            // Each font swap made here is appended to state.FontChanges, which is what the restore
            // call walks.
            NormalizeFontsForDpiIndependentExport(chartResult, state, isTvcChart);
            return state;
        }

        /// <summary>
        /// Undoes FormatChartForDeterministicRtfExport. It puts back dock, width and height, then
        /// rebuilds each recorded original font from its snapshot, hands it to the recorded setter
        /// and disposes the scaled font. The right plot margin set for TVC charts is not in the
        /// state, so it stays as the export left it.
        /// </summary>
        public static void RestoreAfterDpiIndependentExport(Chart chartResult, ChartExportLayoutState state)
        {
            if (chartResult == null || state == null)
            {
                return;
            }

            chartResult.Dock = state.Dock;
            chartResult.Width = state.Width;
            chartResult.Height = state.Height;
            // Entries are replayed in recording order: chart font, titles, annotation texts, then
            // the legend box.
            foreach (var fontChange in state.FontChanges)
            {
                if (fontChange?.Setter == null)
                {
                    continue;
                }

                // A failure while rebuilding the font or running the setter is swallowed, so the
                // remaining entries are still restored.
                if (fontChange.OriginalSnapshot != null)
                {
                    try
                    {
                        var restoredFont = fontChange.OriginalSnapshot.CreateFont();
                        fontChange.Setter(restoredFont);
                    }
                    catch
                    {
                        // best effort only
                    }
                }

                // Disposed only after the original font has been handed back, so a successful
                // restore never leaves the element holding a disposed font.
                fontChange.ScaledFont?.Dispose();
            }
        }

        /// <summary>
        /// Divides each handled font's point size by DPI/96 so the text keeps the pixel size it
        /// would have at 96 DPI. At 144 DPI the scale is 1.5, and a 9-point font (12 px at 96 DPI)
        /// becomes 6 points, still 12 px. It covers the chart font, titles and annotation texts,
        /// plus margin and legend for TVC charts.
        /// </summary>
        private static void NormalizeFontsForDpiIndependentExport(Chart chartResult, ChartExportLayoutState state, bool isTvcChart = false)
        {
            if (chartResult == null || state == null)
            {
                return;
            }

            // 96 is the baseline DPI and also the fallback when no Graphics can be created; that
            // gives scale 1 and skips all changes.
            float dpi = 96f;
            try
            {
                using (var graphics = chartResult.CreateGraphics())
                {
                    // Only the horizontal DPI is read; the vertical DPI is not consulted.
                    dpi = graphics.DpiX;
                }
            }
            catch
            {
                dpi = 96f;
            }

            float scale = dpi / 96f;
            // A scale within 0.001 of 1 counts as 96 DPI. In that case nothing is scaled, the TVC
            // margin and legend steps are skipped, and no repaint is forced.
            if (scale <= 0f || Math.Abs(scale - 1f) < 0.001f)
            {
                return;
            }

            // The lambda captures the chart, so the recorded setter can later write the original
            // font back to it.
            ScaleFontProperty(state, chartResult.Font, f => chartResult.Font = f, scale);

            for (int i = 0; i < chartResult.Titles.Count; i++)
            {
                var title = chartResult.Titles[i];
                if (title == null)
                {
                    continue;
                }

                // The title variable is declared inside the loop body, so each lambda captures its
                // own title and each recorded setter targets the right one.
                ScaleFontProperty(state, title.Font, f => title.Font = f, scale);
            }

            // Extensions are enumerated untyped. Only Annotations extensions are searched, and
            // within them only AnnotationText items get new fonts; other annotation kinds keep
            // theirs.
            foreach (var extensionObj in chartResult.Extensions.Cast<object>())
            {
                if (extensionObj is Annotations annotations)
                {
                    foreach (var obj in annotations.List.Cast<object>())
                    {
                        if (obj is AnnotationText annotationText)
                        {
                            ScaleFontProperty(state, annotationText.Font, f => annotationText.Font = f, scale);
                            // Refresh after the swap makes the annotation pick up its new font
                            // size.
                            annotationText.Refresh();
                        }
                    }
                }
            }

            if (isTvcChart)
            {
                // Sets the right plot margin to half the measured width of the axis X maximum
                // label, plus one pixel. It is measured with the chart font already scaled above,
                // which is why it comes after that step.
                chartResult.PlotAreaMargin.Right = CalculateRightMarginForAxisXLabel(chartResult);

                if (chartResult.LegendBox != null)
                {
                    // The legend font is reached through reflection, so it changes only if the
                    // legend object has a readable and writable Font property of type Font.
                    ScaleObjectFontPropertyByReflection(state, chartResult.LegendBox, scale);
                }
            }

            // Invalidate followed by Update forces an immediate repaint, so the chart is drawn
            // with its new size and fonts before the caller exports it.
            chartResult.Invalidate();
            chartResult.Update();
        }

        /// <summary>
        /// Replaces one font, through the given setter, with a copy whose point size is divided by
        /// scale. It records the setter, a snapshot of the original and the new font so the swap
        /// can be undone. Null inputs, a non-positive scale or a failed Font construction leave the
        /// element untouched and record nothing.
        /// </summary>
        private static void ScaleFontProperty(ChartExportLayoutState state, Font originalFont, Action<Font> setter, float scale)
        {
            if (state == null || originalFont == null || setter == null || scale <= 0f)
            {
                return;
            }

            var snapshot = FontSnapshot.FromFont(originalFont);
            if (snapshot == null)
            {
                return;
            }

            // E.g. 10 points at scale 1.25 gives 8 points.
            float scaledSize = originalFont.SizeInPoints / scale;
            if (scaledSize <= 0)
            {
                return;
            }

            Font scaledFont;
            try
            {
                scaledFont = snapshot.CreateFont(scaledSize);
            }
            catch
            {
                return;
            }

            // The record is added only after the setter returns, so a setter that throws leaves no
            // entry to restore.
            setter(scaledFont);
            state.FontChanges.Add(new FontChange(setter, snapshot, scaledFont));
        }

        /// <summary>
        /// Looks up a public property named Font whose declared type is exactly Font and that can
        /// be read and written. A missing property, a getter exception or a null font ends quietly.
        /// The setter passed on swallows SetValue errors, so both the scaling and the later restore
        /// are best effort for such objects.
        /// </summary>
        private static void ScaleObjectFontPropertyByReflection(ChartExportLayoutState state, object target, float scale)
        {
            if (state == null || target == null || scale <= 0f)
            {
                return;
            }

            var prop = target.GetType().GetProperty("Font");
            if (prop == null || prop.PropertyType != typeof(Font) || !prop.CanRead || !prop.CanWrite)
            {
                return;
            }

            Font currentFont;
            try
            {
                currentFont = prop.GetValue(target, null) as Font;
            }
            catch
            {
                return;
            }

            if (currentFont == null)
            {
                return;
            }

            ScaleFontProperty(state, currentFont, f =>
            {
                try
                {
                    prop.SetValue(target, f, null);
                }
                catch
                {
                    // best effort only
                }
            }, scale);
        }

        /// <summary>
        /// Holds the pre-export dock, width and height and the ordered list of font swaps. The
        /// constructor is internal, so outside this assembly an instance comes only from
        /// FormatChartForDeterministicRtfExport.
        /// </summary>
        public sealed class ChartExportLayoutState
        {
            internal ChartExportLayoutState(DockStyle dock, int width, int height)
            {
                Dock = dock;
                Width = width;
                Height = height;
                FontChanges = new List<FontChange>();
            }

            internal DockStyle Dock { get; private set; }
            internal int Width { get; private set; }
            internal int Height { get; private set; }
            /// <summary>
            /// Filled by ScaleFontProperty in call order and read back by
            /// RestoreAfterDpiIndependentExport.
            /// </summary>
            internal List<FontChange> FontChanges { get; private set; }
        }

        /// <summary>
        /// One recorded swap: the setter that writes a font to its owner, the values of the
        /// original font, and the temporary scaled font the restore call disposes.
        /// </summary>
        internal sealed class FontChange
        {
            internal FontChange(Action<Font> setter, FontSnapshot originalSnapshot, Font scaledFont)
            {
                Setter = setter;
                OriginalSnapshot = originalSnapshot;
                ScaledFont = scaledFont;
            }

            internal Action<Font> Setter { get; private set; }
            internal FontSnapshot OriginalSnapshot { get; private set; }
            internal Font ScaledFont { get; private set; }
        }

        /// <summary>
        /// Keeps a font's family name, point size, style, GDI character set and vertical flag, so a
        /// new Font can be built from values without keeping the original object.
        /// </summary>
        internal sealed class FontSnapshot
        {
            private FontSnapshot(string familyName, float sizeInPoints, FontStyle style, byte gdiCharSet, bool gdiVerticalFont)
            {
                FamilyName = familyName;
                SizeInPoints = sizeInPoints;
                Style = style;
                GdiCharSet = gdiCharSet;
                GdiVerticalFont = gdiVerticalFont;
            }

            internal string FamilyName { get; private set; }
            internal float SizeInPoints { get; private set; }
            internal FontStyle Style { get; private set; }
            internal byte GdiCharSet { get; private set; }
            internal bool GdiVerticalFont { get; private set; }

            internal static FontSnapshot FromFont(Font font)
            {
                if (font == null)
                {
                    return null;
                }

                // The size is always taken in points, whatever unit the source font uses, which
                // matches the GraphicsUnit.Point that CreateFont passes.
                return new FontSnapshot(font.FontFamily.Name, font.SizeInPoints, font.Style, font.GdiCharSet, font.GdiVerticalFont);
            }

            /// <summary>
            /// With no argument this rebuilds the original size; a given size replaces it. Zero or
            /// negative sizes become 1 point, so the Font constructor always gets a positive size.
            /// </summary>
            internal Font CreateFont(float? sizeInPoints = null)
            {
                float size = sizeInPoints ?? SizeInPoints;
                if (size <= 0)
                {
                    size = 1f;
                }

                return new Font(FamilyName, size, Style, GraphicsUnit.Point, GdiCharSet, GdiVerticalFont);
            }
        }

        /// <summary>
        /// To make sure that the Y axis doesn't have percision issues when being draw.
        /// PF chart settings: https://cdn.chartfx.com/Help/Default.htm
        /// </summary>
        /// <param name="maxValue"></param>
        /// <param name="minValue"></param>
        /// <param name="chartresult"></param>
        public static void AdjustYaxisScales(double maxValue, double minValue, Chart chartresult)
        {
            Chart chartBoxplot = chartresult;
            double max = maxValue;
            double min = minValue;

            // The range picks a step and label decimals from a 1-2-5 ladder. From 1E-04 up to
            // 500000 this gives about 5 to 10 major intervals; e.g. min 0.3 and max 1.7 give range
            // 1.4, step 0.2 and one decimal, so 7 intervals.
            double yRange = max - min;

            double step = 0;
            // Stays 1 for every range of 5 or more, so labels on wide ranges still show one
            // decimal place.
            int decimals = 1;
            // Any range below 1E-04 lands here, including zero, and also a negative range when max
            // is below min.
            if (yRange < 1E-04)
            {
                step = 0.00001;
                decimals = 5;
            }
            else if (yRange < 2E-04)
            {
                step = 0.00002;
                decimals = 5;
            }
            else if (yRange < 5E-04)
            {
                step = 0.00005;
                decimals = 5;
            }
            else if (yRange < 0.001)
            {
                step = 0.0001;
                decimals = 4;
            }
            else if (yRange < 0.002)
            {
                step = 0.0002;
                decimals = 4;
            }
            else if (yRange < 0.005)
            {
                step = 0.0005;
                decimals = 4;
            }
            else if (yRange < 0.01)
            {
                step = 0.001;
                decimals = 3;
            }
            else if (yRange < 0.02)
            {
                step = 0.002;
                decimals = 3;
            }
            else if (yRange < 0.05)
            {
                step = 0.005;
                decimals = 3;
            }
            else if (yRange < 0.1)
            {
                step = 0.01;
                decimals = 2;
            }
            else if (yRange < 0.2)
            {
                step = 0.02;
                decimals = 2;
            }
            else if (yRange < 0.5)
            {
                step = 0.05;
                decimals = 2;
            }
            else if (yRange < 1.0)
            {
                step = 0.1;
                decimals = 1;
            }
            else if (yRange < 2.0)
            {
                step = 0.2;
                decimals = 1;
            }
            else if (yRange < 5.0)
            {
                step = 0.5;
                decimals = 1;
            }
            else if (yRange < 10)
            {
                step = 1;
            }
            else if (yRange < 20)
            {
                step = 2;
            }
            else if (yRange < 50)
            {
                step = 5;
            }
            else if (yRange < 100)
            {
                step = 10;
            }
            else if (yRange < 200)
            {
                step = 20;
            }
            else if (yRange < 500)
            {
                step = 50;
            }
            else if (yRange < 1000)
            {
                step = 100;
            }
            else if (yRange < 2000)
            {
                step = 200;
            }
            else if (yRange < 5000)
            {
                step = 500;
            }
            else if (yRange < 10000)
            {
                step = 1000;
            }
            else if (yRange < 20000)
            {
                step = 2000;
            }
            else if (yRange < 50000)
            {
                step = 5000;
            }
            else if (yRange < 100000)
            {
                step = 10000;
            }
            else if (yRange < 200000)
            {
                step = 20000;
            }
            else if (yRange < 500000)
            {
                step = 50000;
            }
            else
            {
                // Above 500000 the step comes from CalculateStep; a range of 1,000,000 gives
                // 125000.
                step = CalculateStep(min, max);
            }

            // A zero range gets step 1 instead of the tiny first-bracket step. The min and max
            // written below are then fixed at -1 and 1, whatever the value is.
            if (yRange == 0)
            {
                step = 1;
            }

            // Bounds snap outward to multiples of step. The int cast truncates toward zero, so a
            // positive min already rounds down and only a negative remainder needs one more step
            // down; max moves up a step whenever it is off a multiple. Min 0.3 and max 1.7 with
            // step 0.2 give quotients 1 and 8 with remainders 0.1 each, so the axis runs 0.2 to
            // 1.8. Min -0.3 gives -1 and remainder -0.1, so the axis starts at -0.4.
            double minY2 = min / step;
            double maxY2 = max / step;
            int minY = (int)minY2;
            int maxY = (int)maxY2;
            double rems = min - minY * step;
            double remm = max - maxY * step;
            if (rems < 0)
            {
                minY -= 1;
            }
            if (remm > 0)
            {
                maxY += 1;
            }
            double minscale = step * minY;
            double maxscale = step * maxY;
            // Equal min and max give a fixed axis from -1 to 1, independent of the data value.
            chartBoxplot.AxisY.Min = max == min ? -1 : minscale;
            chartBoxplot.AxisY.Max = max == min ? 1 : maxscale;
            chartBoxplot.AxisY.Step = step;
            // Minor ticks fall halfway between major ticks.
            chartBoxplot.AxisY.MinorStep = step / 2;
            chartBoxplot.AxisY.LabelsFormat.Decimals = decimals;
            // Ranges up to 500000 keep the bounds just set. Wider ones let the chart's autoscale
            // recompute the scale once, and then autoscale is switched off again so that scale
            // stays fixed.
            if (yRange <= 500000)
            {
                return;
            }
            chartBoxplot.AxisY.AutoScale = true;
            chartBoxplot.AxisY.AdjustScale();
            chartBoxplot.AxisY.AutoScale = false;
        }

        /// <summary>
        /// To get series with red line colors, and remove those series colors
        /// </summary>
        /// <param name="chartResult"></param>
        public static void RemoveSeriesRedColor(Chart chartResult, List<bool> isCriteriaLines)
        {
            // Every series colored exactly Color.Red, except those flagged as criteria lines, gets
            // a near-red color. A random 10 to 253 is added to the packed ARGB value of red, which
            // only fills the blue byte; adding 10 gives red 255, green 0, blue 10. Pure red then
            // remains only on the criteria lines.
            System.Random rnd = new System.Random();
            // is criteria line, then is the red, do non modify the color;
            if (isCriteriaLines != null)
            {
                for (int i = 0; i < chartResult.Series.Count; i++)
                {
                    // Flags match series by index; series past the end of the flag list count as
                    // not being criteria lines.
                    if (i < isCriteriaLines.Count && isCriteriaLines[i]) continue;
                    if (chartResult.Series[i].Color == Color.Red)
                    {
                        chartResult.Series[i].Color = Color.FromArgb(Color.Red.ToArgb() + rnd.Next(10, 254));
                    }
                }
            }
            else
            {
                // Without a flag list, every red series is changed.
                for (int i = 0; i < chartResult.Series.Count; i++)
                {
                    if (chartResult.Series[i].Color == Color.Red)
                    {
                        chartResult.Series[i].Color = Color.FromArgb(Color.Red.ToArgb() + rnd.Next(10, 254));
                    }
                }
            }
        }


        /// <summary>
        /// Chart results as png
        /// </summary>
        /// <param name="chartResult"></param>
        public static void FormatChartFigure(Chart chartResult)
        {
            // Sets the chart font to 8-point Verdana and fixes the export image size to the
            // chart's current pixel size, so an exported image has the on-screen dimensions at
            // call time.
            int ChartPortWidth = chartResult.Width;
            int ChartPortHeight = chartResult.Height;
            // A new Font object is created and assigned on each call.
            chartResult.Font = new System.Drawing.Font("Verdana", 8, FontStyle.Regular);
            chartResult.ExportImageSize = new Size(ChartPortWidth, ChartPortHeight);
            chartResult.ResumeLayout();
        }



        /// <summary>
        /// Adjusts the Y axis limits to powers of ten for a logarithmic Y axis.
        /// </summary>
        /// <param name="yMax"></param>
        /// <param name="yMin"></param>
        /// <param name="chartResult"></param>
        /// <param name="both"></param>
        public static void AdjustYaxisScalesLogBase(double yMax, double yMin, Chart chartResult, bool both = false)
        {
            // Only when both is true is the lower bound touched. A yMin from 10 up to, but not
            // including, 100000 is rounded down to its power of ten, e.g. 350 gives 100; anything
            // else, including values below 10, switches to autoscale.
            if (both)
            {
                if (yMin >= 10 && yMin < 100)
                {
                    chartResult.AxisY.Min = 10;
                }
                else if (yMin >= 100 && yMin < 1000)
                {
                    chartResult.AxisY.Min = 100;
                }
                else if (yMin >= 1000 && yMin < 10000)
                {
                    chartResult.AxisY.Min = 1000;
                }
                else if (yMin >= 10000 && yMin < 100000)
                {
                    chartResult.AxisY.Min = 10000;
                }
                else
                {
                    // Autoscale stays on after this branch, and the Max assignment below still
                    // runs.
                    chartResult.AxisY.AutoScale = true;
                    chartResult.AxisY.AdjustScale();
                }
            }
            // The upper bound rises to the next power of ten above yMax, so an exact power moves
            // up one decade: 350 gives 1000, and 100 also gives 1000. Values below 10 or from
            // 1000000 upward fall back to autoscale.
            if (yMax >= 10 && yMax < 100)
            {
                chartResult.AxisY.Max = 100;
            }
            else if (yMax >= 100 && yMax < 1000)
            {
                chartResult.AxisY.Max = 1000;
            }
            else if (yMax >= 1000 && yMax < 10000)
            {
                chartResult.AxisY.Max = 10000;
            }
            else if (yMax >= 10000 && yMax < 100000)
            {
                chartResult.AxisY.Max = 100000;
            }
            else if (yMax >= 100000 && yMax < 1000000)
            {
                chartResult.AxisY.Max = 1000000;
            }
            else
            {
                chartResult.AxisY.AutoScale = true;
                chartResult.AxisY.AdjustScale();
            }
        }

        /// <summary>
        /// Adjust X-axis scale with dynamic step size based on data range
        /// For X-axis: X values are always the primary data values (0, 0.2, 0.5, 0.8, etc.)
        /// </summary>
        /// <param name="minValue">Minimum X value</param>
        /// <param name="maxValue">Maximum X value</param>
        /// <param name="chartResult">Chart to adjust</param>
        public static void AdjustXaxisScales(double minValue, double maxValue, Chart chartResult)
        {
            // Sets fixed X axis bounds snapped to multiples of a step near range/15, with minor
            // ticks at one fifth of the step. A zero or reversed range hands the axis to
            // autoscale.
            if (chartResult == null) return;
            
            // Calculate data range
            double xRange = maxValue - minValue;
            
            // If range is zero or negative, use default auto-scaling
            if (xRange <= 0)
            {
                chartResult.AxisX.AutoScale = true;
                chartResult.AxisX.AdjustScale();
                return;
            }
            
            // Calculate optimal step size based on range
            double step = CalculateXaxisStep(minValue, maxValue);
            
            // Calculate appropriate decimal places based on range
            int decimals = CalculateXaxisDecimals(xRange);
            
            // Calculate axis boundaries to accommodate data range with extra steps on both sides
            double minStep = minValue / step;
            // Uses the same outward snapping as AdjustYaxisScales. Min 2 and max 47 give step 5
            // and 1 decimal. 2/5 truncates to 0 with remainder 2, so min stays 0; 47/5 truncates
            // to 9 with remainder 2, so max becomes 50.
            double maxStep = maxValue / step;
            int minX = (int)minStep;
            int maxX = (int)maxStep;
            double remainder_min = minValue - minX * step;
            double remainder_max = maxValue - maxX * step;
            
            // Add extra steps on both sides to ensure axis extends beyond data range
            if (remainder_min < 0)
            {
                minX -= 1;
            }
            if (remainder_max > 0)
            {
                maxX += 1;
            }
            
            double minscale = step * minX;
            double maxscale = step * maxX;
            // Unlike the Y routine, no autoscale pass follows, so these bounds are final.
            chartResult.AxisX.Min = minscale;
            chartResult.AxisX.Max = maxscale;
            chartResult.AxisX.Step = step;
            chartResult.AxisX.MinorStep = step / 5; // Smaller minor step
            chartResult.AxisX.LabelsFormat.Decimals = decimals;
        }

        /// <summary>
        /// Calculate optimal step size for X-axis based on data range with support for very small ranges
        /// </summary>
        /// <param name="min">Minimum X value</param>
        /// <param name="max">Maximum X value</param>
        /// <returns>Optimal step size</returns>
        public static double CalculateXaxisStep(double min, double max)
        {
            // Aims for about 15 intervals: the target range/15 is rounded up to the first of 1, 2,
            // 2.5, 5 or 10 times its power of ten. That power is at most the target and ten times
            // it is larger, so the loop always finds a candidate. Range 45 gives target 3, base 1
            // and step 5; range 0.8 gives target about 0.053, base 0.01 and step 0.1.
            double range = max - min;
            // Zero or reversed ranges return 1 before Log10 is reached.
            if (range <= 0) return 1.0;
            
            // Target approximately 15 ticks
            double targetStep = range / 15.0;
            
            // Find the order of magnitude
            double magnitude = Math.Floor(Math.Log10(targetStep));
            double baseUnit = Math.Pow(10, magnitude);
            
            // Try different multipliers to find the best step size
            double[] multipliers = new double[] { 1, 2, 2.5, 5, 10 };
            double bestStep = baseUnit;
            
            foreach (double multiplier in multipliers)
            {
                double candidateStep = multiplier * baseUnit;
                if (candidateStep >= targetStep)
                {
                    bestStep = candidateStep;
                    break;
                }
            }
            
            return bestStep;
        }
        
        /// <summary>
        /// Calculate appropriate decimal places for X-axis labels based on data range
        /// </summary>
        /// <param name="range">Data range (max - min)</param>
        /// <returns>Number of decimal places to display</returns>
        private static int CalculateXaxisDecimals(double range)
        {
            // Returns 2 minus the floor of the range's base-ten logarithm, never below 0. Range
            // 0.5 gives 3, range 5 gives 2, range 45 gives 1, and any range of 100 or more gives
            // 0.
            if (range <= 0) return 0;
            
            // For ranges like 0.3-0.8 (range=0.5), need 2 decimal places for proper labeling
            int decimals = (int)Math.Floor(Math.Log10(range));
            return Math.Max(0, 2 - decimals);
        }
        
        public static void CalculateXaxisStepAndDecimals(double min, double max, out double minor, out double major, out int decimals)
        {
            // Returns the step, minor step and decimals that AdjustXaxisScales would apply,
            // without touching a chart; min 2 and max 47 give major 5, minor 1 and 1 decimal.
            double range = max - min;
            major = CalculateXaxisStep(min, max);
            decimals = CalculateXaxisDecimals(range);
            minor = major / 5;
        }
        /// <summary>
        /// Must use by X Axis
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="minor"></param>
        /// <param name="major"></param>
        /// <param name="decimals"></param>
        public static void AdjustXaxisStepAndDecimals(double min, double max, out double minor, out double major, out int decimals)
        {
            // Takes its major step from CalculateStep rather than CalculateXaxisStep, so the steps
            // are coarser. For min 0 and max 3: the log floor is 0, so decimals is 2, major is 0.5
            // where CalculateXaxisStep would give 0.2, and minor is 0.1.
            double ll = Math.Floor(Math.Log10(max - min));
            major = CalculateStep(min, max);
            decimals = Math.Max(0, 2 - (int)ll);
            minor = major / 5;
        }

        /// <summary>
        /// Starts from the power of ten at or below the range and halves it until 2.5 steps fit in
        /// the range, at most five times. A positive range needs one or two halvings: range 3 gives
        /// major 0.5, while range 1.1 needs a second one and gives 0.25. Range 3 also gets minor
        /// 0.05 and 2 decimals.
        /// </summary>
        public static void AdjustStepAndDecimals(double min, double max, out double minor, out double major, out int decimals)
        {
            double range = max - min;
            int ll = (int)Math.Floor(Math.Log10(range));
            major = Math.Pow(10, ll);
            int i = 0;
            while (true)
            {
                major /= 2;
                i++;
                if (major * 2.5 <= range || i >= 5)
                {
                    break;
                }
            }

            decimals = Math.Max(0, 2 - ll);
            minor = major / 10;
        }
        /// <summary>
        /// Halves the power of ten at or below the range until at least five fit, at most five
        /// times. A result of 5 or more is then rounded down to a multiple of 5. Range 1,000,000
        /// goes 500000, 250000, 125000 and keeps 125000. Range 100 reaches 12.5, which rounds down
        /// to 10. Range 3 reaches 0.5, and since 0.5/5 truncates to 0, 0.5 is returned unrounded.
        /// </summary>
        public static double CalculateStep(double min, double max)
        {
            double range_x = max - min;
            var l1 = Math.Floor(Math.Log10(range_x));
            double ivl_x = Math.Pow(10, l1);
            int i = 0;
            while (range_x / ivl_x < 5 && i < 5)
            {
                ivl_x /= 2;
                i++;
            }
            var yStep = (int)(ivl_x / 5);
            return yStep <= 0 ? ivl_x : yStep * 5;
        }

        /// <summary>
        /// Returns a Y value below the axis maximum. It is one major step down when more than five
        /// steps fit, 0.7 of a step otherwise. With no step it is 1.5 minor steps down, or 82% of
        /// the way from min to max if neither is set. For min 0 and max 10: step 1 gives 9, step 5
        /// gives 6.5, no steps give 8.2, and only minor step 2 gives 7.
        /// </summary>
        public static double CalculateVerticalPositionInYAxis(double min, double max, double step, double minorStep = 0)
        {
            if (step == 0)
            {
                // when LabelsRotationVertical269 is on, but step is not set  include minorstep to adjust
                if (minorStep == 0)
                {
                    return min + 0.82 * (max - min);
                }
                else
                {
                    return max - 1.5 * minorStep;
                }
            }
            if ((max - min) / step > 5)
            {
                return max - 1.0 * step;
            }
            else
            {
                return max - 0.7 * step;
            }
        }
        
        /// <summary>
        /// Calculate right margin needed to accommodate maximum X-axis labels
        /// </summary>
        /// <param name="chartResult">Target chart</param>
        /// <returns>Right margin in pixels</returns>
        public static int CalculateRightMarginForAxisXLabel(Chart chartResult)
        {
            // Returns half the measured width of the largest axis X label plus one pixel, never
            // less than 15. A label 40 pixels wide gives 21, while one 20 wide gives the floor of
            // 15; a null chart or any exception also gives 15.
            if (chartResult == null) return 15;
            
            try
            {
                // Get the maximum X value from axis configuration (not essential in actual data)
                double maxXValue = chartResult.AxisX.Max;
                
                // Format the maximum value with the same settings as axis labels
                string formatString;
                ValueFormat format = chartResult.AxisX.LabelsFormat;
                
                // Only the Scientific axis format maps to E; every other format is measured as N,
                // which adds group separators per the current culture.
                if (format.Format == AxisFormat.Scientific)
                {
                    formatString = "E" + Math.Max(0, format.Decimals);
                }
                else
                {
                    formatString = "N" + Math.Max(0, format.Decimals);
                }
                
                string maxLabel = maxXValue.ToString(formatString);
                
                // Measure the text width using a temporary graphics object
                using (Graphics g = chartResult.CreateGraphics())
                {
                    // Measured with the chart font as it is at call time; during export that is
                    // the already scaled font.
                    SizeF textSize = g.MeasureString(maxLabel, chartResult.Font);
                    
                    // Return the minimum margin for proper centering
                    return Math.Max((int)(textSize.Width / 2) + 1, 15); // Minimum 15px margin
                }
            }
            catch
            {
                // Fallback to safe default if measurement fails
                return 15;
            }
        }
        /// <summary>
        /// Builds a triangular arrowhead whose tip faces dockArea, with a base arrowCapWidth
        /// across. The tip is at x 0 for Left, x arrowCapHeight for Right, y 0 for Top and y
        /// arrowCapHeight for Bottom. Negative sizes return null. A dock value outside those four
        /// keeps the fixed 8 by 6 right-pointing triangle and ignores both sizes.
        /// </summary>
        public static ChartFX.WinForms.Annotation.AnnotationPolygon CustomizedArrowCap(int arrowCapHeight, int arrowCapWidth, DockArea dockArea, bool isFilled, Color color = default, DashStyle style = DashStyle.Solid, int lineWidth = 1)
        {
            if (arrowCapHeight < 0 || arrowCapWidth < 0) return default;

            var arrowCapTriangle = new ChartFX.WinForms.Annotation.AnnotationPolygon();
            var Vertices_ = new Point[]
            {
                new Point(0,0),
                new Point(8,3),
                new Point(0,6),
            };
            if (dockArea == DockArea.Left)
            {
                // Height 6 and width 4 give (6,0), (0,2), (6,4). An odd width puts the tip
                // slightly off centre, because half the width is truncated: width 5 gives 2.
                Vertices_ = new Point[]
                {
                        new Point(arrowCapHeight,0),
                        new Point(0,(int)(0.5*arrowCapWidth)),
                        new Point(arrowCapHeight,arrowCapWidth),
                };
            }
            else if (dockArea == DockArea.Top)
            {
                Vertices_ = new Point[]
                {
                        new Point(0,arrowCapHeight),
                        new Point((int)(0.5*arrowCapWidth),0),
                        new Point(arrowCapWidth,arrowCapHeight),
                };
            }
            else if (dockArea == DockArea.Right)
            {
                Vertices_ = new Point[]
                {
                        new Point(0,0),
                        new Point(arrowCapHeight,(int)(0.5*arrowCapWidth)),
                        new Point(0,arrowCapWidth),
                };
            }
            else if (dockArea == DockArea.Bottom)
            {
                Vertices_ = new Point[]
                {
                        new Point(0,0),
                        new Point((int)(0.5*arrowCapWidth),arrowCapHeight),
                        new Point(arrowCapWidth,0),
                };
            }
            arrowCapTriangle.Vertices = Vertices_;
            // isFilled sets Closed. A filled cap gets a zero-width border, while an open cap gets
            // the given line width, color and dash style.
            arrowCapTriangle.Closed = isFilled;
            arrowCapTriangle.Color = color;
            arrowCapTriangle.Visible = true;
            arrowCapTriangle.AllowMove = true;
            arrowCapTriangle.PaintBefore = true;
            if (isFilled)
            {
                arrowCapTriangle.Border.Width = 0;
            }
            else
            {
                arrowCapTriangle.Border.Width = lineWidth;
                arrowCapTriangle.Border.Color = color;
                arrowCapTriangle.Border.Style = style;
            }
            return arrowCapTriangle;
        }
        /// <summary>
        /// Builds an open five-vertex polyline: one cap corner, the tip, the other corner, back to
        /// the tip, then along the shaft to the tail, so one stroke draws head and shaft. The tip
        /// is at the far end for Right and Bottom and at 0 for Left and Top; other dock values use
        /// the Right layout. Negative sizes, or a line shorter than the cap, return null.
        /// </summary>
        public static ChartFX.WinForms.Annotation.AnnotationPolygon CustomizedSingleArrowLine(int lineArrowLength, int arrowCapHeight, int arrowCapWidth, DockArea dockArea, Color color = default, DashStyle style = DashStyle.Solid, int lineWidth = 1)
        {
            if (lineArrowLength < 0 || arrowCapHeight < 0 || arrowCapWidth < 0 || lineArrowLength < arrowCapHeight) return default;
            var arrowLine = new ChartFX.WinForms.Annotation.AnnotationPolygon();
            // Length 20 with a 6 by 4 cap gives (14,0), (20,2), (14,4), (20,2), (0,2): a head at x
            // 20 on a shaft along y 2.
            var Vertices_ = new Point[]
            {
                new Point(lineArrowLength-arrowCapHeight,0),
                new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                new Point(lineArrowLength-arrowCapHeight,arrowCapWidth),
                new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                new Point(0,(int)(0.5*arrowCapWidth)),
            };
            if (dockArea == DockArea.Left)
            {
                Vertices_ = new Point[]
                {
                    new Point(arrowCapHeight,0),
                    new Point(0,(int)(0.5*arrowCapWidth)),
                    new Point(arrowCapHeight,arrowCapWidth),
                    new Point(0,(int)(0.5*arrowCapWidth)),
                    new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                };
            }
            else if (dockArea == DockArea.Top)
            {
                Vertices_ = new Point[]
                {
                    new Point(0,arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),0),
                    new Point(arrowCapWidth,arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),0),
                    new Point((int)(0.5*arrowCapWidth),lineArrowLength),
                };
            }
            else if (dockArea == DockArea.Right)
            {
                Vertices_ = new Point[]
                {
                    new Point(lineArrowLength-arrowCapHeight,0),
                    new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                    new Point(lineArrowLength-arrowCapHeight,arrowCapWidth),
                    new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                    new Point(0,(int)(0.5*arrowCapWidth)),
                };
            }
            else if (dockArea == DockArea.Bottom)
            {
                Vertices_ = new Point[]
                {
                    new Point(0,lineArrowLength-arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),lineArrowLength),
                    new Point(arrowCapWidth,lineArrowLength-arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),lineArrowLength),
                    new Point((int)(0.5*arrowCapWidth),0),
                };
            }
            arrowLine.Vertices = Vertices_;
            arrowLine.Color = color;
            arrowLine.Closed = false;
            arrowLine.AllowMove = true;
            arrowLine.Visible = true;
            arrowLine.PaintBefore = true;
            arrowLine.Border.Width = lineWidth;
            arrowLine.Border.Color = color;
            arrowLine.Border.Style = style;
            return arrowLine;
        }
        /// <summary>
        /// Eight vertices trace the left head, the shaft out to lineArrowLength, then the right
        /// head, forming one open polyline with heads at x 0 and x lineArrowLength. It is always
        /// horizontal, checks no sizes and never returns null. Of the polygon builders here, only
        /// this one sets PlotAreaOnly.
        /// </summary>
        public static ChartFX.WinForms.Annotation.AnnotationPolygon CustomizedDoubleArrowLine(int lineArrowLength, int arrowCapHeight, int arrowCapWidth, Color color = default, DashStyle style = DashStyle.Solid, int lineWidth = 1)
        {
            var arrowLine = new ChartFX.WinForms.Annotation.AnnotationPolygon();
            var Vertices_ = new Point[]
            {
                    new Point(arrowCapHeight,0),
                    new Point(0,(int)(0.5*arrowCapWidth)),
                    new Point(arrowCapHeight,arrowCapWidth),
                    new Point(0,(int)(0.5*arrowCapWidth)),
                    new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                    new Point(lineArrowLength-arrowCapHeight,0),
                    new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                    new Point(lineArrowLength-arrowCapHeight,arrowCapWidth),
            };
            arrowLine.Vertices = Vertices_;
            arrowLine.Color = color;
            arrowLine.Closed = false;
            arrowLine.AllowMove = true;
            arrowLine.Visible = true;
            arrowLine.PaintBefore = true;
            arrowLine.PlotAreaOnly = true;
            arrowLine.Border.Width = lineWidth;
            arrowLine.Border.Color = color;
            arrowLine.Border.Style = style;
            return arrowLine;
        }
        /// <summary>
        /// Gives the same vertex lists and border settings as CustomizedSingleArrowLine for every
        /// dock value, including the null return for invalid sizes.
        /// </summary>
        public static ChartFX.WinForms.Annotation.AnnotationPolygon CustomizedHollowArrowLine(int lineArrowLength, int arrowCapHeight, int arrowCapWidth, DockArea dockArea, Color color = default, DashStyle style = DashStyle.Solid, int lineWidth = 1)
        {
            if (lineArrowLength < 0 || arrowCapHeight < 0 || arrowCapWidth < 0 || lineArrowLength < arrowCapHeight) return default;
            var arrowLine = new ChartFX.WinForms.Annotation.AnnotationPolygon();
            var Vertices_ = new Point[]
            {
                new Point(lineArrowLength-arrowCapHeight,0),
                new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                new Point(lineArrowLength-arrowCapHeight,arrowCapWidth),
                new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                new Point(0,(int)(0.5*arrowCapWidth)),
            };
            if (dockArea == DockArea.Left)
            {
                Vertices_ = new Point[]
                {
                    new Point(arrowCapHeight,0),
                    new Point(0,(int)(0.5*arrowCapWidth)),
                    new Point(arrowCapHeight,arrowCapWidth),
                    new Point(0,(int)(0.5*arrowCapWidth)),
                    new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                };
            }
            else if (dockArea == DockArea.Top)
            {
                Vertices_ = new Point[]
                {
                    new Point(0,arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),0),
                    new Point(arrowCapWidth,arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),0),
                    new Point((int)(0.5*arrowCapWidth),lineArrowLength),
                };
            }
            else if (dockArea == DockArea.Right)
            {
                Vertices_ = new Point[]
                {
                    new Point(lineArrowLength-arrowCapHeight,0),
                    new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                    new Point(lineArrowLength-arrowCapHeight,arrowCapWidth),
                    new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                    new Point(0,(int)(0.5*arrowCapWidth)),
                };
            }
            else if (dockArea == DockArea.Bottom)
            {
                Vertices_ = new Point[]
                {
                    new Point(0,lineArrowLength-arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),lineArrowLength),
                    new Point(arrowCapWidth,lineArrowLength-arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),lineArrowLength),
                    new Point((int)(0.5*arrowCapWidth),0),
                };
            }
            arrowLine.Vertices = Vertices_;
            arrowLine.Color = color;
            arrowLine.Closed = false;
            arrowLine.AllowMove = true;
            arrowLine.Visible = true;
            arrowLine.PaintBefore = true;
            arrowLine.Border.Width = lineWidth;
            arrowLine.Border.Color = color;
            arrowLine.Border.Style = style;
            return arrowLine;
        }
        /// <summary>
        /// Six vertices outline tail, cap base, one corner, tip, the other corner and back to the
        /// cap base; Closed then joins the last point to the tail. The head becomes a closed
        /// triangle, while the shaft stays a single line on the centre. Size checks, null return
        /// and the Right layout for unknown dock values match the other single-arrow builders.
        /// </summary>
        public static ChartFX.WinForms.Annotation.AnnotationPolygon CustomizedClosedArrowLine(int lineArrowLength, int arrowCapHeight, int arrowCapWidth, DockArea dockArea, Color color = default, DashStyle style = DashStyle.Solid, int lineWidth = 1)
        {
            if (lineArrowLength < 0 || arrowCapHeight < 0 || arrowCapWidth < 0 || lineArrowLength < arrowCapHeight) return default;
            var arrowLine = new ChartFX.WinForms.Annotation.AnnotationPolygon();
            // Length 20 with a 6 by 4 cap gives (0,2), (14,2), (14,0), (20,2), (14,4), (14,2).
            var Vertices_ = new Point[]
            {
                new Point(0,(int)(0.5*arrowCapWidth)),
                new Point(lineArrowLength-arrowCapHeight,(int)(0.5*arrowCapWidth)),
                new Point(lineArrowLength-arrowCapHeight,0),
                new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                new Point(lineArrowLength-arrowCapHeight,arrowCapWidth),
                new Point(lineArrowLength-arrowCapHeight,(int)(0.5*arrowCapWidth)),

            };
            if (dockArea == DockArea.Left)
            {
                Vertices_ = new Point[]
                {
                    new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                    new Point(arrowCapHeight,(int)(0.5*arrowCapWidth)),
                    new Point(arrowCapHeight,0),
                    new Point(0,(int)(0.5*arrowCapWidth)),
                    new Point(arrowCapHeight,arrowCapWidth),
                    new Point(arrowCapHeight,(int)(0.5*arrowCapWidth)),
                };
            }
            else if (dockArea == DockArea.Top)
            {
                Vertices_ = new Point[]
                {
                    new Point((int)(0.5*arrowCapWidth),lineArrowLength),
                    new Point((int)(0.5*arrowCapWidth),arrowCapHeight),
                    new Point(0,arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),0),
                    new Point(arrowCapWidth,arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),arrowCapHeight),
                };
            }
            else if (dockArea == DockArea.Right)
            {
                Vertices_ = new Point[]
                {
                    new Point(0,(int)(0.5*arrowCapWidth)),
                    new Point(lineArrowLength-arrowCapHeight,(int)(0.5*arrowCapWidth)),
                    new Point(lineArrowLength-arrowCapHeight,0),
                    new Point(lineArrowLength,(int)(0.5*arrowCapWidth)),
                    new Point(lineArrowLength-arrowCapHeight,arrowCapWidth),
                    new Point(lineArrowLength-arrowCapHeight,(int)(0.5*arrowCapWidth)),
                };
            }
            else if (dockArea == DockArea.Bottom)
            {
                Vertices_ = new Point[]
                {
                    new Point((int)(0.5*arrowCapWidth),0),
                    new Point((int)(0.5*arrowCapWidth),lineArrowLength-arrowCapHeight),
                    new Point(0,lineArrowLength-arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),lineArrowLength),
                    new Point(arrowCapWidth,lineArrowLength-arrowCapHeight),
                    new Point((int)(0.5*arrowCapWidth),lineArrowLength-arrowCapHeight),
                };
            }
            arrowLine.Vertices = Vertices_;
            arrowLine.Color = color;
            arrowLine.Closed = true;
            arrowLine.AllowMove = true;
            arrowLine.Visible = true;
            arrowLine.PaintBefore = true;
            arrowLine.Border.Width = lineWidth;
            arrowLine.Border.Color = color;
            arrowLine.Border.Style = style;
            return arrowLine;
        }

        // Add customized text
        public static void AddAnnotationText(Annotations annotations, string annotationText, Color textColor, double dx, double dy, float fontSize = 8, StringAlignment horizontalAlignment = StringAlignment.Center, StringAlignment verticalAlignment = StringAlignment.Center, StringAlignment textAlignment = StringAlignment.Center, FontStyle fontStyle = FontStyle.Regular)
        {
            // Adds a borderless text annotation with a transparent background, in Verdana at
            // fontSize. It is anchored through Attach by the two alignments and the dx, dy
            // offsets, and textAlignment is passed to Align. Null annotations or empty text add
            // nothing.
            if (annotations == null || string.IsNullOrEmpty(annotationText)) return;
            var text = new ChartFX.WinForms.Annotation.AnnotationText(annotationText)
            {
                Border = { Color = Color.Transparent },
                AllowMove = true,
                AllowModify = true,
                Color = Color.Transparent,
                PaintBefore = true,
                Font = new Font("Verdana", fontSize, fontStyle),
                Orientation = 0,
                TextColor = textColor,
                Align = textAlignment,
            };
            text.Attach(horizontalAlignment, dx, verticalAlignment, dy);
            text.Visible = true;
            // The text is added to the list only after it has been attached and made visible.
            annotations.List.Add(text);
        }

        // Add customized arrow caps
        public static void AddCustomizedArrowCap(Annotations annotations, double dx, double dy, int arrowCapHeight, int arrowCapWidth, bool isFilled, DockArea dockArea, Color color = default, DashStyle style = DashStyle.Solid)
        {
            // Builds the cap with line width 1 and attaches it on the side its tip faces, with the
            // other axis centred: Left at the near horizontal edge, Right at the far one, and Top
            // and Bottom likewise vertically. It joins the list before Attach, and a dock value
            // outside the four sides is added without being attached.
            if (annotations == null || arrowCapHeight < 0 || arrowCapWidth < 0) return;
            var arrowCapTriangle = CustomizedArrowCap(arrowCapHeight, arrowCapWidth, dockArea, isFilled, color, style);
            if (arrowCapTriangle == null) return;
            annotations.List.Add(arrowCapTriangle);
            if (dockArea == DockArea.Left)
            {
                arrowCapTriangle.Attach(StringAlignment.Near, dx, StringAlignment.Center, dy);
            }
            else if (dockArea == DockArea.Top)
            {
                arrowCapTriangle.Attach(StringAlignment.Center, dx, StringAlignment.Near, dy);
            }
            else if (dockArea == DockArea.Right)
            {

                arrowCapTriangle.Attach(StringAlignment.Far, dx, StringAlignment.Center, dy);
            }
            else if (dockArea == DockArea.Bottom)
            {

                arrowCapTriangle.Attach(StringAlignment.Center, dx, StringAlignment.Far, dy);
            }
        }

        // Add customized arrow lines
        public static void AddCustomizedSingleArrowLineAlignNear(Annotations annotations, double dx, double dy, int lineArrowLength, int arrowWidth, int arrowHeight, DockArea dockArea, Color color = default, DashStyle style = DashStyle.Solid)
        {
            // Adds the open single arrow line, anchored on the same side its tip faces. arrowWidth
            // is passed as the cap height and arrowHeight as the cap width. If the builder returns
            // null, e.g. for a line shorter than the cap, nothing is added.
            if (annotations == null || arrowWidth < 0 || arrowHeight < 0) return;
            var singleArrowLine = CustomizedSingleArrowLine(lineArrowLength, arrowWidth, arrowHeight, dockArea, color, style);
            if (singleArrowLine == null) return;
            annotations.List.Add(singleArrowLine);
            if (dockArea == DockArea.Left)
            {
                singleArrowLine.Attach(StringAlignment.Near, dx, StringAlignment.Center, dy);
            }
            else if (dockArea == DockArea.Top)
            {
                singleArrowLine.Attach(StringAlignment.Center, dx, StringAlignment.Near, dy);
            }
            else if (dockArea == DockArea.Right)
            {
                singleArrowLine.Attach(StringAlignment.Far, dx, StringAlignment.Center, dy);
            }
            else if (dockArea == DockArea.Bottom)
            {
                singleArrowLine.Attach(StringAlignment.Center, dx, StringAlignment.Far, dy);
            }
        }
        /// <summary>
        /// Uses the closed arrow shape and anchors it on the side opposite its tip, Left at the far
        /// horizontal edge, Top at the far vertical edge and so on, mirroring
        /// AddCustomizedSingleArrowLineAlignNear.
        /// </summary>
        public static void AddCustomizedSingleArrowLineAlignFar(Annotations annotations, double dx, double dy, int lineArrowLength, int arrowWidth, int arrowHeight, DockArea dockArea, Color color = default, DashStyle style = DashStyle.Solid)
        {
            if (annotations == null || arrowWidth < 0 || arrowHeight < 0) return;
            var singleArrowLine = CustomizedClosedArrowLine(lineArrowLength, arrowWidth, arrowHeight, dockArea, color, style);
            if (singleArrowLine == null) return;
            annotations.List.Add(singleArrowLine);
            if (dockArea == DockArea.Left)
            {
                singleArrowLine.Attach(StringAlignment.Far, dx, StringAlignment.Center, dy);
            }
            else if (dockArea == DockArea.Top)
            {
                singleArrowLine.Attach(StringAlignment.Center, dx, StringAlignment.Far, dy);
            }
            else if (dockArea == DockArea.Right)
            {
                singleArrowLine.Attach(StringAlignment.Near, dx, StringAlignment.Center, dy);
            }
            else if (dockArea == DockArea.Bottom)
            {
                singleArrowLine.Attach(StringAlignment.Center, dx, StringAlignment.Near, dy);
            }
        }
        public static void AddCustomizedDoubleArrowLineByGroup(Chart chartResult, Annotations annotations, double dxStart, double dyStart, double dxEnd, double dyEnd, Color color = default, DashStyle style = DashStyle.Solid, int lineWidth = 1)
        {
            // Combines two mechanisms: the shaft is an extra chart series between the two data
            // points, and the heads are open 6 by 4 annotation caps. The start cap faces left and
            // the end cap faces right. The caps always use a solid style; only the shaft uses
            // style and lineWidth.
            if (chartResult == null || annotations == null) return;
            AddAnnotationStraightLineToChart(chartResult, dxStart, dxEnd, dyStart, dyEnd, color, style, lineWidth);
            AddCustomizedArrowCap(annotations, dxStart, dyStart, 6, 4, false, DockArea.Left, color, DashStyle.Solid);
            AddCustomizedArrowCap(annotations, dxEnd, dyEnd, 6, 4, false, DockArea.Right, color, DashStyle.Solid);
        }


        // Add line arrow with line, undefined arrow width or height
        public static void AddAnnotationStraightLineToChart(Chart chartResult, double xStart, double xEnd, double yStart, double yEnd, Color color = default, DashStyle style = DashStyle.Solid, int lineWidth = 1)
        {
            // Passes three points, start, midpoint and end, to AddAnnotationLineToChart; (0,0) to
            // (4,2) adds the middle point (2,1). Note that the parameter order is both x values
            // first, then both y values.
            var xdata = new double[3];
            var ydata = new double[3];
            xdata[0] = xStart;
            xdata[1] = 0.5 * (xStart + xEnd);
            xdata[2] = xEnd;
            ydata[0] = yStart;
            ydata[1] = 0.5 * (yStart + yEnd);
            ydata[2] = yEnd;
            AddAnnotationLineToChart(chartResult, xdata, ydata, color, style, lineWidth);
        }
        public static void AddAnnotationLineToChart(Chart chartResult, double[] x, double[] y, Color color = default, DashStyle style = DashStyle.Solid, int lineWidth = 1)
        {
            // The value read from Data.Series serves as the series index for every point written.
            // That series is tagged AnnotationObject, has no markers and gets the given color,
            // dash style and width cast to short.
            var index = chartResult.Data.Series;
            for (int i = 0; i < x.Length; i++)
            {
                chartResult.Data.X[index, i] = x[i];
                chartResult.Data.Y[index, i] = y[i];
            }
            chartResult.Series[index].Color = color;
            chartResult.Series[index].Line.Style = style;
            chartResult.Series[index].Line.Width = (short)lineWidth;
            chartResult.Series[index].Tag = "AnnotationObject";
            chartResult.Series[index].MarkerShape = MarkerShape.None;
        }


        // Add double arrow line with description text
        public static void AddDoubleArrowLineWithDescriptionText(Chart chartResult, Annotations annotations, string text, double dxLeft, double dyTop, double dxRight, double dyBottom, Color color, DashStyle style)
        {
            // Draws the double-headed line and puts the text at the midpoint of the two points, in
            // 6 point type, centred horizontally and anchored at the near vertical side. Empty
            // text adds nothing at all. A null chart skips the line and caps inside
            // AddCustomizedDoubleArrowLineByGroup, but the text is still added.
            if (annotations == null || string.IsNullOrEmpty(text)) return;
            var horizontalAlignment = StringAlignment.Center;
            var verticalAlignment = StringAlignment.Near;
            var textAlignment = StringAlignment.Near;

            AddCustomizedDoubleArrowLineByGroup(chartResult, annotations, dxLeft, dyTop, dxRight, dyBottom, color, style);
            AddAnnotationText(annotations, text, color, 0.5 * (dxLeft + dxRight), 0.5 * (dyTop + dyBottom), 6, horizontalAlignment, verticalAlignment, textAlignment);
        }

        /// <summary>
        /// Use CustomizedArrowCap method instead。
        /// </summary>
        [Obsolete("Deprecated. Use AddCustomizedArrowCap instead.")]
        public static void AddAnnotationArrowGeneratedByLines(Chart chartResult, Color lineColor, double xMid, double xGap, double yMid, double yGap, ArrowDirectionEnum direction)
        {
            // Three points form a V. Both arm ends sit at xMid shifted by the numeric value of
            // direction times xGap, yGap above and below yMid, with the vertex at (xMid, yMid). It
            // is drawn as a chart series with a solid, width 1 line.
            var xdata = new double[3];
            var ydata = new double[3];
            xdata[0] = xMid + (int)direction * xGap;
            xdata[1] = xMid;
            xdata[2] = xMid + (int)direction * xGap;
            ydata[0] = yMid - yGap;
            ydata[1] = yMid;
            ydata[2] = yMid + yGap;
            AddAnnotationLineToChart(chartResult, xdata, ydata, lineColor, DashStyle.Solid, 1);
        }

        /// <summary>
        /// Use CustomizedSingleArrowLine instead。
        /// </summary>
        [Obsolete("Deprecated. Use AddCustomizedSingleArrowLine instead.")]
        public static void AddCustomizedLineArrowByGroup(Chart chartResult, Annotations annotations, double dx, double dy, int lineArrowLength, int arrowWidth, int arrowHeight, bool isFilled, DockArea dockArea, Color color = default, DashStyle style = DashStyle.Solid, int lineWidth = 1)
        {
            // Places the shaft so it touches the cap point (dx, dy). For Left it runs from dx to
            // dx plus the length, and for Right from dx minus the length to dx. For Top it runs
            // from dy minus the length to dy, and for Bottom from dy to dy plus the length. The
            // cap is an annotation and the shaft a chart series.
            if (annotations == null || arrowWidth < 0 || arrowHeight < 0) return;
            double dxStart = dx;
            double dxEnd = dx;
            double dyStart = dy;
            double dyEnd = dy;
            if (dockArea == DockArea.Left)
            {
                dxStart = dx;
                dxEnd = dx + lineArrowLength;
                dyStart = dy;
                dyEnd = dy;
            }
            else if (dockArea == DockArea.Top)
            {
                dxStart = dx;
                dxEnd = dx;
                dyStart = dy - lineArrowLength;
                dyEnd = dy;
            }
            else if (dockArea == DockArea.Right)
            {
                dxStart = dx - lineArrowLength;
                dxEnd = dx;
                dyStart = dy;
                dyEnd = dy;
            }
            else if (dockArea == DockArea.Bottom)
            {
                dxStart = dx;
                dxEnd = dx;
                dyStart = dy;
                dyEnd = dy + lineArrowLength;
            }
            AddCustomizedArrowCap(annotations, dx, dy, arrowWidth, arrowHeight, isFilled, dockArea, color, style);
            AddAnnotationStraightLineToChart(chartResult, dxStart, dxEnd, dyStart, dyEnd, color, style, lineWidth);
        }

        /// <summary>
        /// Use CustomizedDoubleArrowLine instead。
        /// </summary>
        [Obsolete("Deprecated. Use AddCustomizedDoubleArrowLineByGroup instead.")]
        public static void AddCustomizedLineArrowDoubleByPoly(Annotations annotations, double dx, double dy, int lineArrowLength, int arrowWidth, int arrowHeight, Color color = default, DashStyle style = DashStyle.Solid, int lineWidth = 1)
        {
            // The double arrow builder never returns null, so the polygon is always added and
            // attached at (dx, dy). arrowWidth serves as the cap height and arrowHeight as the cap
            // width.
            if (annotations == null || arrowWidth < 0 || arrowHeight < 0) return;
            var doubleArrowLine = CustomizedDoubleArrowLine(lineArrowLength, arrowWidth, arrowHeight, color, style, lineWidth);
            annotations.List.Add(doubleArrowLine);
            doubleArrowLine.Attach(dx, dy);
        }

        /// <summary>
        /// only used when the two ends of line are clipped.
        ///  use AddCustomizedDoubleByGroup instead
        /// </summary>
        [Obsolete("Deprecated. Use AddCustomizedDoubleArrowLineByGroup instead.")]
        public static void AddLineArrowWithDoubleCaps(Annotations annotations, double dxLeft, double dyTop, double dxRight, double dyBottom, Color color = default, DashStyle style = DashStyle.Solid)
        {
            if (annotations == null) return;
            // One unfilled cap object, 4 wide and 6 high, is shared as both start and end cap, and
            // the arrow spans the two given points.
            var arrowCapEnd = new AdjustableArrowCap(4, 6, false);
            var arrowAnnotation = new ChartFX.WinForms.Annotation.AnnotationArrow
            {
                Border = { Color = color, Style = style },
                AllowMove = true,
                AllowModify = true,
                PaintBefore = true,
                Visible = true,
                Color = color,
                StartCap = arrowCapEnd,
                EndCap = arrowCapEnd,
            };
            arrowAnnotation.Attach(dxLeft, dyTop, dxRight, dyBottom);
            annotations.List.Add(arrowAnnotation);
        }

        /// <summary>
        /// only used when the 1 ends of line are clipped.
        /// use AddCustomizedSingleArrowLine instead
        /// </summary>
        [Obsolete("Deprecated. Use AddCustomizedSingleArrowLine instead.")]
        public static void AddLineArrowWithSingleCap(Annotations annotations, double dx, double dy, int width, Color color = default, DashStyle style = DashStyle.Solid, StringAlignment horizontalAlignment = StringAlignment.Center, StringAlignment verticalAlignment = StringAlignment.Center, bool isStartCap = false)
        {
            if (annotations == null) return;

            // An unfilled 4 by 4 cap goes on the start or the end per isStartCap, and the other
            // end stays bare. The arrow width is the given width plus one, anchored by alignment
            // at (dx, dy).
            var arrowCapEnd = new AdjustableArrowCap(4, 4, false);
            var arrowAnnotation = new ChartFX.WinForms.Annotation.AnnotationArrow
            {
                Border = { Color = color, Style = style },
                AllowMove = true,
                AllowModify = true,
                PaintBefore = true,
                Visible = true,
                Color = color,
            };
            if (isStartCap)
            {
                //backwards
                arrowAnnotation.StartCap = arrowCapEnd;
                arrowAnnotation.EndCap = null; //end cap
            }
            else
            {
                arrowAnnotation.StartCap = null; //start cap
                arrowAnnotation.EndCap = arrowCapEnd;
            }
            arrowAnnotation.Width = width + 1;
            arrowAnnotation.Attach(horizontalAlignment, dx, verticalAlignment, dy);
            annotations.List.Add(arrowAnnotation);
        }

        /// <summary>
        /// only used when the 1 ends of line are clipped.
        /// use AddCustomizedSingleArrowLine instead
        /// </summary>
        [Obsolete("Deprecated. Use AddCustomizedSingleArrowLine instead.")]
        public static void AddLineArrowWithSingleCap(Annotations annotations, double dxLeft, double dyTop, double dxRight, double dyBottom, Color color = default, DashStyle style = DashStyle.Solid, bool isStartCap = false)
        {
            if (annotations == null) return;
            // A filled 5 by 7 cap goes on the end chosen by isStartCap. This overload spans two
            // points rather than anchoring at one.
            var arrowCapEnd = new AdjustableArrowCap(5, 7, true);
            var arrowAnnotation = new ChartFX.WinForms.Annotation.AnnotationArrow
            {
                Border = { Color = color, Style = style },
                AllowMove = true,
                AllowModify = true,
                PaintBefore = true,
                Visible = true,
                Color = color,
            };
            if (isStartCap)
            {
                //backwards
                arrowAnnotation.StartCap = arrowCapEnd;
                arrowAnnotation.EndCap = null; //end cap
            }
            else
            {
                arrowAnnotation.StartCap = null; //start cap
                arrowAnnotation.EndCap = arrowCapEnd;
            }
            arrowAnnotation.Attach(dxLeft, dyTop, dxRight, dyBottom);
            annotations.List.Add(arrowAnnotation);
        }
    }
}
