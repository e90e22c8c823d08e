/*
 * Draws a stacked bar chart with one bar per operating condition, split at each condition's
 * required minimum speed, and can export the drawn chart as a bitmap. The caller sets
 * OperatingConditions before the control's Loaded handler runs. Window_Loaded then picks the Y
 * axis range and tick spacing from the highest speed, binds LubricationCriteria rows to chart1,
 * and overlays operation-speed labels and markers. GetPictureHighResolution later renders chart1
 * through GenerateImage and leaves the result in the Image stream.
 */
using ChartFX.WPF;
using ChartFX.WPF.Annotation;
using GALDALOR.NMCP.ShaftAlignment.Model;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Control = System.Windows.Controls.Control;
using Image = System.Drawing.Image;
using SystemColors = System.Windows.SystemColors;
using TextBlock = System.Windows.Controls.TextBlock;

namespace GALDALOR.NMCP.ShaftAlignment.Win;

public partial class ASTBLubricationCriteriaChart : UserControl
{
    /// <summary>
    /// Holds the BMP bytes written by GetPictureHighResolution; each call replaces it with a new
    /// stream, and the stream stays empty when the chart has no usable size.
    /// </summary>
    public Stream Image;
    private readonly double _fontSize = 12.0;
    private readonly SolidColorBrush _fontColorBrush = new SolidColorBrush(Colors.Black);
    private readonly SolidColorBrush _backGroundColorBrush = new(Colors.White);
    private readonly FontFamily _fontFamily = new("Verdana");
    /// <summary>
    /// One chart row: Boundary and Hydrodynamic are the two stacked segments, and Window_Loaded
    /// makes them sum to the axis maximum.
    /// </summary>
    private class LubricationCriteria
    {
        public LubricationCriteria(string name, double boundaryValue, double hydroValue)
        {
            ConditionName = name;
            Boundary = boundaryValue;
            Hydrodynamic = hydroValue;
        }
        public string ConditionName { get; set; }
        public double Boundary { get; set; }
        public double Hydrodynamic { get; set; }
    }
    /// <summary>
    /// Must be set before Window_Loaded runs; a null or empty list leaves the chart unconfigured.
    /// </summary>
    internal List<OperatingCondition> OperatingConditions;

    public ASTBLubricationCriteriaChart()
    {
        InitializeComponent();
    }

