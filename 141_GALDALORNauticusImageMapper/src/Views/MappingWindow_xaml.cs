/*
 * Shows a drawing in a zoom-and-pan control and calibrates it with two draggable markers whose
 * pixel positions are paired with millimetre values. The drawing can be a bitmap, a screen
 * capture, or a vector canvas from XML or a PDF page. On load the window either takes a
 * MapViewModel already set as DataContext or builds one from application properties. Those
 * properties decide whether it edits an entry of an XML bitmap collection, opens a plain image or
 * starts empty. The mouse handlers share mouseHandlingMode as a small state machine: a press picks
 * zooming, panning, rubber-band selection or marker dragging, moves act on that mode, and a
 * release sets it back to None. OK checks the markers and writes them into the collection file,
 * while Cancel restores the element list kept in UITempElementList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using ZoomAndPan;

namespace GALDALOR.Nauticus.ImageMapper.Views {
    public partial class MappingWindow : Window {
        /// <summary>
        /// Current mouse gesture. A press in zoomAndPanControl_MouseDown or Rectangle_MouseDown
        /// sets it, the move and up handlers read it, and a release puts it back to None so the
        /// next gesture can start.
        /// </summary>
        MouseHandlingMode mouseHandlingMode = MouseHandlingMode.None;
        /// <summary>
        /// Press position relative to zoomAndPanControl, stored on each press in the zoom control.
        /// </summary>
        Point origZoomAndPanControlMouseDownPoint;
        /// <summary>
        /// Press position in content coordinates, used as the fixed corner of the rubber band.
        /// While a marker is dragged it is moved to each new cursor point, so every move measures
        /// its own small offset.
        /// </summary>
        Point origContentMouseDownPoint;
        private MapViewModel _mainViewModel;
        /// <summary>
        /// Button that began the current gesture; on release it picks ZoomIn for left and ZoomOut
        /// for right.
        /// </summary>
        MouseButton mouseButtonDown;
        /// <summary>
        /// Collection file named by the XMLFile property; SaveDrawings writes nothing unless this
        /// path exists.
        /// </summary>
        private string _xmlFile;
        /// <summary>
        /// Source drawing named by ArgFile; only its file name, without folder, is used to find the
        /// matching collection entry.
        /// </summary>
        private string _bmpvectorFile;
        /// <summary>
        /// Dashed selection box. MouseMove creates it at the first real drag and MouseUp removes it
        /// from CanvasImage.
        /// </summary>
        Rectangle _rubberBandRectangle;
        public MappingWindow() {
            // The wait cursor covers InitializeComponent, and the reset is queued at Loaded
            // priority so it clears once loading has run rather than straight after the
            // constructor.
            Mouse.OverrideCursor = Cursors.Wait;
            InitializeComponent();
            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() => {
                Mouse.OverrideCursor = null;
            }));
        }
        /// <summary>
        /// Startup order matters: the view model is found or built, DataContext is set, Load draws
        /// into CanvasImage, the view zooms to the whole image, and the markers are placed last
        /// from the loaded values.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e) {
            // A view model given by the caller is used as it is, and no startup properties are
            // read.
            if (DataContext is MapViewModel) {
                _mainViewModel = DataContext as MapViewModel;
            } else {
                _mainViewModel = new MapViewModel();
                // IsStandAlone stays true unless an XMLFile property is present, and it disables
                // Open and Save further down.
                _mainViewModel.IsStandAlone = true;
                // The frame table is optional: a read failure only shows a message, and loading
                // goes on without it.
                if (Application.Current.Properties.Contains("ArgFrameTable")) {
                    string frameTable = Application.Current.Properties["ArgFrameTable"] as string;
                    if (!String.IsNullOrWhiteSpace(frameTable)) {
                        try {
                            var fT = new GALDALOR.Nauticus.Hull.CsisModel.CsisFrameTable();
                            fT.ReadFile(frameTable);
                            _mainViewModel.FrameTable = fT;
                        } catch (Exception ex) {
                            MessageBox.Show("Could not load frame table.\n" + ex.Message, "Startup", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    }
                }
                // XMLFile mode edits one entry of a bitmap collection and makes the window
                // non-modal, so Cancel and OK close it directly instead of setting a dialog
                // result.
                if (Application.Current.Properties.Contains("XMLFile")) {
                    _mainViewModel.IsStandAlone = false;
                    _mainViewModel.IsNonModal = true;
                    menuCaptureScreen.IsEnabled = true;
                    _xmlFile = Application.Current.Properties["XMLFile"] as string;
                    // Cleared first so a missing collection file leaves no stale source path
                    // behind.
                    _bmpvectorFile = null;
                    if (System.IO.File.Exists(_xmlFile)) {
                        // The collection is read from a read-only stream that is disposed as soon
                        // as Open returns; the ArgFile path is passed along with it.
                        using (System.IO.FileStream stream = new System.IO.FileStream(_xmlFile, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                            _bmpvectorFile = Application.Current.Properties["ArgFile"] as string;
                            _mainViewModel.BitmapCollectionShort = BitmapCollectionShort.Open(stream, _bmpvectorFile);
                        }
                        // When the source drawing exists, an existing entry is being edited, so
                        // Open, Save, Save As and capture are turned off to keep the drawing from
                        // being swapped.
                        if (System.IO.File.Exists(_bmpvectorFile)) {
                            menuOpen.IsEnabled = false;
                            menuSave.IsEnabled = false;
                            menuSaveAs.IsEnabled = false;
                            menuCaptureScreen.IsEnabled = false;

                            try {
                                // Entries are matched on bare file name, and break stops at the
                                // first match, so a second entry with the same name is never
                                // loaded.
                                foreach (MappedBitmapShort bitmap in _mainViewModel.BitmapCollectionShort) {
                                    string fileName = System.IO.Path.GetFileName(_bmpvectorFile);
                                    if (bitmap.FileName == fileName) {
                                        // An XML source is a vector canvas. It is deserialized
                                        // only if the entry has none yet, and the result stays
                                        // cached on the entry; any other source opens as a bitmap.
                                        if (BitmapCollectionShort.IsXMLFile(_bmpvectorFile)) {
                                            if (bitmap.PDFCanvas == null) {
                                                bitmap.PDFCanvas = new GALDALOR.Commons.PDFLibraryAll.Helper.PDFCanvas();
                                                bitmap.PDFCanvas.DeSerializeFromXML(_bmpvectorFile);
                                            }
                                            _mainViewModel.OpenCanvas(bitmap.PDFCanvas, bitmap.Map);
                                        } else
                                            _mainViewModel.OpenBitmap(_bmpvectorFile);
                                        // Map X and Y become the view model's Y and Z, so
                                        // MapPoint[0].Xpx feeds Mrk1Ypx. An entry with fewer than
                                        // two map points throws here and ends in the catch below.
                                        _mainViewModel.Mrk1Ypx = bitmap.Map.MapPoint[0].Xpx;
                                        _mainViewModel.Mrk1Zpx = bitmap.Map.MapPoint[0].Ypx;
                                        _mainViewModel.Mrk2Ypx = bitmap.Map.MapPoint[1].Xpx;
                                        _mainViewModel.Mrk2Zpx = bitmap.Map.MapPoint[1].Ypx;
                                        _mainViewModel.Mrk1Ymm = bitmap.Map.MapPoint[0].Xmm;
                                        _mainViewModel.Mrk1Zmm = bitmap.Map.MapPoint[0].Ymm;
                                        _mainViewModel.Mrk2Ymm = bitmap.Map.MapPoint[1].Xmm;
                                        _mainViewModel.Mrk2Zmm = bitmap.Map.MapPoint[1].Ymm;
                                        _mainViewModel.Plane = bitmap.Map.Plane;
                                        _mainViewModel.Position = bitmap.Map.Position;

                                        break;
                                    }
                                }
                            } catch (Exception ex) {
                                MessageBox.Show("Could not load file.\n" + ex.Message, "Startup", MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        } else {
                            // The source drawing is missing, so the menus are enabled to let the
                            // user open or capture a drawing for a new entry.
                            menuOpen.IsEnabled = true;
                            menuSave.IsEnabled = true;
                            menuSaveAs.IsEnabled = true;
                        }
                    }
                } else {
                    // ArgFile without XMLFile just opens that image; a path that does not exist is
                    // skipped without a message.
                    if (Application.Current.Properties.Contains("ArgFile")) {
                        string imageFile = Application.Current.Properties["ArgFile"] as string;
                        if (System.IO.File.Exists(imageFile)) {
                            try {
                                _mainViewModel.OpenBitmap(imageFile);
                            } catch (Exception ex) {
                                MessageBox.Show("Could not load file.\n" + ex.Message, "Startup", MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                    }
                }
                // Assigned only after all setup, so bindings first see a fully filled view model.
                DataContext = _mainViewModel;
            }
            // Checked on both paths, so a view model passed in with IsStandAlone set also loses
            // Open and Save.
            if (_mainViewModel.IsStandAlone) {
                menuOpen.IsEnabled = false;
                menuSave.IsEnabled = false;
            }
            _mainViewModel.Load(CanvasImage);
            // Zooms so the whole image rectangle, from the origin to ImageWidth by ImageHeight,
            // fits the view.
            zoomAndPanControl.ZoomTo(new Rect(0, 0, _mainViewModel.ImageWidth, 
             _mainViewModel.ImageHeight));
            UpdateMarkerPos();
        }

        public MapViewModel GetViewModel() {
            return _mainViewModel;
        }
        /// <summary>
        /// Sizes the content to the image and puts each marker at its stored pixel position: Ypx is
        /// the left offset and Zpx the top offset.
        /// </summary>
        private void UpdateMarkerPos() {
            content.Width = _mainViewModel.ImageWidth;
            content.Height = _mainViewModel.ImageHeight;
            Canvas.SetTop(marker1, _mainViewModel.Mrk1Zpx);
            Canvas.SetLeft(marker1, _mainViewModel.Mrk1Ypx);
            Canvas.SetTop(marker2, _mainViewModel.Mrk2Zpx);
            Canvas.SetLeft(marker2, _mainViewModel.Mrk2Ypx);
        }

        #region Event handlers

        #region Window
        private void CaptureImage_Click(object sender, RoutedEventArgs e) {
            CaptureScreenByMouseRegionOrClick();
        }
        /// <summary>
        /// Hides this window and shows a borderless, topmost, translucent overlay over the whole
        /// virtual screen as a modal dialog. A click captures the window under the cursor, a drag
        /// captures the rectangle drawn, and Escape cancels.
        /// </summary>
        private void CaptureScreenByMouseRegionOrClick() {
            Point mouseDown = new Point();
            Window captureWindow = new Window();
            Rectangle rect = null;

            captureWindow.WindowStyle = System.Windows.WindowStyle.None;
            captureWindow.Title = string.Empty;
            captureWindow.ShowInTaskbar = false;
            captureWindow.AllowsTransparency = true;
            // A semi-transparent tint keeps the screen visible beneath the overlay while showing
            // that capture is active.
            captureWindow.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(65, 0, 0, 112));
            captureWindow.Topmost = true;
            // The virtual screen spans all monitors, so Left and Top can be negative when a
            // monitor sits left of or above the primary one.
            captureWindow.Left = SystemParameters.VirtualScreenLeft;
            captureWindow.Top = SystemParameters.VirtualScreenTop;
            captureWindow.Width = SystemParameters.VirtualScreenWidth;
            captureWindow.Height = SystemParameters.VirtualScreenHeight;
            Canvas canvas = new Canvas();
            captureWindow.Content = canvas;

            // Escape closes the overlay and shows the main window again without capturing
            // anything.
            captureWindow.KeyUp += delegate (object s, KeyEventArgs e) {
                if (e.Key == Key.Escape) {
                    captureWindow.Close();
                    this.Show();
                }
            };

            // Each press stores its point in the shared mouseDown local and starts a new cyan
            // outline at that point.
            captureWindow.MouseDown += (s, e) => {
                mouseDown = e.GetPosition(captureWindow);
                rect = new Rectangle {
                    Stroke = System.Windows.Media.Brushes.Cyan,
                    StrokeThickness = 2
                };

                // Set initial rectangle position.
                Canvas.SetLeft(rect, mouseDown.X);
                Canvas.SetTop(rect, mouseDown.Y);
                canvas.Children.Add(rect);
            };

            captureWindow.MouseMove += (s, e) => {
                // mouseDown starts at (0,0), so the outline is resized only after a press with an
                // X above zero has been recorded.
                if (mouseDown.X > 0) {
                    // When user mouse down, resize rectangle.
                    if (e.LeftButton == MouseButtonState.Pressed && rect != null) {
                        var mousePos = e.GetPosition(captureWindow);
                        var pos = e.GetPosition(canvas);
                        // The corner values are normalised so any drag direction works: a press at
                        // (100,50) with the cursor at (40,80) gives x 40, y 50, w 60, h 30.
                        var x = Math.Min(pos.X, mouseDown.X);
                        var y = Math.Min(pos.Y, mouseDown.Y);

                        var w = Math.Max(pos.X, mouseDown.X) - x;
                        var h = Math.Max(pos.Y, mouseDown.Y) - y;

                        rect.Width = w;
                        rect.Height = h;

                        Canvas.SetLeft(rect, x);
                        Canvas.SetTop(rect, y);
                    }
                }
            };

            captureWindow.MouseUp += (s, e) => {
                var mouseUp = e.GetPosition(captureWindow);
                // Dropping the rectangle reference stops any later move from resizing it.
                rect = null;

                // It might be a single mouse click at this point without range.
                if (Math.Abs(mouseDown.X - mouseUp.X) < 10 && Math.Abs(mouseDown.Y - mouseUp.Y) < 10) {
                    try {
                        // The point is converted to screen coordinates while the overlay is still
                        // open, because PointToScreen needs a shown window. Closing before
                        // WindowFromPoint also keeps the overlay from being the window that is
                        // found.
                        var pt = captureWindow.PointToScreen(mouseUp);
                        captureWindow.Close();
                        IntPtr handle = Win32Api.User32.WindowFromPoint(new Win32Api.Win32Point((int)pt.X, (int)pt.Y));
                        Win32Api.User32.SetForegroundWindow(handle);
                        var image = ScreenCapture.CaptureWindow(handle);
                        _mainViewModel.Image = image;
                        content.Width = image.Width;
                        content.Height = image.Height;
                        // The markers move to the image corners unless an existing entry is being
                        // edited.
                        AdjustMarkersOnCanvas(image.Height, image.Width);
                    } catch (Exception ex) {
                        MessageBox.Show(ex.Message);
                    }
                    // The handle of this window is taken so it can be shown and brought back to
                    // the front after the capture.
                    System.Windows.Interop.WindowInteropHelper wop = new System.Windows.Interop.WindowInteropHelper(this);

                    this.Show();
                    Win32Api.User32.SetForegroundWindow(wop.Handle);
                } else {
                    try {
                        // Both corners are converted before Close for the same reason as the click
                        // case.
                        var startPt = captureWindow.PointToScreen(mouseDown);
                        var endPt = captureWindow.PointToScreen(mouseUp);
                        captureWindow.Close();
                        // For example, start (300,400) and end (100,150) give height 250, width
                        // 200, top 150 and left 100.
                        int height = (int)Math.Abs(startPt.Y - endPt.Y);
                        int width = (int)Math.Abs(startPt.X - endPt.X);
                        int top = (int)Math.Min(startPt.Y, endPt.Y);

                        var image = ScreenCapture10.CaptureRegion((int)Math.Min(startPt.X, endPt.X), top, width, height);
                        _mainViewModel.Image = image;
                        // The content is sized from the selected screen rectangle rather than from
                        // the bitmap returned.
                        content.Width = width;
                        content.Height = height;
                        AdjustMarkersOnCanvas(height, width);
                    } catch (Exception ex) {
                        MessageBox.Show(ex.Message);
                    }
                    System.Windows.Interop.WindowInteropHelper wop = new System.Windows.Interop.WindowInteropHelper(this);

                    this.Show();
                    Win32Api.User32.SetForegroundWindow(wop.Handle);
                }
            };

            // Set the cursor to cross.
            captureWindow.Cursor = System.Windows.Input.Cursors.Cross;

            // Hiding first keeps this window out of the capture; ShowDialog blocks until the
            // overlay closes.
            this.Hide();
            captureWindow.ShowDialog();
        }

        /// <summary>
        /// Note the argument order of height then width. Marker 1 goes to the top-left corner and
        /// marker 2 to the bottom-right, both on screen and in the view model, unless
        /// IsEditingExisting keeps the calibration already loaded.
        /// </summary>
        private void AdjustMarkersOnCanvas(double height, double width) {
            if (!_mainViewModel.IsEditingExisting) {
                Canvas.SetLeft(marker1, 0);
                Canvas.SetTop(marker1, 0);
                Canvas.SetLeft(marker2, width);
                Canvas.SetTop(marker2, height);
                _mainViewModel.Mrk1Ypx = 0;
                _mainViewModel.Mrk1Zpx = 0;
                _mainViewModel.Mrk2Ypx = width;
                _mainViewModel.Mrk2Zpx = height;
            }
        }

        private void SaveCmdExecuted(object sender, ExecutedRoutedEventArgs e) {
            // Moving focus away from any edit box lets a binding that updates on lost focus push
            // its text into the view model before Save reads it.
            dummyFocus.Focus();
            _mainViewModel.Save();
            e.Handled = true;
        }

        private void SaveCmdCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // Save needs both an image and an ImageUri; Save As below needs only the image.
            e.CanExecute = (_mainViewModel != null && _mainViewModel.Image != null &&
                !String.IsNullOrWhiteSpace(_mainViewModel.ImageUri));
        }

        private void SaveAsCmdExecuted(object sender, ExecutedRoutedEventArgs e) {
            Microsoft.Win32.SaveFileDialog sFD = new Microsoft.Win32.SaveFileDialog();
            // Save As offers PNG only, and AddExtension appends .png when the user types a bare
            // name.
            sFD.Filter = "Portable Network Graphic (*.png)|*.png";
            sFD.CheckPathExists = true;
            sFD.AddExtension = true;
            if (sFD.ShowDialog(Application.Current.MainWindow) == true)
                _mainViewModel.SaveAs(sFD.FileName);
            e.Handled = true;
        }

        private void SaveAsCmdCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = (_mainViewModel != null && _mainViewModel.Image != null);
        }

        private void OpenCmdExecuted(object sender, ExecutedRoutedEventArgs e) {
            Microsoft.Win32.OpenFileDialog oFD = new Microsoft.Win32.OpenFileDialog();
            oFD.Title = "Select a drawing";

            // PDF is added to the filter only for a non-modal window, matching the PDF branch
            // below, which also requires IsNonModal.
            oFD.Filter = "All supported graphics|*.jpg;*.jpeg;*.png;*.nhmap" +
                "|JPEG (*.jpg;*.jpeg)|*.jpg;*.jpeg" +
                "|Portable Network Graphic (*.png)|*.png" +
                "|Image map file (*.nhmap)|*.nhmap";
            if (_mainViewModel.IsNonModal)
                oFD.Filter += "|PDF file (*.pdf)|*.pdf";

            if (oFD.ShowDialog(Application.Current.MainWindow) == true) {
                // Two sibling names are built from the chosen file and checked in order: a .nhmap
                // beside it wins, then a .pdf in non-modal mode, and otherwise the chosen file
                // opens as a bitmap. For example, picking plan.png while plan.nhmap exists opens
                // the map file.
                string fileNamePdf = System.IO.Path.ChangeExtension(oFD.FileName, ".pdf");
                string fileNameNHMap = System.IO.Path.ChangeExtension(oFD.FileName, ".nhmap");
                if (System.IO.File.Exists(fileNameNHMap)) {
                    // A map file carries its own marker positions, so the markers are placed from
                    // the view model instead of being reset to the corners.
                    _mainViewModel.Open(fileNameNHMap);
                    content.Width = _mainViewModel.ImageWidth;
                    content.Height = _mainViewModel.ImageHeight;
                    Canvas.SetTop(marker1, _mainViewModel.Mrk1Zpx);
                    Canvas.SetLeft(marker1, _mainViewModel.Mrk1Ypx);
                    Canvas.SetTop(marker2, _mainViewModel.Mrk2Zpx);
                    Canvas.SetLeft(marker2, _mainViewModel.Mrk2Ypx);
                } else if (System.IO.File.Exists(fileNamePdf) && _mainViewModel.IsNonModal) {
                    // The page reader takes a list of files; here it always holds just the one
                    // PDF.
                    List<string> pdf1 = new List<string>() { fileNamePdf };
                    if (pdf1.Count > 0) {
                        var pdfReader = new GALDALOR.Commons.PDFLibraryAll.Helper.PDFLibraryHelper(true);
                        // Pages are rendered into the system temp folder.
                        var pdfPages = pdfReader.GetPageListfromPDF(pdf1, System.IO.Path.GetTempPath());
                        if (pdfPages != null) {
                            foreach (var pdfpage in pdfPages) {
                                try {
                                    // Only pages flagged Apply are opened. A page of render type
                                    // NONE opens as a bitmap, and an EMF page opens as a vector
                                    // canvas that Load redraws into CanvasImage.
                                    if (pdfpage.Apply) {
                                        if (pdfpage.SelectedType == GALDALOR.Commons.PDFLibraryAll.Helper.PDFRenderType.RenderType_NONE) {
                                            var fileName = pdfpage.EntryTypesMap[GALDALOR.Commons.PDFLibraryAll.Helper.PDFRenderType.RenderType_NONE].Source;
                                            // The rendered file's path is taken off the reader's
                                            // clean-up set before the file is opened.
                                            pdfReader.DeletefromCleanUpHash(fileName);
                                            _mainViewModel.OpenBitmap(fileName);
                                            content.Width = _mainViewModel.ImageWidth;
                                            content.Height = _mainViewModel.ImageHeight;
                                        } else if (pdfpage.SelectedType == GALDALOR.Commons.PDFLibraryAll.Helper.PDFRenderType.RenderType_EMF) {
                                            pdfReader.DeletefromCleanUpHash(pdfpage.EntryTypesMap[GALDALOR.Commons.PDFLibraryAll.Helper.PDFRenderType.RenderType_EMF].Source);
                                            var pdfPageEntryType = pdfpage.EntryTypesMap[GALDALOR.Commons.PDFLibraryAll.Helper.PDFRenderType.RenderType_EMF];
                                            _mainViewModel.OpenEMF(pdfPageEntryType);
                                            // For EMF pages the content size comes from the page
                                            // entry, not from ImageWidth and ImageHeight.
                                            content.Width = pdfPageEntryType.Width ;
                                            content.Height = pdfPageEntryType.Height;

                                            _mainViewModel.Load(CanvasImage);
                                        }
                                    }
                                    // Zoom and marker updates run for every page returned, whether
                                    // or not it was applied, and each page's error is shown on its
                                    // own.
                                    zoomAndPanControl.ZoomTo(new Rect(0, 0, content.Width, content.Height));
                                    UpdateMarkerPos();
                                } catch (Exception ex) {
                                    MessageBox.Show(ex.Message);
                                }
                            }
                        }
                    }
                }  else {
                    _mainViewModel.OpenBitmap(oFD.FileName);
                    content.Width = _mainViewModel.ImageWidth;
                    content.Height = _mainViewModel.ImageHeight;
                    // A plain image gets the markers reset to its corners, unless an existing
                    // entry is being edited.
                    AdjustMarkersOnCanvas(_mainViewModel.ImageHeight, _mainViewModel.ImageWidth);
                }
            }
            e.Handled = true;
        }

        private void OpenCmdCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
        }

        private void zoomAndPanControl_MouseDown(object sender, MouseButtonEventArgs e) {
            // Focus goes to the content so keyboard input during the gesture reaches the drawing.
            content.Focus();
            System.Windows.Input.Keyboard.Focus(content);
            mouseButtonDown = e.ChangedButton;
            origZoomAndPanControlMouseDownPoint = e.GetPosition(zoomAndPanControl);
            origContentMouseDownPoint = e.GetPosition(content);
            // The checks run in order: Shift with left or right zooms, Ctrl+Alt with left or right
            // traces a boundary, then a right press pans and a left press draws a rubber band.
            if ((Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) != 0 &&
                     (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right)) {
                mouseHandlingMode = MouseHandlingMode.Zooming;
            } else if ((Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Alt) != 0 &&
                          (Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) != 0 &&
                          (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right)) {
                // The traced image replaces the current one, and errors are ignored. No mode is
                // set here, so nothing captures the mouse and MouseUp does nothing.
                Point imagePosition = e.GetPosition(content);
                try {
                    _mainViewModel.Image = BitmapTrace.TraceBoundary(_mainViewModel.Image, imagePosition);
                } catch {
                }
                e.Handled = true;
            } else if (mouseButtonDown == MouseButton.Right) {
                mouseHandlingMode = MouseHandlingMode.Panning;
            } else if (mouseButtonDown == MouseButton.Left) {
                mouseHandlingMode = MouseHandlingMode.Rubber;
            }

            // Zooming and rubber-band capture the mouse so the release still arrives if the cursor
            // leaves the control. A panning press is neither captured nor handled, so it keeps
            // routing.
            if (mouseHandlingMode != MouseHandlingMode.None && mouseHandlingMode !=
                 MouseHandlingMode.Panning) {
                zoomAndPanControl.CaptureMouse();
                e.Handled = true;
            }
        }

        private void zoomAndPanControl_MouseUp(object sender, MouseButtonEventArgs e) {
            if (mouseHandlingMode != MouseHandlingMode.None) {
                if (mouseHandlingMode == MouseHandlingMode.Zooming) {
                    if (mouseButtonDown == MouseButton.Left) {
                        // Zoom is applied at the release point, in for the left button and out for
                        // the right.
                        zoomAndPanControl.ZoomIn(e);
                    } else if (mouseButtonDown == MouseButton.Right) {
                        zoomAndPanControl.ZoomOut(e);
                    }
                } else if (mouseHandlingMode == MouseHandlingMode.Rubber) {
                    // Something was vectorized
                    if (_mainViewModel.EmfVisible == Visibility.Visible) {
                        // A drag of at least 2 content units selects by box, and a shorter one is
                        // treated as a click hit test.
                        Point curContentMousePoint = e.GetPosition(content);
                        if ((curContentMousePoint - origContentMouseDownPoint).Length >= 2) {
                            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                            // Without Ctrl the selection is replaced; with Ctrl the box adds to
                            // it.
                            if ((Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) != System.Windows.Input.ModifierKeys.Control)
                                _mainViewModel.PDFCanvas.UISelectedElementList.Clear();
                            _mainViewModel.PDFCanvas.SelectElementsFromHitTest(CanvasImage, origContentMouseDownPoint, curContentMousePoint);
                            _mainViewModel.PDFCanvas.MarkSelected();
                            Mouse.OverrideCursor = null;
                        } else {
                            // A click that hits nothing clears the selection; a click on an
                            // element leaves selection to HitTest.
                            if (!_mainViewModel.PDFCanvas.HitTest(CanvasImage, origContentMouseDownPoint)) {
                                _mainViewModel.PDFCanvas.UISelectedElementList.Clear();
                                _mainViewModel.PDFCanvas.MarkSelected();
                            }
                        }
                    }
                }
                // Every mode other than None ends here, panning included: capture is released, the
                // mode is reset and the rubber band is removed.
                zoomAndPanControl.ReleaseMouseCapture();
                mouseHandlingMode = MouseHandlingMode.None;
                e.Handled = true;
                if (_rubberBandRectangle != null) {
                    CanvasImage.Children.Remove(_rubberBandRectangle);
                    _rubberBandRectangle = null;
                }
                // Focus moves back to the scroller once the gesture has ended.
                scroller.Focus();
            }
        }

        private void zoomAndPanControl_MouseMove(object sender, MouseEventArgs e) {
            if (mouseHandlingMode == MouseHandlingMode.Rubber) {
                // Something was vectorized
                if (_mainViewModel.EmfVisible == Visibility.Visible) {
                    Point curContentMousePoint = e.GetPosition(content);

                    Vector dragOffset = curContentMousePoint - origContentMouseDownPoint;
                    // The same 2-unit threshold as MouseUp, so a plain click never shows a
                    // selection box.
                    if (dragOffset.Length < 2) return;
                    if (_rubberBandRectangle == null) {
                        // The box is created at the first real drag and then only resized; it
                        // stays in CanvasImage until MouseUp.
                        _rubberBandRectangle = new Rectangle {
                            Stroke = new SolidColorBrush(Colors.Black),
                            StrokeThickness = 1,
                            StrokeDashArray = new DoubleCollection { 2 },
                            Fill = Brushes.Transparent,
                            Width = Math.Abs(origContentMouseDownPoint.X - curContentMousePoint.X),
                            Height = Math.Abs(origContentMouseDownPoint.Y - curContentMousePoint.Y)
                        };
                        // The top-left corner is the smaller of each coordinate: a press at
                        // (50,20) with the cursor at (30,60) gives left 30, top 20, width 20 and
                        // height 40.
                        Canvas.SetLeft(_rubberBandRectangle, Math.Min(origContentMouseDownPoint.X, curContentMousePoint.X));
                        Canvas.SetTop(_rubberBandRectangle, Math.Min(origContentMouseDownPoint.Y, curContentMousePoint.Y));
                        CanvasImage.Children.Add(_rubberBandRectangle);
                    } else {
                        _rubberBandRectangle.Width = Math.Abs(origContentMouseDownPoint.X - curContentMousePoint.X);
                        _rubberBandRectangle.Height = Math.Abs(origContentMouseDownPoint.Y - curContentMousePoint.Y);
                        Canvas.SetLeft(_rubberBandRectangle, Math.Min(origContentMouseDownPoint.X, curContentMousePoint.X));
                        Canvas.SetTop(_rubberBandRectangle, Math.Min(origContentMouseDownPoint.Y, curContentMousePoint.Y));
                    }

                }
            }
        }

        /// <summary>
        /// Starts dragging a marker. With Shift the method returns without handling the event, so
        /// the press keeps routing.
        /// </summary>
        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e) {
            content.Focus();
            System.Windows.Input.Keyboard.Focus(content);
            if ((Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) != 0) {
                return;
            }

            // No drag starts while another gesture is active.
            if (mouseHandlingMode != MouseHandlingMode.None) {
                return;
            }
            mouseHandlingMode = MouseHandlingMode.DraggingRectangle;
            origContentMouseDownPoint = e.GetPosition(content);
            // Capture keeps moves arriving when the cursor slides off the small marker.
            if (sender is UIElement) ((UIElement)sender).CaptureMouse();

            e.Handled = true;
        }

        private void Rectangle_MouseUp(object sender, MouseButtonEventArgs e) {
            // A release that did not end a marker drag is ignored here.
            if (mouseHandlingMode != MouseHandlingMode.DraggingRectangle) {
                return;
            }

            mouseHandlingMode = MouseHandlingMode.None;
            ((UIElement)sender).ReleaseMouseCapture();
            e.Handled = true;
        }

        private void Rectangle_MouseMove(object sender, MouseEventArgs e) {
            if (mouseHandlingMode != MouseHandlingMode.DraggingRectangle) {
                return;
            }

            Point curContentPoint = e.GetPosition(content);
            // Snapping applies when enabled, unless exactly Alt is held.
            if (_mainViewModel.Snap && Keyboard.Modifiers != ModifierKeys.Alt) Snap(ref curContentPoint);
            Vector dragOffset = curContentPoint - origContentMouseDownPoint;
            origContentMouseDownPoint = curContentPoint;
            UIElement uie = (UIElement)sender;
            // The stored value is the previous canvas position plus the offset, while the element
            // itself is placed at the cursor. For example, a marker at (100,100), last point
            // (105,103) and cursor (110,108) stores (105,105) and places the element at (110,108).
            double left = Canvas.GetLeft(uie) + dragOffset.X;
            double top = Canvas.GetTop(uie) + dragOffset.Y;
            Canvas.SetLeft(uie, curContentPoint.X);
            Canvas.SetTop(uie, curContentPoint.Y);
            // Only marker1 and marker2 write back to the view model; any other sender is only
            // moved.
            if (uie == marker1) {
                _mainViewModel.Mrk1Ypx = left;
                _mainViewModel.Mrk1Zpx = top;
            } else if (uie == marker2) {
                _mainViewModel.Mrk2Ypx = left;
                _mainViewModel.Mrk2Zpx = top;
            }

            e.Handled = true;
        }

        /// <summary>
        /// The current zoom scale is passed in with the point to be snapped.
        /// </summary>
        private void Snap(ref Point curContentPoint) {
            _mainViewModel.DoSnapping(ref curContentPoint, zoomAndPanControl.ContentScale);
        }

        /// <summary>
        /// Shows the cursor in model coordinates, rounded to whole numbers by the F0 format.
        /// </summary>
        private void Image_MouseMove(object sender, MouseEventArgs e) {
            Point pos = e.GetPosition(content);
            pos = _mainViewModel.PixToModel(pos);
            mouseX.Text = pos.X.ToString("F0");
            mouseY.Text = pos.Y.ToString("F0");
        }

        #region Buttons

        /// <summary>
        /// A non-modal window restores its elements and closes. A dialog closes by setting
        /// DialogResult, which is set to null if it is already false. Setting DialogResult on a
        /// window not shown as a dialog throws, and the catch then just closes it.
        /// </summary>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e) {
            if (_mainViewModel.IsNonModal) {
                CancelClose();
                Close();
            } else {
                try {
                    this.DialogResult = this.DialogResult == false ? null : (bool?)false;
                } catch {
                    Close();
                }
            }
        }

        /// <summary>
        /// A dialog closed with a false result restores the elements here; the non-modal Cancel
        /// path has already called CancelClose itself.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e) {
            if (this.DialogResult == false) {
                CancelClose();
            }
        }

        /// <summary>
        /// Swaps the canvas element list back to the copy kept in UITempElementList, empties
        /// CanvasImage and cleans up the canvas. Errors are swallowed. The cursor reset is queued
        /// at Background priority, so the wait cursor stays until higher-priority work such as
        /// layout has run.
        /// </summary>
        void CancelClose() {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try {
                _mainViewModel.PDFCanvas.UIElementList.Clear();
                if (_mainViewModel.UITempElementList.Count > 0) {
                    foreach (var uiElement in _mainViewModel.UITempElementList) {
                        _mainViewModel.PDFCanvas.UIElementList.Add(uiElement);
                    }
                }
                _mainViewModel.UITempElementList.Clear();
                CanvasImage.Children.RemoveRange(0, CanvasImage.Children.Count);
                _mainViewModel.PDFCanvas.CleanUp();
           } catch (Exception) {
            }

            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                Mouse.OverrideCursor = null;
            }));
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e) {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            try {
                bool okay = false;
                // Both markers may not share the same pixel point or the same millimetre point.
                // For example, two markers at (0,0) px are rejected, while markers that differ in
                // just one coordinate pass.
                if ((_mainViewModel.Mrk1Ypx == _mainViewModel.Mrk2Ypx && _mainViewModel.Mrk1Zpx == _mainViewModel.Mrk2Zpx)||
                    (_mainViewModel.Mrk1Ymm == _mainViewModel.Mrk2Ymm && _mainViewModel.Mrk1Zmm == _mainViewModel.Mrk2Zmm)) {
                    MessageBox.Show("Markers cannot have the same values, \nplease recalibrate", "Calibration error", MessageBoxButton.OK, MessageBoxImage.Warning);
                } else if (String.IsNullOrWhiteSpace(_mainViewModel.Position)) {
                    MessageBox.Show("Please enter drawing position.", "Calibration error", MessageBoxButton.OK, MessageBoxImage.Warning);
                } else {
                    okay = true;
                    // Close or a true DialogResult shuts the window, but this handler goes on to
                    // save and clear below.
                    if (_mainViewModel.IsNonModal) {
                        Close();
                    } else {
                        this.DialogResult = true;
                    }
                }
                if (okay) {
                    // Saving runs only after validation succeeds, and the canvas is cleared and
                    // resized after the save.
                    SaveDrawings();
                    CanvasImage.Children.RemoveRange(0, CanvasImage.Children.Count);
                    _mainViewModel.RefreshSize();
                    _mainViewModel.PDFCanvas.CleanUp();
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                Mouse.OverrideCursor = null;
            }));
        }

        /// <summary>
        /// Writes the marker calibration, plane, position and drawing back into the collection and
        /// rewrites the whole XML file; nothing happens if that file does not exist.
        /// </summary>
        private void SaveDrawings() {
            if (System.IO.File.Exists(_xmlFile)) {
                BitmapCollectionShort bitmapCollection = _mainViewModel.BitmapCollectionShort;
                using (System.IO.FileStream stream = new System.IO.FileStream(_xmlFile, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                    string fileName = System.IO.Path.GetFileName(_bmpvectorFile);
                    // The entry is found by bare file name. If there is none, a new one is made
                    // with two map points and the current image size.
                    MappedBitmapShort bitmap = bitmapCollection.FirstOrDefault(a => a.FileName == fileName);
                    if (bitmap == null) {
                        bitmap = new MappedBitmapShort() {
                            Map = new ImageMapping() {
                                MapPoint = new MapPoint[] { new MapPoint(), new MapPoint() },
                                Width = _mainViewModel.ImageWidth,
                                Height = _mainViewModel.ImageHeight
                            }
                        };
                    }
                    // This is the reverse of the startup mapping: view model Y and Z go to map X
                    // and Y.
                    bitmap.Map.MapPoint[0].Xpx = _mainViewModel.Mrk1Ypx;
                    bitmap.Map.MapPoint[0].Ypx = _mainViewModel.Mrk1Zpx;
                    bitmap.Map.MapPoint[1].Xpx = _mainViewModel.Mrk2Ypx;
                    bitmap.Map.MapPoint[1].Ypx = _mainViewModel.Mrk2Zpx;
                    bitmap.Map.MapPoint[0].Xmm = _mainViewModel.Mrk1Ymm;
                    bitmap.Map.MapPoint[0].Ymm = _mainViewModel.Mrk1Zmm;
                    bitmap.Map.MapPoint[1].Xmm = _mainViewModel.Mrk2Ymm;
                    bitmap.Map.MapPoint[1].Ymm = _mainViewModel.Mrk2Zmm;
                    bitmap.Map.Plane = _mainViewModel.Plane;
                    // Plane is marked as set so its value is stored with the map.
                    bitmap.Map.PlaneSpecified = true;
                    bitmap.Map.Position = _mainViewModel.Position;
                    bitmap.PDFCanvas = _mainViewModel.PDFCanvas;
                    // A new image or vector file name is only set when no existing source file was
                    // passed at startup. An existing file keeps its entry and is not added to the
                    // collection a second time.
                    if (!System.IO.File.Exists(_bmpvectorFile)) {
                        // Raster images get a .png name and vector canvases an .xml name.
                        string fileExt = _mainViewModel.Image != null ? ".png" : ".xml";
                        bitmap.Map.Image = MappedBitmapShort.GetImageFileName(bitmap.Map, fileExt);
                        if (_mainViewModel.Image != null) {
                            bitmap.ImageStream = _mainViewModel.GetImageStream();
                            bitmap.IsImageChanged = true;
                        } else if (_mainViewModel.PDFCanvas != null) {
                            var fileName2 = _bmpvectorFile;
                            if (!System.IO.File.Exists(fileName2)) {
                                // Without a source file, the canvas is written next to the
                                // collection file under the map's image name; for example, a
                                // collection in C:\maps with image name plan.xml gives
                                // C:\maps\plan.xml.
                                fileName2 = System.IO.Path.GetDirectoryName(_xmlFile);
                                fileName2 += "\\" + bitmap.Map.Image;
                            }
                            _mainViewModel.PDFCanvas.SerializeToXML(fileName2);
                            bitmap.IsImageChanged = true;
                        }
                        // The Contains check keeps an entry from being added twice.
                        if (!bitmapCollection.Contains(bitmap))
                            bitmapCollection.Add(bitmap);
                    }
                }
                // FileMode.Create truncates the file, so the whole collection is rewritten.
                using (System.IO.FileStream stream = new System.IO.FileStream(_xmlFile, System.IO.FileMode.Create, System.IO.FileAccess.Write)) {
                    bitmapCollection.Save(stream);
                }
            }
        }

        #endregion

        private void CloseCmdExecuted(object sender, ExecutedRoutedEventArgs e) {
            Close();
        }

        /// <summary>
        /// Used for commands that are always available.
        /// </summary>
        private void YesICan(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
        }

        private void CanMakeTransparent_Executed(object sender, CanExecuteRoutedEventArgs e) {
            bool canDo = (_mainViewModel != null && _mainViewModel.Image != null);
            e.CanExecute = canDo;
        }

        /// <summary>
        /// Shows the hint, arms a click handler on the content and switches to a hand cursor; the
        /// handler then does the work.
        /// </summary>
        private void MakeTransparent_Executed(object sender, ExecutedRoutedEventArgs e) {
            messageBorder.Visibility = Visibility.Visible;
            messageBox.Text = "Click on colour to be \ntransparent.\nRight-click to cancel.";
            content.MouseDown += selectTransparent_MouseDown;
            imageCtrl.Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void selectTransparent_MouseDown(object sender, MouseButtonEventArgs e) {
            // Holding Ctrl keeps the handler attached for several picks; any other click detaches
            // it.
            if (System.Windows.Input.Keyboard.Modifiers != ModifierKeys.Control) {
                content.MouseDown -= selectTransparent_MouseDown;
                imageCtrl.Cursor = null;
            }
            // A right-click cancels without changes. Otherwise every pixel of the clicked colour
            // becomes transparent.
            if (e.RightButton != MouseButtonState.Pressed) {
                Point p = e.GetPosition(content);
                Color color = BitMapTools.GetColor(_mainViewModel.Image, p);
                _mainViewModel.Image = BitMapTools.MakeTransparent(_mainViewModel.Image, color);
            }
            messageBorder.Visibility = Visibility.Collapsed;
            e.Handled = true;
        }

        private void CanFillTransparent_Executed(object sender, CanExecuteRoutedEventArgs e) {
            bool canDo = (_mainViewModel != null && _mainViewModel.Image != null);
            e.CanExecute = canDo;
        }

        private void FillTransparent_Executed(object sender, ExecutedRoutedEventArgs e) {
            messageBorder.Visibility = Visibility.Visible;
            messageBox.Text = "Click in the area to be \ntransparent.\nRight-click to cancel.";
            // Unlike the colour pick, this handler stays attached through many left clicks and is
            // removed only by a right-click.
            content.MouseDown += fillTransparent_MouseDown;
            imageCtrl.Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void fillTransparent_MouseDown(object sender, MouseButtonEventArgs e) {
            if (e.RightButton == MouseButtonState.Pressed) {
                content.MouseDown -= fillTransparent_MouseDown;
                messageBorder.Visibility = Visibility.Collapsed;
                imageCtrl.Cursor = null;
            } else {
                try {
                    Point p = e.GetPosition(content);
                    // Each left click flood-fills the region under it with transparency, and
                    // errors are ignored.
                    _mainViewModel.Image = BitMapTools.FloodFill(_mainViewModel.Image, p, Colors.Transparent);
                } catch {
                }
            }
            e.Handled = true;
        }

        private void Debug_Executed(object sender, ExecutedRoutedEventArgs e) {
            // The current image is replaced by a black-and-white copy before tracing, so it stays
            // converted.
            _mainViewModel.Image = new FormatConvertedBitmap(_mainViewModel.Image, System.Windows.Media.PixelFormats.BlackWhite, null, 0);
            BitmapTracer tracer = new BitmapTracer(_mainViewModel.Image);
            SolidColorBrush brush = new SolidColorBrush(Color.FromArgb(150, 255, 0, 0));
            foreach (var line in tracer.Lines) {
                // Each traced line joins its first two points, drawn in translucent red.
                Line l = new Line() {
                    X1 = line[0].X,
                    Y1 = line[0].Y,
                    X2 = line[1].X,
                    Y2 = line[1].Y,
                    Stroke = brush,
                    StrokeThickness = 3,
                };
                content.Children.Add(l);
                // A Z-index of 100 keeps the traced lines above the other content children.
                l.SetValue(Panel.ZIndexProperty, 100);
            }
        }

        private void ImagePlane_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e) {

        }

        private void ImagePlane_DropDownOpened(object sender, EventArgs e) {

        }

        private void ImagePlane_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {

        }

        private void MenuItem_Click(object sender, RoutedEventArgs e) {
            // Moves focus off any edit box so its pending binding value is pushed before the menu
            // action.
            dummyFocus.Focus();
        }

        private void ListBoxSelected_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            // Highlights on the canvas whatever the list box now selects.
            _mainViewModel.MarkSelectedCanvas();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e) {
           Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
           // The selected elements leave the display first, and then the view model drops them;
           // the loop reads the selection before RemoveUISelectedElement runs.
           foreach (UIElement uie in _mainViewModel.PDFCanvas.UISelectedElementList) {
                // Remove the UI element in display
                if (CanvasImage.Children.Contains(uie)) {
                    CanvasImage.Children.Remove(uie);
                }
            }

            _mainViewModel.RemoveUISelectedElement();
            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                Mouse.OverrideCursor = null;
            }));
        }

        private void DeleteBundleButton_Click(object sender, RoutedEventArgs e) {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // Bundle removal goes only through the view model; CanvasImage is not touched here.
            _mainViewModel.RemoveBundle();

            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                Mouse.OverrideCursor = null;
            }));
        }

        private void SplitButton_Click(object sender, RoutedEventArgs e) {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // The old selected elements are removed from the display. After SplitSelected,
            // whatever the selection list then holds is added back to CanvasImage.
            foreach (UIElement uie in _mainViewModel.PDFCanvas.UISelectedElementList) {
                // Remove the UI element in display
                if (CanvasImage.Children.Contains(uie)) {
                    CanvasImage.Children.Remove(uie);
                }
            }
            _mainViewModel.PDFCanvas.SplitSelected();
            foreach (UIElement uie in _mainViewModel.PDFCanvas.UISelectedElementList) {
                CanvasImage.Children.Add(uie);
            }
            _mainViewModel.PDFCanvas.PropertyChangeSelected(); // Apply any stands changed
            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                Mouse.OverrideCursor = null;
            }));
        }

        private void UndoButton_Click(object sender, RoutedEventArgs e) {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            // Undo and redo work directly on CanvasImage through the canvas.
            _mainViewModel.PDFCanvas.Undo(CanvasImage);
            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                Mouse.OverrideCursor = null;
            }));
        }

        private void RedoButton_Click(object sender, RoutedEventArgs e) {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            _mainViewModel.PDFCanvas.Redo(CanvasImage);
            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                Mouse.OverrideCursor = null;
            }));
        }

        private void BundleButton_Click(object sender, RoutedEventArgs e) {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            List<Path> removedPath = new List<Path>();
            List<Line> addedLine = new List<Line>();
            // BundleSelected fills the two lists. The removed paths leave the display, and the new
            // lines are inserted at index 0 so they draw beneath the other children.
            _mainViewModel.PDFCanvas.BundleSelected(removedPath, addedLine);
            foreach (var item in removedPath) {
                CanvasImage.Children.Remove(item as UIElement);
            }
            foreach (var item in addedLine) {
                CanvasImage.Children.Insert(0, item as UIElement);
            }
            _mainViewModel.PDFCanvas.PropertyChangeSelected(); // Apply any stands changed
            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                Mouse.OverrideCursor = null;
            }));
        }
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e) {
            // The Delete key is caught in the preview phase, before the focused control sees it.
            if (e.Key == Key.Delete) {
                DeleteButton_Click(sender, e);
            }
        }

        private void CommandBinding_OnExecutedDelete(object sender, ExecutedRoutedEventArgs e) {
            DeleteButton_Click(sender, e);
        }

        private void CommandBinding_OnCanExecuteDelete(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = _mainViewModel.PDFCanvas.IsAnythingSelected;
        }

        private void CommandBinding_OnExecutedSplit(object sender, ExecutedRoutedEventArgs e) {
            SplitButton_Click(sender, e);
        }

        private void CommandBinding_OnCanExecuteSplit(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = _mainViewModel.PDFCanvas.IsAnything2Split;
        }

        private void CommandBinding_OnExecutedZoom100(object sender, ExecutedRoutedEventArgs e) {
            // This command scales the content to fit the view.
            zoomAndPanControl.ScaleToFit();
        }

        private void CommandBinding_OnCanExecuteZoom100(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
        }

        private void CommandBinding_OnExecutedMarkAll(object sender, ExecutedRoutedEventArgs e) {
            MarkAllObjects(sender, e);
        }

        private void MarkAllObjects(object sender, ExecutedRoutedEventArgs executedRoutedEventArgs) {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            _mainViewModel.PDFCanvas.MarkAll();
            Dispatcher?.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() => {
                Mouse.OverrideCursor = null;
            }));
        }

        private void CommandBinding_OnCanExecuteMarkAll(object sender, CanExecuteRoutedEventArgs e) {
            // Mark-all and the undo/redo toggle are available only while the vector canvas is
            // visible.
            e.CanExecute = _mainViewModel.EmfVisible == Visibility.Visible;
        }

        private void CommandBinding_OnExecutedToggleUndoRedo(object sender, ExecutedRoutedEventArgs e) {
            // Flips the canvas undo/redo flag and then reapplies the selected elements'
            // properties.
            _mainViewModel.PDFCanvas.IsUndoRedo = !_mainViewModel.PDFCanvas.IsUndoRedo;
            _mainViewModel.PDFCanvas.PropertyChangeSelected();
        }

        private void CommandBinding_OnCanExecuteToggleUndoRedo(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = _mainViewModel.EmfVisible == Visibility.Visible;
        }
        #endregion
        #endregion
    }
}
