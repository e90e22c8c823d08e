/*
 * Places a raster image on the drawing between two corner points and can snap positions to lines
 * found in the image. The picture comes from a ready BitmapImage, a stream or a file URI.
 * CreateShape loads it and positions it through a pixel-to-millimetre ImageMapping, which is read
 * from a sibling .nhmap file when none was given; without a usable mapping it falls back to two
 * free default corners. UpdateVisual sizes and offsets the Image element from those corners.
 * SnapTo converts model positions to pixels, asks the BitmapSnapper for nearby lines and converts
 * back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using DynamicGeometry;
namespace GALDALOR.Nauticus.HullGeometry
{
    using ImageMapper;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;

    public class GrBitmap : ShapeBase<FrameworkElement>, ISnapable
    {
        Uri _uri;
        ImageMapping _mapping;
        BitmapSnapper _snapper;
        /// <summary>
        /// Shared by all instances, so script ids run Image1, Image2 and so on in creation order.
        /// </summary>
        private static int idCounter = 1;


        Stream _stream;
        BitmapImage _img;
        double _opacity;
        bool _canSnapTo;

        public GrBitmap(BitmapImage img, ImageMapping mapping)
        {
            ScriptId = "Image" + idCounter++;
            _uri = null;
            _stream = null;
            _img = img;
            _mapping = mapping;
            Shape = CreateShape();
            ZIndex = 5;
            Opacity = Properties.Settings.Default.BitmapOpacity;
        }
        public GrBitmap(Stream stream, ImageMapping mapping)
        {
            ScriptId = "Image" + idCounter++;
            _uri = null;
            _stream = stream;
            _mapping = mapping;
            Shape = CreateShape();
            ZIndex = 5;
            Opacity = Properties.Settings.Default.BitmapOpacity;
        }
        public GrBitmap(Uri uri)
        {
            ScriptId = "Image" + idCounter++;
            _uri = uri;
            Shape = CreateShape();
            ZIndex = 5;
            Opacity = Properties.Settings.Default.BitmapOpacity;
        }
        /// <summary>
        /// No shape is built here; it is created once Source is assigned, for example by ReadXml.
        /// </summary>
        public GrBitmap()
        {
            ScriptId = "Image" + idCounter++;
            ZIndex = 5;
            Opacity = Properties.Settings.Default.BitmapOpacity;
        }

        [PropertyGridVisible]
        [PropertyGridName("Source")]
        public string Source
        {
            get
            {
                // With no file URI, an image made from a bitmap or a stream reports an empty
                // Source.
                if (_uri != null) return _uri.AbsoluteUri;
                return "";
            }
            set
            {
                // Blank values and the current value are ignored, so assigning the same path again
                // does not reload the file.
                if (!string.IsNullOrWhiteSpace(value) && Source != value)
                {
                    _uri = new Uri(value);
                    Shape = CreateShape();
                }
            }
        }

        public override void OnRemovingFromCanvas(Canvas leavingContainer)
        {
            base.OnRemovingFromCanvas(leavingContainer);
        }

        public override void OnRemovingFromDrawing(Drawing drawing)
        {
            base.OnRemovingFromDrawing(drawing);
        }

        public override void DeleteDisplay()
        {
            // When the bitmap has corner points, those points are removed through Actions instead
            // of its own display being deleted directly.
            if (Dependencies.Count <= 0) base.DeleteDisplay();
            else
                foreach (IFigure f in this.Dependencies)
                    Actions.Remove(f);
        }

        /// <summary>
        /// Returns null for a null stream. Otherwise the stream is rewound when it can seek and
        /// fully decoded at EndInit because of OnLoad. The result is frozen, which makes it
        /// immutable and usable from other threads.
        /// </summary>
        public static BitmapImage CreateBitmapImage(Stream stream)
        {
            BitmapImage res = null;
            if (stream != null)
            {
                res = new BitmapImage();
                if (stream.CanSeek) stream.Seek(0L, System.IO.SeekOrigin.Begin);
                res.BeginInit();
                res.StreamSource = stream;
                res.CacheOption = BitmapCacheOption.OnLoad;
                res.EndInit();
                res.Freeze();
            }
            return res;
        }

        protected override FrameworkElement CreateShape()
        {
            BitmapImage bi = null;

            // Source priority is a supplied bitmap only when there is no URI, then the file URI,
            // then the stream; with none of them no shape is built.
            if (_img != null && _uri == null)
                bi = _img;
            else if (_uri != null)
            {
                bi = new BitmapImage();
                // OnLoad decodes the whole file during EndInit, so the image stays valid after the
                // using block closes the file.
                using (var fStream = System.IO.File.OpenRead(_uri.LocalPath))
                {
                    bi.BeginInit();
                    bi.StreamSource = fStream;
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.EndInit();
                }
            }
            else if (_stream != null)
            {
                bi = new BitmapImage();
                if (_stream.CanSeek) _stream.Seek(0L, System.IO.SeekOrigin.Begin);
                bi.BeginInit();
                bi.StreamSource = _stream;
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.EndInit();
            }
            else return null;

            // Placement is only decided while the figure has no corner points, so a rebuilt shape
            // keeps the corners it already has.
            if (Dependencies.Count == 0)
                if (!UpdatePosByMapping(bi))
                {
                    _mapping = null;
                    if (bi.Height> 0)
                    {
                        // Keeps the default box near the image's aspect: a 200 by 100 image gives
                        // ratio 2 and width 52, so the corners are (-1,-1) and (52,25).
                        double ratio = bi.Width / bi.Height;
                        double width = 26 * ratio;
                        this.Dependencies.Add(new FreePoint { Coordinates = new Point(-1, -1) });
                        this.Dependencies.Add(new FreePoint { Coordinates = new Point(width, 25) });
                    }
                    else
                    {
                        // A zero-height image gets a fixed second corner at (20,20).
                        this.Dependencies.Add(new FreePoint { Coordinates = new Point(-1, -1) });
                        this.Dependencies.Add(new FreePoint { Coordinates = new Point(20, 20) });
                    }
                }
            return new System.Windows.Controls.Image
            {
                Source = bi,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Left,
                Stretch = System.Windows.Media.Stretch.Fill
            };
        }

        private bool UpdatePosByMapping(BitmapSource bitmap)
        {
            _snapper = null;
            if (_mapping == null && _uri != null)
            {
                // The mapping for side.png is looked for as side.nhmap in the same folder.
                var mapPath = System.IO.Path.ChangeExtension(_uri.LocalPath, ".nhmap");
                if (System.IO.File.Exists(mapPath))
                    _mapping = ImageMapping.ReadNmap(mapPath);
            }
            if (_mapping != null)
            {
                // Pixel origin is the top-left, so (0, Height) is the bottom-left corner and
                // (Width, 0) the top-right one.
                Point a = _mapping.PixToModel(new Point(0, bitmap.Height));
                Point b = _mapping.PixToModel(new Point(bitmap.Width, 0));

                // If the mapping sends either corner beyond ±99999999 on any axis, it is rejected
                // and the method returns false, leaving the caller to use default corners.
                if (a.X < 99999999 && a.X > -99999999 && a.Y < 99999999 && a.Y > -99999999
                    && b.X < 99999999 && b.X > -99999999 && b.Y < 99999999 && b.Y > -99999999)
                {
                    // Mapping millimetres become model units: 2500 becomes 2.5.
                    a = a.Scale(0.001);
                    b = b.Scale(0.001);
                    ImageMappingPlane pln = _mapping.Plane;
                    // Fewer than two corners means this is the first placement; otherwise the
                    // existing corners are moved. Either way they end up locked and hidden.
                    if (Dependencies.Count < 2)
                    {
                        Dependencies.Add(new FreePoint { Coordinates = a, Locked = true, Visible = false });
                        Dependencies.Add(new FreePoint { Coordinates = b, Locked = true, Visible = false });
                    }
                    else
                    {
                        (Dependencies[0] as FreePoint).MoveTo(a);
                        (Dependencies[0] as FreePoint).Locked = true;
                        (Dependencies[0] as FreePoint).Visible = false;
                        (Dependencies[1] as FreePoint).MoveTo(b);
                        (Dependencies[1] as FreePoint).Locked = true;
                        (Dependencies[1] as FreePoint).Visible = false;
                    }
                    // Only a successful mapping creates a snapper and turns snapping on, because
                    // _snapper was cleared at the start.
                    _snapper = new BitmapSnapper(bitmap);
                    AllowSnap = true;
                    return true;
                }

            }
            return false;
        }

        public PointPair Coordinates
        {
            get { return new PointPair(this.Point(0), this.Point(1)); }
        }

        public override IFigure HitTest(Point point)
        {
            // Only a one-unit square counts as a hit. Its left edge is at the first corner's X,
            // and it spans from one unit less than the second corner's Y up to that Y.
            var rc = new Rect(Point(0).X, Point(1).Y - 1, 1, 1);
            if (rc.Contains(point))
                return this;
            return null;
        }

        public override void UpdateVisual()
        {

            if (Exists && Visible)
            {
                var img = shape as System.Windows.Controls.Image;
                if (img != null)
                {
                    Point p1 = ToPhysical(Point(0));
                    Point p2 = ToPhysical(Point(1));

                    // Absolute differences and Min make the result independent of corner order:
                    // physical corners (10,200) and (110,50) give width 100, height 150 and margin
                    // (10,50).
                    double w = (p2.X - p1.X).Abs();
                    double h = (p2.Y - p1.Y).Abs();
                    img.SetValue(System.Windows.FrameworkElement.HeightProperty, h);
                    img.SetValue(System.Windows.FrameworkElement.WidthProperty, w);
                    // This is the stored 0 to 1 fraction, not the percentage exposed by Opacity.
                    img.SetValue(System.Windows.Controls.Image.OpacityProperty, _opacity);
                    img.SetValue(System.Windows.Controls.Image.MarginProperty, new System.Windows.Thickness(System.Math.Min(p1.X, p2.X), System.Math.Min(p1.Y, p2.Y), 0, 0));
                    shape.Visibility = Visibility.Visible;
                }
            }
            else
                shape.Visibility = Visibility.Collapsed;

        }

        public void SnapTo(Point position, ref Point? snapPtX, ref Point? snapPtY)
        {
            if (_snapper != null)
            {
                // Converts to the mapping's millimetres: model X 2.5 becomes 2500.
                // Results below are divided by 1000 to return.
                Point ppos = new Point(position.X*1000, position.Y*1000);
                Point ppos2 = _mapping.ModelToPix(ppos);
                // A negative result means no line was found along that axis, and that pixel
                // coordinate is left unchanged.
                double x2 = _snapper.SnapVerticalLine(ppos2, 5, 5);
                double y2 = _snapper.SnapHorizontalLine(ppos2, 5, 5);
                if (x2 >= 0)
                    ppos2.X = x2;
                if (y2 >= 0)
                    ppos2.Y = y2;
                Point ppos3 = _mapping.PixToModel(ppos2);
                // A snap point the caller already supplied is never overwritten, so an earlier
                // snap keeps priority; results return in model units through the ref parameters.
                if (snapPtX == null)
                    if (x2 >= 0)
                    {
                        snapPtX = new Point(ppos3.X / 1000, ppos3.Y/1000);
                        position.X = ppos3.X/1000;
                    }
                if (snapPtY == null)
                    if (y2 >= 0)
                    {
                        snapPtY = new Point(ppos3.X / 1000, ppos3.Y/1000);
                        position.Y = ppos3.Y/1000;
                    }
            }
        }

        [PropertyGridVisible]
        [PropertyGridName("Edit image mapping")]
        public virtual void AddImageMapping()
        {
            try
            {
                var imc = shape as Image;
                if (imc == null) return;
                var bi = imc.Source as System.Windows.Media.Imaging.BitmapSource;
                if (bi == null) return;
                // A default mapping sends pixel (0,0) to 20000 mm on both axes and the far pixel
                // corner to 0, which spans 20 model units once scaled.
                if (_mapping == null)
                {
                    _mapping = new ImageMapping();
                    _mapping.MapPoint = new MapPoint[2];
                    _mapping.MapPoint[0] = new MapPoint { Xpx = 0, Xmm = 20000, Ypx = 0, Ymm = 20000 };
                    _mapping.MapPoint[1] = new MapPoint { Xpx = bi.PixelWidth, Xmm = 0, Ypx = bi.PixelHeight, Ymm = 0 };
                }
                ImageMapper.MapViewModel mvm = new MapViewModel(bi, _mapping);
                ImageMapper.Views.MappingWindow mw = new ImageMapper.Views.MappingWindow { DataContext = mvm, Owner = System.Windows.Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterScreen };
                // The image, corners and visuals are refreshed only when the dialog returns true.
                if (mw.ShowDialog() == true)
                {
                    if (bi != mvm.Image)
                        imc.Source = mvm.Image;
                    // Falls back to the original bitmap if the new source is not a BitmapSource,
                    // then applies the mapping to the existing corners.
                    UpdatePosByMapping(imc.Source as System.Windows.Media.Imaging.BitmapSource ?? bi);
                    UpdateVisual();
                    foreach (IFigure f in Dependents)
                        f.UpdateVisual();

                }
            }
            catch (Exception e)
            {
                // Any failure while building or showing the dialog is shown to the user instead of
                // propagating.
                MessageBox.Show(e.Message);
            }
        }
        [PropertyGridVisible]
        [Domain(0.0, 100.0)]
        [PropertyGridName("Opacity")]
        public double Opacity { get { return _opacity * 100; } set { if (Opacity != value) { _opacity = value / 100; if (drawing != null) drawing.Recalculate(); } } }
        [PropertyGridVisible]
        [PropertyGridName("Snap to")]
        public bool AllowSnap
        {
            get
            {
                // Without a mapping, snapping reads as off whatever the stored flag says, because
                // SnapTo needs the mapping to convert coordinates.
                if (_mapping == null) return false;
                return _canSnapTo;
            }
            set { _canSnapTo = value; }
        }

        [PropertyGridCustomValueProvider(typeof(StylePropertyValueProvider))]
        [PropertyGridVisible(false)]
        [PropertyGridName("Style")]
        public override IFigureStyle StyleDisplay
        {
            get { return base.StyleDisplay; }
            set { base.StyleDisplay = value; }
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            // Images from a bitmap or a stream write an empty Source, which the Source setter
            // ignores when the file is read back.
            writer.WriteAttributeString("Source", Source);
            writer.WriteAttributeDouble("Opacity", this.Opacity);
        }

        public override void ReadXml(System.Xml.Linq.XElement element)
        {
            base.ReadXml(element);
            // Assigning Source loads the file and rebuilds the shape; Opacity is then restored as
            // a percentage.
            Source = element.ReadString("Source");
            Opacity = (int)element.ReadDouble("Opacity");
        }
    }
}
