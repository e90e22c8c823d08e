/*
 * Binds one ImageMapping to a WPF window: a plane, a position, and two reference marks that each
 * pair a millimetre position with a pixel position. The picture comes from a bitmap file, a stream
 * or a screen capture, or from an EMF file whose elements are drawn onto a PDFCanvas. The view
 * model keeps the model, the current bitmap, the canvas and the bitmap/EMF visibility flags, and
 * switches between the two display modes as content is loaded. Every open method replaces _model
 * first and then calls UpdatePosToolTip and NotifyModelChange, so bindings read the new values.
 * Saving writes the picture plus a sibling ".nhmap" mapping file.
 */
using GALDALOR.Commons.PDFLibraryAll.Helper;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ImageMapper.Win32Api;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Path = System.IO.Path;

namespace GALDALOR.Nauticus.ImageMapper
{
    public class MapViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Tooltip texts chosen by UpdatePosToolTip. The X texts allow a "#frame+offset" form,
        /// which PosToMm and Position convert through FrameTable.
        /// </summary>
        private const string TT_X = "Frame position of transverse plane (e.g. #23+1500)";
        private const string TT_Y = "Position of plane from centerline in mm";
        private const string TT_Z = "Position of plane above baseline in mm";
        private const string TT_General = "Position of mark in mm.";
        private const string TT_GeneralWithX = "Position of mark in mm. Frame position can be given\nfor X positions, but will be converted to mm.";

        private ImageMapping _model; 
        private string _msg;
        private string _emfFile;
        private BitmapSource _image; 
        private string _imagePath;
        /// <summary>
        /// Filled by Load with a copy of the canvas's UI elements from the last EMF load.
        /// </summary>
        private IList<UIElement> _uitempElementList;
        private PDFCanvas _pdfCanvas;

        // Screen grabbing
        private bool _snap = true;
        /// <summary>
        /// Snaps points onto the current bitmap. A new one is built every time Image changes, and
        /// DoSnapping prefers it over canvas snapping.
        /// </summary>
        private BitmapSnapper _bwimage;

        private Visibility _emfVisible;
        private Visibility _bitmapVisible;

        /// <summary>
        /// The default model must exist before UpdatePosToolTip, because the tooltip choice reads
        /// Plane from _model.
        /// </summary>
        public MapViewModel()
        {
            _uitempElementList = new List<UIElement>();
            MakeDefaultModel();
            DefineEnums();
            UpdatePosToolTip();
            _pdfCanvas = new PDFCanvas();
            // Removing the handler before adding it keeps a single subscription if this runs again
            // on the same canvas.
            PDFCanvas.PropertyChanged -= PDFCanvas_PropertyChanged;
            PDFCanvas.PropertyChanged += PDFCanvas_PropertyChanged;
        }

        private void PDFCanvas_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// A null model falls back to the default two marks. Image is assigned after _model so the
        /// Image setter can copy the pixel size into the model.
        /// </summary>
        public MapViewModel(BitmapSource image, ImageMapping model)
        {
            _uitempElementList = new List<UIElement>();
            _pdfCanvas = new PDFCanvas();
            if (model == null)
            {
                MakeDefaultModel();
            }
            else
            {
                _model = model;
            }
            Image = image;
            ImageUri = string.Empty;
            DefineEnums();
        }

        /// <summary>
        /// Builds the plane choices for a combo box, pairing each plane value with its display
        /// label.
        /// </summary>
        private void DefineEnums()
        {
            PlaneEnums = new List<KeyValuePair<ImageMappingPlane, string>>(3);
            PlaneEnums.Add(new KeyValuePair<ImageMappingPlane, string>(ImageMappingPlane.X, "X: Section"));
            PlaneEnums.Add(new KeyValuePair<ImageMappingPlane, string>(ImageMappingPlane.Y, "Y: Buttock"));
            PlaneEnums.Add(new KeyValuePair<ImageMappingPlane, string>(ImageMappingPlane.Z, "Z: Waterplane"));
            NotifyPropertyChanged("PlaneEnums");
        }

