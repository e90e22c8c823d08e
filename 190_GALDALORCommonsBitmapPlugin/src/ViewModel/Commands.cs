/*
 * Backs the view's four commands for drawings: importing image, PDF or mapping files, capturing a
 * screen region as a new drawing, re-editing the mapping of the selected drawing, and deleting it.
 * Each path that creates a drawing through the dialog opens a modal MappingWindow over a
 * MapViewModel, saves the result to fixed files in the temp folder, then queues LoadClipp on the
 * dispatcher, which reads the temp .nhmap back through AddMappedBitmap or AddMappedEMF. Those two
 * methods put the new MappedBitmap into the BitmapWorkspaceItem, creating it on first use, then
 * select it and publish WorkspaceChanged and SelectionChanged. SelectionChanged messages keep
 * _selectedImage current, and it gates the edit and delete commands.
 */
using GALDALOR.Commons.BitmapPlugin.Helpers;
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ImageMapper;
using GALDALOR.Nauticus.ImageMapper.Views;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows;
using System.Collections.ObjectModel;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using System.Windows.Input;
using GALDALOR.Commons.PDFLibraryAll.Helper;
using System.IO;
using Microsoft.Win32;
namespace GALDALOR.Commons.BitmapPlugin.ViewModel
{
    /// <summary>
    /// Class contains the commands for the view.
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Import command.
        /// </summary>
        public DelegateCommand ImportImageCommand { get; private set; }

        /// <summary>
        /// Clipping command.
        /// </summary>
        public DelegateCommand ClippImageCommand { get; private set; }

        /// <summary>
        /// Edit image command.
        /// </summary>
        public DelegateCommand EditImageMappingCommand { get; private set; }

        /// <summary>
        /// Delete image command.
        /// </summary>
        public DelegateCommand DeleteImageCommand { get; private set; }

        /// <summary>
        /// Resolved once in the constructor; new workspace items are added to its CurrentWorkspace,
        /// while GetImageWorkspaceItem looks items up through IPluginService instead.
        /// </summary>
        private IWorkspaceService workspaceService;
        private IEventAggregator eventAggregator;

        /// <summary>
        /// Name given to the workspace item built by MakeImageWorkspaceItem; the success log
        /// messages repeat the same word.
        /// </summary>
        private const string _workspaceItemName = "Drawings";

        #region Private fields

        /// <summary>
        /// These temp paths are fixed names in the user's temp folder and are shared by every
        /// capture and import, so each save overwrites the previous one. GetTmpImageFile picks
        /// between the .emf and .png paths.
        /// </summary>
        private readonly string _tmpEMFFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NHtmpImage.emf");

        private readonly string _tmpImageFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NHtmpImage.png");

        /// <summary>
        /// LoadClipp always reads this map path, and AddMappedBitmap and AddMappedEMF compare their
        /// argument against it to tell a freshly saved drawing from a map file the user picked.
        /// </summary>
        private readonly string _tmpImageMapFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NHtmpImage.nhmap");

