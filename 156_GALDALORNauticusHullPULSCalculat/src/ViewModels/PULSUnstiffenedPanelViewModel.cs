/*
 * View model for the PULS unstiffened panel screen. It ties the plate material and the four
 * rotational support choices to list entries by matching the names stored in the model's PULSData,
 * and writes each chosen entry's name back. It builds the property grid, with a read-only
 * rule-message group at the end, and draws a scaled outline of the panel on a WPF Canvas. DoInit
 * and DoRefresh run these steps in order: rebuild the material list, sync the selections, rebuild
 * the grid, then redraw.
 */
using GALDALOR.Commons.GenericDataControl;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using PULS.UIHelper;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels
{
    internal class PULSUnstiffenedPanelViewModel : PULSBaseViewModel<PULSUnstiffenedPanelModel>
    {
        #region Private Variables

        /// <summary>
        /// Selected entry of PULSPlateMaterialClass.PlateMatList; the property setter copies its
        /// Name into PULSData.PULSPlateMat.
        /// </summary>
        private PULSPlateMaterialClass _PlateMat;
        /// <summary>
        /// Each support field holds the chosen entry of its side's list, and its setter mirrors the
        /// entry's Name into the matching mPULSRotationalSupport string in PULSData.
        /// </summary>
        private PULSRotationalSupportClassLeft _RotationalSupportLeft;
        private PULSRotationalSupportClassRight _RotationalSupportRight;
        private PULSRotationalSupportClassUpper _RotationalSupportUpper;
        private PULSRotationalSupportClassLower _RotationalSupportLower;

        #endregion Private Variables

        /// <summary>
        /// If the CheckBox is checked -> the CheckBox gets unchecked
        /// Otherwise -> the drawing is created anew
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // A click on a checked CheckBox only unchecks it. An unchecked or indeterminate (null)
            // box redraws the panel, and so does a sender that is not a CheckBox.
            if ((sender as CheckBox) != null)
            {
                if ((sender as CheckBox).IsChecked != null)
                {
                    if ((sender as CheckBox).IsChecked == true)
                    {
                        (sender as CheckBox).IsChecked = false;
                    }
                    else
                    {
                        CreateNewDrawing();
                    }
                }
                else
                {
                    CreateNewDrawing();
                }
            }
            else
            {
                CreateNewDrawing();
            }

            // Runs after every branch, including the uncheck-only one.
            Refresh("SelectedGeoEntry");
        }

        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            // Selection messages for other model types are ignored, so the view keeps its current
            // panel.
            if (selMessage.Selected is PULSUnstiffenedPanelModel)
            {
                Init(selMessage.Selected as PULSUnstiffenedPanelModel);
            }
        }

        public PULSPlateMaterialClass PULSPlateMat
        {
            get
            {
                return _PlateMat;
            }
            set
            {
                // A null assignment is dropped, so the previous entry and the stored material name
                // stay unchanged.
                if (value != null)
                {
                    SetValue(ref _PlateMat, value, () => PULSPlateMat);
                    // Stores the entry's Name in the model string that
                    // UpdateModelViewDependingOnData reads back when it looks for a match.
                    thisModel.PULSData.PULSPlateMat = _PlateMat.Name;
                }
            }
        }
        public PULSRotationalSupportClassLeft PULSRotationalSupportLeft
        {
            get
            {
                return _RotationalSupportLeft;
            }
            set
            {
                // The backing field is updated first, so the following line copies the new entry's
                // Name into the model.
                SetValue(ref _RotationalSupportLeft, value, () => PULSRotationalSupportLeft);
                thisModel.PULSData.mPULSRotationalSupportLeft = _RotationalSupportLeft.Name;
            }
        }
        public PULSRotationalSupportClassRight PULSRotationalSupportRight
        {
            get
            {
                return _RotationalSupportRight;
            }
            set
            {
                SetValue(ref _RotationalSupportRight, value, () => PULSRotationalSupportRight);
                thisModel.PULSData.mPULSRotationalSupportRight = _RotationalSupportRight.Name;
            }
        }
        public PULSRotationalSupportClassUpper PULSRotationalSupportUpper
        { 
            get        
            {
                return _RotationalSupportUpper;
            }
            set
            {                
                SetValue(ref _RotationalSupportUpper, value, () => PULSRotationalSupportUpper);
                thisModel.PULSData.mPULSRotationalSupportUpper = _RotationalSupportUpper.Name;
            }
        }
        public PULSRotationalSupportClassLower PULSRotationalSupportLower
        {
            get
            {
                return _RotationalSupportLower;
            }
            set
            {
                SetValue(ref _RotationalSupportLower, value, () => PULSRotationalSupportLower);
                thisModel.PULSData.mPULSRotationalSupportLower = _RotationalSupportLower.Name;
            }
        }

        protected override void DoInit() 
        {
            // The material list must match the current steel classification before the selections
            // are matched against it. The grid is built next, and the drawing last.
            PULSPlateMaterialClass.UpdatePlateMatList(PULSData.PULSMaterialClassificationSteel);
            UpdateModelViewDependingOnData();
            GeneratePropertyList();
            CreateNewDrawing();

            base.DoInit();
        }

        /// <summary>
        /// Check for data and set possible default values for input fields. Refresh the ModelView with this data.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            // One flag serves all five lookups and is reset before each.
            bool bIsMatFound = false;

            // Set the Entry in the ComboBox to the one, found in the data
            foreach (var entry in PULSPlateMaterialClass.PlateMatList)
            {
                // Case-insensitive invariant-culture comparison, so stored names that differ only
                // in letter case still match. The first match wins.
                if (entry.PULSPlateMat.Equals(thisModel.PULSData.PULSPlateMat, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.PULSPlateMat = entry;
                    bIsMatFound = true;
                    break;
                }
            }
            if (!bIsMatFound)
            {
                // The fallback goes through the property setter, so the model's stored name is
                // overwritten with this entry's name. The list needs at least two entries here.
                this.PULSPlateMat = PULSPlateMaterialClass.PlateMatList[1];        // hardcoded second entry as default
            }

            bIsMatFound = false;
            foreach (var entry in PULSRotationalSupportClassLeft.RotationalSupportLeftList)
            {
                if (entry.PULSRotationalSupportLeft.Equals(thisModel.PULSData.mPULSRotationalSupportLeft, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.PULSRotationalSupportLeft = entry;
                    bIsMatFound = true;
                    break;
                }
            }
            if (!bIsMatFound)
            {
                // Assigning through the setter writes the default's name back to the model. The
                // list must not be empty.
                this.PULSRotationalSupportLeft = PULSRotationalSupportClassLeft.RotationalSupportLeftList[0];        // hardcoded first entry as default
            }

            bIsMatFound = false;
            foreach (var entry in PULSRotationalSupportClassRight.RotationalSupportRightList)
            {
                if (entry.PULSRotationalSupportRight.Equals(thisModel.PULSData.mPULSRotationalSupportRight, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.PULSRotationalSupportRight = entry;
                    bIsMatFound = true;
                    break;
                }
            }
            if (!bIsMatFound)
            {
                this.PULSRotationalSupportRight = PULSRotationalSupportClassRight.RotationalSupportRightList[0];        // hardcoded first entry as default
            }

            bIsMatFound = false;
            foreach (var entry in PULSRotationalSupportClassUpper.RotationalSupportUpperList)
            {
                if (entry.PULSRotationalSupportUpper.Equals(thisModel.PULSData.mPULSRotationalSupportUpper, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.PULSRotationalSupportUpper = entry;
                    bIsMatFound = true;
                    break;
                }
            }
            if (!bIsMatFound)
            {
                this.PULSRotationalSupportUpper = PULSRotationalSupportClassUpper.RotationalSupportUpperList[0];        // hardcoded first entry as default
            }

            bIsMatFound = false;
            foreach (var entry in PULSRotationalSupportClassLower.RotationalSupportLowerList)
            {
                if (entry.PULSRotationalSupportLower.Equals(thisModel.PULSData.mPULSRotationalSupportLower, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.PULSRotationalSupportLower = entry;
                    bIsMatFound = true;
                    break;
                }
            }
            if (!bIsMatFound)
            {
                this.PULSRotationalSupportLower = PULSRotationalSupportClassLower.RotationalSupportLowerList[0];        // hardcoded first entry as default
            }            
        }

        protected override void OnPropertyChangedAll() 
        {	
            // Adds nothing to the base behaviour.
            base.OnPropertyChangedAll();
        }
        
        protected override void DoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these two property names trigger work here. A material change also raises
            // "PULSData" so that bindings on PULSData read it again.
            if (e.PropertyName == "SelectedEntry")
            {
                Refresh(e.PropertyName);
            }
            else if (e.PropertyName == "PULSPlateMat")
            {
                RaisePropertyChanged("PULSData");
                Refresh(e.PropertyName);
            }
        }

        protected override void DoRefresh(string propertyName)
        {
            // The base refresh runs before the panel-specific handling.
            base.DoRefresh(propertyName);

            // A new steel classification rebuilds the material list and matches the selections
            // again. If the stored material is not in the new list, the second entry replaces it.
            if (propertyName == "PULSMaterialClassificationSteel")
            {
                PULSPlateMaterialClass.UpdatePlateMatList(PULSData.PULSMaterialClassificationSteel);
                UpdateModelViewDependingOnData();
            }

            // The grid notice, redraw and validation only happen when PULSData.Refresh returns
            // true for this property.
            if (PULSData.Refresh(thisModel, propertyName))
            {
                RaisePropertyChanged("PropertyList");
                CreateNewDrawing();

                // Error matching is skipped unless validation is switched on in PULSData.
                if (PULSData.IsPerformValidation)
                {
                    ErrorMatching(PULSData, propertyName);
                }
            }
        }

        protected override bool GeneratePropertyList()
        {
            // The title is set before the base check, so it is set on both return paths.
            TopTitle = "PULS calculation for unstiffened panels";

            // If the base generation fails, only the item list is rebuilt and false is returned.
            // The parameter groups and the rule-message group are not added.
            if (!base.GeneratePropertyList())
            {
                PULSData.ActualItemList = CreateItemList();
                return false;
            }

            // The parameter info is built from PULSData and kept on it, then turned into grid
            // groups by the base overload.
            PULSData.gParameterInfoList = UIHelper.PULSGetUnstiffenedPanelParameterInfo(1, PULSData);
            GeneratePropertyList(PULSData.gParameterInfoList, null);

            // add the display for the messages from the rule service
            ItemGroup group = null;
            // A read-only text entry bound to PULSData.RuleMessages, added after the parameter
            // groups so it shows last.
            group = new ItemGroup { GroupHeader = Resources.ResourceManager.GetString("GH_RuleInfo") };
            DataEntry item = new DataEntry(Resources.ResourceManager, "PULSData.RuleMessages", null) { PropertyType = DataEntry.EPropertyType.Text, IsReadOnly = "true" };
            group.ItemsCollection.Add(item);
            // add messages from rule services to the right panel in the GUI
            PropertyList.Add(group);

            // Rebuilt after every group has been added, so the item list includes the rule-message
            // group.
            PULSData.ActualItemList = CreateItemList();
            return true;
        }

        public PULSUnstiffenedPanelViewModel()
        {       
            // Only creates the canvas collection. Init is not called here.
            DrawingCanvases = new ObservableCollection<Canvas>();
        }

        public PULSUnstiffenedPanelViewModel(PULSUnstiffenedPanelModel model)
        {
            // The collection is created before Init, so it already exists when a drawing is made.
            DrawingCanvases = new ObservableCollection<System.Windows.Controls.Canvas>();
            Init(model);
        }

        private object _selectedEntry;
        public object SelectedEntry
        {
            get
            {
                // Returns DependencyProperty.UnsetValue instead of null, which a WPF binding
                // treats as having no value.
                return _selectedEntry ?? DependencyProperty.UnsetValue;
            }
            set
            {
                // The grid's new-row placeholder is never stored, and the old selection stays. The
                // change notice is raised even when the value did not change.
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged("SelectedEntry");
            }
        }

        // include in grid
        public string RuleMessages
        {
            // Passes straight through to PULSData and raises no notification of its own.
            get { return PULSData.RuleMessages; }
            set { PULSData.RuleMessages = value; }
        }

        /// <summary>
        /// Holds at most one canvas, because CreateNewDrawing clears it before adding.
        /// </summary>
        public ObservableCollection<Canvas> DrawingCanvases { get; set; }

        /// <summary>
        /// Visible size of Viewport x-direction of the viewport
        /// </summary>
        public double SizeXViewport
        {
            get
            {
                // Fixed viewport size in WPF units. The drawing scale is derived from it.
                return 300.0;
            }
        }

        /// <summary>
        /// Visible size of Viewport in y-direction of the viewport
        /// </summary>
        public double SizeYViewport
        {
            get
            {
                return 300.0;
            }
        }

        private Canvas _pulsPlotCanvas;

        /// <summary>
        /// Canvas holding the latest drawing
        /// </summary>
        /// <returns></returns>
        public Canvas GetCanvas
        {
            get
            {
                // Stays null until the first drawing succeeds. An early exit in CreateNewDrawing
                // leaves the previous canvas here.
                return _pulsPlotCanvas;
            }
        }

        /// <summary>
        /// Creates the Drawing of the actual panel
        /// </summary>
        private void CreateNewDrawing()
        {
            // Cleared first, so an early return below leaves no drawing shown.
            DrawingCanvases.Clear();

            // Bounding box padded by 5% of each length, with x along L2 and y along L1. Example:
            // L2=2000 and L1=1000 give min (-100,-50) and max (2100,1050).
            Point min = new Point(-thisModel.PULSData.PULSL2 * 0.05, -thisModel.PULSData.PULSL1 * 0.05);
            Point max = new Point(thisModel.PULSData.PULSL2 * 1.05, thisModel.PULSData.PULSL1 * 1.05);

            // No drawing is made when a padded corner lies within 0.1 of the opposite extreme
            // double value.
            if ((Math.Abs(min.X - double.MaxValue) < 0.1) ||
                (Math.Abs(min.Y - double.MaxValue) < 0.1) ||
                (Math.Abs(max.X - double.MinValue) < 0.1) ||
                (Math.Abs(max.Y - double.MinValue) < 0.1))
            {
                return;
            }

            Rect rect = new Rect(min, max);

            // Zero or tiny lengths give a box under 1 unit wide or high, and nothing is drawn. In
            // the example the box is 2200 by 1100.
            if ((rect.Height < 1.0) ||
                (rect.Width < 1.0))
            {
                return;
            }

            double sizeX = rect.Width;
            double sizeY = rect.Height;

            // Offsets that place the origin inside the viewport. In the example, offX = 300 -
            // 2100/2200*300 ≈ 13.6 and offY = 300 - 50/1100*300 ≈ 286.4, so the origin sits near
            // the bottom left.
            double offX = SizeXViewport - Math.Abs(max.X) / Math.Abs(sizeX) * SizeXViewport;
            double offY = SizeYViewport - Math.Abs(min.Y) / Math.Abs(sizeY) * SizeYViewport;

            // Lengths per viewport unit, taken from the larger side so both axes share one scale
            // and keep the aspect ratio. Example: 2200/300 ≈ 7.33, so L2 is drawn ≈ 272.7 units
            // long and L1 ≈ 136.4.
            double normLength = Math.Max(sizeX, sizeY) / SizeXViewport;

            TransformGroup myTransformGroup = new TransformGroup();
            // Scale before translate: y is flipped so that it grows upward, then the flipped
            // origin is shifted into the viewport.
            myTransformGroup.Children.Add(new ScaleTransform(1.0, -1.0));
            myTransformGroup.Children.Add(new TranslateTransform(offX, offY));

            _pulsPlotCanvas = new Canvas
            {
                Width = SizeXViewport,
                Height = SizeYViewport,
                Margin = new System.Windows.Thickness(0, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Left,
                RenderTransform = myTransformGroup
            };

            Point minVis = new Point((min.X / rect.Width) * SizeXViewport, (min.Y / rect.Height) * SizeYViewport);
            Point maxVis = new Point((max.X / rect.Width) * SizeXViewport, (max.Y / rect.Height) * SizeYViewport);
            Line myLine;

            // print the Element Frame

            double tmpX1 = 0;
            double tmpY1 = 0;
            double tmpX2 = 0;
            double tmpY2 = 0;

            // The four edges are drawn anticlockwise from the origin (bottom, right, top, left).
            // Each edge starts where the previous one ended.
            tmpX1 = 0;
            tmpY1 = 0;
            tmpX2 = thisModel.PULSData.PULSL2 / normLength;
            tmpY2 = 0;
            
            myLine = new Line()
            {
                Stroke = System.Windows.Media.Brushes.RoyalBlue,
                StrokeThickness = 1.7,
                Fill = Brushes.Transparent,
                X1 = tmpX1,
                Y1 = tmpY1,
                X2 = tmpX2,
                Y2 = tmpY2
            };
            _pulsPlotCanvas.Children.Add(myLine);
            
            // The label gets its own y flip, which cancels the canvas flip so the text reads
            // upright. It sits at the middle of the bottom edge.
            TransformGroup myTransformGroup2 = new TransformGroup();
            myTransformGroup2.Children.Add(new ScaleTransform(1.0, -1.0));
            myTransformGroup2.Children.Add(new TranslateTransform(thisModel.PULSData.PULSL2 / 2.0 / normLength, 0.0 ));

            _pulsPlotCanvas.Children.Add(new TextBlock()
            {
                RenderTransform = myTransformGroup2,
                Text = "L2"                
            });

            // The right edge runs up from the end of the bottom edge to height L1.
            tmpX1 = tmpX2;
            tmpY1 = tmpY2;
            tmpX2 = thisModel.PULSData.PULSL2 / normLength;
            tmpY2 = thisModel.PULSData.PULSL1 / normLength;

            myLine = new Line()
            {
                Stroke = System.Windows.Media.Brushes.RoyalBlue,
                StrokeThickness = 1.7,
                Fill = Brushes.Transparent,
                X1 = tmpX1,
                Y1 = tmpY1,
                X2 = tmpX2,
                Y2 = tmpY2
            };
            
            _pulsPlotCanvas.Children.Add(myLine);
            

            // The top edge runs back from the top-right corner to x = 0.
            tmpX1 = tmpX2;
            tmpY1 = tmpY2;
            tmpX2 = 0;
            tmpY2 = thisModel.PULSData.PULSL1 / normLength;

            myLine = new Line()
            {
                Stroke = System.Windows.Media.Brushes.RoyalBlue,
                StrokeThickness = 1.7,
                Fill = Brushes.Transparent,
                X1 = tmpX1,
                Y1 = tmpY1,
                X2 = tmpX2,
                Y2 = tmpY2
            };
            _pulsPlotCanvas.Children.Add(myLine);


            // The left edge closes the outline at the origin.
            tmpX1 = tmpX2;
            tmpY1 = tmpY2;
            tmpX2 = 0;
            tmpY2 = 0;

            myLine = new Line
            {
                Stroke = System.Windows.Media.Brushes.RoyalBlue,
                StrokeThickness = 1.7,
                Fill = Brushes.Transparent,
                X1 = tmpX1,
                Y1 = tmpY1,
                X2 = tmpX2,
                Y2 = tmpY2
            };
            _pulsPlotCanvas.Children.Add(myLine);

            TransformGroup myTransformGroup3 = new TransformGroup();
            myTransformGroup3.Children.Add(new ScaleTransform(1.0, -1.0));
            // The L1 label is placed at mid-height of the left edge. The leading space in its text
            // moves it off the edge line.
            myTransformGroup3.Children.Add(new TranslateTransform(0.0, thisModel.PULSData.PULSL1 / 2.0 / normLength));

            _pulsPlotCanvas.Children.Add(new TextBlock()
            {
                RenderTransform = myTransformGroup3,
                Text = " L1"
            });

            // The property change is raised on top of the collection's own Add notice.
            DrawingCanvases.Add(_pulsPlotCanvas);
            RaisePropertyChanged("DrawingCanvases");
        }
    }
}