        /// <summary>
        /// Default calibration: mark 1 is 12000 mm on both axes at pixel (50,50), and mark 2 is the
        /// origin at pixel (530,435). This gives a usable mapping before any file is opened.
        /// </summary>
        private void MakeDefaultModel()
        {
            _model = new ImageMapping
            {
                Position = string.Empty, 
                MapPoint = new MapPoint[2]
            };
            _model.MapPoint[0] = new MapPoint { Xmm = 12000, Ymm = 12000, Xpx = 50, Ypx = 50 };
            _model.MapPoint[1] = new MapPoint { Xmm = 0, Ymm = 0, Xpx = 530, Ypx = 435 };
        }

        /// <summary>
        /// Delegates to the current _model, so the result changes once any open method replaces the
        /// model.
        /// </summary>
        public Point PixToModel(Point pixPt)
        {
            return _model.PixToModel(pixPt);
        }

        /// <summary>
        /// Converts user text to whole millimetres. Text starting with "#" goes through FrameTable.
        /// Other text is parsed in the current culture first and then in the invariant culture. The
        /// fraction is truncated, so "1500.7" gives 1500. Anything that can't be parsed, including
        /// "#" text with no FrameTable or a failed evaluation, gives 0.
        /// </summary>
        private int PosToMm(string val)
        {
            int res = 0;
            if (val.StartsWith("#"))
            {
                if (FrameTable != null)
                {
                    string errMsg, frameStr;
                    double frameValue = 0;
                    if (FrameTable.TryEvaluateXPosString(val, out errMsg, out frameValue, out frameStr))
                    {
                        // Cast truncates the frame-table result toward zero.
                        return (int)frameValue;
                    }
                }
            }
            else
            {
                if (double.TryParse(val, out double dval))
                {
                    res = (int)dval;
                }
                else if (double.TryParse(val, System.Globalization.NumberStyles.Any,
                    System.Globalization.CultureInfo.InvariantCulture, out dval))
                {
                    res = (int)dval;
                }
            }
            return res;
        }