        /// <summary>
        /// AddMappedEMF serializes the vector canvas here; this path is already rooted, since it
        /// comes from the temp folder.
        /// </summary>
        private readonly string _tmpCanvasFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "NHtmpCanvas.xml");

        /// <summary>
        /// Written only by the SelectionChanged handler; it is null whenever the current selection
        /// is not a MappedBitmap, which disables editing and deleting.
        /// </summary>
        private MappedBitmap _selectedImage;
        #endregion Private fields

        public Commands()
        {
            // Import and clip are enabled only while the current workspace is a PluginWorkspace;
            // edit and delete only while a MappedBitmap is selected.
            ImportImageCommand = new DelegateCommand(ImportImage, CanImportImage);
            ClippImageCommand = new DelegateCommand(ClipBackgroundImage, CanClipBackgroundImage);
            EditImageMappingCommand = new DelegateCommand(EditImageMapping, CanEditImageMapping);
            DeleteImageCommand = new DelegateCommand(DeleteImage, CanDeleteImage);

            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // Without an aggregator no subscription is made, so _selectedImage stays null and the
            // edit and delete commands stay disabled.
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            }

        }

        private void SelectionChanged(SelectionChanged obj)
        {
            try
            {
                // Any other selection, null included, clears the field, so edit and delete follow
                // the latest selection.
                if (obj.Selected is MappedBitmap)
                {
                    _selectedImage = obj.Selected as MappedBitmap;
                }
                else
                {
                    _selectedImage = null;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Bitmap + SelectionChanged: " + e.InnerException);
            }
        }

        // Plugin workspace
        private PluginWorkspace Workspace => ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

        /// <summary>
        /// Starts true; AddEMF sets it to false before mapping an EMF page, which makes
        /// GetTmpImageFile return the .emf path from then on.
        /// </summary>
        private bool _isBitmap = true;

        /// <summary>
        /// Update the background image with an portion of a clipping window.
        /// </summary>
        private void ClipBackgroundImage()
        {
            MapViewModel vm;

            // Unlike the import paths, clipping creates the workspace item and adds it to the
            // workspace before the capture starts, so the item stays there even if the dialog is
            // later cancelled.
            BitmapWorkspaceItem i = GetImageWorkspaceItem();

            if (i == null)
            {
                i = MakeImageWorkspaceItem();
                i.Commands = this;
                workspaceService.CurrentWorkspace.Items.Add(i);
            }

            FrameTable ft = ((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<FrameTable>().FirstOrDefault();

            if (ft != null)
            {
                // The frame table is optional; the first one among the workspace children is used
                // when present.
                vm = new MapViewModel { IsStandAlone = false, FrameTable = ft.CsisFrameTable };
            }
            else
            {
                vm = new MapViewModel { IsStandAlone = false };
            }

            // The main window is hidden while the screen region is captured and shown again at the
            // start of the CaptureDone handler.
            Application.Current.MainWindow.Hide();

            vm.CaptureScreenByMouseRegionOrClick();
            // All remaining work runs in this handler once the capture reports completion; the
            // method itself returns right after starting the capture.
            vm.CaptureDone += (s, e) =>
                                {
                                    Application.Current.MainWindow.Show();

                                    // If any marker lies outside the captured image, both markers
                                    // are reset to span the whole image. For a 640 by 480 capture
                                    // with Mrk1Ypx at 700, the markers become (0,0) and (640,480).
                                    if (vm.Mrk1Ypx > vm.ImageWidth || vm.Mrk1Zpx > vm.ImageHeight || vm.Mrk2Ypx > vm.ImageWidth || vm.Mrk2Zpx > vm.ImageHeight)
                                    {
                                        vm.Mrk1Ypx = 0;
                                        vm.Mrk1Zpx = 0;
                                        vm.Mrk2Ypx = vm.ImageWidth;
                                        vm.Mrk2Zpx = vm.ImageHeight;
                                    }

                                    MappingWindow win = new MappingWindow { DataContext = vm };
                                    win.Owner = Application.Current.MainWindow;
                                    win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                                    if (win.ShowDialog() == true)
                                    {
                                        try
                                        {
                                            // The target name depends on _isBitmap through
                                            // GetTmpImageFile; a save failure is reported and
                                            // nothing is loaded.
                                            vm.SaveAs(GetTmpImageFile());

                                            // Loading is queued on the dispatcher instead of
                                            // running inline, so it happens after the dialog has
                                            // closed; LoadClipp then reads the temp .nhmap.
                                            Application.Current.Dispatcher.BeginInvoke(
                                                new AfterClipDelegate(() =>
                                                {
                                                    LoadClipp();
                                                }));
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show("Unable to save. " + ex.Message);
                                        }
                                    }
                                };
        }

        /// <summary>
        /// Gets temp image filename
        /// </summary>
        /// <returns></returns>
        private string GetTmpImageFile()
        {
            // After AddEMF has run, this returns NHtmpImage.emf; before that, NHtmpImage.png.
            if (!_isBitmap)
            {
                return _tmpEMFFile;
            }

            return _tmpImageFile;
        }

        private bool CanClipBackgroundImage()
        {
            return Workspace != null;
        }

        /// <summary>
        /// Reads the fixed temp map; if that file is missing nothing happens, and load errors are
        /// only written to the console.
        /// </summary>
        public void LoadClipp()
        {
            string tmpMapFile = _tmpImageMapFile;

            if (System.IO.File.Exists(tmpMapFile))
            {
                try
                {
                    AddMappedBitmap(tmpMapFile);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Fail to load bitmap: " + e);
                }
            }
        }

        /// <summary>
        /// Vector counterpart of LoadClipp: it passes the canvas from the mapping dialog to
        /// AddMappedEMF without checking that the temp map exists.
        /// </summary>
        public void LoadClipp(PDFCanvas pdfCanvas)
        {
            AddMappedEMF(_tmpImageMapFile, pdfCanvas);
        }

        private void ImportImage()
        {
            OpenFileDialog dialog = new OpenFileDialog { Multiselect = true };
            // The filter offers .nhmap files too; they go into the image list, and AddBitmap then
            // loads them directly as existing maps.
            dialog.Filter = "Images (*.png,*.jpg,*.bmp,*.pdf)|*.png;*.jpg;*.bmp;*.pdf|Portable network grapics (*.png)|*.png|Picturs (*.jpg)|*.jpg|Bitmaps (*.bmp)|*.bmp|PDF (*.pdf)|*.pdf|Mapping file (*.nhmap)|*.nhmap";

            if (dialog.ShowDialog(Application.Current.MainWindow) == true)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                List<string> pdfFileList = new List<string>();
                List<string> imageList = new List<string>();
                string extension;

                foreach (string filename in dialog.FileNames)
                {
                    // The extension is lowercased so that ".PDF" also counts as PDF; a file with
                    // no extension gets an empty string and goes into the image list.
                    extension = Path.GetExtension(filename);
                    if (extension != null)
                    {
                        extension = extension.ToLower();
                        if (extension == ".pdf")
                        {
                            pdfFileList.Add(filename);
                            continue;
                        }
                        imageList.Add(filename);
                    }
                }
                if (pdfFileList.Count > 0)
                {
                    // All chosen PDFs are processed together; the helper builds page entries,
                    // rendering into the temp folder.
                    PDFLibraryHelper pdfHelper = new PDFLibraryHelper(true);

                    ObservableCollection<PDFPageEntry> pageEntryList = pdfHelper.GetPageListfromPDF(pdfFileList, System.IO.Path.GetTempPath());

                    if (pageEntryList != null)
                    {
                        foreach (var entry in pageEntryList)
                        {
                            try
                            {
                                // Pages not marked Apply are skipped, as are render types other
                                // than NONE and EMF.
                                if (entry.Apply)
                                {
                                    // A NONE page is handled like a raster image through
                                    // AddBitmap, using the source file recorded for that type; an
                                    // EMF page goes to AddEMF with its whole entry.
                                    if (entry.SelectedType == PDFRenderType.RenderType_NONE)
                                    {
                                        string strFile = entry.EntryTypesMap[PDFRenderType.RenderType_NONE].Source;
                                        pdfHelper.DeletefromCleanUpHash(strFile);
                                        AddBitmap(strFile);
                                    }
                                    else if (entry.SelectedType == PDFRenderType.RenderType_EMF)
                                    {
                                        pdfHelper.DeletefromCleanUpHash(entry.EntryTypesMap[PDFRenderType.RenderType_EMF].Source);
                                        AddEMF(entry.EntryTypesMap[PDFRenderType.RenderType_EMF]);
                                    }
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // An error on one page is shown and the loop moves on to the next
                                // page.
                                System.Windows.MessageBox.Show(ex.Message);
                            }
                        }
                    }
                }


                if (imageList.Count > 0)
                {
                    // Each image opens its own mapping dialog in turn; an error on one file is
                    // shown and the rest are still processed.
                    foreach (string s in imageList)
                    {
                        try
                        {
                            AddBitmap(s);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message);
                        }
                    }
                }

                // The wait cursor set above is cleared only here, after all PDF pages and images
                // have been handled.
                Mouse.OverrideCursor = null;
            }
        }

        private bool CanImportImage()
        {
            return Workspace != null;
        }

        /// <summary>
        /// Reopens the selected drawing in the mapping dialog. The view model gets deep clones of
        /// the map and of the image stream, so the selected drawing's own objects are not handed to
        /// the dialog. It relies on a selected drawing; a frame table is used when one is present.
        /// </summary>
        private void EditImageMapping()
        {
            // The dialog works on this clone rather than on the selected drawing's own map; it is
            // passed to OpenStream or OpenCanvas below, and a fresh clone of it is written back on
            // OK.
            ImageMapping org = _selectedImage.Map.DeepClone();

            BitmapWorkspaceItem i = GetImageWorkspaceItem();
            // i is used after the dialog to notify the model facade that the bitmap collection
            // changed.
            FrameTable ft = ((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<FrameTable>().FirstOrDefault();

            MapViewModel vm = new MapViewModel
            {
                IsStandAlone = false,
                IsEditingExisting = true
            };

            if (ft != null)
            {
                vm.FrameTable = ft.CsisFrameTable;
            }

            // Raster drawings are opened from a deep clone of their stream; vector drawings are
            // opened from their PDFCanvas. A drawing that is neither still opens the dialog, and
            // its map is handled as in the vector branch.
            if (_selectedImage.IsBitmap())
            {
                Stream clonedStream = _selectedImage.ImageStream.DeepClone();
                vm.OpenStream(clonedStream, org);
            }
            else if (_selectedImage.IsVectorImage())
            {
                vm.OpenCanvas(_selectedImage.PDFCanvas, org);
            }

            MappingWindow win = new MappingWindow { DataContext = vm };
            win.Owner = Application.Current.MainWindow;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Large maps open maximized: a 1024 by 400 map exceeds the 800 width limit and is
            // maximized, while exactly 800 by 500 is not.
            if (_selectedImage.Map.Width > 800 || _selectedImage.Map.Height > 500)
            {
                win.WindowState = WindowState.Maximized;
            }

            if (_selectedImage.IsBitmap())
            {
                if (win.ShowDialog() == true)
                {
                    try
                    {
                        // Only after OK is the map replaced, by a new clone of org, so cancelling
                        // leaves the drawing untouched.
                        _selectedImage.Map = org.DeepClone();
                        if (_selectedImage != null)
                            _selectedImage.ImageStream = vm.GetImageStream();
                        _selectedImage.IsImageChanged = true;

                        _selectedImage.Refresh();
                        i.ModelFacade.BitmapCollectionChanged();

                        eventAggregator.Publish<WorkspaceChanged>(new WorkspaceChanged(WorkspaceChangeAction.Changed,
                                       workspaceService.CurrentWorkspace));
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Fail to update bitmap. " + ex.Message);
                    }
                }
            }
            else if (win.ShowDialog() == true)
            {
                // The vector path replaces only the map, keeps the existing canvas and has no
                // error handling of its own.
                _selectedImage.Map = org.DeepClone();
                _selectedImage.IsImageChanged = true;

                _selectedImage.Refresh();
                i.ModelFacade.BitmapCollectionChanged();

                eventAggregator.Publish<WorkspaceChanged>(new WorkspaceChanged(WorkspaceChangeAction.Changed,
                               workspaceService.CurrentWorkspace));
            }
        }
        private bool CanEditImageMapping()
        {
            return _selectedImage != null;
        }

        private void DeleteImage()
        {
            BitmapWorkspaceItem i = GetImageWorkspaceItem();

            // Removal is left to the workspace item; if there is no item, only a console message
            // is written.
            if (i != null)
                i.Delete(_selectedImage);
            else
                Console.WriteLine("Can't delete bitmap, because bitmap workspace item was not found.");
        }

        private bool CanDeleteImage()
        {
            return _selectedImage != null;
        }


        /// <summary>
        /// Silently ignores a missing file. If a map with the same base name already exists, it is
        /// loaded without a dialog; otherwise the user maps the image and the result comes back
        /// through the temp files and LoadClipp.
        /// </summary>
        public void AddBitmap(string imageFile)
        {
            if (!File.Exists(imageFile))
            {
                return;
            }

            // Example: C:\plans\deck.png looks for C:\plans\deck.nhmap. A chosen .nhmap file maps
            // to itself, so it is loaded directly.
            string mapFile = Path.ChangeExtension(imageFile, ".nhmap");
            if (File.Exists(mapFile))
            {
                AddMappedBitmap(mapFile);
                return;
            }

            BitmapWorkspaceItem i = GetImageWorkspaceItem();
            // The frame table is used when the workspace has one.
            FrameTable ft = ((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<FrameTable>().FirstOrDefault();

            // The null-conditional leaves FrameTable null when the workspace has no frame table.
            MapViewModel vm = new MapViewModel { IsStandAlone = false, FrameTable = ft?.CsisFrameTable };
            MappingWindow win = new MappingWindow { DataContext = vm };
            win.Owner = Application.Current.MainWindow;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            vm.OpenBitmap(imageFile);


            if (win.ShowDialog() == true)
            {
                try
                {
                    vm.SaveAs(GetTmpImageFile());

                    Application.Current.Dispatcher.BeginInvoke(
                        new AfterClipDelegate(() =>
                        {
                            LoadClipp();
                        }));
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to save. " + ex.Message);
                }
            }

        }

        /// <summary>
        /// Same flow as AddBitmap for a rendered PDF page, but the result is a vector drawing whose
        /// canvas comes from the view model rather than from an image file.
        /// </summary>
        private void AddEMF(PDFPageEntryType pdfPageEntryType)
        {
            if (!File.Exists(pdfPageEntryType.Source))
            {
                return;
            }

            String mapFile = Path.ChangeExtension(pdfPageEntryType.Source, ".nhmap");
            // Cleared before the map check, so every later GetTmpImageFile call returns the .emf
            // path.
            _isBitmap = false;
            if (File.Exists(mapFile))
            {
                // This path passes no canvas, so AddMappedEMF receives null for pdfCanvas.
                AddMappedEMF(mapFile);
                return;
            }

            BitmapWorkspaceItem i = GetImageWorkspaceItem();
            FrameTable ft = ((PluginWorkspace)workspaceService.CurrentWorkspace).Children.OfType<FrameTable>().FirstOrDefault();

            MapViewModel vm = new MapViewModel { IsStandAlone = false, FrameTable = ft?.CsisFrameTable };
            MappingWindow win = new MappingWindow { DataContext = vm };
            win.Owner = Application.Current.MainWindow;
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            vm.OpenEMF(pdfPageEntryType);

            if (win.ShowDialog() == true)
            {
                try
                {
                    vm.EMFSaveAs(GetTmpImageFile());

                    try
                    {
                        // The view model's canvas is captured for the queued load. Errors while
                        // queuing are ignored; only save errors reach the user.
                        Application.Current.Dispatcher.BeginInvoke(
                                            new AfterClipDelegate(() =>
                                            {
                                                LoadClipp(vm.PDFCanvas);
                                            }));
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to save. " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Adds a vector drawing: the map is read from the file, and the drawing content is the
        /// given canvas, which is also written to the temp canvas file. It shares its workspace,
        /// selection and event steps with AddMappedBitmap.
        /// </summary>
        private void AddMappedEMF(string mapFile, PDFCanvas pdfCanvas = null)
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                ImageMapping map = ImageMapping.ReadNmap(mapFile);

                bool add = false;

                BitmapWorkspaceItem i = GetImageWorkspaceItem();
                if (i == null)
                {
                    i = MakeImageWorkspaceItem();
                    i.Commands = this;

                    add = true;
                }

                // Serialize pdf canvas
                string filePath = _tmpCanvasFile;
                // Serializing happens before the MappedBitmap is built, so a failure here skips
                // the whole add and is only logged.
                pdfCanvas.SerializeToXML(filePath);

                //convert pdfpath
                if (!Path.IsPathRooted(filePath))
                {
                    filePath = Path.Combine(Path.GetDirectoryName(mapFile), filePath);
                }


                // Vector drawings carry no image stream; the canvas holds the content.
                MappedBitmap mb = new MappedBitmap
                {
                    Map = map,
                    IsImageChanged = true,
                    PDFCanvas = pdfCanvas,
                    ImageStream = null
                };

                // For a map read from the temp file, Map.Image is replaced with a name from
                // MappedBitmapShort.GetImageFileName using ".xml"; a map the user picked keeps its
                // own image name.
                if (mapFile == _tmpImageMapFile)
                {
                    mb.Map.Image = MappedBitmapShort.GetImageFileName(map, ".xml");
                    mb.IsImageChanged = true;
                }

                // The collection may not exist yet on a new facade, so it is created on first add.
                if (i.ModelFacade.BitmapCollection == null)
                {
                    i.ModelFacade.BitmapCollection = new BitmapCollection();
                }
                i.ModelFacade.BitmapCollection.Add(mb);
                i.ModelFacade.BitmapCollectionChanged();


                // A newly made item is added to the workspace only after it holds the new drawing.
                if (add)
                {
                    workspaceService.CurrentWorkspace.Items.Add(i);
                }

                // Selection and current item are set only when the workspace is a PluginWorkspace.
                if (workspaceService.CurrentWorkspace is PluginWorkspace ws)
                {
                    ws.SelectionContext.SetSelected(mb);
                    ws.CurrentItem = i;
                }

                eventAggregator.Publish<WorkspaceChanged>(new WorkspaceChanged(WorkspaceChangeAction.Changed,
                    workspaceService.CurrentWorkspace));

                // This class subscribes to the same message in its constructor, so the new drawing
                // can become _selectedImage through that handler.
                eventAggregator.Publish<SelectionChanged>(
                    new SelectionChanged
                    {
                        Sender = this,
                        Item = i,
                        Selected = mb
                    });

                Console.WriteLine("Part \"Drawings\" added successfully.");

                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                // Errors are only written to the console; in that case the wait cursor set above
                // is not cleared here.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Adds a raster drawing from a map file: the image the map names is read fully into
        /// memory, wrapped in a MappedBitmap, added to the workspace item, selected, and announced.
        /// </summary>
        private void AddMappedBitmap(string mapFile)
        {
            try
            {
                ImageMapping map = ImageMapping.ReadNmap(mapFile);

                bool add = false;

                BitmapWorkspaceItem i = GetImageWorkspaceItem();
                if (i == null)
                {
                    i = MakeImageWorkspaceItem();
                    i.Commands = this;

                    add = true;
                }

                // A relative image name is resolved against the map's folder, so
                // C:\plans\deck.nhmap naming deck.png reads C:\plans\deck.png.
                string imagePath = map.Image;
                if (!Path.IsPathRooted(imagePath))
                {
                    imagePath = Path.Combine(Path.GetDirectoryName(mapFile), imagePath);

                }
                // The whole file is copied into memory, so the drawing does not keep the file
                // open; the stream is then rewound for readers.
                MemoryStream imageStream = new MemoryStream(File.ReadAllBytes(imagePath));

                imageStream.Seek(0, SeekOrigin.Begin);

                MappedBitmap mb = new MappedBitmap
                {
                    ImageStream = imageStream,
                    Map = map,
                    IsImageChanged = true
                };

                // For a map read from the temp file, Map.Image is replaced with a name from
                // MappedBitmapShort.GetImageFileName using ".png".
                if (mapFile == _tmpImageMapFile)
                {
                    mb.Map.Image = MappedBitmapShort.GetImageFileName(map, ".png");
                    mb.IsImageChanged = true;
                }

                if (i.ModelFacade.BitmapCollection == null)
                {
                    i.ModelFacade.BitmapCollection = new BitmapCollection();
                }
                i.ModelFacade.BitmapCollection.Add(mb);
                i.ModelFacade.BitmapCollectionChanged();


                if (add)
                {
                    workspaceService.CurrentWorkspace.Items.Add(i);
                }

                if (workspaceService.CurrentWorkspace is PluginWorkspace ws)
                {
                    ws.SelectionContext.SetSelected(mb);
                    ws.CurrentItem = i;
                }

                eventAggregator.Publish<WorkspaceChanged>(new WorkspaceChanged(WorkspaceChangeAction.Changed,
                    workspaceService.CurrentWorkspace));

                eventAggregator.Publish<SelectionChanged>(
                    new SelectionChanged
                    {
                        Sender = this,
                        Item = i,
                        Selected = mb
                    });

                Console.WriteLine("Part \"Drawings\" added successfully.");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Converts a millimetre string to metres: "2500" gives 2.5. Unparsable text gives NaN;
        /// parsing uses the current culture.
        /// </summary>
        static double ToMeter(string position)
        {
            double pos;
            if (double.TryParse(position, out pos))
                return pos / 1000; //mm is used for positions in XML
            return double.NaN;
        }

        /// <summary>
        /// Returns the first BitmapWorkspaceItem in the plugin service's workspace, or null if
        /// there is none.
        /// </summary>
        internal static BitmapWorkspaceItem GetImageWorkspaceItem()
        {
            var pps = ServiceContainer.Current.Resolve<IPluginService>().Workspace as PluginWorkspace;

            return pps.Items.FirstOrDefault(p => p is BitmapWorkspaceItem) as BitmapWorkspaceItem;
        }

        /// <summary>
        /// Builds the item and its model facade but does not add it to a workspace; each caller
        /// adds it and sets its Commands.
        /// </summary>
        private static BitmapWorkspaceItem MakeImageWorkspaceItem()
        {
            BitmapWorkspaceItem wi = new BitmapWorkspaceItem
            {
                Name = _workspaceItemName,
                FileName = "Drawings.xml"
            };

            wi.CreateModelFacade();

            return wi;
        }
        /// <summary>
        /// Gives the queued lambdas a concrete delegate type, since Dispatcher.BeginInvoke takes a
        /// Delegate.
        /// </summary>
        public delegate void AfterClipDelegate();

    }
}
