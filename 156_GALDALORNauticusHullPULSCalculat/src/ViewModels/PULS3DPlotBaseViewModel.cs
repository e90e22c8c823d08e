/*
 * Draws a WPF 3D view of a result grid: a surface mesh raised and coloured from a two-dimensional
 * array, optional primary webs, secondary webs or tripping brackets, thin grid-line meshes, a
 * colour legend with an editable scale box, and mouse handlers that move the camera. A refresh,
 * triggered by SelectedEntry or by committing the scale box, goes ahead only when PULSData.Refresh
 * agrees. It then swaps a Viewport3D from the overridable GetViewport3D, and a new legend, into
 * the canvas. Colour travels as the texture V coordinate into Get3DMaterial's vertical gradient,
 * which the legend samples over the same GetRange span. GeometryScale is shared by the builders,
 * and CreateResultDrawing stores the camera that the mouse handlers move.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using ActiproSoftware.Windows.Extensions;
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.Interface;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using GALDALOR.ShipRules.Common.Puls;
using GALDALOR.ShipRules.Common.Puls;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels
{
    /// <summary>
    /// Abstract base for the 3D result plots. A derived class supplies the drawing by overriding
    /// GetViewport3D, and may also override GetRange, the material, the light and the legend; the
    /// rest of the class builds and updates the scene around them.
    /// </summary>
    public abstract class PULS3DPlotBaseViewModel : PULSBaseViewModel<PULS3DBaseModel>, IGenericToolbarBaseViewModel, IPULSBaseViewModel
    {
        /// <summary>
        /// Primary stiffener webs stand on every ninth plate row; bay, bracket and snipe positions
        /// elsewhere use the same span.
        /// </summary>
        private const int Span = 9;
        /// <summary>
        /// Height argument handed to PULSData.GetSecondWebFromPlate when CreateResultDrawing builds
        /// the colour data for the secondary webs.
        /// </summary>
        private const int WebHeight = 5;
        /// <summary>
        /// Canvas the plot lives in: the first entry of DrawingCanvases, or one created and added
        /// on the first successful refresh. Mouse positions and hit tests are taken relative to it.
        /// </summary>
        private Canvas _canvas;
        /// <summary>
        /// Multipliers for the x, y and z of plotted points. CreateResultDrawing recomputes entries
        /// 0 and 1 from PULSL1 and PULSL2. Entry 2 is the height exaggeration shown in the legend's
        /// scale box, and it is written back when that box is committed. The array is changed in
        /// place, so the meshes built in one refresh all see the same values.
        /// </summary>
        protected virtual double[] GeometryScale { get; set; } = { 1.0, 1.0, 1.0 };

        protected virtual double zFactor { get; set; } = 1.0;

        /// <summary>
        /// Header text placed in the legend's first row, spanning both columns.
        /// </summary>
        protected string LegendText = " ";

        protected double MinRange = -1.0;
        protected double MaxRange = 1.0;

        /// <summary>
        /// Width and height used for a newly created canvas, its frame border, and the Viewport3D
        /// built by CreateResultDrawing, which returns null if either is below 1.
        /// </summary>
        public double SizeXViewport = 500;
        public double SizeYViewport = 500;

        /// <summary>
        /// Canvas point where the current drag step began. It is set on button press and advanced
        /// after each handled mouse move, so each move applies only the distance since the previous
        /// one.
        /// </summary>
        private Point _startPosition;
        /// <summary>
        /// Visual hit when a button went down. It stays set until a button is released, and mouse
        /// moves do nothing while it is null.
        /// </summary>
        private Visual3D _mouseHit;
        /// <summary>
        /// Camera made by the last CreateResultDrawing call; the mouse and wheel handlers change it
        /// directly rather than rebuilding the scene.
        /// </summary>
        private PerspectiveCamera _viewportCamera;
        /// <summary>
        /// Depth of the pressed point along the camera's look direction. Screen drag vectors are
        /// multiplied by it, so dragging a far point moves further in the scene than dragging a
        /// near one.
        /// </summary>
        private double _scale = 1;

        protected PULS3DPlotBaseViewModel()
        {
        }

        protected override void DoInit()
        {
            this.UpdateModelViewDependingOnData();
            this.GeneratePropertyList();
            base.DoInit();

        }

        /// <summary>
        /// Only a change of SelectedEntry leads to a redraw; any other property name is ignored
        /// here.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedEntry")
                this.Refresh(e.PropertyName);
        }

        public ObservableCollection<Canvas> DrawingCanvases { get; set; }

        /// <summary>
        /// Redraw sequence, in order: notify PropertyList, match errors when validation is on, make
        /// sure a canvas exists, settle the height scale, build the viewport, rewire mouse
        /// handlers, then swap viewport and legend in. DrawingCanvases must already be non-null,
        /// since its Count is read.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);
            // PULSData.Refresh is asked with the model and the property name; a false result
            // leaves the current drawing untouched.
            if (this.PULSData.Refresh(this.thisModel, propertyName))
            {
                this.RaisePropertyChanged("PropertyList");
                if (this.PULSData.IsPerformValidation)
                {
                    this.ErrorMatching(this.PULSData, propertyName);
                }

                // An existing canvas is reused, so the view keeps showing the same element;
                // otherwise a new canvas is made and added to the collection.
                if (this.DrawingCanvases.Count > 0)
                {
                    this._canvas = this.DrawingCanvases[0];
                }
                else
                {
                    _canvas = new Canvas
                        {Width = this.SizeXViewport, Height = this.SizeYViewport,
                        Background = Brushes.Transparent};
                    _canvas.VerticalAlignment = VerticalAlignment.Center;
                    _canvas.HorizontalAlignment = HorizontalAlignment.Center;

                    this.DrawingCanvases.Add(_canvas);

                    // This frame border becomes the canvas's first child. It has no name, so
                    // UpdateViewport, which removes only viewports and borders named LegendBorder,
                    // leaves it in place behind every later redraw.
                    Border border = new Border()
                    {
                        BorderThickness = new Thickness(2),
                        BorderBrush = Brushes.DarkGray,
                        Background = Brushes.WhiteSmoke,
                        Width = SizeXViewport,
                        Height = SizeYViewport,
                    };
                    _canvas.Children.Add(border);
                }

                // For the two panel result types, the height scale is reset from GetRange's legend
                // scale on each refresh. For any other name, including the empty name passed after
                // the scale box is edited, the scale typed by the user is kept.
                var isPanelPlot = propertyName == "mPULS_3DResultType" || propertyName == "mPULS_Stiffened3DResultType";
                // Only the legend scale is needed here; the range and height factor are read again
                // where the meshes and labels are built.
                GetRange(true, out _, out _, out _, out var scale);
                if (isPanelPlot)
                    this.GeometryScale[2] = scale;


                // Built after GeometryScale[2] is settled, so the surface heights use the scale
                // decided above. A null result makes UpdateViewport leave the previous drawing in
                // place.
                var viewport = this.GetViewport3D();

                // These handlers are detached and attached again on every successful refresh, so
                // each is attached once.
                _canvas.MouseMove -= Viewport3D_MouseMove;
                _canvas.MouseMove += Viewport3D_MouseMove;

                _canvas.MouseLeftButtonDown -= Viewport3D_MouseButtonDown;
                _canvas.MouseLeftButtonDown += Viewport3D_MouseButtonDown;
                _canvas.MouseLeftButtonUp -= Viewport3D_MouseButtonUp;
                _canvas.MouseLeftButtonUp += Viewport3D_MouseButtonUp;
                _canvas.MouseRightButtonDown -= Viewport3D_MouseButtonDown;
                _canvas.MouseRightButtonDown += Viewport3D_MouseButtonDown;
                _canvas.MouseRightButtonUp -= Viewport3D_MouseButtonUp;
                _canvas.MouseRightButtonUp += Viewport3D_MouseButtonUp;
                _canvas.MouseWheel -= Viewport3D_MouseWheel;
                _canvas.MouseWheel += Viewport3D_MouseWheel;
                
                // The legend is told to overwrite the height scale only for panel plots, the same
                // rule as above.
                this.UpdateViewport(this._canvas, viewport, isPanelPlot);
                
                // Notifies bindings even when the same canvas was reused, since only its children
                // changed.
                this.RaisePropertyChanged("DrawingCanvases");
            }
        }

        /// <summary>
        /// Replaces the drawing on the canvas. Earlier Viewport3D children are removed, as is the
        /// legend border, told apart from the frame border by its name LegendBorder. A fresh legend
        /// and the new viewport are then inserted. Does nothing when viewport3D is null.
        /// </summary>
        protected void UpdateViewport(Canvas canvas, Viewport3D viewport3D, bool updateLegendScale)
        {
            if (viewport3D != null)
            {
                for (var i = 0; i < canvas.Children.Count; i++)
                {
                    if (canvas.Children[i] is Viewport3D)
                        canvas.Children.RemoveAt(i);
                }
                for (var i = 0; i < canvas.Children.Count; i++)
                {

                    if (canvas.Children[i] is Border && ((Border) canvas.Children[i]).Name == "LegendBorder")
                        canvas.Children.RemoveAt(i);
                }

                // Both inserts go to index 1, so the children end as frame border, viewport,
                // legend. Later children render on top, so the legend sits over the 3D view and
                // the border behind it.
                canvas.Children.Insert(1, this.GetLegend(this.Get3DMaterial(), updateLegendScale));
                canvas.Children.Insert(1, viewport3D);
                // Layout places the viewport half a width to the left and half a height down. Its
                // render transform from CreateResultDrawing shifts it back by the same amounts and
                // turns it 180 degrees, so on a 500 by 500 canvas it ends up covering the canvas
                // from 0,0.
                Canvas.SetLeft(viewport3D, -canvas.Width / 2);
                Canvas.SetTop(viewport3D, canvas.Height / 2);
            }
        }

        /// <summary>
        /// Supplies the scene for DoRefresh. This base returns null, which makes UpdateViewport
        /// leave the canvas as it is; CreateResultDrawing is the builder a derived class can return
        /// from here.
        /// </summary>
        protected virtual Viewport3D GetViewport3D()
        {
            return null;
        }

        /// <summary>
        /// Colour scale shared by the surface, webs, flanges and legend: blue at 0, then cyan,
        /// aquamarine, lawn green at 0.5 and yellow, up to red at 1. Meshes pick a colour with the
        /// texture V coordinate at a fixed U of 0.5.
        /// </summary>
        protected virtual DiffuseMaterial Get3DMaterial()
        {
            LinearGradientBrush brush = new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(Colors.Blue, 0.0),
                new GradientStop(Colors.Cyan, 0.1),
                new GradientStop(Colors.Aquamarine, 0.2),
                new GradientStop(Colors.LawnGreen, 0.5),
                new GradientStop(Colors.Yellow, 0.9),
                new GradientStop(Colors.Red, 1.0)
            });
            brush.StartPoint = new Point(0.5, 0.0);
            brush.EndPoint = new Point(0.5, 1.0);
            // Absolute mapping ties the gradient to the texture coordinate values themselves. V 0
            // is therefore blue and V 1 red, whatever span of V a mesh uses, and values outside 0
            // to 1 take the end colours under the default pad spread.
            brush.MappingMode = BrushMappingMode.Absolute;
            return new DiffuseMaterial(brush);
        }

        /// <summary>
        /// Builds the legend as a bordered two-column grid of sixteen rows. Row 0 holds the header;
        /// rows 1 to 14 each hold a colour swatch and its value; row 15 holds the word scale and an
        /// editable box for GeometryScale[2].
        /// </summary>
        protected virtual FrameworkElement GetLegend(DiffuseMaterial material, bool updateLegendScale)
        {
            var border = new Border
            {
                Name = "LegendBorder",
                BorderBrush = new SolidColorBrush(Colors.Gray),
                BorderThickness = new Thickness(2),
                Margin = new Thickness(10)
            };
            var grid = new Grid
            {
                Background = new SolidColorBrush(Colors.LightGray)
            };
            border.Child = grid;
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            // Swatches are sampled from these stops, so a material whose brush is not a
            // LinearGradientBrush yields no legend at all.
            var gradientStopCollection = (material.Brush as LinearGradientBrush)?.GradientStops;
            if (gradientStopCollection == null)
                return null;

            grid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });
            grid.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            // Fourteen swatches: swatch i samples the gradient at i/13, so the first is pure blue
            // at 0 and the last pure red at 1, matching the value labels beside them.
            var noOfRows = 14;
            for (var i = 0; i < noOfRows; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
            }

            var textB = new TextBlock
            {
                Text = this.LegendText,
                Padding = new Thickness(2),
                FontSize = 10
            };
            grid.Children.Add(textB);
            Grid.SetRow(textB, 0);
            Grid.SetColumn(textB, 0);
            Grid.SetColumnSpan(textB, 2);

            var format = "{0:0.0}";
            // Labels span the same GetRange minimum and maximum that colour the meshes. A zero
            // scale, such as the 0 left by a scale box entry that does not parse, is replaced by
            // the range's legend scale before the box below is filled.
            GetRange(true, out var minRange, out var maxRange, out _, out var scale);
            if (updateLegendScale || this.GeometryScale[2] == 0.0)
                this.GeometryScale[2] = scale;
            for (var i = 0; i < noOfRows; i++)
            {
                textB = new TextBlock
                {
                    Background = GetBrushByOffset(gradientStopCollection, i / (noOfRows - 1.0)),
                    MinWidth = 8.0,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };
                grid.Children.Add(textB);
                Grid.SetRow(textB, i + 1);
                Grid.SetColumn(textB, 0);

                // More decimals are shown as the span shrinks: one for a span of 1 or more, up to
                // two below 1, three below 0.1, four below 0.01 and five below 0.001. A span of
                // 0.05 thus formats 0.0038 as 0.004.
                if (Math.Abs(minRange - maxRange) < 0.001)
                    format = "{0:0.0####}";
                else if (Math.Abs(minRange - maxRange) < 0.01)
                    format = "{0:0.0###}";
                else if (Math.Abs(minRange - maxRange) < 0.1)
                    format = "{0:0.0##}";
                else if (Math.Abs(minRange - maxRange) < 1.0)
                    format = "{0:0.0#}";
                // Values are evenly spaced from the minimum in the top swatch row to the maximum
                // in the bottom one. With the default -235 to 235 the step is 470/13, about 36.15,
                // so the first three labels read -235.0, -198.8 and -162.7.
                var curVal = (i / (noOfRows - 1.0)) * (maxRange - minRange) + minRange;
                textB = new TextBlock
                {
                    Text = string.Format(format, curVal),
                    HorizontalAlignment = HorizontalAlignment.Right,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    FontSize = 10
                };
                grid.Children.Add(textB);
                Grid.SetRow(textB, i + 1);
                Grid.SetColumn(textB, 1);
            }

            textB = new TextBlock
            {
                Text = "scale"
            };
            Grid.SetRow(textB, noOfRows + 1);
            Grid.SetColumn(textB, 0);
            grid.Children.Add(textB);

            format = "{0:0.0}";
            // The same thresholds are applied to the scale itself, so a scale of 0.025 shows as
            // 0.025 and a scale of 2 as 2.0.
            if (Math.Abs(this.GeometryScale[2]) < 0.001)
                format = "{0:0.0####}";
            else if (Math.Abs(this.GeometryScale[2]) < 0.01)
                format = "{0:0.0###}";
            else if (Math.Abs(this.GeometryScale[2]) < 0.1)
                format = "{0:0.0##}";
            else if (Math.Abs(this.GeometryScale[2]) < 1.0)
                format = "{0:0.0#}";
            // The box is rebuilt with every legend, so its handlers belong to that instance only.
            // Losing focus or pressing Enter writes the parsed value to GeometryScale[2] and
            // refreshes.
            var tb = new TextBox
            {
                MinWidth = 30,
                Text = string.Format(format, this.GeometryScale[2])
            };
            tb.LostFocus += Tb_LostFocus;
            tb.KeyDown += Tb_KeyDown;
            Grid.SetRow(tb, noOfRows + 1);
            Grid.SetColumn(tb, 1);
            grid.Children.Add(tb);

            return border;
        }

        /// <summary>
        /// Default range for colours and labels: -235 to 235, with height factor and legend scale
        /// both 1. Derived plots override it. This default ignores isPlate, and every call in this
        /// class passes true.
        /// </summary>
        protected virtual void GetRange(bool isPlate, out double minVal, out double maxVal, out double zFactor,
            out double legendScale)
        {
            zFactor = 1;
            legendScale = 1;
            minVal = -235;
            maxVal = 235;
        }

        /// <summary>
        /// Scans the whole array for its extremes. An empty array leaves minVal at double.MaxValue
        /// and maxVal at double.MinValue, and NaN entries never win a comparison, so they are
        /// passed over.
        /// </summary>
        protected void GetMinMaxValues(double[,] dataArray, out double minVal, out double maxVal)
        {
            var arrayx = dataArray.GetLength(0);
            var arrayy = dataArray.GetLength(1);
            minVal = double.MaxValue;
            maxVal = double.MinValue;
            for (var x = 0; x < arrayx; x++)
            for (var y = 0; y < arrayy; y++)
            {
                if (dataArray[x, y] < minVal)
                    minVal = dataArray[x, y];
                if (dataArray[x, y] > maxVal)
                    maxVal = dataArray[x, y];
            }
        }
        
        /// <summary>
        /// Commits the scale box; text that does not parse under the current culture gives 0. The
        /// empty property name keeps DoRefresh from treating this as a panel plot, so the typed
        /// scale is not overwritten. Whether anything redraws still depends on PULSData.Refresh
        /// accepting that name.
        /// </summary>
        private void Tb_LostFocus(object sender, RoutedEventArgs e)
        {
            double.TryParse(((TextBox) e.Source).Text, out var result);
            this.GeometryScale[2] = result;
            this.DoRefresh("");
        }

        /// <summary>
        /// Same commit as losing focus, but only for Enter; other keys just edit the text.
        /// </summary>
        private void Tb_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                double.TryParse(((TextBox) e.Source).Text, out var result);
                this.GeometryScale[2] = result;
                this.DoRefresh("");
            }
        }

        /// <summary>
        /// Returns the solid colour the gradient has at an offset. Stops are sorted by offset, and
        /// offsets at or below 0, or at or above 1, give the end colours. Otherwise the first stop
        /// at or beyond the offset ends the interval and the stop before it starts it. Each channel
        /// is interpolated linearly, with the fraction rounded to two decimals.
        /// </summary>
        private SolidColorBrush GetBrushByOffset(GradientStopCollection collection, double offset)
        {
            var orderedCollection = collection.OrderBy(x => x.Offset).ToArray();
            if (offset <= 0)
                return new SolidColorBrush(orderedCollection[0].Color);
            if (offset >= 1)
                return new SolidColorBrush(orderedCollection[orderedCollection.Length - 1].Color);

            GradientStop startStop = orderedCollection[0];
            GradientStop endStop = null;

            foreach (var stop in orderedCollection)
            {
                if (stop.Offset >= offset)
                {
                    endStop = stop;
                    break;
                }

                startStop = stop;
            }

            // For swatch 1 at offset 1/13, about 0.0769, the stops are blue at 0 and cyan at 0.1.
            // The fraction 0.769 rounds to 0.77, so green becomes 255 times 0.77, 196.35,
            // truncated to 196. Red stays 0, and blue and alpha stay 255.
            offset = Math.Round((offset - startStop.Offset) / (endStop.Offset - startStop.Offset), 2);
            var A = (byte) ((endStop.Color.A - startStop.Color.A) * offset + startStop.Color.A);
            var R = (byte) ((endStop.Color.R - startStop.Color.R) * offset + startStop.Color.R);
            var G = (byte) ((endStop.Color.G - startStop.Color.G) * offset + startStop.Color.G);
            var B = (byte) ((endStop.Color.B - startStop.Color.B) * offset + startStop.Color.B);
            return new SolidColorBrush(Color.FromArgb(A, R, G, B));
        }

        /// <summary>
        /// A single white ambient light lights faces equally whatever their orientation. The colour
        /// seen is therefore the gradient colour itself and does not change with the surface slope.
        /// </summary>
        protected virtual ModelVisual3D GetCameraLight()
        {
            var lightVisual = new ModelVisual3D();
            var lightModel = new AmbientLight(Colors.White);
            lightVisual.Content = lightModel;
            return lightVisual;
        }

        /// <summary>
        /// Black material used for the grid-line and flange-line meshes.
        /// </summary>
        protected virtual DiffuseMaterial GetLineMaterial()
        {
            return new DiffuseMaterial(Brushes.Black);
        }

        /// <summary>
        /// Builds the full scene for a result grid: camera and light, the surface from
        /// geometryData, primary webs from webData when present, secondary webs or tripping
        /// brackets, and the grid lines. When coloringData is given, it colours the surface in
        /// place of the heights. Returns null when the viewport size is below 1 in either
        /// direction; with no geometryData it returns a viewport holding only the light and an
        /// empty group.
        /// </summary>
        protected Viewport3D CreateResultDrawing(double[,] geometryData, List<double[,]> webData = null,
            bool toggleSignIfSingleWebData = false, double[,] coloringData = null)
        {
            var topLeft = new Point(-this.SizeXViewport / 2, -this.SizeYViewport / 2);
            var bottomRight = new Point(this.SizeXViewport / 2, this.SizeYViewport / 2);

            if (Math.Abs(topLeft.X - double.MaxValue) < 0.1 || Math.Abs(topLeft.Y - double.MaxValue) < 0.1 ||
                Math.Abs(bottomRight.X - double.MinValue) < 0.1 || Math.Abs(bottomRight.Y - double.MinValue) < 0.1)
                return null;

            var rect = new Rect(topLeft, bottomRight);

            if (rect.Height < 1 || rect.Width < 1)
                return null;

            var viewport3DWidth = rect.Width;
            var viewport3DHeight = rect.Height;
            // These reduce to half the viewport size. For width 500, bottomRight.X is 250, so the
            // result is 500 - 250/500·500 = 250; the height works the same way.
            var viewport2DWidth = this.SizeXViewport - System.Math.Abs(bottomRight.X) /
                System.Math.Abs(viewport3DWidth) * this.SizeXViewport;
            var viewport2DHeigth = this.SizeYViewport - System.Math.Abs(topLeft.Y) /
                System.Math.Abs(viewport3DHeight) * this.SizeYViewport;
            var myTransformGroup = new TransformGroup();
            // With 500 by 500, the viewport is translated by -250, 250 and turned 180 degrees
            // about its centre. The rotation reverses the shift to +250, -250, which cancels the
            // offset UpdateViewport sets and leaves the picture turned in place.
            myTransformGroup.Children.Add(new TranslateTransform(-viewport2DWidth, viewport2DHeigth));
            myTransformGroup.Children.Add(new RotateTransform(180));
            
            // Splits 2.5 units between x and y in proportion to PULSL1 and PULSL2, and corrects y
            // by the column-to-row count ratio, so the drawn plate keeps the L1:L2 shape whatever
            // the grid counts. For L1 3, L2 1 and 45 by 36 points: x scale 1.875, y scale 0.625 ·
            // 1.25 = 0.78125, extents 84.4 and 28.1, a ratio of 3.
            if (this.PULSData.PULSL1 + this.PULSData.PULSL2 != 0 && geometryData != null)
            {
                var geometryRatio = 1.0;
                // An array with no rows keeps the ratio at 1 instead of dividing by zero.
                if (geometryData.GetLength(1) != 0)
                    geometryRatio = (double) geometryData.GetLength(0) / geometryData.GetLength(1);
                this.GeometryScale[0] = 2.5 * this.PULSData.PULSL1 / (this.PULSData.PULSL1 + this.PULSData.PULSL2);
                this.GeometryScale[1] = 2.5 * this.PULSData.PULSL2 / (this.PULSData.PULSL1 + this.PULSData.PULSL2) *
                                        geometryRatio;
            }

            // Camera distance and field of view follow the grid size, taken as 45 by 45 when there
            // is no data.
            var xRange = geometryData == null ? 45 : geometryData.GetLength(0);
            var yRange = geometryData == null ? 45 : geometryData.GetLength(1);
            this._viewportCamera = this.GetCamera(xRange, yRange);
            
            var viewport3D = new Viewport3D
            {
                Width = viewport3DWidth,
                Height = viewport3DHeight,
                Camera = this._viewportCamera,
                RenderTransformOrigin = new Point(0.5, 0.5),
                RenderTransform = myTransformGroup
            };
            viewport3D.Children.Add(this.GetCameraLight());

            var bb = new ModelVisual3D();
            var group = new Model3DGroup();
            if (geometryData != null)
            {
                var surfaceDeformationGeometry = new GeometryModel3D();
                // The range and the height factor are read once here and passed on to the mesh and
                // line builders below, so the surface, webs and lines share them.
                this.GetRange(true, out var minRange, out var maxRange, out var zFactor, out var legendScale);

                surfaceDeformationGeometry.Geometry = this.Get3DGeometry(geometryData, this.GeometryScale, minRange,
                    maxRange, zFactor, coloringData);
                surfaceDeformationGeometry.Material = this.Get3DMaterial();
                group.Children.Add(surfaceDeformationGeometry);

                // Primary webs, with their surface and their two line families, are added only
                // when webData holds at least one array.
                if (webData != null && webData?.Count > 0)
                {
                    surfaceDeformationGeometry = new GeometryModel3D();
                    surfaceDeformationGeometry.Geometry = this.Get3DWeb(webData, zFactor, geometryData,
                        this.GeometryScale, minRange, maxRange, toggleSignIfSingleWebData);
                    surfaceDeformationGeometry.Material = this.Get3DMaterial();
                    group.Children.Add(surfaceDeformationGeometry);

                    group.Children.AddRange(this.GetHorizontalWebGridLines(webData, zFactor, geometryData,
                        this.GeometryScale, minRange, maxRange, toggleSignIfSingleWebData));
                    group.Children.AddRange(this.GetVerticalWebGridLines(webData, zFactor, geometryData,
                        this.GeometryScale, minRange, maxRange, toggleSignIfSingleWebData));
                }

                // Secondary webs require secondary stiffeners without tripping brackets, plus
                // primary web data, and take their colour from PULSData.GetSecondWebFromPlate.
                // They stand every columns/(count+1) columns, so 45 columns and 2 stiffeners give
                // positions 15 and 30.
                if (this.PULSData.PULSNumberOfSecStiffeners > 0 &&
                    !this.PULSData.PULSSecStiffTrippingBracket && webData?.Count > 0)
                {
                    var secStifferDistance = geometryData.GetLength(0) /
                                             (this.PULSData.PULSNumberOfSecStiffeners + 1.0);
                    surfaceDeformationGeometry = new GeometryModel3D();

                    surfaceDeformationGeometry.Geometry = this.Get3DSecondWeb(
                        this.PULSData.GetSecondWebFromPlate(geometryData, WebHeight, secStifferDistance), minRange,
                        maxRange, webData.Count, zFactor, geometryData, this.GeometryScale);
                    surfaceDeformationGeometry.Material = this.Get3DMaterial();
                    group.Children.Add(surfaceDeformationGeometry);

                    group.Children.AddRange(this.GetVerticalSecondWebGridLines(webData.Count, zFactor,
                        geometryData,
                        this.GeometryScale));
                    group.Children.AddRange(this.GetHorizontalSecondWebGridLines(webData.Count, zFactor,
                        geometryData, this.GeometryScale));
                }
                else if (this.PULSData.PULSNumberOfSecStiffeners > 0 && this.PULSData.PULSSecStiffTrippingBracket)
                {
                    // Tripping brackets take the place of the secondary webs here, each drawn in a
                    // single mid-scale colour.
                    surfaceDeformationGeometry = new GeometryModel3D();
                    surfaceDeformationGeometry.Geometry = this.Get3DTrippingBrackets(webData.Count, zFactor,
                        geometryData, this.GeometryScale);
                    surfaceDeformationGeometry.Material = this.Get3DMaterial();
                    group.Children.Add(surfaceDeformationGeometry);

                    group.Children.AddRange(this.GetVerticalTrippingBracketGridLines(webData.Count, zFactor,
                        geometryData, this.GeometryScale));
                    group.Children.AddRange(this.GetHorizontalTrippingBracketGridLines(webData.Count, zFactor,
                        geometryData, this.GeometryScale));
                }

                // Surface grid lines go last; each is a separate thin mesh following the surface
                // heights.
                group.Children.AddRange(this.GetHorizontalGridLines(geometryData, this.GeometryScale, zFactor));
                group.Children.AddRange(this.GetVerticalGridLines(geometryData, this.GeometryScale, zFactor));
            }

            bb.Content = group;
            viewport3D.Children.Add(bb);

            return viewport3D;
        }

        /// <summary>
        /// Turns the height array into a triangle mesh. The first array index is the column (x) and
        /// the second the row (y). Vertices are added row by row, so column c of row r has index
        /// r·columns + c. Points are centred on the origin: with 45 columns, x runs from -22.5 to
        /// 21.5 before scaling. The height is the value times zFactor times Scale[2].
        /// </summary>
        protected MeshGeometry3D Get3DGeometry(double[,] DeformationData, double[] Scale, double minVal, double maxVal,
            double zFactor,
            double[,] coloringData)
        {
            var range = maxVal - minVal;
            var mg3d = new MeshGeometry3D();
            mg3d.Positions = new Point3DCollection();
            mg3d.TriangleIndices = new Int32Collection();
            mg3d.TextureCoordinates = new PointCollection();
            var noOfXValues = DeformationData.GetLength(0);
            var nuOfYValues = DeformationData.GetLength(1);
            for (var row = 0; row < nuOfYValues; row++)
            for (var col = 0; col < noOfXValues; col++)
            {
                var x = col - noOfXValues / 2.0;
                var y = row - nuOfYValues / 2.0;
                var val = DeformationData[col, row];
                mg3d.Positions.Add(new Point3D(x * Scale[0], y * Scale[1], val * zFactor * Scale[2]));
                // Colour comes from coloringData at the same grid point when that array is given,
                // so shape and colour can come from different results.
                double value;
                if (coloringData != null)
                    value = (coloringData[col, row] - minVal) / range;
                else
                    value = (val - minVal) / range;
                // The value is placed at its fraction between minVal and maxVal, as the legend
                // labels are; for minVal -235, maxVal 235 a value of 117.5 maps to 0.75.
                // Only the texture V coordinate carries the result; U is fixed at 0.5 so the
                // vertical gradient from Get3DMaterial supplies the colour.
                mg3d.TextureCoordinates.Add(new Point(0.5, value));
            }

            // Each grid point above the last row emits a triangle towards its right and lower
            // neighbours unless on the last column, and one towards its lower and lower-left
            // neighbours unless on the first column.
            for (var i = 0; i < noOfXValues * (nuOfYValues - 1); i++)
            {
                // For 3 columns and 2 rows, i runs over 0 to 2. Point 0 gives (0, 1, 3); point 1
                // gives (1, 2, 4) and (1, 4, 3); point 2 gives (2, 5, 4). Together these four
                // triangles cover the two quads.
                if (i % noOfXValues != noOfXValues - 1)
                {
                    mg3d.TriangleIndices.Add(i);
                    mg3d.TriangleIndices.Add(i + 1);
                    mg3d.TriangleIndices.Add(i + noOfXValues);
                }
                if (i % noOfXValues != 0)
                {
                    mg3d.TriangleIndices.Add(i);
                    mg3d.TriangleIndices.Add(i + noOfXValues);
                    mg3d.TriangleIndices.Add(i + noOfXValues - 1);
                }
            }

            return mg3d;
        }

        /// <summary>
        /// Builds the primary stiffener webs, one on each of rows 9, 18 and so on below the last
        /// row. For every column, points rise from the surface along the tilted normal, one per
        /// entry in webData's second dimension, and flange points are appended at the top.
        /// Neighbouring columns are then joined into a strip. Web height in y and z is scaled by 10
        /// · PULSStiffenerHeight / PULSL1, for example 1 for 0.3 and 3.
        /// </summary>
        protected MeshGeometry3D Get3DWeb(List<double[,]> webData, double deformationZFactor,
            double[,] deformationData,
            double[] Scale, double minVal, double maxVal, bool toggleSignIfSingleWebData)
        {
            if (webData?.Count <= 0)
                return null;

            // With a single shared array and toggleSignIfSingleWebData set, the colour value is
            // negated on alternate webs, starting with the first, because increase starts true.
            var increase = true;
            var stiffenerSizeZFactor = 10 * this.PULSData.PULSStiffenerHeight / this.PULSData.PULSL1;
            var noOfXValues = deformationData.GetLength(0);
            var noOfYValues = deformationData.GetLength(1);
            var surfacemg3d = new MeshGeometry3D();
            surfacemg3d.Positions = new Point3DCollection();
            surfacemg3d.TriangleIndices = new Int32Collection();
            surfacemg3d.TextureCoordinates = new PointCollection();
            var triInd = 0;
            // For 37 rows the webs stand on rows 9, 18 and 27; row 36 is not below 36, so no web
            // is placed there.
            for (var wY = Span; wY < noOfYValues - 1; wY += Span)
            {
                var numOfZValues = webData[0].GetLength(1);
                var noOfFlangePoints = 0;
                for (var x = 0; x < noOfXValues; x++)
                {
                    var norm = this.GetNormalVectorAndPos(x, wY, noOfXValues, noOfYValues, deformationData,
                        new[]
                        {
                            Scale[0], Scale[1],
                            Scale[2] * deformationZFactor
                        },
                        out var pos,
                        out var vectorX, out var vectorY);
                    var p = new Point3D();
                    var value = 0.0;
                    var range = maxVal - minVal;

                    for (var wZ = 0; wZ < numOfZValues; wZ++)
                    {
                        p.X = pos.X + norm.X * wZ;
                        // Sniped ends lean inward. At the first and last column, each point moves
                        // towards the middle by wZ/(count-1) columns. With 5 points per web the
                        // shifts are 0, 0.25, 0.5, 0.75 and 1 column, so the top ends one column
                        // in.
                        if (this.PULSData.PULSSnipedStiffeners && x == 0)
                        {
                            p.X += 1.0 / (numOfZValues - 1) * wZ * Scale[0];
                        }

                        if (this.PULSData.PULSSnipedStiffeners && x == noOfXValues - 1)
                        {
                            p.X -= 1.0 / (numOfZValues - 1) * wZ * Scale[0];
                        }

                        p.Y = pos.Y + norm.Y * wZ * stiffenerSizeZFactor;
                        p.Z = pos.Z + norm.Z * wZ * stiffenerSizeZFactor;

                        surfacemg3d.Positions.Add(p);

                        // With one array, every web takes its colour from it. With several, web k,
                        // where k = wY/9 - 1, uses array k, so the list needs one array per web.
                        if (webData.Count == 1)
                        {
                            value = webData[0][x, wZ] / range;
                            if (toggleSignIfSingleWebData && increase)
                            {
                                value = -value;
                            }
                        }
                        else
                        {
                            value = webData[(wY - Span) / Span][x, wZ] / range;
                        }

                        // Shifted to its fraction between minVal and maxVal, as on the plate.
                        value = value - minVal / range;

                        surfacemg3d.TextureCoordinates.Add(new Point(0.5, value));
                        
                        // The flange is attached only at the top point, along the cross product of
                        // the normal and the x tangent, which is perpendicular to the web.
                        // noOfFlangePoints records how many points it added, so the strip below
                        // knows each column's length.
                        if (wZ == numOfZValues - 1)
                        {
                            var webDirectionVector = Vector3D.CrossProduct(norm, vectorX);
                            webDirectionVector.Normalize();
                            noOfFlangePoints = this.Get3DFlange(surfacemg3d, p, webDirectionVector,
                                PULSStiffenerTypeClass.GetEnum(this.PULSData.PULSStiffenerType),
                                this.PULSData.PULSFlangeWidth, this.PULSData.PULSFlangeEccentricity, Scale, value);
                        }
                    }
                }

                // Each column now holds its web points plus its flange points. The stiffener type
                // is the same for all columns, so one count fits them all.
                numOfZValues = numOfZValues + noOfFlangePoints;
                for (var i = 0; i < (noOfXValues - 1) * numOfZValues; i++)
                {
                    // Skipping each column's last point avoids joining its top to the next
                    // column's bottom. Each quad between columns emits four triangles: the two
                    // that cover it and the same two wound the other way, so the web shows from
                    // both sides.
                    if ((i + 1) % numOfZValues != 0)
                    {
                        surfacemg3d.TriangleIndices.Add(triInd + i);
                        surfacemg3d.TriangleIndices.Add(triInd + i + 1);
                        surfacemg3d.TriangleIndices.Add(triInd + i + numOfZValues);
                        surfacemg3d.TriangleIndices.Add(triInd + i + 1);
                        surfacemg3d.TriangleIndices.Add(triInd + i + numOfZValues + 1);
                        surfacemg3d.TriangleIndices.Add(triInd + i + numOfZValues);
                        surfacemg3d.TriangleIndices.Add(triInd + i);
                        surfacemg3d.TriangleIndices.Add(triInd + i + numOfZValues);
                        surfacemg3d.TriangleIndices.Add(triInd + i + 1);
                        surfacemg3d.TriangleIndices.Add(triInd + i + 1);
                        surfacemg3d.TriangleIndices.Add(triInd + i + numOfZValues);
                        surfacemg3d.TriangleIndices.Add(triInd + i + numOfZValues + 1);
                    }
                }

                // The next web's vertices start after this web's points. For example, 45 columns
                // of 5 web and 2 flange points add 315.
                triInd += noOfXValues * numOfZValues;
                increase = !increase;
            }

            return surfacemg3d;
        }

        /// <summary>
        /// Builds the secondary stiffener webs, which run along y at columns spaced
        /// columns/(count+1) apart. Each web is split into one segment per bay between primary
        /// webs, segment s covering rows 9s to 9s+9. Every row gets five points up the normal plus
        /// flange points, and adjacent rows are joined as in Get3DWeb. Rows reach
        /// 9·(PULSNumberOfStiffeners+1), so the data needs at least that many rows plus one.
        /// </summary>
        protected MeshGeometry3D Get3DSecondWeb(List<double[,]> secondWebColorData, double minVal, double maxVal,
            int noOfPrimaryWebs, double deformationZFactor, double[,] deformationData, double[] Scale)
        {
            if (noOfPrimaryWebs <= 0 || this.PULSData.PULSNumberOfSecStiffeners == 0)
                return null;

            var noOfXValues = deformationData.GetLength(0);
            var noOfYValues = deformationData.GetLength(1);
            var numOfZValues = 0;
            // Height here uses PULSSecStiffHeight and applies to x and z, while y follows the row
            // the point stands on.
            var stiffenerSizeZFactor = 10 * this.PULSData.PULSSecStiffHeight / this.PULSData.PULSL1;
            var stiffenerDist = noOfXValues / (this.PULSData.PULSNumberOfSecStiffeners + 1.0);
            var mg3d = new MeshGeometry3D();
            mg3d.Positions = new Point3DCollection();
            mg3d.TriangleIndices = new Int32Collection();
            mg3d.TextureCoordinates = new PointCollection();
            var triInd = 0;
            // Positions may be fractional, for example 45/4 = 11.25; GetNormalVectorAndPos then
            // interpolates between the neighbouring columns. The loop stops before the last
            // column.
            for (var wX = stiffenerDist; wX < noOfXValues - 1; wX += stiffenerDist)
            {
                for (var s = 0; s <= this.PULSData.PULSNumberOfStiffeners; s++)
                {
                    numOfZValues = 5;
                    var noOfFlangePoints = 0;
                    for (var wY = 0; wY <= Span; wY++)
                    {
                        // xi is the plate row. A row shared by two bays is emitted by both
                        // segments, so each segment is a separate strip with its own sniped ends.
                        var xi = s * Span + wY;
                        var norm = this.GetNormalVectorAndPos(wX, xi, noOfXValues, noOfYValues, deformationData,
                            new[]
                            {
                                Scale[0], Scale[1],
                                Scale[2] * deformationZFactor
                            }, out var pos,
                            out var vectorX, out var vectorY);
                        var p = new Point3D();
                        double value;

                        for (var wZ = 0; wZ < numOfZValues; wZ++)
                        {
                            p.X = pos.X + norm.X * wZ * stiffenerSizeZFactor;
                            p.Y = pos.Y + norm.Y * wZ;
                            p.Z = pos.Z + norm.Z * wZ * stiffenerSizeZFactor;
                            if (this.PULSData.PULSSecStiffSniped && wY == 0)
                            {
                                // Sniped ends narrow towards the top. At a segment's first row,
                                // points move forward by 0.25 row per height step, and at its last
                                // row they move back by the same amount, reaching one full row at
                                // the top point.
                                p.Y = p.Y + 1.0 / (numOfZValues - 1) * wZ * Scale[1];
                            }
                            else if (this.PULSData.PULSSecStiffSniped && wY == Span)
                            {
                                p.Y = p.Y - 1.0 / (numOfZValues - 1) * wZ * Scale[1];
                            }

                            mg3d.Positions.Add(p);

                            value = 0.5;
                            // One array colours every secondary web; with several, the web at the
                            // k-th position, counted from 0, uses array k.
                            if (secondWebColorData.Count == 1)
                            {
                                // A zero range falls back to 1, so the colour value is the
                                // result less minVal rather than a division by zero.
                                var range = maxVal != minVal ? maxVal - minVal : 1;
                                value = (secondWebColorData[0][xi, wZ] - minVal) / range;
                            }

                            else
                            {
                                var range = maxVal != minVal ? maxVal - minVal : 1;
                                value = (secondWebColorData[(int) (wX / stiffenerDist - 1)][xi, wZ] - minVal) / range;
                            }

                            mg3d.TextureCoordinates.Add(new Point(0.5, value));
                            
                            if (wZ == numOfZValues - 1)
                            {
                                var webDirectionVector = Vector3D.CrossProduct(norm, vectorY);
                                webDirectionVector.Normalize();
                                noOfFlangePoints = this.Get3DFlange(mg3d, p, webDirectionVector,
                                    PULSStiffenerTypeClass.GetEnum(this.PULSData.PULSSecStiffenerType),
                                    this.PULSData.PULSSecStiffFlangeWidth, 0, Scale, value);
                            }
                        }
                    }

                    numOfZValues = numOfZValues + noOfFlangePoints;
                    // A segment has ten rows and so nine gaps. The points per row include the
                    // flange points, and triInd then moves past all ten rows.
                    for (var i = 0; i < (Span) * numOfZValues; i++)
                    {
                        if ((i + 1) % numOfZValues != 0)
                        {
                            mg3d.TriangleIndices.Add(triInd + i);
                            mg3d.TriangleIndices.Add(triInd + i + 1);
                            mg3d.TriangleIndices.Add(triInd + i + numOfZValues);
                            mg3d.TriangleIndices.Add(triInd + i + 1);
                            mg3d.TriangleIndices.Add(triInd + i + numOfZValues + 1);
                            mg3d.TriangleIndices.Add(triInd + i + numOfZValues);
                            mg3d.TriangleIndices.Add(triInd + i);
                            mg3d.TriangleIndices.Add(triInd + i + numOfZValues);
                            mg3d.TriangleIndices.Add(triInd + i + 1);
                            mg3d.TriangleIndices.Add(triInd + i + 1);
                            mg3d.TriangleIndices.Add(triInd + i + numOfZValues);
                            mg3d.TriangleIndices.Add(triInd + i + numOfZValues + 1);
                        }
                    }

                    triInd += (Span + 1) * numOfZValues;
                }
            }

            return mg3d;
        }

        /// <summary>
        /// Builds one tripping bracket at each crossing of a secondary stiffener position with a
        /// primary web row 9s, for s from 1. Each bracket uses the five rows from 9s-2 to 9s+2. The
        /// outer rows and the web row keep all five height points, while rows 9s-1 and 9s+1 keep
        /// only the lowest two, giving 19 points in that order. The index pattern below relies on
        /// that count. Every point gets V 0.5, the lawn green at mid-gradient.
        /// </summary>
        protected MeshGeometry3D Get3DTrippingBrackets(int noOfPrimaryWebs, double deformationZFactor,
            double[,] deformationData, double[] Scale)
        {
            if (noOfPrimaryWebs <= 0 || this.PULSData.PULSNumberOfSecStiffeners == 0 ||
                !this.PULSData.PULSSecStiffTrippingBracket)
                return null;

            var noOfXValues = deformationData.GetLength(0);
            var noOfYValues = deformationData.GetLength(1);
            var numOfZValues = 5;
            var stiffenerSizeZFactor = 10 * this.PULSData.PULSStiffenerHeight / this.PULSData.PULSL1;

            var stiffenerDist = noOfXValues / (this.PULSData.PULSNumberOfSecStiffeners + 1.0);
            var mg3d = new MeshGeometry3D();
            mg3d.Positions = new Point3DCollection();
            mg3d.TriangleIndices = new Int32Collection();
            mg3d.TextureCoordinates = new PointCollection();
            var triInd = 0;
            for (var wX = stiffenerDist; wX < noOfXValues - 1; wX += stiffenerDist)
            {
                for (var s = 1; s <= this.PULSData.PULSNumberOfStiffeners; s++)
                {
                    for (var wY = -2; wY <= 2; wY++)
                    {
                        var xi = s * Span + wY;
                        var norm = this.GetNormalVectorAndPos(wX, xi, noOfXValues, noOfYValues, deformationData,
                            new[]
                            {
                                Scale[0], Scale[1],
                                Scale[2] * deformationZFactor
                            }, out var pos,
                            out var vectorX, out var vectorY);
                        var p = new Point3D();
                        const double value = 0.5;

                        for (var wZ = 0; wZ < numOfZValues; wZ++)
                        {
                            p.X = pos.X + norm.X * wZ * stiffenerSizeZFactor;
                            p.Y = pos.Y + norm.Y * wZ;
                            p.Z = pos.Z + norm.Z * wZ * stiffenerSizeZFactor;

                            // Outer rows curve towards the web row as they rise. Row 9s+2 moves
                            // back and row 9s-2 moves forward by the sum of 1/k² rows, for k up to
                            // the height step. At the top step 4 this is 1 + 0.25 + 0.111 +
                            // 0.0625, about 1.42 rows. Rows 2 or less and the last three rows are
                            // left out.
                            if (((xi % Span) == 2 || (xi % Span) == 7
                                                  || ((xi % Span) == 0) || ((xi % Span) == 1 || (xi % Span) == 8) &&
                                                  !(wZ > 1)) && xi > 2 && xi < noOfYValues - 3)
                            {
                                if ((xi % Span) == 2)
                                {
                                    for (double yVal = 1; yVal <= wZ; yVal++)
                                    {
                                        p.Y -= 1.0 / (yVal * yVal) * Scale[1];
                                    }
                                }
                                else if ((xi % Span) == 7)
                                {
                                    for (double yVal = 1; yVal <= wZ; yVal++)
                                    {
                                        p.Y += 1.0 / (yVal * yVal) * Scale[1];
                                    }
                                }

                                mg3d.Positions.Add(p);
                                mg3d.TextureCoordinates.Add(new Point(0.5, value));
                            }
                        }
                    }

                    // With five height points, indices 0–4 are row 9s-2, 5–6 row 9s-1, 7–11 the
                    // web row, 12–13 row 9s+1 and 14–18 row 9s+2. This list joins the lowest
                    // points of each outer row through the short rows to the web row: six
                    // triangles, then the same six in reverse winding.
                    mg3d.TriangleIndices.Add(triInd + 0);
                    mg3d.TriangleIndices.Add(triInd + 1);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 1);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 1);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 3);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 3);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 3);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 3);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 2);

                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 3);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 4);
                    mg3d.TriangleIndices.Add(triInd + 1);
                    mg3d.TriangleIndices.Add(triInd + 0);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 1);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 3);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 1);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 3);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 3);
                    mg3d.TriangleIndices.Add(triInd + numOfZValues + 3);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 3);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 2);
                    mg3d.TriangleIndices.Add(triInd + 2 * numOfZValues + 4);

                    var triIndChange = triInd + 1;
                    // Two passes fill the upper part. The first joins points 1 to 4 of row 9s-2 to
                    // those of the web row. The second, after moving 7 indices on, joins the web
                    // row's points to those of row 9s+2. Each quad is emitted in both windings.
                    for (var counter = 0; counter < 2; counter++)
                    {
                        for (var zQ = 0; zQ < numOfZValues - 2; zQ++)
                        {
                            mg3d.TriangleIndices.Add(triIndChange + zQ);
                            mg3d.TriangleIndices.Add(triIndChange + zQ + 1);
                            mg3d.TriangleIndices.Add(triIndChange + zQ + numOfZValues + 2);
                            mg3d.TriangleIndices.Add(triIndChange + zQ + 1);
                            mg3d.TriangleIndices.Add(triIndChange + zQ + numOfZValues + 3);
                            mg3d.TriangleIndices.Add(triIndChange + zQ + numOfZValues + 2);
                            mg3d.TriangleIndices.Add(triIndChange + zQ);
                            mg3d.TriangleIndices.Add(triIndChange + zQ + numOfZValues + 2);
                            mg3d.TriangleIndices.Add(triIndChange + zQ + 1);
                            mg3d.TriangleIndices.Add(triIndChange + zQ + 1);
                            mg3d.TriangleIndices.Add(triIndChange + zQ + numOfZValues + 2);
                            mg3d.TriangleIndices.Add(triIndChange + zQ + numOfZValues + 3);
                        }

                        triIndChange += (numOfZValues + 2);
                    }

                    // Each bracket has 3·5 + 4 = 19 points.
                    triInd += 3 * numOfZValues + 4;
                }
            }

            return mg3d;
        }

        /// <summary>
        /// Draws the surface lines that run along y, one per column. Points are visited column by
        /// column, and each is joined to the previous one only if its y is larger, which drops the
        /// jump from the end of one column to the start of the next. Lines are lifted 0.05 above
        /// the surface height so they do not coincide with its triangles.
        /// </summary>
        protected List<GeometryModel3D> GetHorizontalGridLines(double[,] DataArray, double[] scale, double zfactor)
        {
            var gridLineList = new List<GeometryModel3D>();
            GeometryModel3D model = null;

            var noOfXGirders = DataArray.GetLength(0);
            var noOfYGirders = DataArray.GetLength(1);
            // Only seeds the first comparison: the first grid point has the same y, so no line is
            // drawn to it.
            var startCorner = new Point3D(-noOfXGirders * scale[0] / 2.0, -noOfYGirders * scale[1] / 2.0, 0.0);
            {
                for (var x = 0; x < noOfXGirders; x++)
                for (var y = 0; y < noOfYGirders; y++)
                {
                    var xVal = x - noOfXGirders / 2.0;
                    var yVal = y - noOfYGirders / 2.0;
                    var zVal = DataArray[x, y] * zfactor;
                    var endCorner = new Point3D(xVal * scale[0], yVal * scale[1], zVal * scale[2] + 0.05);
                    if (endCorner.Y > startCorner.Y)
                    {
                        model = new GeometryModel3D();
                        model.Geometry = this.GetLineGeometry(startCorner, endCorner, true);
                        model.Material = this.GetLineMaterial();
                        gridLineList.Add(model);
                    }

                    startCorner = endCorner;
                }
            }
            return gridLineList;
        }

        /// <summary>
        /// Draws the lines of each primary web. For every column the points climb the web, and each
        /// is joined to the previous one when its z is higher, giving a line up the web at each
        /// column; the drop to the next column's foot is skipped because z falls. At the top point,
        /// AddFlangeLines draws the flange crosswise.
        /// </summary>
        protected List<GeometryModel3D> GetHorizontalWebGridLines(List<double[,]> webData, double deformationZFactor,
            double[,] deformationData, double[] Scale, double minVal, double maxVal, bool toggleSignIfSingleWebData)
        {
            if (webData?.Count <= 0)
                return null;

            var gridLineList = new List<GeometryModel3D>();
            GeometryModel3D model = null;

            var noOfWebValues = webData[0].GetLength(1);
            var noOfXValues = deformationData.GetLength(0);
            var noOfYValues = deformationData.GetLength(1);
            var stiffenerDist = Span;
            var stiffenerSizeZFactor = 10 * this.PULSData.PULSStiffenerHeight / this.PULSData.PULSL1;
            var bracketZSize = 20 * this.PULSData.PULSFlangeWidth / this.PULSData.PULSL1;
            var bracketSizeYFactor = Scale[1];

            for (var wY = Span; wY < noOfYValues - 1; wY += stiffenerDist)
            {
                var startCorner = new Point3D(-noOfXValues * Scale[0] / 2.0, -wY * Scale[1] / 2.0, 0.0);
                for (var x = 0; x < noOfXValues; x++)
                {
                    var norm = this.GetNormalVectorAndPos(x, wY, noOfXValues, noOfYValues, deformationData,
                        new[]
                        {
                            Scale[0], Scale[1],
                            Scale[2] * deformationZFactor
                        }, out var pos,
                        out var vectorX, out var vectorY);
                    var endCorner = new Point3D();



                    for (var z = 0; z < noOfWebValues; z++)
                    {
                        endCorner.X = pos.X + norm.X * z;
                        // Same sniped lean as in Get3DWeb, so the lines follow the web mesh.
                        if (this.PULSData.PULSSnipedStiffeners && x == 0)
                        {
                            endCorner.X += 1.0 / (noOfWebValues - 1) * z * Scale[0];
                        }

                        if (this.PULSData.PULSSnipedStiffeners && x == noOfXValues - 1)
                        {
                            endCorner.X -= 1.0 / (noOfWebValues - 1) * z * Scale[0];
                        }

                        endCorner.Y = pos.Y + norm.Y * z * stiffenerSizeZFactor;
                        endCorner.Z = pos.Z + norm.Z * z * stiffenerSizeZFactor;

                        if (endCorner.Z > startCorner.Z)
                        {
                            model = new GeometryModel3D();
                            model.Geometry = this.GetLineGeometry(startCorner, endCorner, true);
                            model.Material = this.GetLineMaterial();
                            gridLineList.Add(model);
                        }

                        if (z == noOfWebValues - 1)
                        {
                            var webDirectionVector = Vector3D.CrossProduct(norm, vectorX);
                            webDirectionVector.Normalize();

                            gridLineList.AddRange(this.AddFlangeLines(startCorner, endCorner, webDirectionVector,
                                PULSStiffenerTypeClass.GetEnum(this.PULSData.PULSStiffenerType),
                                this.PULSData.PULSFlangeWidth,
                                this.PULSData.PULSFlangeEccentricity, Scale, true));
                        }

                        startCorner = endCorner;
                    }
                }
            }

            return gridLineList;
        }

        /// <summary>
        /// Draws lines along each secondary web at five heights. At each height the walk runs over
        /// all rows, and a segment is drawn only where y increases. Flange lines follow the drawn
        /// segments at the top height.
        /// </summary>
        protected List<GeometryModel3D> GetVerticalSecondWebGridLines(int noOfPrimaryWebs,
            double deformationZFactor, double[,] deformationData, double[] Scale)
        {
            if (noOfPrimaryWebs <= 0 || this.PULSData.PULSNumberOfSecStiffeners == 0)
                return null;

            var gridLineList = new List<GeometryModel3D>();
            GeometryModel3D model = null;

            var noOfXValues = deformationData.GetLength(0);
            var noOfYValues = deformationData.GetLength(1);

            var stiffenerDist = noOfXValues / (this.PULSData.PULSNumberOfSecStiffeners + 1.0);
            var bracketZSize = 20 * this.PULSData.PULSSecStiffFlangeWidth / this.PULSData.PULSL1;
            var bracketSizeYFactor = Scale[1];
            var stiffenerSizeZFactor = 10 * this.PULSData.PULSSecStiffHeight / this.PULSData.PULSL1;

            for (var wX = stiffenerDist; wX < noOfXValues - 1; wX += stiffenerDist)
            {
                var startCorner = new Point3D((wX - noOfXValues) * Scale[0] / 2.0, -noOfYValues * Scale[1] / 2.0,
                    0.0);
                for (var zQuota = 0; zQuota < 5; zQuota++)
                {
                    var endCorner = new Point3D();

                    for (var y = 0; y < noOfYValues; y++)
                    {
                        var norm = this.GetNormalVectorAndPos(wX, y, noOfXValues, noOfYValues, deformationData,
                            new[]
                            {
                                Scale[0], Scale[1],
                                Scale[2] * deformationZFactor
                            }, out var pos,
                            out var vectorX, out var vectorY);
                        endCorner.X = pos.X + norm.X * zQuota * stiffenerSizeZFactor;
                        endCorner.Y = pos.Y + norm.Y * zQuota;
                        endCorner.Z = pos.Z + norm.Z * zQuota * stiffenerSizeZFactor;
                        var bracketCutMidthicknessSize = 0.0;
                        // Sniped webs are cut at every ninth row, row 0 included. The segment
                        // reaching such a row is pulled back by 0.25 row per height step, and the
                        // next start is pushed forward by twice that (not after the last row).
                        // This leaves a gap centred on the row that is 0, 0.5, 1, 1.5 and 2 rows
                        // wide at heights 0 to 4, matching the mesh.
                        if (this.PULSData.PULSSecStiffSniped && y % Span == 0)
                        {
                            bracketCutMidthicknessSize = 0.25 * zQuota * Scale[1];
                        }

                        endCorner.Y = endCorner.Y - bracketCutMidthicknessSize;

                        if (endCorner.Y > startCorner.Y)
                        {
                            model = new GeometryModel3D();
                            model.Geometry = this.GetLineGeometry(startCorner, endCorner, false);
                            model.Material = this.GetLineMaterial();
                            gridLineList.Add(model);
                        }

                        if (zQuota == 4 && endCorner.Y > startCorner.Y)
                        {
                            var webDirectionVector = Vector3D.CrossProduct(norm, vectorY);
                            webDirectionVector.Normalize();

                            gridLineList.AddRange(this.AddFlangeLines(startCorner, endCorner, webDirectionVector,
                                PULSStiffenerTypeClass.GetEnum(this.PULSData.PULSSecStiffenerType),
                                this.PULSData.PULSSecStiffFlangeWidth, 0,
                                Scale, false));
                        }

                        startCorner = endCorner;
                        // Update for next point
                        if (bracketCutMidthicknessSize > 0 && y != noOfYValues - 1)
                        {
                            startCorner.Y += 2 * bracketCutMidthicknessSize;
                        }
                    }
                }
            }

            return gridLineList;
        }

        /// <summary>
        /// Draws the surface lines that run along x, one per row. Points are visited row by row and
        /// joined only when x increases, which drops the jump back to the first column; these lines
        /// share the 0.05 lift of the lines along y.
        /// </summary>
        protected List<GeometryModel3D> GetVerticalGridLines(double[,] DataArray, double[] scale, double zfactor)
        {
            var gridLineList = new List<GeometryModel3D>();
            GeometryModel3D model = null;

            var noOfXGirders = DataArray.GetLength(0);
            var noOfYGirders = DataArray.GetLength(1);
            var startCorner = new Point3D(-noOfXGirders * scale[0] / 2.0, -noOfYGirders * scale[1] / 2.0, 0.0);
            {
                for (var y = 0; y < noOfYGirders; y++)
                for (var x = 0; x < noOfXGirders; x++)
                {
                    var xVal = x - noOfXGirders / 2.0;
                    var yVal = y - noOfYGirders / 2.0;
                    var zVal = DataArray[x, y] * zfactor;
                    var endCorner = new Point3D(xVal * scale[0], yVal * scale[1], zVal * scale[2] + 0.05);
                    if (endCorner.X > startCorner.X)
                    {
                        model = new GeometryModel3D();
                        model.Geometry = this.GetLineGeometry(startCorner, endCorner, false);
                        model.Material = this.GetLineMaterial();
                        gridLineList.Add(model);
                    }

                    startCorner = endCorner;
                }
            }
            return gridLineList;
        }

        /// <summary>
        /// Draws lines along each primary web at every height level. Here the loop variable x
        /// counts height points and y counts columns, so each pass walks one level from column to
        /// column, drawing where x increases. At the top level, flange lines run lengthwise beside
        /// it.
        /// </summary>
        protected List<GeometryModel3D> GetVerticalWebGridLines(List<double[,]> webData, double deformationZFactor,
            double[,] deformationData, double[] Scale, double minVal, double maxVal, bool toggleSignIfSingleWebData)
        {
            if (webData?.Count <= 0)
                return null;

            var gridLineList = new List<GeometryModel3D>();
            GeometryModel3D model = null;

            var noOfWebValues = webData[0].GetLength(1);
            var noOfXValues = deformationData.GetLength(0);
            var noOfYValues = deformationData.GetLength(1);
            var stiffenerDist = Span;
            var stiffenerSizeZFactor = 10 * this.PULSData.PULSStiffenerHeight / this.PULSData.PULSL1;
            var bracketZSize = 20 * this.PULSData.PULSFlangeWidth / this.PULSData.PULSL1;
            var bracketSizeYFactor = Scale[1];

            for (var wY = Span; wY < noOfYValues - 1; wY += stiffenerDist)
            {
                var startCorner = new Point3D(-noOfXValues * Scale[0] / 2.0, -wY * Scale[1] / 2.0, 0.0);

                for (var x = 0; x < noOfWebValues; x++)
                {
                    for (var y = 0; y < noOfXValues; y++)
                    {
                        var norm = this.GetNormalVectorAndPos(y, wY, noOfXValues, noOfYValues, deformationData,
                            new[]
                            {
                                Scale[0], Scale[1],
                                Scale[2] * deformationZFactor
                            }, out var pos,
                            out var vectorX, out var vectorY);
                        var endCorner = new Point3D();
                        endCorner.X = pos.X + norm.X * x;
                        if (this.PULSData.PULSSnipedStiffeners && y == 0)
                        {
                            endCorner.X += 1.0 / (noOfWebValues - 1) * x * Scale[0];
                        }

                        if (this.PULSData.PULSSnipedStiffeners && y == noOfXValues - 1)
                        {
                            endCorner.X -= 1.0 / (noOfWebValues - 1) * x * Scale[0];
                        }

                        endCorner.Y = pos.Y + norm.Y * x * stiffenerSizeZFactor;
                        endCorner.Z = pos.Z + norm.Z * x * stiffenerSizeZFactor;

                        if (endCorner.X > startCorner.X)
                        {
                            model = new GeometryModel3D();
                            model.Geometry = this.GetLineGeometry(startCorner, endCorner, false);
                            model.Material = this.GetLineMaterial();
                            gridLineList.Add(model);
                        }

                        if (x == noOfWebValues - 1 && endCorner.X > startCorner.X)
                        {
                            var webDirectionVector = Vector3D.CrossProduct(norm, vectorX);
                            webDirectionVector.Normalize();

                            gridLineList.AddRange(this.AddFlangeLines(startCorner, endCorner, webDirectionVector,
                                PULSStiffenerTypeClass.GetEnum(this.PULSData.PULSStiffenerType),
                                this.PULSData.PULSFlangeWidth,
                                this.PULSData.PULSFlangeEccentricity, Scale, false));
                        }

                        startCorner = endCorner;
                    }
                }
            }

            return gridLineList;
        }

        /// <summary>
        /// Draws the climbing lines of each secondary web. In each bay segment, at every row, the
        /// five height points are joined where z increases. These lines use the same 0.25-row snipe
        /// at segment ends as the mesh, and flange lines are drawn crosswise at the top.
        /// </summary>
        protected List<GeometryModel3D> GetHorizontalSecondWebGridLines(int noOfPrimaryWebs,
            double deformationZFactor, double[,] deformationData, double[] Scale)
        {
            if (noOfPrimaryWebs <= 0 || this.PULSData.PULSNumberOfSecStiffeners == 0)
                return null;

            var gridLineList = new List<GeometryModel3D>();
            GeometryModel3D model = null;

            var noOfXValues = deformationData.GetLength(0);
            var noOfYValues = deformationData.GetLength(1);
            var stiffenerSizeZFactor = 10 * this.PULSData.PULSSecStiffHeight / this.PULSData.PULSL1;

            var stiffenerDist = noOfXValues / (this.PULSData.PULSNumberOfSecStiffeners + 1.0);

            for (var wX = stiffenerDist; wX < noOfXValues - 1; wX += stiffenerDist)
            {
                var startCorner = new Point3D((wX - noOfXValues) * Scale[0] / 2.0, -noOfYValues * Scale[1] / 2.0,
                    0.0);
                for (var s = 0; s <= this.PULSData.PULSNumberOfStiffeners; s++)
                {
                    for (var wY = 0; wY <= Span; wY++)
                    {
                        var xi = s * Span + wY;
                        var norm = this.GetNormalVectorAndPos(wX, xi, noOfXValues, noOfYValues, deformationData,
                            new[]
                            {
                                Scale[0], Scale[1],
                                Scale[2] * deformationZFactor
                            }, out var pos,
                            out var vectorX, out var vectorY);
                        var endCorner = new Point3D();

                        for (var z = 0; z < 5; z++)
                        {
                            endCorner.X = pos.X + norm.X * z * stiffenerSizeZFactor;
                            endCorner.Y = pos.Y + norm.Y * z;
                            endCorner.Z = pos.Z + norm.Z * z * stiffenerSizeZFactor;
                            if (this.PULSData.PULSSecStiffSniped && wY == 0)
                            {
                                endCorner.Y = endCorner.Y + 0.25 * z * Scale[1];
                            }
                            else if (this.PULSData.PULSSecStiffSniped && wY == Span)
                            {
                                endCorner.Y = endCorner.Y - 0.25 * z * Scale[1];
                            }

                            if (endCorner.Z > startCorner.Z)
                            {
                                model = new GeometryModel3D();
                                model.Geometry = this.GetLineGeometry(startCorner, endCorner, true);
                                model.Material = this.GetLineMaterial();
                                gridLineList.Add(model);
                            }

                            if (z == 4 && endCorner.Z > startCorner.Z)
                            {
                                var webDirectionVector = Vector3D.CrossProduct(norm, vectorY);
                                webDirectionVector.Normalize();

                                gridLineList.AddRange(this.AddFlangeLines(startCorner, endCorner, webDirectionVector,
                                    PULSStiffenerTypeClass.GetEnum(this.PULSData.PULSSecStiffenerType),
                                    this.PULSData.PULSSecStiffFlangeWidth,
                                    0, Scale, true));
                            }

                            startCorner = endCorner;
                        }
                    }
                }
            }

            return gridLineList;
        }

        /// <summary>
        /// Draws the climbing outline lines of the tripping brackets, where z increases. Rows 2 and
        /// 7 of each bay, the outer bracket rows, are drawn in full; rows 1 and 8 get only the
        /// first step up. They use the same 1/k² lean towards the web row as the mesh, and rows 2
        /// or less and the last three rows are skipped.
        /// </summary>
        protected List<GeometryModel3D> GetVerticalTrippingBracketGridLines(int noOfPrimaryWebs,
            double deformationZFactor, double[,] deformationData, double[] Scale)
        {
            if (noOfPrimaryWebs <= 0 || this.PULSData.PULSNumberOfSecStiffeners == 0 ||
                !this.PULSData.PULSSecStiffTrippingBracket)
                return null;

            var gridLineList = new List<GeometryModel3D>();
            GeometryModel3D model = null;

            var noOfXValues = deformationData.GetLength(0);
            var noOfYValues = deformationData.GetLength(1);
            var stiffenerSizeZFactor = 10 * this.PULSData.PULSStiffenerHeight / this.PULSData.PULSL1;

            var stiffenerDist = noOfXValues / (this.PULSData.PULSNumberOfSecStiffeners + 1.0);
            for (var wX = stiffenerDist; wX < noOfXValues - 1; wX += stiffenerDist)
            {
                var startCorner = new Point3D((wX - noOfXValues) * Scale[0] / 2.0, -noOfYValues * Scale[1] / 2.0,
                    0.0);
                for (var s = 0; s <= this.PULSData.PULSNumberOfStiffeners; s++)
                {
                    for (var wY = 0; wY <= Span; wY++)
                    {
                        var xi = s * Span + wY;
                        var norm = this.GetNormalVectorAndPos(wX, xi, noOfXValues, noOfYValues, deformationData,
                            new[]
                            {
                                Scale[0], Scale[1],
                                Scale[2] * deformationZFactor
                            }, out var pos,
                            out var vectorX, out var vectorY);
                        var endCorner = new Point3D();

                        for (var z = 0; z < 5; z++)
                        {
                            endCorner.X = pos.X + norm.X * z * stiffenerSizeZFactor;
                            endCorner.Y = pos.Y + norm.Y * z;
                            endCorner.Z = pos.Z + norm.Z * z * stiffenerSizeZFactor;

                            var isEdgeRow = (xi % Span == 2 || xi % Span == 7);
                            isEdgeRow = isEdgeRow || (((xi % Span == 1 || xi % Span == 8) && z == 1));
                            if (endCorner.Z > startCorner.Z & isEdgeRow && xi > 2 && xi < noOfYValues - 3)
                            {
                                if (xi % Span == 2)
                                {
                                    for (double yVal = 1; yVal <= z; yVal++)
                                    {
                                        endCorner.Y -= 1.0 / (yVal * yVal) * Scale[1];
                                    }
                                }
                                else if (xi % Span == 7)
                                {
                                    for (double yVal = 1; yVal <= z; yVal++)
                                    {
                                        endCorner.Y += 1.0 / (yVal * yVal) * Scale[1];
                                    }
                                }

                                model = new GeometryModel3D();
                                model.Geometry = this.GetLineGeometry(startCorner, endCorner, true);
                                model.Material = this.GetLineMaterial();
                                gridLineList.Add(model);
                            }

                            startCorner = endCorner;
                        }
                    }
                }
            }

            return gridLineList;
        }

        /// <summary>
        /// Draws bracket lines along y at each height level, walking all rows and drawing where y
        /// increases. Segments ending on rows 0 and 1 of a bay are drawn at every height; those
        /// ending on rows 2 or 8 only at height 0. On row 1 the end is pulled back, and on row 0
        /// the start pushed forward, by the sum of 1/k² rows for k from 2 to the height: about 0.42
        /// rows at height 4.
        /// </summary>
        protected List<GeometryModel3D> GetHorizontalTrippingBracketGridLines(int noOfPrimaryWebs,
            double deformationZFactor, double[,] deformationData, double[] Scale)
        {
            if (noOfPrimaryWebs <= 0 || this.PULSData.PULSNumberOfSecStiffeners == 0 ||
                !this.PULSData.PULSSecStiffTrippingBracket)
                return null;

            var gridLineList = new List<GeometryModel3D>();
            GeometryModel3D model = null;

            var noOfXValues = deformationData.GetLength(0);
            var noOfYValues = deformationData.GetLength(1);
            var stiffenerSizeZFactor = 10 * this.PULSData.PULSStiffenerHeight / this.PULSData.PULSL1;

            var stiffenerDist = noOfXValues / (this.PULSData.PULSNumberOfSecStiffeners + 1.0);
            for (var wX = stiffenerDist; wX < noOfXValues - 1; wX += stiffenerDist)
            {
                var startCorner = new Point3D((wX - noOfXValues) * Scale[0] / 2.0, -noOfYValues * Scale[1] / 2.0,
                    0.0);
                for (var z = 0; z < 5; z++)
                {
                    var endCorner = new Point3D();
                    for (var xi = 0; xi < noOfYValues; xi++)
                    {
                        var norm = this.GetNormalVectorAndPos(wX, xi, noOfXValues, noOfYValues, deformationData,
                            new[]
                            {
                                Scale[0], Scale[1],
                                Scale[2] * deformationZFactor
                            }, out var pos,
                            out var vectorX, out var vectorY);
                        endCorner.X = pos.X + norm.X * z * stiffenerSizeZFactor;
                        endCorner.Y = pos.Y + norm.Y * z;
                        endCorner.Z = pos.Z + norm.Z * z * stiffenerSizeZFactor;

                        var isEdgeZOrXValue = (xi % Span == 2 || xi % Span >= 8) && z == 0;
                        isEdgeZOrXValue = isEdgeZOrXValue || (xi % Span <= 1);
                        if (endCorner.Y > startCorner.Y && isEdgeZOrXValue && xi > 2 && xi < noOfYValues - 2)
                        {
                            if (xi % Span == 1)
                            {
                                for (double yVal = 2; yVal <= z; yVal++)
                                {
                                    endCorner.Y -= 1.0 / (yVal * yVal) * Scale[1];
                                }
                            }
                            else if (xi % Span == 0)
                            {
                                for (double yVal = 2; yVal <= z; yVal++)
                                {
                                    startCorner.Y += 1.0 / (yVal * yVal) * Scale[1];
                                }
                            }

                            model = new GeometryModel3D();
                            model.Geometry = this.GetLineGeometry(startCorner, endCorner, false);
                            model.Material = this.GetLineMaterial();
                            gridLineList.Add(model);
                        }

                        startCorner = endCorner;
                    }
                }
            }

            return gridLineList;
        }

        /// <summary>
        /// Gives the surface point at column deltax and row deltay, tangents along x and y, and a
        /// unit normal. Tangents are differences between neighbouring grid points, clamped at the
        /// edges, and scaled by Scale, whose third entry the callers pre-multiply by the height
        /// factor. Both tangents point towards lower indices. The normal is their cross product,
        /// flipped to point up in z, then tilted by PULSStiffenerTiltAngle.
        /// </summary>
        private Vector3D GetNormalVectorAndPos(double deltax, int deltay, int noOfXValues, int noOfYValues,
            double[,] deformationData,
            double[] Scale, out Point3D position, out Vector3D vectorX, out Vector3D vectorY)
        {
            var normalVector = new Vector3D();
            var xcent = deltax - noOfXValues / 2.0;
            var ycent = deltay - noOfYValues / 2.0;
            vectorX = new Vector3D();
            vectorY = new Vector3D();

            double zVal;
            int left, right;

            // A whole column uses the grid directly. A fractional column, such as a secondary
            // stiffener position, is interpolated between the two columns around it, which needs a
            // column to its right.
            if (Math.Abs(deltax - (int) deltax) < 0.001)
            {
                left = Math.Max(0, (int) Math.Round(deltax) - 1);
                right = Math.Min(noOfXValues - 1, (int) Math.Round(deltax) + 1);
                zVal = deformationData[(int) deltax, deltay];
                position = new Point3D(xcent * Scale[0], ycent * Scale[1], zVal * Scale[2]);
                vectorX.X = (left - right) * Scale[0];
                vectorX.Y = 0;
                vectorX.Z = (deformationData[left, deltay] - deformationData[right, deltay]) * Scale[2];

                vectorY.X = 0;
                vectorY.Y = (Math.Max(0, deltay - 1) - Math.Min(noOfYValues, deltay + 1)) * Scale[1];
                vectorY.Z = (deformationData[(int) deltax, Math.Max(0, deltay - 1)] -
                             deformationData[(int) deltax, Math.Min(noOfYValues - 1, deltay + 1)]) * Scale[2];
            }
            else
            {
                left = (int) deltax;
                right = (int) deltax + 1;
                // Linear interpolation: (d[l]-d[r])/(l-r) equals d[r]-d[l] because l-r is -1, so
                // at column 22.5 the height lies halfway between columns 22 and 23.
                zVal = (deformationData[left, deltay] - deformationData[right, deltay]) / (left - right) *
                        (deltax - left) +
                       deformationData[left, deltay];
                position = new Point3D(xcent * Scale[0], ycent * Scale[1], zVal * Scale[2]);
                vectorX.X = (left - right) * Scale[0];
                vectorX.Y = 0;
                vectorX.Z = (deformationData[left, deltay] - deformationData[right, deltay]) * Scale[2];

                var upper = Math.Max(0, deltay - 1);
                var lower = Math.Min(noOfYValues - 1, deltay + 1);
                var zValUpper = (deformationData[left, upper] - deformationData[right, upper]) / (left - right) *
                                (deltax - left) +
                                deformationData[left, upper];
                var zValLower = (deformationData[left, lower] - deformationData[right, lower]) / (left - right) *
                                (deltax - left) +
                                deformationData[left, lower];
                vectorY.X = 0;
                vectorY.Y = (upper - lower) * Scale[1];
                vectorY.Z = (zValUpper - zValLower) * Scale[2];
            }

            // Flipping keeps webs on the positive z side, whichever way the tangents happen to
            // point.
            normalVector = Vector3D.CrossProduct(vectorX, vectorY);
            if (normalVector.Z < 0)
                normalVector.Negate();

            // The tilt turns the normal in the y-z plane, about the x axis, before it is
            // normalised.
            normalVector = this.AddTiltAngle(normalVector, this.PULSData.PULSStiffenerTiltAngle);
            normalVector.Normalize();
            return normalVector;
        }

        /// <summary>
        /// Appends flange points at a web's top and returns how many it added, which the caller
        /// adds to its per-column point count. Flange width in plot units is 20 · flangeWidth /
        /// PULSL1 · Scale[1], for example 1.0 for 0.15, 3 and 1. stFlatbar adds two points, half
        /// that width to each side. stBulb and stDoubleBulb add one point at width · (1 -
        /// eccentricity/width) and, with non-zero eccentricity, one at width · eccentricity/width
        /// on the other side. Other types add none.
        /// </summary>
        private int Get3DFlange(MeshGeometry3D meshGeometry3D, Point3D webTopPoint, Vector3D flangeDirectionVector,
            EnumStiffenerTypeConst stiffenerType, double flangeWidth, double flangeEccentricity, double[] Scale,
            double zvalnorm)
        {
            var noMGPoints = 0;
            var bracketXSize = 20 * flangeWidth / this.PULSData.PULSL1 * Scale[1];
            Point3D temp3dp;
            if (stiffenerType == EnumStiffenerTypeConst.stFlatbar)
            {
                temp3dp = new Point3D();
                temp3dp.X = webTopPoint.X + flangeDirectionVector.X * bracketXSize / 2.0;
                temp3dp.Y = webTopPoint.Y + flangeDirectionVector.Y * bracketXSize / 2.0;
                temp3dp.Z = webTopPoint.Z + flangeDirectionVector.Z * bracketXSize / 2.0;
                var point = temp3dp;
                meshGeometry3D.Positions.Add(point);
                noMGPoints = 1;

                temp3dp = new Point3D();
                temp3dp.X = webTopPoint.X - flangeDirectionVector.X * bracketXSize / 2.0;
                temp3dp.Y = webTopPoint.Y - flangeDirectionVector.Y * bracketXSize / 2.0;
                temp3dp.Z = webTopPoint.Z - flangeDirectionVector.Z * bracketXSize / 2.0;
                point = temp3dp;
                meshGeometry3D.Positions.Add(point);
                noMGPoints += 1;
                meshGeometry3D.TextureCoordinates.Add(new Point(0.5, zvalnorm));
                meshGeometry3D.TextureCoordinates.Add(new Point(0.5, zvalnorm));
            }
            else if (stiffenerType == EnumStiffenerTypeConst.stBulb ||
                     stiffenerType == EnumStiffenerTypeConst.stDoubleBulb)
            {
                // With eccentricity 0.03 and width 0.15 the ratio is 0.2. A plotted width of 1.0
                // then puts the points 0.8 to one side and 0.2 to the other, 1.0 in total.
                var bracketAngle = flangeEccentricity / flangeWidth;
                temp3dp = new Point3D();
                temp3dp.X = webTopPoint.X + flangeDirectionVector.X * bracketXSize * (1.0 - bracketAngle);
                temp3dp.Y = webTopPoint.Y + flangeDirectionVector.Y * bracketXSize * (1.0 - bracketAngle);
                temp3dp.Z = webTopPoint.Z + flangeDirectionVector.Z * bracketXSize * (1.0 - bracketAngle);
                var point = temp3dp;
                meshGeometry3D.Positions.Add(point);
                noMGPoints = 1;
                meshGeometry3D.TextureCoordinates.Add(new Point(0.5, zvalnorm));

                if (flangeEccentricity != 0)
                {
                    temp3dp = new Point3D();
                    temp3dp.X = webTopPoint.X - flangeDirectionVector.X * bracketXSize * bracketAngle;
                    temp3dp.Y = webTopPoint.Y - flangeDirectionVector.Y * bracketXSize * bracketAngle;
                    temp3dp.Z = webTopPoint.Z - flangeDirectionVector.Z * bracketXSize * bracketAngle;
                    point = temp3dp;
                    meshGeometry3D.Positions.Add(point);
                    noMGPoints += 1;
                    meshGeometry3D.TextureCoordinates.Add(new Point(0.5, zvalnorm));
                }
            }

            return noMGPoints;
        }

        /// <summary>
        /// Line counterpart of Get3DFlange, with the same tip offsets and stiffener-type rules.
        /// With isHorizontal, the flange is drawn crosswise, from the web end point out to each
        /// tip. Otherwise it is drawn lengthwise, joining the tips at webStartPoint to those at
        /// webEndPoint, so consecutive calls trace the flange edges along the web.
        /// </summary>
        private List<GeometryModel3D> AddFlangeLines(Point3D webStartPoint, Point3D webEndPoint,
            Vector3D flangeDirectionVector,
            EnumStiffenerTypeConst stiffenerType, double flangeWidth, double flangeEccentricity, double[] Scale,
            bool isHorizontal)
        {
            var gridLineList = new List<GeometryModel3D>();

            // bracketAngle is the eccentricity as a fraction of the flange width; only the bulb
            // branch uses it.
            var bracketXSize = 20 * flangeWidth / this.PULSData.PULSL1 * Scale[1];
            var bracketAngle = flangeEccentricity / flangeWidth;

            var bracketLine = this.GetLineMaterial();
            var model = new GeometryModel3D();
            model.Material = bracketLine;

            if (stiffenerType == EnumStiffenerTypeConst.stFlatbar)
            {
                var tempPosition = new Point3D();
                tempPosition.X = webEndPoint.X + flangeDirectionVector.X * bracketXSize / 2.0;
                tempPosition.Y = webEndPoint.Y + flangeDirectionVector.Y * bracketXSize / 2.0;
                tempPosition.Z = webEndPoint.Z + flangeDirectionVector.Z * bracketXSize / 2.0;
                var bracketEndPosition1 = tempPosition;

                tempPosition = new Point3D();
                tempPosition.X = webEndPoint.X - flangeDirectionVector.X * bracketXSize / 2.0;
                tempPosition.Y = webEndPoint.Y - flangeDirectionVector.Y * bracketXSize / 2.0;
                tempPosition.Z = webEndPoint.Z - flangeDirectionVector.Z * bracketXSize / 2.0;
                var bracketEndPosition2 = tempPosition;
                if (isHorizontal)
                {
                    model.Geometry =
                        this.GetLineGeometry(webEndPoint, bracketEndPosition1,
                            isHorizontal);
                    gridLineList.Add(model);

                    model = new GeometryModel3D();
                    model.Material = bracketLine;
                    model.Geometry =
                        this.GetLineGeometry(webEndPoint, bracketEndPosition2,
                            isHorizontal);
                    gridLineList.Add(model);
                }
                else
                {
                    tempPosition = new Point3D();
                    tempPosition.X = webStartPoint.X + flangeDirectionVector.X * bracketXSize / 2.0;
                    tempPosition.Y = webStartPoint.Y + flangeDirectionVector.Y * bracketXSize / 2.0;
                    tempPosition.Z = webStartPoint.Z + flangeDirectionVector.Z * bracketXSize / 2.0;
                    var startPos = tempPosition;
                    model.Geometry =
                        this.GetLineGeometry(startPos, bracketEndPosition1, isHorizontal);
                    gridLineList.Add(model);

                    tempPosition = new Point3D();
                    tempPosition.X = webStartPoint.X - flangeDirectionVector.X * bracketXSize / 2.0;
                    tempPosition.Y = webStartPoint.Y - flangeDirectionVector.Y * bracketXSize / 2.0;
                    tempPosition.Z = webStartPoint.Z - flangeDirectionVector.Z * bracketXSize / 2.0;
                    var startPos2 = tempPosition;
                    model = new GeometryModel3D();
                    model.Material = bracketLine;
                    model.Geometry =
                        this.GetLineGeometry(startPos2, bracketEndPosition2, isHorizontal);
                    gridLineList.Add(model);
                }
            }
            else if (stiffenerType == EnumStiffenerTypeConst.stBulb ||
                     stiffenerType == EnumStiffenerTypeConst.stDoubleBulb)
            {
                model = new GeometryModel3D();
                model.Material = bracketLine;
                var tempPosition = new Point3D();
                tempPosition.X = webEndPoint.X + flangeDirectionVector.X * bracketXSize * (1.0 - bracketAngle);
                tempPosition.Y = webEndPoint.Y + flangeDirectionVector.Y * bracketXSize * (1.0 - bracketAngle);
                tempPosition.Z = webEndPoint.Z + flangeDirectionVector.Z * bracketXSize * (1.0 - bracketAngle);
                var bracketEndPos2 = tempPosition;
                if (isHorizontal)
                {
                    model.Geometry =
                        this.GetLineGeometry(webEndPoint, bracketEndPos2, isHorizontal);
                    gridLineList.Add(model);
                }
                else
                {
                    tempPosition = new Point3D();
                    tempPosition.X = webStartPoint.X + flangeDirectionVector.X * bracketXSize * (1.0 - bracketAngle);
                    tempPosition.Y = webStartPoint.Y + flangeDirectionVector.Y * bracketXSize * (1.0 - bracketAngle);
                    tempPosition.Z = webStartPoint.Z + flangeDirectionVector.Z * bracketXSize * (1.0 - bracketAngle);
                    var bracketStartPos2 = tempPosition;
                    model.Geometry =
                        this.GetLineGeometry(bracketStartPos2, bracketEndPos2, isHorizontal);
                    gridLineList.Add(model);
                }

                if (flangeEccentricity != 0)
                {
                    tempPosition = new Point3D();
                    tempPosition.X = webEndPoint.X - flangeDirectionVector.X * bracketXSize * bracketAngle;
                    tempPosition.Y = webEndPoint.Y - flangeDirectionVector.Y * bracketXSize * bracketAngle;
                    tempPosition.Z = webEndPoint.Z - flangeDirectionVector.Z * bracketXSize * bracketAngle;
                    bracketEndPos2 = tempPosition;
                    model = new GeometryModel3D();
                    if (isHorizontal)
                    {
                        model.Geometry =
                            this.GetLineGeometry(webEndPoint, bracketEndPos2, isHorizontal);
                    }
                    else
                    {
                        tempPosition = new Point3D();
                        tempPosition.X = webStartPoint.X - flangeDirectionVector.X * bracketXSize * bracketAngle;
                        tempPosition.Y = webStartPoint.Y - flangeDirectionVector.Y * bracketXSize * bracketAngle;
                        tempPosition.Z = webStartPoint.Z - flangeDirectionVector.Z * bracketXSize * bracketAngle;
                        var bracketStartPos2 = tempPosition;
                        model.Geometry =
                            this.GetLineGeometry(bracketStartPos2, bracketEndPos2, isHorizontal);
                    }

                    model.Material = bracketLine;
                    gridLineList.Add(model);
                }
            }

            return gridLineList;
        }

        /// <summary>
        /// A line is drawn as a thin mesh: the two end points, plus copies shifted by +0.03 and by
        /// -0.03 on all three axes. These form two narrow strips that meet along the line, and each
        /// strip is listed in both windings so it shows from either side.
        /// </summary>
        private MeshGeometry3D GetLineGeometry(Point3D start, Point3D end, bool isHorizontal)
        {
            // Offset in scene units; shifting all three axes makes each strip about 0.052 wide
            // (0.03·√3), so lines look thinner as the camera moves away.
            var lineSize = 0.03;

            var mg3d = new MeshGeometry3D
            {
                Positions = new Point3DCollection(new[]
                {
                    start, end, new Point3D(start.X + lineSize, start.Y + lineSize, start.Z + lineSize),
                    new Point3D(end.X + lineSize, end.Y + lineSize, end.Z + lineSize),
                    new Point3D(start.X - lineSize, start.Y - lineSize, start.Z - lineSize),
                    new Point3D(end.X - lineSize, end.Y - lineSize, end.Z - lineSize)
                }),
                TriangleIndices = new Int32Collection(new[]
                {
                    0, 3, 1, 0, 2, 3,
                    0, 5, 1, 0, 4, 5,
                    0, 1, 3, 0, 3, 2,
                    0, 1, 5, 0, 5, 4
                })
            };

            mg3d.TextureCoordinates = new PointCollection();
            mg3d.TextureCoordinates.Add(new Point(0, 0));
            mg3d.TextureCoordinates.Add(new Point(1, 0));
            mg3d.TextureCoordinates.Add(new Point(1, 1));

            return mg3d;
        }
        
        /// <summary>
        /// Places the camera at (-xRange, -yRange, xRange + yRange), looking at the origin, with -z
        /// as the up direction. For 45 by 45 points, the distance is about 110.2 and the grid
        /// diagonal sqrt(45² + 45²) about 63.6. atan of 0.577 then gives a 30-degree field of view.
        /// </summary>
        protected PerspectiveCamera GetCamera(int xRange, int yRange)
        {
            const double defPosX = 0;
            const double defPosY = 0;
            const double defPosZ = 0;
            const double defLookDirX = 0;
            const double defLookDirY = 0;
            const double defLookDirZ = 0;

            var position = new Point3D((-1 * xRange) + defPosX, (-1 * yRange) + defPosY,
                (xRange + yRange) + defPosZ);
            var lookDirection = new Vector3D(-position.X, -position.Y, -position.Z);
            var upDirection = new Vector3D(0, 0, -1);

            // aRatio is the larger of the two count ratios, each capped at 2: 1 for a square grid
            // and 2 for 90 by 45, so elongated grids get up to double the angle.
            var aRatio = Math.Max(Math.Min(2, xRange / (double) yRange),
                Math.Min(2, yRange / (double) xRange));
            var fow = Math.Atan(Math.Sqrt(xRange * xRange + yRange * yRange) / lookDirection.Length) * 180 /
                Math.PI *
                aRatio;
            var camera = new PerspectiveCamera(position, lookDirection, upDirection, fow);
            // The rotation of 0 degrees and the translation with all offsets 0 make an identity
            // transform, which GetTranslationVector3D inverts when mapping drags.
            var transformGroup = new Transform3DGroup();
            var rotateTransform = new RotateTransform3D();
            var axisAngle = new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0
            );
            rotateTransform.Rotation = axisAngle;
            transformGroup.Children.Add(rotateTransform);

            var transform = new TranslateTransform3D();
            transform.OffsetX = defLookDirX;
            transform.OffsetY = defLookDirY;
            transform.OffsetZ = defLookDirZ;
            transformGroup.Children.Add(transform);
            camera.Transform = transformGroup;

            return camera;
        }

        /// <summary>
        /// Rotates a vector about the x axis by angleDegree: x stays, while y and z turn. At 90
        /// degrees, (0, 0, 1) becomes (0, -1, 0).
        /// </summary>
        private Vector3D AddTiltAngle(Vector3D vector, double angleDegree)
        {
            var newVector = new Vector3D();
            newVector.X = vector.X;
            var angleRadian = angleDegree * Math.PI / 180;
            newVector.Y = vector.Y * Math.Cos(angleRadian) - vector.Z * Math.Sin(angleRadian);
            newVector.Z = vector.Y * Math.Sin(angleRadian) + vector.Z * Math.Cos(angleRadian);
            return newVector;
        }

        /// <summary>
        /// Starts a drag for either button. The viewport is found among the canvas children, the
        /// last one if there are several. The press point is hit-tested against the canvas, and
        /// only a hit on a 3D mesh records the hit visual and its depth. Any exception is
        /// swallowed.
        /// </summary>
        private void Viewport3D_MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Viewport3D viewport3D = null;

                foreach (var child in (sender as Canvas).Children)
                {
                    if (child is Viewport3D) viewport3D = child as Viewport3D;
                }

                if (viewport3D == null) return;
                this._startPosition = e.GetPosition(this._canvas);

                var hitTestResult =
                    VisualTreeHelper.HitTest(this._canvas, this._startPosition) as
                        RayMeshGeometry3DHitTestResult;
                if (hitTestResult == null) return;

                var mouseHit = hitTestResult.VisualHit;
                if (mouseHit != null)
                {
                    this._mouseHit = mouseHit;

                    var camera = viewport3D.Camera as ProjectionCamera;
                    // Projects the vector from the camera to the hit point onto the unit look
                    // direction, giving its depth. With the 45 by 45 camera, a point at the origin
                    // gives about 110.2.
                    this._scale = Vector3D.DotProduct(
                                      hitTestResult.PointHit - camera.Position,
                                      camera.LookDirection) / camera.LookDirection.Length;
                }
            }
            catch (Exception)
            {
            }
        }

        private void Viewport3D_MouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            this._mouseHit = null;
        }

        /// <summary>
        /// A left drag steers the camera. The screen movement is mapped into the scene, scaled by
        /// the press depth and added to the hit visual's offset, then reduced to a unit vector.
        /// That vector is subtracted from the look direction and added to the position, so each
        /// handled move shifts the camera by one unit whatever the drag length. A zero translation
        /// ends the step. A right drag pans, moving the position by the scaled translation less
        /// that offset.
        /// </summary>
        private void Viewport3D_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                {
                    if (this._mouseHit != null)
                    {
                        var currentPosition = e.GetPosition(this._canvas);
                        var translationVector = this._scale * this.GetTranslationVector3D(this._mouseHit,
                            this._startPosition, currentPosition);
                        if (translationVector.Length == 0) return;

                        var matrix = this._mouseHit.Transform.Value;
                        translationVector += new Vector3D(matrix.OffsetX, matrix.OffsetY, matrix.OffsetZ);


                        var direction = translationVector;
                        direction.Normalize();

                        this._viewportCamera.LookDirection -= direction;
                        this._viewportCamera.Position += direction;
                        this._startPosition = currentPosition;
                    }
                }
                else if (e.MouseDevice.RightButton == MouseButtonState.Pressed && this._mouseHit != null)
                {
                    var currentPosition = e.GetPosition(this._canvas);
                    var translationVector = this._scale * this.GetTranslationVector3D(this._mouseHit,
                                                this._startPosition, currentPosition);
                    var matrix = this._mouseHit.Transform.Value;
                    translationVector -= new Vector3D(matrix.OffsetX, matrix.OffsetY, matrix.OffsetZ);

                    matrix.OffsetX = -translationVector.X;
                    matrix.OffsetY = -translationVector.Y;
                    matrix.OffsetZ = -translationVector.Z;

                    this._viewportCamera.Position += translationVector;
                    this._startPosition = currentPosition;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Zooms by scaling the camera position about the origin. A positive delta multiplies it by
        /// 1.5 and a negative one by 1/1.5, so (-45, -45, 90) becomes (-67.5, -67.5, 135) after one
        /// positive step. The look direction is left unchanged. Marking the event handled stops it
        /// routing on to parent elements.
        /// </summary>
        private void Viewport3D_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {

                var canvas = sender as Canvas;
                if (canvas == null) return;

                var child = canvas.Children[0];

                var currentPosition = e.GetPosition(this._canvas);

                var position = this._viewportCamera.Position;
                var zoomFactor = e.Delta < 0 ? 1.0 / 1.5 : 1.5;
                position.X *= zoomFactor;
                position.Y *= zoomFactor;
                position.Z *= zoomFactor;

                this._viewportCamera.Position = position;

                e.Handled = true;
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Maps a screen drag into a scene vector. The inverted camera transform, view matrix,
        /// perspective projection and the clip-to-viewport map are chained into one world-to-screen
        /// matrix, which is inverted and applied to the screen delta at depth 0. The viewport comes
        /// from the hit visual's parent. If that parent is not a Viewport3DVisual, the matrix has
        /// no inverse, or any step throws, the zero vector is returned.
        /// </summary>
        private Vector3D GetTranslationVector3D(DependencyObject mouseHit, Point startPosition, Point endPosition)
        {
            Vector3D translation = new Vector3D();
            try
            {
                Viewport3DVisual viewport3DVisual = null;
                Matrix3D overallMatrix = Matrix3D.Identity;

                viewport3DVisual = VisualTreeHelper.GetParent(mouseHit) as Viewport3DVisual;
                Matrix3D projectionMatrix = Matrix3D.Identity;

                Camera camera = this._viewportCamera;
                var cameraTransform = camera.Transform.Value;
                cameraTransform.Invert();

                projectionMatrix = Matrix3D.Identity;
                projectionMatrix.Append(cameraTransform);
                projectionMatrix.Append(GetViewMatrix(camera as ProjectionCamera));
                projectionMatrix.Append(GetProjectionMatrix(this._viewportCamera,
                    viewport3DVisual.Viewport.Size.Width / viewport3DVisual.Viewport.Size.Height));
                projectionMatrix.Append(
                    GetHomogeneousToViewportTransform(viewport3DVisual.Viewport));

                overallMatrix.Append(projectionMatrix);

                if (overallMatrix.HasInverse)
                {
                    overallMatrix.Invert();
                    var pos1 = new Point3D(startPosition.X, startPosition.Y, 0);
                    var pos2 = new Point3D(endPosition.X, endPosition.Y, 0);

                    var translation2 = pos2 - pos1;
                    translation = overallMatrix.Transform(translation2);
                }
            }
            catch (Exception)
            {
            }

            return translation;
        }

        /// <summary>
        /// Look-at view matrix in the row-vector layout WPF uses. w points opposite the look
        /// direction, and u = up × w and v = w × u complete the camera axes, placed as columns. The
        /// last row moves the camera position to the origin.
        /// </summary>
        private static Matrix3D GetViewMatrix(ProjectionCamera camera)
        {
            var w = -camera.LookDirection;
            w.Normalize();

            var u = Vector3D.CrossProduct(camera.UpDirection, w);
            u.Normalize();

            var v = Vector3D.CrossProduct(w, u);

            var translateVector = (Vector3D) camera.Position;
            var offsetX = -Vector3D.DotProduct(u, translateVector);
            var offsetY = -Vector3D.DotProduct(v, translateVector);
            var offsetZ = -Vector3D.DotProduct(w, translateVector);

            return new Matrix3D(
                u.X, v.X, w.X, 0f,
                u.Y, v.Y, w.Y, 0f,
                u.Z, v.Z, w.Z, 0f,
                offsetX, offsetY, offsetZ, 1f);
        }

        /// <summary>
        /// Perspective matrix for a horizontal field of view in degrees; (fov/360)·2π converts it
        /// to radians. The x scale is cot(fov/2) and the y scale that times the aspect ratio, so 30
        /// degrees gives an x scale of 3.73. An infinite far plane uses -1 for the depth term, a
        /// finite one far/(near - far), and the offset term is near times that.
        /// </summary>
        private static Matrix3D GetProjectionMatrix(PerspectiveCamera camera, double aspectRatio)
        {
            var radians = (camera.FieldOfView / 360) * 2.0 * Math.PI;
            var tan = 1 / Math.Tan(radians / 2);
            var changedRatio = aspectRatio * tan;
            var test1 = camera.FarPlaneDistance == double.PositiveInfinity
                ? -1
                : camera.FarPlaneDistance / (camera.NearPlaneDistance - camera.FarPlaneDistance);
            var test2 = camera.NearPlaneDistance * test1;

            return new Matrix3D(
                tan, 0, 0, 0,
                0, changedRatio, 0, 0,
                0, 0, test1, -1,
                0, 0, test2, 0);
        }

        /// <summary>
        /// Maps clip coordinates from -1 to 1 onto the viewport rectangle, with y flipped. For a
        /// 500 by 500 viewport at 0,0, x -1 goes to 0, x 1 to 500, and y 1 to the top edge at 0.
        /// </summary>
        private static Matrix3D GetHomogeneousToViewportTransform(Rect viewport)
        {
            var halfWidth = viewport.Width / 2.0;
            var halfHeight = viewport.Height / 2.0;

            double test1, test2;

            test1 = viewport.X + halfWidth;
            test2 = viewport.Y + halfHeight;

            return new Matrix3D(
                halfWidth, 0, 0, 0,
                0, -halfHeight, 0, 0,
                0, 0, 1, 0,
                test1, test2, 0, 1);
        }
    }
}
