/*
 * Reads oil film pressure points from an XML file in the folder named by Path, converts them to
 * the user's pressure unit and draws them on chart1 as a 3D contour surface with a fixed colour
 * gradient. Set Path and Condition before Window_Loaded runs; it returns without drawing if the
 * folder or file is missing. GetPictureHighResolution renders the laid-out chart at three times
 * its size and leaves the result in Image as a BMP.
 */
using ChartFX.WPF;
using ChartFX.WPF.Galleries;
using GALDALOR.NMCP.Common.Unit;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ChartFX.WPF.Data;
using GALDALOR.Brix.Units;
using System.Xml;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Interaction logic for OilFilmSurfaceChart.xaml
    /// </summary>
    public partial class OilFilmSurfaceChart : UserControl
    {
        private Surface _surface;
        /// <summary>
        /// Each call to GetPictureHighResolution replaces this with a new MemoryStream; it stays
        /// empty when no image can be made, and after a save its position is at the end.
        /// </summary>
        public Stream Image;
        private readonly double _fontSize = 10;
        private readonly SolidColorBrush _fontColorBrush = new SolidColorBrush(Colors.Black);
        private readonly SolidColorBrush _backGroundColorBrush = new SolidColorBrush(Colors.White);
        private readonly FontFamily _fontFamily = new FontFamily("Verdana");

        public OilFilmSurfaceChart()
        {
            InitializeComponent();
        }

        public string Path { get; set; }
        /// <summary>
        /// Used only in the chart title.
        /// </summary>
        public int Condition { get; set; }

        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if(string.IsNullOrEmpty(Path) || !Directory.Exists(Path))
                return;
            // The file name is fixed and joined to Path with a backslash.
            var filePath = Path + "\\" + "PLOT.OilFilm.ASTB.xml";
            if (!System.IO.File.Exists(filePath))
                return;
            var pressureUnit = UnitSettingMgr.GetUnitName("Pressure");

            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);
            var ValueXmlList = doc.SelectNodes("//Values/Point");
            List<ContourData> data = new List<ContourData>();
            if (ValueXmlList != null)
            {
                foreach (XmlNode xmlNode in ValueXmlList)
                {
                    if (xmlNode.Attributes != null)
                    {
                        // The file's Y attribute becomes x and its X becomes y. Invariant culture
                        // means the file must use '.' as the decimal separator. A missing
                        // attribute throws a NullReferenceException.
                        var x = Convert.ToDouble(xmlNode.Attributes["Y"].Value, CultureInfo.InvariantCulture);
                        var y = Convert.ToDouble(xmlNode.Attributes["X"].Value, CultureInfo.InvariantCulture);
                        var z = Convert.ToDouble(xmlNode.Attributes["Z"].Value, CultureInfo.InvariantCulture);
                        // The value is scaled by 1e5 and tagged as pascals, so the file's value is
                        // taken as bar: 2.5 becomes 250000 Pa, then the configured display unit.
                        z = Convert.ToDouble(UnitSettingMgr.GetDisplayNumber(z * 1e5 * Pressure.Pa, "Pressure"));
                        // Keeps only points whose y is an exact multiple of 10: y = 20 is kept,
                        // while 25 or 20.5 is dropped.
                        if (y%10 == 0)
                        {
                            data.Add(new ContourData(x, y, z));
                        }
                    }
                    
                }
            }

            chart1.ItemsSource = data;

            // Pivots the flat point list into the grid the contour gallery needs. Rows come from
            // X, columns from Y and cell values from Z. These strings must match the ContourData
            // property names.
            CrosstabTransform crosstab = new CrosstabTransform();
            crosstab.RowPath = "X";
            crosstab.ColumnPath = "Y";
            crosstab.ValuePath = "Z";
            chart1.DataTransforms.Add(crosstab);

            chart1.Gallery = Gallery.Contour;

            chart1.View3D.IsEnabled = true;
            chart1.View3D.Cluster = TriState.True;
            chart1.View3D.AngleX = 14;
            chart1.View3D.AngleY = 48;
            chart1.Style = Motifs.Simple.Style;
            chart1.View3D.CameraMargin = 0.55;
            chart1.View3D.MoveCamera = true;

            //chart control style
            #region Chart Global Style

            chart1.Background = _backGroundColorBrush;
            chart1.FontSize = _fontSize;
            chart1.FontFamily = _fontFamily;
            chart1.Foreground = _fontColorBrush;

            chart1.LegendBox.FontSize = _fontSize;
            chart1.LegendBox.FontFamily = _fontFamily;
            chart1.LegendBox.Foreground = _fontColorBrush;

            #endregion

            var chartTile = "ASTB oil film pressure - Condition ";
            chartTile += Condition.ToString(CultureInfo.InvariantCulture);
            chart1.Titles.Add(new Title(chartTile));
            chart1.Titles[0].FontSize = _fontSize + 1;
            chart1.Titles[0].TextAlignment = TextAlignment.Center;
            // axisX
            chart1.AxisX.Title = new Title("Bearing longitudinal position [mm]");
            // ForceZero makes the axis include zero even when all values are positive.
            chart1.AxisX.ForceZero = true;
            chart1.AxisX.Labels.Format = AxisFormat.Number;
            chart1.AxisX.Labels.Decimals = 0;
            chart1.AxisX.Labels.Angle = 90;

            //axisY
            chart1.AxisY.Title = new Title("Oil film pressure ["+ pressureUnit +"]");
            chart1.AxisY.ForceZero = true;
            chart1.AxisY.Labels.Format = AxisFormat.Number;
            chart1.AxisY.Labels.Decimals = 2;
            chart1.AxisY.DataFormat.Decimals = 2;

            // This cast relies on the gallery being Contour (set above), so it must come after
            // that assignment.
            _surface = (Surface)chart1.AllSeries.GalleryAttributes;

            _surface.ShowScaleInLegend = true;

            // A vertical gradient of 11 stops, one every 0.1, running from violet-blue at 0 to red
            // at 1. It becomes the fill of the first series.
            var brush = new LinearGradientBrush();
            brush.StartPoint = new System.Windows.Point(0, 0);
            brush.EndPoint = new System.Windows.Point(0, 1);
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(72, 0, 255), 0.0));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(0, 38, 255), 0.1));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(0, 148, 255), 0.2));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(0, 255, 255), 0.3));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(0, 255, 144), 0.4));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(0, 255, 33), 0.5));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(76, 255, 0), 0.6));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(182, 255, 0), 0.7));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(255, 216, 0), 0.8));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(255, 106, 0), 0.9));
            brush.GradientStops.Add(new GradientStop(Color.FromRgb(255, 0, 0), 1.0));

            var b = new SeriesAttributes();
            chart1.Series.Add(b);
            chart1.Series[0].Fill = brush;
        }

        public void GetPictureHighResolution()
        {
            Image = new MemoryStream();
            using (System.Drawing.Image im = GenerateImage())
            {
                // When no image can be made, Image is left as an empty stream.
                if (im == null)
                    return;
                im.Save(Image, ImageFormat.Bmp);
            }
        }

        private System.Drawing.Image GenerateImage()
        {
            // Before layout, ActualWidth is 0, so the explicit Width is used. If that is unset it
            // is NaN, and no image is produced.
            var width = chart1.ActualWidth != 0 ? chart1.ActualWidth : chart1.Width;
            var height = chart1.ActualHeight != 0 ? chart1.ActualHeight : chart1.Height;

            if (double.IsNaN(width) || double.IsNaN(height))
                return null;

            using (MemoryStream ms = new MemoryStream())
            {
                // Three times the pixels at three times 96 DPI keeps the same physical size at
                // triple resolution. A 400×300 chart gives 1200×900 pixels. The cast comes before
                // the multiply, so a width of 400.7 also gives 1200.
                RenderTargetBitmap b = new RenderTargetBitmap((int)width * 3, (int)height * 3, 96 * 3, 96 * 3, PixelFormats.Default);
                b.Render(chart1);

                // The bitmap is encoded to PNG in memory so System.Drawing can read it back.
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(b));
                encoder.Save(ms);

                using (var img = System.Drawing.Image.FromStream(ms))
                {
                    // Copies into a new Bitmap because an image from FromStream needs its stream
                    // to stay open, and ms is disposed when this returns.
                    return new System.Drawing.Bitmap(img);
                }
            }
        }

        public void SetLegendBoxVisibility(bool visible)
        {
            // Collapsed removes the legend from layout rather than just hiding it.
            chart1.LegendBox.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }
        public void Zoom(bool zoom)
        {
            this.chart1.Zoom.Magnifier.IsEnabled = zoom;
        }

        /// <summary>
        /// One data point bound through ItemsSource; the crosstab reads X, Y and Z by name.
        /// </summary>
        public class ContourData
        {
            public ContourData(double x, double y, double z)
            {
                X = x;
                Y = y;
                Z = z;
            }

            public double X { get; set; }
            public double Y { get; set; }
            public double Z { get; set; }
        }
    }
}
