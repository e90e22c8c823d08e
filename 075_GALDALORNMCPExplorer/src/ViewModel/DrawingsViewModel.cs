/*
 * Shows the drawings attached to the tree node selected elsewhere and lets the user add, edit,
 * delete and copy them. Selecting a node through CurrentTreeNodeSelectionChangedHandler replaces
 * Drawings with that node's drawings and selects the first one. The CurrentDrawing setter then
 * raises notifications so the view re-reads ImageContent, which decodes the drawing's bytes with
 * its stored rotation, or shows a generated placeholder when nothing is selected. Add, edit and
 * delete change the node's tree object and the Drawings list together, and each hands the change
 * to background saving. ImagePanelHeight decides whether the image is scaled to fit its panel.
 */
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.Explorer.View;
using GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    public class DrawingsViewModel : NotifyPropertyChangedBase
    {
        private ObservableCollection<IDrawing> _drawings = new ObservableCollection<IDrawing>();
        private bool _isLayoutSuspended = false;
        public bool IsLayoutSuspended
        {
            get { return _isLayoutSuspended; }
            set
            {
                // Change notification is raised only when the value actually changes.
                if (_isLayoutSuspended == value) return;
                _isLayoutSuspended = value;
                OnPropertyChanged("IsLayoutSuspended");
            }
        }


        public ObservableCollection<IDrawing> Drawings
        {
            get { return _drawings; }
            set { _drawings = value; OnPropertyChanged("Drawings"); }
        }
        private IDrawing _currentDrawing;
        public IDrawing CurrentDrawing
        {
            get { return _currentDrawing; }
            // Raising ImageContent and StretchImage here makes the view re-read both whenever the
            // selected drawing changes.
            set { _currentDrawing = value; OnPropertyChanged("CurrentDrawing"); OnPropertyChanged("ImageContent"); OnPropertyChanged("StretchImage"); }
        }

        private BitmapImage _imageContent;
        /// <summary>
        /// The current drawing's image, rotated by its orientation
        /// </summary>
        public BitmapImage ImageContent
        {
            // A fresh BitmapImage is decoded on every read. OnLoad caching reads the whole stream
            // during EndInit, which lets the stream be disposed at the end of the using block.
            // Rotation must be set before EndInit to take effect, and Freeze makes the result
            // immutable and usable from other threads.
            get
            {
                if (CurrentDrawing == null) return DefaultImage;

                using (MemoryStream memory = new MemoryStream(CurrentDrawing.Data))
                {
                    memory.Position = 0;
                    _imageContent = new BitmapImage();
                    _imageContent.BeginInit();
                    _imageContent.StreamSource = memory;
                    _imageContent.CacheOption = BitmapCacheOption.OnLoad;
                    _imageContent.Rotation = RotateImage(CurrentDrawing.DrawingOrientation);
                    _imageContent.EndInit();
                    _imageContent.Freeze();
                    return _imageContent;
                }
            }
        }

        private Stretch _stretchImage;
        public Stretch StretchImage
        {
            set
            {
                // ImageContent decodes a new object on each read, so this reference comparison
                // matches DefaultImage only when no drawing is selected; in that case the
                // placeholder is always shown unscaled, whatever value was assigned.
                if (ImageContent != DefaultImage)
                {
                    _stretchImage = value;
                }
                else
                {
                    _stretchImage = Stretch.None;
                }
                OnPropertyChanged("StretchImage");
            }
            get => _stretchImage;
        }

        private static BitmapImage _defaultImage;
        /// <summary>
        /// Built once on first use and shared by every instance. It is a 400 by 50 white bitmap
        /// with the drag-and-drop hint drawn in dark grey, encoded to PNG and loaded into a frozen
        /// BitmapImage so WPF can display it.
        /// </summary>
        private static BitmapImage DefaultImage
        {
            get
            {
                if (_defaultImage == null)
                {
                    using (var bmp = new Bitmap(400, 50))
                    {
                        using (var gfx = Graphics.FromImage(bmp))
                        {
                            gfx.Clear(System.Drawing.Color.White);
                            var f = new Font("Verdana", 11, System.Drawing.FontStyle.Bold);
                            var b = System.Drawing.Brushes.DarkGray;
                            var str = "DRAG AND DROP DRAWINGS TO THIS AREA";
                            gfx.DrawString(str, f, b, new PointF(10, 10));
                            using (MemoryStream memory = new MemoryStream())
                            {
                                bmp.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                                memory.Position = 0;
                                var bi = new BitmapImage();
                                bi.BeginInit();
                                bi.StreamSource = memory;
                                bi.CacheOption = BitmapCacheOption.OnLoad;
                                bi.EndInit();
                                bi.Freeze();
                                _defaultImage = bi;
                            }
                        }
                    }
                }
                return _defaultImage;
            }
        }

        /// <summary>
        /// Maps the stored orientation to the matching WPF quarter-turn rotation.
        /// </summary>
        private Rotation RotateImage(DrawingOrientation orientation)
        {
            switch (orientation)
            {
                case DrawingOrientation.Rot90:
                    return Rotation.Rotate90;
                case DrawingOrientation.Rot180:
                    return Rotation.Rotate180;
                case DrawingOrientation.Rot270:
                    return Rotation.Rotate270;
                default:
                    // Normal and any other value map to no rotation.
                    return Rotation.Rotate0;
            }
        }

        private TreeNode _currentNode;
        public TreeNode CurrentNode
        {
            get { return _currentNode; }
            set
            {
                _currentNode = value;
                OnPropertyChanged("CurrentNode");
                // Reloads the list from the new node and selects its first drawing, or clears both
                // when the node is null; the CurrentDrawing setter then refreshes the image.
                if (_currentNode != null)
                {
                    Drawings = new ObservableCollection<IDrawing>((_currentNode as TreeNode).GetAllDrawings());
                    CurrentDrawing = Drawings.FirstOrDefault();
                }
                else
                {
                    Drawings = new ObservableCollection<IDrawing>();
                    CurrentDrawing = null;
                }
            }
        }

        /// <summary>
        /// Handles the tree's selection event: the node that gained focus becomes CurrentNode.
        /// </summary>
        public void CurrentTreeNodeSelectionChangedHandler(Object sender, TreeNodeSelectionChangedEventArgs e)
        {
            CurrentNode = e.NodeGotFocus;
        }
        private int _imagePanelHeight;
        public int ImagePanelHeight
        {
            get { return _imagePanelHeight; }
            set
            {
                _imagePanelHeight = value;
                OnPropertyChanged("ImagePanelHeight");
                // Scales uniformly only when the image is taller than the panel. For example, an
                // image 800 units high in a 600-unit panel gets Uniform, while one 400 high keeps
                // None. ImageContent is decoded again here just to read its height.
                if (CurrentDrawing != null)
                {
                    StretchImage = (ImageContent?.Height > _imagePanelHeight) ? Stretch.Uniform : Stretch.None;
                }
                else
                {
                    StretchImage = Stretch.None;
                }
            }
        }


        /// <summary>
        /// Each command is created on first read and cached, and its can-execute check reads the
        /// matching Can property below.
        /// </summary>
        private ICommand _addDrawingCommand;
        public ICommand AddDrawingCommand
        {
            get
            {
                return _addDrawingCommand ?? (_addDrawingCommand = new DelegateCommand(AddDrawing, () => { return CanAddDrawing; }));
            }
        }
        private ICommand _editDrawingCommand;
        public ICommand EditDrawingCommand
        {
            get
            {
                return _editDrawingCommand ?? (_editDrawingCommand = new DelegateCommand(EditDrawing, () => { return CanEditDrawing; }));
            }
        }
        private ICommand _deleteDrawingCommand;
        public ICommand DeleteDrawingCommand
        {
            get
            {
                return _deleteDrawingCommand ?? (_deleteDrawingCommand = new DelegateCommand(DeleteDrawing, () => { return CanDeleteDrawing; }));
            }
        }
        private ICommand _captureToClipboardCommand;
        public ICommand CaptureToClipboardCommand
        {
            get
            {
                return _captureToClipboardCommand ?? (_captureToClipboardCommand = new DelegateCommand(CaptureToClipboard, () => { return CanCaptureToClipboard; }));
            }
        }
        /// <summary>
        /// Adding needs a node with a tree object to attach drawings to; editing, deleting and
        /// copying need only a selected drawing.
        /// </summary>
        private bool CanAddDrawing
        {
            get
            {
                return CurrentNode != null && CurrentNode.TreeObject != null;
            }
        }

        private bool CanEditDrawing
        {
            get { return CurrentDrawing != null; }
        }

        private bool CanDeleteDrawing
        {
            get { return CurrentDrawing != null; }
        }

        private bool CanCaptureToClipboard
        {
            get { return CurrentDrawing != null; }
        }

        /// <summary>
        /// Lets the user pick several existing files, then unblocks them and passes the chosen
        /// paths to the overload below.
        /// </summary>
        private void AddDrawing()
        {
            if (CurrentNode == null) return;

            var Dialog = new OpenFileDialog()
            {
                Multiselect = true,
                CheckFileExists = true,
                Filter = "All known types (*.jpg, *.jpeg, *.gif, *.png, *.bmp, *.tiff, *.tif, *.heic)" +
                               "|*.jpg;*.jpeg;*.gif;*.png;*.bmp;*.tiff;*.tif;*.heic" +
                               "|All files (*.*)" +
                               "|*.*" +
                               @"||"
            };
            if (Dialog.ShowDialog() == true)
            {
                Util.UnlockOpenFileDialog(Dialog); // This code unblocks the file.
                AddDrawing(Dialog.FileNames);
            }
        }

        /// <summary>
        /// Handles each path on its own and collects every failure into one message, so one bad
        /// file does not stop the rest from being added. Files rejected by Util.AllowDrawing with
        /// an empty error message are skipped without being reported, and a null array does
        /// nothing.
        /// </summary>
        public void AddDrawing(string[] files)
        {
            if (files == null) return;

            string failedtoaddedFiles = "";

            foreach (var file in files)
            {
                string ErrorMessage;
                bool allowDrawing = Util.AllowDrawing(file, out ErrorMessage);
                if (allowDrawing)
                {
                    if (Util.IsSupportedDrawingFile(file) == false) // This is done specifically for .heic files that are missing in Windows Explorer as a selection choice
                    {                        
                        failedtoaddedFiles += Environment.NewLine + file + " (not a supported image format?)";
                    }
                    else if (CurrentNode == null)
                    {
                        // The file is listed without a reason, and the warning below adds that no
                        // project is specified.
                        failedtoaddedFiles += Environment.NewLine + file;
                    }
                    else
                    {
                        try
                        {
                            // A new drawing gets the current time, no rotation, and number and
                            // revision "0"; it is then appended to the list, selected and saved as
                            // an addition.
                            var drawing = CurrentNode.TreeObject.AddDrawing(file);
                            drawing.LastModified = DateTime.Now;
                            drawing.DrawingOrientation = DrawingOrientation.Normal;
                            drawing.DrawingNumber = "0";
                            drawing.DrawingRevision = "0";

                            if (drawing != null)
                            {
                                Drawings.Add(drawing);
                                CurrentDrawing = drawing;
                                Utility.BackgroundSaving.Save("add drawing", CurrentNode.TreeObject, drawing, SavingType.Add);
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception while adding or saving one file is reported and logged,
                            // and the loop carries on with the next file.
                            failedtoaddedFiles += Environment.NewLine + file + " (not an image?)";

                            var logger = new Logger();
                            logger.Error(typeof(DrawingsViewModel), file + " (not an image?)", ex);
                        }
                    }                    
                }
                else
                {
                    if(String.IsNullOrEmpty(ErrorMessage)==false)
                    {
                        failedtoaddedFiles += Environment.NewLine + ErrorMessage;
                    }                    
                }
            }
            // A single warning lists all failures, each on its own line.
            if (string.IsNullOrEmpty(failedtoaddedFiles) == false)
            {
                MessageBox.Show("Failed to add the following file(s)" + (CurrentNode == null ? " due to Project is not specified" : "") + failedtoaddedFiles, "Add Drawing", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // Raised once after the loop so bindings re-read the list.
            OnPropertyChanged("Drawings");
        }

        /// <summary>
        /// The dialog edits values held by EditDrawingViewModel, and the four values are written
        /// back to the drawing only when the dialog returns true. The callback re-raises the
        /// drawing, image and stretch notifications after saving, so a changed orientation appears
        /// with its new rotation.
        /// </summary>
        private void EditDrawing()
        {
            var editVM = new EditDrawingViewModel(CurrentDrawing);
            var view = new EditDrawingView
            {
                DataContext = editVM
            };
            if (view.ShowDialog() == true)
            {
                CurrentDrawing.DrawingName = editVM.DrawingName;
                CurrentDrawing.DrawingNumber = editVM.DrawingNumber;
                CurrentDrawing.DrawingRevision = editVM.DrawingRevision;
                CurrentDrawing.DrawingOrientation = editVM.DrawingOrientation;
                Utility.BackgroundSaving.CallBack += () =>
                {
                    OnPropertyChanged("CurrentDrawing");
                    OnPropertyChanged("ImageContent");
                    OnPropertyChanged("StretchImage");
                };
                Utility.BackgroundSaving.Save("Drawing is saved", CurrentNode.TreeObject, CurrentDrawing, SavingType.Edit);
            }
        }

        private void DeleteDrawing()
        {
            // After confirmation the drawing is removed from the tree object, queued for deletion
            // and dropped from the list, and the first remaining drawing, or null, becomes
            // current.
            if (MessageBox.Show("Are you sure you want to delete the drawing?", "Delete Drawing", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                CurrentNode.TreeObject.DeleteDrawing(CurrentDrawing);
                Utility.BackgroundSaving.Save("delete drawing", CurrentNode.TreeObject, CurrentDrawing, SavingType.Delete);
                Drawings.Remove(CurrentDrawing);
                OnPropertyChanged("Drawings");
                CurrentDrawing = Drawings.FirstOrDefault();
            }
        }

        private void CaptureToClipboard()
        {
            // Copies the image as displayed, including its rotation. The command is enabled only
            // with a selected drawing, so it never copies the placeholder.
            var bmp = ImageContent;
            if (bmp != null)
            {
                Clipboard.SetImage(bmp);
            }
        }

    }
}