        /// <summary>
        /// Always collapsed. No state switches the debug details on.
        /// </summary>
        public Visibility DebugDetailsVisible
        {
            get
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shown only while EMF content is visible. It is raised from the EmfVisible setter because
        /// it is derived from it.
        /// </summary>
        public Visibility BundleVisible
        {
            get
            {
                if (EmfVisible != Visibility.Visible)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Vessel grid position for first mark
        /// </summary>
        public string Mrk1Y
        {
            // The Y field shown for mark 1 is stored in MapPoint[0].Xmm. The plane's first
            // on-screen axis maps to the model's X slot.
            get { return Mrk1Ymm.ToString(); }
            set
            {
                // After conversion, "#23+1500" or "1500" both end up as an integer. A change is
                // raised first for Mrk1Ymm (inside its setter) and then for Mrk1Y.
                int newMm = PosToMm(value);
                if (Mrk1Ymm != newMm)
                {
                    Mrk1Ymm = newMm;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Vessel mm position for first mark
        /// </summary>
        public int Mrk1Ymm
        {
            get
            {
                // The text property Mrk1Y wraps this value, but setting the int directly raises
                // only Mrk1Ymm.
                return _model.MapPoint[0].Xmm;
            }
            set
            {
                if (_model.MapPoint[0].Xmm != value)
                {
                    _model.MapPoint[0].Xmm = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Same pattern as Mrk1Y, but it writes the second on-screen axis, stored in
        /// MapPoint[0].Ymm.
        /// </summary>
        public string Mrk1Z
        {
            get { return Mrk1Zmm.ToString(); }
            set
            {
                int newMm = PosToMm(value);
                if (Mrk1Zmm != newMm)
                {
                    Mrk1Zmm = newMm;
                    NotifyPropertyChanged();
                }
            }
        }

        public int Mrk1Zmm
        {
            get
            {
                return _model.MapPoint[0].Ymm;
            }
            set
            {
                if (_model.MapPoint[0].Ymm != value)
                {
                    _model.MapPoint[0].Ymm = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Text form for mark 2's first axis. Through Mrk2Ymm it writes MapPoint[1].Xmm.
        /// </summary>
        public string Mrk2Y
        {
            get { return Mrk2Ymm.ToString(); }
            set
            {
                int newMm = PosToMm(value);
                if (Mrk2Ymm != newMm)
                {
                    Mrk2Ymm = newMm;
                    NotifyPropertyChanged();
                }
            }
        }

        public int Mrk2Ymm
        {
            get
            {
                return _model.MapPoint[1].Xmm;
            }
            set
            {
                if (_model.MapPoint[1].Xmm != value)
                {
                    _model.MapPoint[1].Xmm = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Text form for mark 2's second axis. Through Mrk2Zmm it writes MapPoint[1].Ymm.
        /// </summary>
        public string Mrk2Z
        {
            get { return Mrk2Zmm.ToString(); }
            set
            {
                int newMm = PosToMm(value);
                if (Mrk2Zmm != newMm)
                {
                    Mrk2Zmm = newMm;
                    NotifyPropertyChanged();
                }
            }
        }

        public int Mrk2Zmm
        {
            get
            {
                return _model.MapPoint[1].Ymm;
            }
            set
            {
                if (_model.MapPoint[1].Ymm != value)
                {
                    _model.MapPoint[1].Ymm = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Pixel positions are doubles, unlike the whole-millimetre values. Each pixel setter
        /// raises only its own name.
        /// </summary>
        public double Mrk1Ypx
        {
            get
            {
                return _model.MapPoint[0].Xpx;
            }
            set
            {
                if (_model.MapPoint[0].Xpx != value)
                {
                    _model.MapPoint[0].Xpx = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double Mrk1Zpx
        {
            get
            {
                return _model.MapPoint[0].Ypx;
            }
            set
            {
                if (_model.MapPoint[0].Ypx != value)
                {
                    _model.MapPoint[0].Ypx = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double Mrk2Ypx
        {
            get
            {
                return _model.MapPoint[1].Xpx;
            }
            set
            {
                if (_model.MapPoint[1].Xpx != value)
                {
                    _model.MapPoint[1].Xpx = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public double Mrk2Zpx
        {
            get
            {
                return _model.MapPoint[1].Ypx;
            }
            set
            {
                if (_model.MapPoint[1].Ypx != value)
                {
                    _model.MapPoint[1].Ypx = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The stored form depends on Plane. For X without a FrameTable, integer input is rewritten
        /// to "#n" unless the view is non-modal, in which case it stays as "n". Non-integer input
        /// there leaves the model unchanged, but a change is still raised. Y and Z store the text
        /// as typed.
        /// </summary>
        public string Position
        {
            get { return _model.Position; }
            set
            {
                if (_model.Position != value)
                {
                    if (Plane == ImageMappingPlane.X)
                    {
                        if (FrameTable != null)
                        {
                            string errMsg, frameStr;
                            double frameValue;
                            if (FrameTable.TryEvaluateXPosString(value, out errMsg, out frameValue, out frameStr))
                            {
                                _model.Position = errMsg;
                            }
                        }
                        else
                        {
                            // Example: in a modal view, typing "23" stores "#23". "23.5" fails
                            // int.TryParse and is not stored.
                            if (int.TryParse(value, out int ival))
                            {
                                // Convert to # notation
                                if (IsNonModal)
                                {
                                    _model.Position = ival.ToString();
                                }
                                else
                                {
                                    _model.Position = "#" + ival.ToString();
                                }
                            }
                        }
                    }
                    else
                    {
                        _model.Position = value;
                    }
                    NotifyPropertyChanged();
                }
            }
        }

        public List<KeyValuePair<ImageMappingPlane, string>> PlaneEnums { get; private set; }

        /// <summary>
        /// Setting a plane also marks PlaneSpecified, so the serialized mapping carries the plane.
        /// It then refreshes both tooltips to match the new axis.
        /// </summary>
        public ImageMappingPlane Plane
        {
            get { return _model.Plane; }
            set
            {
                if (_model.Plane != value)
                {
                    _model.Plane = value;
                    _model.PlaneSpecified = true;
                    NotifyPropertyChanged();
                    UpdatePosToolTip();
                }
            }
        }

        /// <summary>
        /// X marks take plain millimetres. Y and Z marks may be given as frame positions, which
        /// PosToMm converts. Any other plane value gets an empty position tooltip.
        /// </summary>
        private void UpdatePosToolTip()
        {
            switch (Plane)
            {
                case ImageMappingPlane.X:
                    PosToolTip = TT_X;
                    MarkToolTip = TT_General;
                    break;
                case ImageMappingPlane.Y:
                    PosToolTip = TT_Y;
                    MarkToolTip = TT_GeneralWithX;
                    break;
                case ImageMappingPlane.Z:
                    PosToolTip = TT_Z;
                    MarkToolTip = TT_GeneralWithX;
                    break;
                default:
                    PosToolTip = string.Empty;
                    MarkToolTip = TT_General;
                    break;
            }
            NotifyPropertyChanged("PosToolTip");
            NotifyPropertyChanged("MarkToolTip");
        }

        public string PosToolTip { get; private set; }
        public string MarkToolTip { get; private set; }

        /// <summary>
        /// Called after _model is swapped. Every model-backed property is raised by name so each
        /// binding reads the new model.
        /// </summary>
        private void NotifyModelChange()
        {
            //Raises the listed events and all their combined effect
            NotifyPropertyChanged("Position");
            NotifyPropertyChanged("Plane");
            NotifyPropertyChanged("Mrk1Ymm");
            NotifyPropertyChanged("Mrk1Zmm");
            NotifyPropertyChanged("Mrk2Ymm");
            NotifyPropertyChanged("Mrk2Zmm");
            NotifyPropertyChanged("Mrk1Y");
            NotifyPropertyChanged("Mrk1Z");
            NotifyPropertyChanged("Mrk2Y");
            NotifyPropertyChanged("Mrk2Z");
            NotifyPropertyChanged("Mrk1Ypx");
            NotifyPropertyChanged("Mrk1Zpx");
            NotifyPropertyChanged("Mrk2Ypx");
            NotifyPropertyChanged("Mrk2Zpx");
        }

        public CsisFrameTable FrameTable { get; set; }

        public bool IsStandAlone { get; set; }

        public bool IsNonModal { get; set; }

        /// <summary>
        /// True when embedded in another program or when running non-modal. Only a modal standalone
        /// run returns false.
        /// </summary>
        public bool IsOKCancel
        {
            get
            {
                if (!IsStandAlone || IsNonModal)
                {
                    return true;
                }
                return false;
            }
        }

        public bool IsEditingExisting { get; set; }

        /// <summary>
        /// Raised only on a real change. The open methods write their "not found" text here.
        /// </summary>
        public string Message
        {
            get { return _msg; }
            set
            {
                if (_msg != value)
                {
                    _msg = value;
                    NotifyPropertyChanged("Message");
                }
            }
        }

        /// <summary>
        /// Raised on every set, even with an equal value. FillImageList and EMFSaveAs read this
        /// path.
        /// </summary>
        public string EmfFile
        {
            get { return _emfFile; }
            set
            {
                _emfFile = value;
                NotifyPropertyChanged("EmfFile");
            }
        }

        /// <summary>
        /// Images whose horizontal DPI is more than 0.3 off 96 are converted first. A 72 DPI image
        /// is converted, while a 96.2 DPI one is kept. The model's Width/Height follow the stored
        /// pixel size. A fresh snapper is then built from it.
        /// </summary>
        public BitmapSource Image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    if (Math.Abs(value.DpiX - 96.0) > 0.3)
                    {
                        _image = BitMapTools.ConvertBitmapTo96DPI(value);
                    }
                    else
                    {
                        _image = value;
                    }

                    if (_image != null && _model != null)
                    {
                        if (_model.Width != _image.PixelWidth)
                            _model.Width = _image.PixelWidth;
                        if (_model.Height != _image.PixelHeight)
                            _model.Height = _image.PixelHeight;
                    }
                    NotifyPropertyChanged("ImageWidth");
                    NotifyPropertyChanged("ImageHeight");
                    NotifyPropertyChanged();

                    // Built from the stored image, so it snaps on the 96 DPI version.
                    Snapper = new BitmapSnapper(Image);
                }
            }
        }

        /// <summary>
        /// The getter hides paths to files that no longer exist by returning an empty string. The
        /// setter stores only the file name in the model, so Open can later resolve it relative to
        /// the map file's folder.
        /// </summary>
        public string ImageUri
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(_imagePath) && File.Exists(_imagePath))
                {
                    return _imagePath;
                }
                return string.Empty;
            }
            set
            {
                if (_imagePath != value)
                {
                    _imagePath = value;
                    _model.Image = Path.GetFileName(_imagePath);
                    NotifyPropertyChanged();
                }
            }
        }

        public IList<UIElement> UITempElementList
        {
            get { return _uitempElementList; }
        }

        public PDFCanvas PDFCanvas
        {
            get { return _pdfCanvas; }
            set { _pdfCanvas = value; }
        }

        /// <summary>
        /// Falls back to the canvas size when no bitmap is loaded, for example in EMF mode.
        /// </summary>
        public int ImageWidth
        {
            get
            {
                if (_image != null)
                {
                    return _image.PixelWidth;
                }
                return _pdfCanvas.Width;
            }
        }

        public int ImageHeight
        {
            get
            {
                if (_image != null)
                {
                    return _image.PixelHeight;
                }
                return _pdfCanvas.Height;
            }
        }

        /// <summary>
        /// Only stored here and not read by this class.
        /// </summary>
        public BitmapCollectionShort BitmapCollectionShort { get; set; }

        // Screen grabbing
        public bool Snap
        {
            get { return _snap; }
            set
            {
                if (_snap != value)
                {
                    _snap = value;
                    NotifyPropertyChanged("Snap");
                }
            }
        }

        /// <summary>
        /// Null until a bitmap is assigned through Image.
        /// </summary>
        public BitmapSnapper Snapper
        {
            get { return _bwimage; }
            set
            {
                if (_bwimage != value)
                {
                    _bwimage = value;
                    NotifyPropertyChanged("Snapper");
                }
            }
        }

        /// <summary>
        /// A bitmap snapper, once created, always wins. Canvas snapping with the scale runs only
        /// when no bitmap has been loaded.
        /// </summary>
        public void DoSnapping(ref Point curContentPoint, double scale)
        {
            if (Snapper != null)
            {
                Snapper.Snap(ref curContentPoint);
            }
            else
            {
                PDFCanvas?.DoSnapping(ref curContentPoint, scale);
            }
        }


        /// <summary>
        /// Does nothing until an image path is known, for example after a capture, which clears
        /// ImageUri.
        /// </summary>
        public void Save()
        {
            if (_model != null && !string.IsNullOrWhiteSpace(_imagePath))
            {
                SaveAs(_imagePath);
            }
        }

        /// <summary>
        /// The bitmap is always written as PNG, whatever extension the name has. The map goes next
        /// to it, so "C:\maps\deck.png" also writes "C:\maps\deck.nhmap".
        /// </summary>
        public void SaveAs(string imagefile)
        {
            string ext = Path.GetExtension(imagefile);
            string mapfile = Path.ChangeExtension(imagefile, ".nhmap");
            // Setting ImageUri before writing puts the image's file name into _model.Image, so the
            // saved map points at this file.
            ImageUri = imagefile; // So ImageUri will always contain the bitmap name

            BitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(Image));

            // File.Create overwrites an existing file of that name.
            using (var stream = File.Create(imagefile))
            {
                encoder.Save(stream);
            }

            // Width and Height are refreshed from the bitmap just written so the map matches it.
            _model.Width = Image.PixelWidth;
            _model.Height = Image.PixelHeight;
            _model.WriteToFile(mapfile);
        }

        /// <summary>
        /// Copies the loaded EMF unchanged, overwriting the target. The size comes from
        /// ImageWidth/ImageHeight, which give the canvas size when no bitmap is loaded.
        /// </summary>
        public void EMFSaveAs(string imagefile)
        {
            string ext = Path.GetExtension(imagefile);
            string mapfile = Path.ChangeExtension(imagefile, ".nhmap");
            ImageUri = imagefile;

            //copy the file 

            File.Copy(EmfFile, imagefile, true);

            _model.Width = ImageWidth;
            _model.Height = ImageHeight;
            _model.WriteToFile(mapfile);
        }

        /// <summary>
        /// The model is replaced before decoding so the Image setter records the pixel size into
        /// the new model. ImageUri is left as it was.
        /// </summary>
        public void OpenStream(Stream stream, ImageMapping imageMapping)
        {
            _model = imageMapping;
            OpenBitmap(stream);
            UpdatePosToolTip();
            NotifyModelChange();
        }

        /// <summary>
        /// A null canvas returns early and leaves the current model in place. Otherwise the model
        /// and canvas are replaced together and the canvas finishes its own setup.
        /// </summary>
        public void OpenCanvas(PDFCanvas PdfCanvas, ImageMapping imageMapping)
        {
            if (PdfCanvas == null)
            {
                return;
            }

            _model = imageMapping;
            PDFCanvas = PdfCanvas;
            PDFCanvas.PostOpen();
            UpdatePosToolTip();
            NotifyModelChange();
        }

        /// <summary>
        /// Reads the map, then loads the picture it names. A relative name is resolved against the
        /// map's folder: "D:\a\b.nhmap" with "b.png" loads "D:\a\b.png". With no image name only
        /// the model is replaced.
        /// </summary>
        public void Open(string mapfile)
        {
            _model = ImageMapping.ReadNmap(mapfile);
            if (!string.IsNullOrWhiteSpace(_model.Image))
            {
                // This is to fix problems with loading files from other file paths as 
                // long as the image path is also relative to the nmap path
                if (Path.IsPathRooted(_model.Image))
                {
                    OpenBitmap(_model.Image);
                }
                else
                {
                    FileInfo fi = new FileInfo(mapfile);
                    string imagePath = Path.Combine(fi.Directory.FullName, _model.Image);
                    OpenBitmap(imagePath);
                }
            }
            UpdatePosToolTip();
            NotifyModelChange();
        }


        /// <summary>
        /// Height is passed before width, matching the next overload's parameter order.
        /// </summary>
        public void OpenEMF(PDFPageEntryType pdfPageEntryType)
        {
            OpenEMF(pdfPageEntryType.Source, (int)pdfPageEntryType.Height, (int)pdfPageEntryType.Width);
        }

        /// <summary>
        /// Sets the canvas bounds to span from 0,0 to width,height and switches to EMF mode.
        /// Nothing is drawn yet; Load or FillImageList turns the file into canvas elements.
        /// </summary>
        public void OpenEMF(string source, int height, int width)
        {
            if (File.Exists(source))
            {
                PDFCanvas.Left = 0;
                PDFCanvas.Top = 0;
                PDFCanvas.Bottom = PDFCanvas.Height=height;
                PDFCanvas.Right = PDFCanvas.Width=width;

                EmfFile = source;

                BitmapVisible = Visibility.Hidden;
                EmfVisible = Visibility.Visible;
            }
            else
            {
                Message = "EMF file not found: " + _model.Image;
            }
        }

        /// <summary>
        /// EmfMenuEnabled, BundleVisible and EmfContextVisible are computed from this field and
        /// have no setters of their own.
        /// </summary>
        public Visibility EmfVisible
        {
            get { return _emfVisible; }
            set
            {
                _emfVisible = value;
                NotifyPropertyChanged("EmfVisible");
                // EmfMenuEnabled, BundleVisible and EmfContextVisible are derived from this value,
                // so they are raised with it.
                NotifyPropertyChanged("EmfMenuEnabled");
                NotifyPropertyChanged("BundleVisible");
                NotifyPropertyChanged("EmfContextVisible");
            }
        }

        /// <summary>
        /// Maps both Hidden and Collapsed to Collapsed, so context items take no layout space
        /// outside EMF mode.
        /// </summary>
        public Visibility EmfContextVisible
        {
            get
            {
                if (_emfVisible != Visibility.Visible)
                {
                    return Visibility.Collapsed;
                }
                return _emfVisible;
            }
        }

        public bool EmfMenuEnabled
        {
            get
            {
                return (_emfVisible == Visibility.Visible);
            }
        }

        public Visibility BitmapVisible
        {
            get { return _bitmapVisible; }
            set
            {
                _bitmapVisible = value;
                NotifyPropertyChanged("BitmapVisible");
            }
        }

        /// <summary>
        /// Switches to bitmap mode before decoding. With CacheOption OnLoad the whole image is read
        /// at EndInit, so the file is not held open afterwards.
        /// </summary>
        public void OpenBitmap(string file)
        {
            if (File.Exists(file))
            {
                BitmapVisible = Visibility.Visible;
                EmfVisible = Visibility.Hidden;

                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.UriSource = new Uri(file);
                bitmap.EndInit();
                Image = bitmap;
                // Set after Image, so the stored file name and path refer to the bitmap just
                // loaded.
                ImageUri = file;
            }
            else
            {
                Message = "Image file not found: " + _model.Image;
            }
        }

        /// <summary>
        /// Seekable streams are rewound so a stream that was already read still decodes from its
        /// first byte. Freeze makes the bitmap read-only and usable from other threads. Display
        /// mode and ImageUri are left unchanged.
        /// </summary>
        public void OpenBitmap(Stream stream)
        {
            BitmapImage bitmap = new BitmapImage();

            // BitmapImage.StreamSource must be in a BeginInit/EndInit block
            if (stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }
            bitmap.BeginInit();
            bitmap.StreamSource = stream;
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();
            bitmap.Freeze();
            Image = bitmap;
        }

        /// <summary>
        /// Re-encodes the current bitmap as PNG in memory. The position is reset to 0 so the caller
        /// can read it at once. The caller owns and must dispose the returned stream.
        /// </summary>
        public Stream GetImageStream()
        {
            BitmapFrame beatmapFrame = BitmapFrame.Create(new WriteableBitmap(Image));
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(beatmapFrame);
            Stream stream = new MemoryStream();
            encoder.Save(stream);
            stream.Position = 0;
            return stream;
        }

        public event EventHandler CaptureDone;

        /// <summary>
        /// Raised at the end of both capture paths, including when the capture failed and only a
        /// message box was shown.
        /// </summary>
        private void NotifyCaptureDone()
        {
            // raise changed event
            if (CaptureDone != null)
            {
                CaptureDone(this, new EventArgs());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With CallerMemberName, a call without arguments uses the calling property's name.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Shows a borderless, topmost, tinted window over the whole virtual screen. The handlers
        /// below share mouseDown and rect through the closure. A short click captures the window
        /// under the pointer, and a drag captures the dragged region. The result replaces Image and
        /// clears ImageUri. The window is returned for the caller to track.
        /// </summary>
        public Window CaptureScreenByMouseRegionOrClick()
        {
            Window captureWindow = new Window
            {
                WindowStyle = WindowStyle.None,
                Title = string.Empty,
                ShowInTaskbar = false,
                AllowsTransparency = true,
                Background = new SolidColorBrush(Color.FromArgb(65, 0, 0, 112)),
                Topmost = true,
                Left = SystemParameters.VirtualScreenLeft,
                Top = SystemParameters.VirtualScreenTop,
                Width = SystemParameters.VirtualScreenWidth,
                Height = SystemParameters.VirtualScreenHeight
            };


            Canvas canvas = new Canvas();
            captureWindow.Content = canvas;
            Point mouseDown = new Point();
            Rectangle rect = null;

            // Escape cancels: the overlay closes and the main window is shown again. CaptureDone
            // is not raised.
            captureWindow.KeyUp += (object s, KeyEventArgs e) =>
            {
                if (e.Key == Key.Escape)
                {
                    captureWindow.Close();
                    Application.Current.MainWindow.Show();
                }
            };

            // Starts a new cyan outline at the press point on the overlay canvas.
            captureWindow.MouseDown += (object s, MouseButtonEventArgs e) =>
            {
                mouseDown = e.GetPosition(captureWindow);
                rect = new Rectangle
                {
                    Stroke = Brushes.Cyan,
                    StrokeThickness = 2
                };
                Canvas.SetLeft(rect, mouseDown.X);
                Canvas.SetTop(rect, mouseDown.Y);
                canvas.Children.Add(rect);
            };
            captureWindow.MouseMove += (object s, MouseEventArgs e) =>
            {
                // The outline only grows while the left button is held after a press. Using min
                // and max lets a drag go in any direction: a press at (200,150) moved to (120,300)
                // gives x=120, y=150, w=80, h=150.
                if (mouseDown.X > 0)
                {
                    if (e.LeftButton == MouseButtonState.Released || rect == null)
                    {
                        return;
                    }
                    Point newMousePos = e.GetPosition(captureWindow);
                    Point newMousePosInScreenCoords = e.GetPosition(canvas);
                    double x = Math.Min(newMousePosInScreenCoords.X, mouseDown.X);
                    double y = Math.Min(newMousePosInScreenCoords.Y, mouseDown.Y);

                    double w = Math.Max(newMousePosInScreenCoords.X, mouseDown.X) - x;
                    double h = Math.Max(newMousePosInScreenCoords.Y, mouseDown.Y) - y;

                    rect.Width = w;
                    rect.Height = h;

                    Canvas.SetLeft(rect, x);
                    Canvas.SetTop(rect, y);
                }
            };
            // Clearing rect stops further MouseMove resizing. A move under 10 pixels on both axes
            // counts as a click; anything larger counts as a region.
            captureWindow.MouseUp += (object s, MouseButtonEventArgs e) =>
            {
                Point mouseUp = e.GetPosition(captureWindow);
                rect = null;
                if (Math.Abs(mouseDown.X - mouseUp.X) < 10 && Math.Abs(mouseDown.Y - mouseUp.Y) < 10)
                {
                    // Click capture
                    try
                    {
                        // The point is converted to screen coordinates before Close, because the
                        // conversion needs the window still on screen. Closing first also keeps
                        // the tinted overlay out of the captured image.
                        Point mouseDownScreenCoords = captureWindow.PointToScreen(mouseUp);
                        captureWindow.Close();

                        // Finds the window under the click and brings it to the front before
                        // grabbing it.
                        IntPtr handler = User32.WindowFromPoint(new Win32Point((int)mouseDownScreenCoords.X, (int)mouseDownScreenCoords.Y));
                        User32.SetForegroundWindow(handler);

                        BitmapSource bmp = ScreenCapture.CaptureWindow(handler, false, Colors.Transparent, false);
                        Image = bmp;
                        ImageUri = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Capture window");
                    }
                    NotifyCaptureDone();
                }
                else
                {
                    // drag and capture
                    try
                    {
                        // Both corners are converted while the overlay still exists. The region
                        // starts at the smaller X and Y and spans the absolute differences.
                        Point mouseDownScreenCoords = captureWindow.PointToScreen(mouseDown);
                        Point mouseUpScreenCoords = captureWindow.PointToScreen(mouseUp);
                        captureWindow.Close();

                        int heightbmp = (int)Math.Abs(mouseDownScreenCoords.Y - mouseUpScreenCoords.Y);
                        int widthbmp = (int)Math.Abs(mouseDownScreenCoords.X - mouseUpScreenCoords.X);
                        int yscreenbmp = (int)Math.Min(mouseDownScreenCoords.Y, mouseUpScreenCoords.Y);

                        BitmapSource bmp = ScreenCapture10.CaptureRegion((int)Math.Min(mouseDownScreenCoords.X, mouseUpScreenCoords.X), yscreenbmp, widthbmp, heightbmp, false);

                        Image = bmp;
                        ImageUri = string.Empty;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Screen clipping");
                    }
                    NotifyCaptureDone();
                }
            };
            captureWindow.Show();
            captureWindow.Cursor = Cursors.Cross;
            return captureWindow;
        }


        /// <returns>True if processing was done</returns>
        public bool FillImageList()
        {
            // Only an EMF path triggers conversion into canvas elements, and the call returns
            // true. Without one it returns false and does nothing.
            if (!string.IsNullOrEmpty(EmfFile))
            {
                PDFCanvas.Emf2Canvas(EmfFile, out var _, false);
                NotifyPropertyChanged("PDFCanvas.UIElementList");
                return true;
            }

            return false;
        }

        public void MarkSelectedCanvas()
        {
            PDFCanvas.MarkSelected();
        }

        public void RemoveUISelectedElement()
        {
            PDFCanvas.RemoveSelected();
        }

        public void RemoveBundle()
        {
            PDFCanvas.RemoveBundled();
        }

        /// <summary>
        /// FillImageList runs first. If it returns false, an already filled canvas still counts.
        /// Either way the elements are drawn into the given Canvas, copied into UITempElementList,
        /// and EMF mode is shown; otherwise bitmap mode is shown.
        /// </summary>
        public void Load(Canvas canvasImage)
        {
            if (FillImageList() || PDFCanvas != null && !PDFCanvas.IsEmpty)
            {
                PDFCanvas.ElementList2Canvas(canvasImage);

                UITempElementList.Clear();
                foreach (UIElement item in PDFCanvas.UIElementList) //all ui elements from .emf
                    UITempElementList.Add(item);
                EmfVisible = Visibility.Visible;
                BitmapVisible = Visibility.Hidden;
                PDFCanvas.PropertyChangeSelected();
            }
            else
            {
                EmfVisible = Visibility.Hidden;
                BitmapVisible = Visibility.Visible;
            }
        }

        /// <summary>
        /// Takes the canvas bounds from its content range, truncated to integers. Height and Width
        /// are set to bottom and right, measured from 0 rather than from top and left: a range of
        /// top 10, left 20, bottom 500, right 800 gives Height 500 and Width 800.
        /// </summary>
        internal void RefreshSize()
        {
            PDFCanvas.GetRange(out double top, out double left, out double bottom, out double right);
            PDFCanvas.Left = (int)left;
            PDFCanvas.Top = (int)top;
            PDFCanvas.Bottom = (int)bottom;
            PDFCanvas.Right = (int)right;
            PDFCanvas.Height = (int)bottom;
            PDFCanvas.Width = (int)right;
        }
    }
}