    public void Window_Loaded(object sender, RoutedEventArgs e)
    {
        if (OperatingConditions == null || OperatingConditions.Count < 1)
        {
            return;
        }
        // The axis scale comes from the largest of all required minimum speeds and operation
        // speeds.
        double maxSpeed = 0d;

        foreach (OperatingCondition operatingCondition in OperatingConditions)
        {
            if (operatingCondition.RequiredMinimumSpeed > maxSpeed) maxSpeed = operatingCondition.RequiredMinimumSpeed;
            if (operatingCondition.OperationSpeed > maxSpeed) maxSpeed = operatingCondition.OperationSpeed;
        }
        // The speed band is counted in tens of rpm, truncated: 87 rpm gives 8, and 150 rpm gives
        // 15.
        int digit = (int)(maxSpeed / 10.0);

        int majorTick;
        int minorTick;
        // Each band picks a tick step and rounds the maximum up with two spare steps, using
        // integer division: 150 rpm gives digit 15, so (7 + 2) * 20 = 180 rpm with ticks of 20;
        // 250 rpm gives (8 + 2) * 30 = 300.
        if (digit <= 8)
        {
            maxSpeed = 100;
            majorTick = 10;
            minorTick = 10;
        }
        else if (digit <= 18)
        {
            majorTick = 20;
            minorTick = 10;
            maxSpeed = ((digit / 2) + 2) * majorTick;
        }
        else if (digit <= 29)
        {
            majorTick = 30;
            minorTick = 15;
            maxSpeed = ((digit / 3) + 2) * majorTick;
        }
        else if (digit <= 40)
        {
            majorTick = 40;
            minorTick = 20;
            maxSpeed = ((digit / 4) + 2) * majorTick;
        }
        else
        {
            // From 410 rpm upward the steps are left at zero and the maximum is a multiple of 50;
            // for example, 600 rpm gives (12 + 2) * 50 = 700.
            majorTick = minorTick = 0;
            maxSpeed = ((digit / 5) + 2) * (double)50;
        }

        chart1.Gallery = Gallery.StackedBar;
        chart1.Data.Series = 2;
        chart1.AllSeries.StackedStyle = StackedStyle.Contribution;

        List <LubricationCriteria> lubricationCriterion = new List<LubricationCriteria>();
        foreach (OperatingCondition oc in OperatingConditions)
        {
            // The hydrodynamic segment fills the remainder, so every bar reaches maxSpeed; a
            // required speed of 60 on a 100 rpm axis gives 60 + 40.
            lubricationCriterion.Add(new LubricationCriteria(oc.Name, oc.RequiredMinimumSpeed, maxSpeed - oc.RequiredMinimumSpeed));
        }
        chart1.ItemsSource = lubricationCriterion;

        chart1.Style = ChartFX.WPF.Motifs.Simple.Style;
        chart1.Background = _backGroundColorBrush;
        chart1.AllSeries.Volume = 45;
        chart1.FontSize = _fontSize;
        chart1.FontFamily = _fontFamily;
        chart1.Foreground = _fontColorBrush;
        chart1.LegendBox.FontSize = _fontSize;
        chart1.LegendBox.FontFamily = _fontFamily;
        chart1.LegendBox.Foreground = _fontColorBrush;
        chart1.LegendBox.DockBorder = DockBorder.All;
        DockPanel.SetDock(chart1.LegendBox, Dock.Bottom);

        // X axis format settings
        chart1.AxisX.Labels.Decimals = 0;
        chart1.AxisX.Labels.Angle = 0;

        chart1.AxisX.Margin = new Thickness(0,0,0,0);

        // Y axis format settings
        chart1.AxisY.Title = new ChartFX.WPF.Title("Shaft speed [rpm]");
        chart1.AxisY.ForceZero = true;
        chart1.AxisY.Labels.Format = AxisFormat.Custom;
        chart1.AxisY.Labels.Decimals = 1;
        chart1.AxisY.DataFormat.Decimals = 1;
        chart1.AxisY.Max = maxSpeed;
        chart1.AxisY.Step = majorTick;
        chart1.AxisY.MinorStep = minorTick;
        chart1.AxisY.Grids.Major.StrokeThickness = 0.2;

        // Add annotations to show operation speed values
        Annotations annotations = new Annotations();
        string strOperationSpeed = string.Empty;
        for (int i = 0; i < OperatingConditions.Count; i++)
        {
            double opSpeed = OperatingConditions[i].OperationSpeed;
            // Every condition's Index goes into the title, including conditions that get no
            // operation speed marker.
            strOperationSpeed += " " + OperatingConditions[i].Index.ToString(CultureInfo.InvariantCulture) + ",";
            // Only positive operation speeds get a label and a marker; the label sits at i + 0.63
            // and the line at i + 1, both at the speed's height.
            if (opSpeed > 0)
            {
                TextBlock tb = new TextBlock();
                tb.Text = opSpeed.ToString("F1");
                tb.FontSize = _fontSize -1 ;
                tb.HorizontalAlignment = HorizontalAlignment.Center;
                tb.VerticalAlignment = VerticalAlignment.Center;
                annotations.Children.Add(tb);
                Annotations.SetAttachX(tb, i + .63);
                Annotations.SetAttachY(tb, opSpeed);
                

                // Add vertical line
                Line verticalLine = new Line();
                verticalLine.Stroke = Brushes.Black;
                verticalLine.X1 = 0;
                verticalLine.X2 = 0;
                verticalLine.Y1 = 0;
                // Compute length of the line.
                verticalLine.Y2 = chart1.AllSeries.Volume * chart1.ActualHeight / (100 * OperatingConditions.Count) - 6;//y-coordinate of the end point
                verticalLine.Margin = new Thickness(0,0,0,0);
                verticalLine.HorizontalAlignment = HorizontalAlignment.Stretch;
                verticalLine.VerticalAlignment = VerticalAlignment.Center;
                verticalLine.StrokeThickness = 2; // Thickness of the line
                Annotations.SetAttachX(verticalLine, i + 1);
                Annotations.SetAttachY(verticalLine, opSpeed);

                annotations.Children.Add(verticalLine);
            }
        }
        chart1.Extensions.Add(annotations);

        // Set Chart Color
        Color boundaryColor = Color.FromRgb(230, 185, 184);  //red
        Color hydroColor = Color.FromRgb(173, 241, 243);    //blue
        chart1.Series[0].Fill = new SolidColorBrush(boundaryColor);
        chart1.Series[1].Fill = new SolidColorBrush(hydroColor);
        chart1.Series[0].StrokeThickness = 0;
        chart1.Series[1].StrokeThickness = 0;

        // Add Chart title
        string strTitle = "Required minimum shaft rotational speed - Condition";
        // Removes the trailing comma so the indices read as " 1, 2".
        strTitle += strOperationSpeed.TrimEnd(',');
        chart1.Titles.Add(new ChartFX.WPF.Title(strTitle));
        chart1.Titles[0].FontSize = _fontSize;
        chart1.Titles[0].TextAlignment = TextAlignment.Center;
        chart1.Titles[0].Margin = new Thickness(0, -1, 0, 0);
    }

    public void GetPictureHighResolution()
    {
        // Reset before rendering so that Image is an empty stream, not the previous picture, when
        // GenerateImage returns null.
        Image = new MemoryStream();
        using Image drawingImage = GenerateImage();
        if (drawingImage == null)
        {
            return;
        }
        drawingImage.Save(Image, ImageFormat.Bmp);
    }

    private Image GenerateImage()
    {
        // ActualWidth is zero before layout, so the explicit Width is used instead; if that is
        // unset (NaN), no image is produced.
        double width = chart1.ActualWidth != 0 ? chart1.ActualWidth : chart1.Width;
        double height = chart1.ActualHeight != 0 ? chart1.ActualHeight : chart1.Height;
        if (double.IsNaN(width) || double.IsNaN(height))
        {
            return null;
        }

        var stream = new MemoryStream();
        // Three times the pixel size at 288 DPI, three times the standard 96, keeps the same
        // logical size at triple resolution.
        var renderBmp =
            new RenderTargetBitmap((int)width * 3, (int)height * 3, 288, 288, PixelFormats.Default);
        renderBmp.Render(chart1);
        // Encoding to PNG and reloading turns the WPF bitmap into a System.Drawing image that can
        // be saved as BMP.
        var encoder = new PngBitmapEncoder
        {
            Frames = { BitmapFrame.Create(renderBmp) }
        };
        encoder.Save(stream);
        // Image.FromStream needs its stream to stay open for the image's lifetime, so this stream
        // is left open on return.
        return System.Drawing.Image.FromStream(stream);
    }

    public void SetLegendBoxVisibility(bool visible)
    {
        // Collapsed rather than Hidden lets the plot take over the legend's space.
        chart1.LegendBox.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
    }

}
