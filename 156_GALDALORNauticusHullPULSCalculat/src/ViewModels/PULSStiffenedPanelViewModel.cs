/*
 * Keeps the stiffened-panel PULS data and its editor in step, and draws a 300 by 300 sketch of the
 * panel. Four selection objects (plate material, stiffener material, stiffener type, secondary
 * stiffener type) are matched to name strings stored in thisModel.PULSData, and each setter writes
 * the chosen Name back. DoInit refreshes the material lists for the current steel classification,
 * matches the stored names, builds the property grid and draws. Later edits reach
 * DoPropertyChanged or DoRefresh, which may rebuild the lists, re-match the selections, redraw and
 * run validation. The lists must be updated before matching, because matching falls back to fixed
 * indexes in them.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.GenericDataControl;
using System.ComponentModel;
using GALDALOR.ShipRules.Common.Puls;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using System.Windows.Threading;
using System.Xml.Serialization;
using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers;
using PULS.UIHelper;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.ViewModels
{
    internal class PULSStiffenedPanelViewModel : PULSBaseViewModel<PULSStiffenedPanelModel>
    {
        #region Private parameters

        // Data...
        PULSPlateMaterialClass _PlateMat;
        /// <summary>
        /// Backing fields for the four selection properties; each setter also copies the selected
        /// entry's Name into PULSData.
        /// </summary>
        PULSStiffenerMaterialClass _StiffenerMaterial;
        PULSStiffenerTypeClass _StiffenerType;
        PULSSecStiffenerTypeClass _SecStiffenerType;
        /// <summary>
        /// A null value here makes the SelectedEntry getter return DependencyProperty.UnsetValue
        /// instead of null.
        /// </summary>
        private object _selectedEntry = null;
        /// <summary>
        /// Replaced by a new Canvas on every successful CreateNewDrawing; GetCanvas exposes the
        /// latest one.
        /// </summary>
        private Canvas _pulsPlotCanvas;

        #endregion

        #region Commands 

        /// <summary>
        /// If the box is checked, it is unchecked and nothing is redrawn; otherwise the panel is
        /// redrawn. Either way the "SelectedGeoEntry" refresh follows.
        /// </summary>
        public override void OnCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Workaround for a race condition between the dependency property checkbox setting and the CheckedChanged event.
            CheckBox cb = sender as CheckBox;
            if (cb != null && cb.IsChecked.HasValue && cb.IsChecked.Value == true)
            {
                cb.IsChecked = false;
            }
            else
                CreateNewDrawing();

            Refresh("SelectedGeoEntry");
        }

        #endregion
        #region  Help methods and event handlers


        /// <summary>
        /// Selections of any other model type are ignored, so this view model keeps its current
        /// panel.
        /// </summary>
        protected override void DoSelectionChanged(SelectionChanged selMessage)
        {
            if (selMessage.Selected is PULSStiffenedPanelModel)
            {
                Init(selMessage.Selected as PULSStiffenedPanelModel);
            }
        }
        #endregion
        #region Public properties

        public PULSPlateMaterialClass PULSPlateMat
        {
            get { return _PlateMat; }
            // A null value is ignored, so the previous material stays selected and PULSData is not
            // touched.
            set
            {
                if (value != null)
                {
                    _PlateMat = value;
                    thisModel.PULSData.PULSPlateMat = _PlateMat.Name;
                    RaisePropertyChanged("PULSPlateMat");
                }
            }
        }

        public PULSStiffenerMaterialClass PULSStiffenerMaterial
        {
            get { return _StiffenerMaterial; }
            // A null value is ignored here too, leaving the stored stiffener material name
            // unchanged.
            set
            {
                if (value != null)
                {
                    _StiffenerMaterial = value;
                    thisModel.PULSData.PULSStiffenerMaterial = _StiffenerMaterial.Name;
                    RaisePropertyChanged("PULSStiffenerMaterial");
                }
            }
        }

        public PULSStiffenerTypeClass PULSStiffenerType
        {
            get { return _StiffenerType; }
            // The raised name is one of the four that DoPropertyChanged answers by re-raising
            // "PULSData" and calling DoRefresh.
            set
            {
                _StiffenerType = value;
                thisModel.PULSData.PULSStiffenerType = _StiffenerType.Name;
                RaisePropertyChanged("PULSStiffenerType");
            }
        }

        public PULSSecStiffenerTypeClass PULSSecStiffenerType
        {
            get { return _SecStiffenerType; }
            // Writes the secondary stiffener type's Name into PULSData, then raises the name that
            // DoPropertyChanged watches.
            set
            {
                _SecStiffenerType = value;
                thisModel.PULSData.PULSSecStiffenerType = _SecStiffenerType.Name;
                RaisePropertyChanged("PULSSecStiffenerType");
            }
        }

        #endregion

        #region Protected or private methods

        /// <summary>
        /// The order matters: the material lists are rebuilt for the current steel classification,
        /// the stored names are matched against them, the property grid is generated from the
        /// matched data, and only then is the drawing made. The base initialisation runs last.
        /// </summary>
        protected override void DoInit()
        {
            PULSPlateMaterialClass.UpdatePlateMatList(PULSData.PULSMaterialClassificationSteel);
            PULSStiffenerMaterialClass.UpdateStiffMatList(PULSData.PULSMaterialClassificationSteel);
            UpdateModelViewDependingOnData();
            GeneratePropertyList();
            CreateNewDrawing();

            base.DoInit();
        }

        /// <summary>
        /// Each of the four sections looks up the stored name without regard to letter case, so a
        /// stored name that differs only in case still matches. Assignment goes through the public
        /// properties, so the Name is written back into PULSData and a change notice is raised.
        /// </summary>
        protected override void UpdateModelViewDependingOnData()
        {
            bool found = false;

            #region PULSPlateMat
            foreach (PULSPlateMaterialClass pl in PULSPlateMaterialClass.PlateMatList)
            {
                if (pl.PULSPlateMat.Equals(thisModel.PULSData.PULSPlateMat, StringComparison.InvariantCultureIgnoreCase))
                {
                    PULSPlateMat = pl;
                    found = true;
                    break;
                }
            }
            // When nothing matches, the second plate material is chosen, so PlateMatList must hold
            // at least two entries. The fallback also overwrites the stored name in PULSData.
            if (!found)
                PULSPlateMat = PULSPlateMaterialClass.PlateMatList[1];
            #endregion PULSPlateMat

            #region PULSStiffenerMaterial
            // Reset so that a match in the previous section does not suppress this section's
            // fallback.
            found = false;
            foreach (PULSStiffenerMaterialClass pl in PULSStiffenerMaterialClass.StiffenerMaterialList)
            {
                if (pl.PULSStiffenerMaterial.Equals(thisModel.PULSData.PULSStiffenerMaterial, StringComparison.InvariantCultureIgnoreCase))
                {
                    PULSStiffenerMaterial = pl;
                    found = true;
                    break;
                }
            }
            // This fallback also uses index 1, so StiffenerMaterialList needs at least two
            // entries.
            if (!found)
                PULSStiffenerMaterial = PULSStiffenerMaterialClass.StiffenerMaterialList[1];
            #endregion PULSStiffenerMaterial

            #region PULSStiffenerType
            found = false;
            foreach (PULSStiffenerTypeClass pl in PULSStiffenerTypeClass.StiffenerTypeList)
            {
                if (pl.PULSStiffenerType.Equals(thisModel.PULSData.PULSStiffenerType, StringComparison.InvariantCultureIgnoreCase))
                {
                    PULSStiffenerType = pl;
                    found = true;
                    break;
                }
            }
            // The type lists fall back to their first entry rather than the second.
            if (!found)
                PULSStiffenerType = PULSStiffenerTypeClass.StiffenerTypeList[0];
            #endregion PULSStiffenerType

            #region PULSSecStiffenerType
            found = false;
            foreach (PULSSecStiffenerTypeClass pl in PULSSecStiffenerTypeClass.SecStiffenerTypeList)
            {
                if (pl.PULSSecStiffenerType.Equals(thisModel.PULSData.PULSSecStiffenerType, StringComparison.InvariantCultureIgnoreCase))
                {
                    PULSSecStiffenerType = pl;
                    found = true;
                    break;
                }
            }
            if (!found)
                PULSSecStiffenerType = PULSSecStiffenerTypeClass.SecStiffenerTypeList[0];
            #endregion PULSSecStiffenerType
        }

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        protected override void OnPropertyChangedAll()
        {
            base.OnPropertyChangedAll();
        }

        /// <summary>
        /// Property names other than the five handled here are ignored by this handler.
        /// </summary>
        protected override void DoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedEntry")
            {
                Refresh(e.PropertyName);
            }
            else if (e.PropertyName == "PULSPlateMat" || e.PropertyName == "PULSStiffenerMaterial" || e.PropertyName == "PULSStiffenerType" || e.PropertyName == "PULSSecStiffenerType")
            {
                // Re-raising "PULSData" makes bindings on the data object re-read the names the
                // setters just wrote; DoRefresh is then called directly with the original property
                // name.
                RaisePropertyChanged("PULSData");
                DoRefresh(e.PropertyName);
            }
        }

        /// <summary>
        /// The base refresh runs first. A change of steel classification then rebuilds both
        /// material lists and re-matches all selections, which may move a selection to its fallback
        /// if the old name no longer exists. The grid, the drawing and validation are updated only
        /// when PULSData.Refresh reports a change.
        /// </summary>
        protected override void DoRefresh(string propertyName)
        {
            base.DoRefresh(propertyName);

            if (propertyName == "PULSMaterialClassificationSteel")
            {
                PULSPlateMaterialClass.UpdatePlateMatList(PULSData.PULSMaterialClassificationSteel);
                PULSStiffenerMaterialClass.UpdateStiffMatList(PULSData.PULSMaterialClassificationSteel);
                UpdateModelViewDependingOnData();
            }

            if (PULSData.Refresh(thisModel, propertyName))
            {
                RaisePropertyChanged("PropertyList");
                CreateNewDrawing();
                // Error matching runs only when validation is switched on, and only after the
                // drawing has been rebuilt.
                if (PULSData.IsPerformValidation)
                {
                    ErrorMatching(PULSData, propertyName);
                }
            }
        }

        // Method returns False if info not available
        protected override bool GeneratePropertyList()
        {
            // The title is set even when the base reports no data, so the header always shows.
            TopTitle = "PULS calculation for stiffened panels";

            // When the base returns false, no parameter groups are added, but ActualItemList is
            // still rebuilt from whatever PropertyList holds before returning false.
            if (!base.GeneratePropertyList())
            {
                PULSData.ActualItemList = CreateItemList();
                return false;
            }

            // The parameter descriptions are stored on PULSData and then turned into grid groups
            // by the base overload.
            PULSData.gParameterInfoList = UIHelper.PULSGetStiffenedPanelParameterInfo(1, PULSData);
            GeneratePropertyList(PULSData.gParameterInfoList, null);

            #region Actual rule checks
            ItemGroup resultGroup = null;

            // A read-only comment group bound to PULSData.RuleMessages is appended after the
            // parameter groups, so rule messages show last.
            resultGroup = new ItemGroup() { GroupHeader = GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties.Resources.GH_RuleInfo };
            DataEntry de1 = new DataEntry(GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Properties.Resources.ResourceManager, "PULSData.RuleMessages", null)
            {
                PropertyType = DataEntry.EPropertyType.Comment,
                IsReadOnly = "true"
            };
            resultGroup.ItemsCollection.Add(de1);
            PropertyList.Add(resultGroup);
            #endregion

            // Built after the rule group is added, so the item list includes it.
            PULSData.ActualItemList = CreateItemList();

            return true;
        }

        #endregion

        #region Constructor and custom properties and methods

        /// <summary>
        /// DrawingCanvases must exist before any drawing, because CreateNewDrawing clears it first.
        /// </summary>
        public PULSStiffenedPanelViewModel()
            : base()
        {
            DrawingCanvases = new ObservableCollection<Canvas>();
        }
        /// <summary>
        /// The collection is created before Init, since initialising with a model leads to a
        /// drawing.
        /// </summary>
        public PULSStiffenedPanelViewModel(PULSStiffenedPanelModel model)
            : base()
        {
            DrawingCanvases = new ObservableCollection<Canvas>();
            this.Init(model);
        }

        public object SelectedEntry
        {
            get
            {
                if (_selectedEntry == null)
                    return DependencyProperty.UnsetValue; 
                return _selectedEntry; 
            }
            // The placeholder is never stored, but the change notice is always raised, even when
            // the value is unchanged.
            set
            {
                // If the newly selected entry in the grid is a new item placeholder , don't overwrite the existing selectedGeometryIDMapping entry
                // This prevents the new item placeholder from appearing in the property grid
                if (_selectedEntry != value && value != CollectionView.NewItemPlaceholder)
                {
                    _selectedEntry = value;
                }
                RaisePropertyChanged("SelectedEntry");
            }
        }

        /// <summary>
        /// Stored on PULSData rather than here, so the rule group's binding to
        /// PULSData.RuleMessages sees the same text.
        /// </summary>
        public string RuleMessages
        {
            get
            {
                return PULSData.RuleMessages;
            }
            set
            {
                PULSData.RuleMessages = value;
            }
        }

        public ObservableCollection<Canvas> DrawingCanvases { get; set; }
        /// <summary>
        /// The fixed 300-unit size sets both the canvas size and the scale factor in
        /// CreateNewDrawing.
        /// </summary>
        public double SizeXViewport { get { return 300; } }
        public double SizeYViewport { get { return 300; } }

        public Canvas GetCanvas
        {
            get { return _pulsPlotCanvas; }
        }
        /// <summary>
        /// The existing canvases are cleared before any checks, so an invalid size leaves no
        /// drawing at all. The bounds are the L2 by L1 panel plus a 5% margin on each side. For
        /// example, L2 = 3000 and L1 = 800 give p1 = (-150, -40) and p2 = (3150, 840), so the width
        /// is 3300 and the height is 880.
        /// </summary>
        private void CreateNewDrawing()
        {
            DrawingCanvases.Clear();

            Point p1 = new Point(-thisModel.PULSData.PULSL2 * 0.05, -thisModel.PULSData.PULSL1 * 0.05);
            Point p2 = new Point(thisModel.PULSData.PULSL2 * 1.05, thisModel.PULSData.PULSL1 * 1.05);

            // Sanity testing: skip drawing if one of x/y min and max is double.min or max
            if (Math.Abs(p1.X - Double.MaxValue) < 0.1 || Math.Abs(p1.Y - Double.MaxValue) < 0.1 ||
                Math.Abs(p2.X - Double.MinValue) < 0.1 || Math.Abs(p2.Y - Double.MinValue) < 0.1)
                return;

            // Rect normalises the two corners, so negative lengths still give a positive width and
            // height.
            Rect _preRacePanelPlotBoundaries = new Rect(p1, p2);

            // Zero or near-zero panel lengths produce a rectangle under one unit, and nothing is
            // drawn.
            if (_preRacePanelPlotBoundaries.Height < 1 || _preRacePanelPlotBoundaries.Width < 1)
                return;

            double width = _preRacePanelPlotBoundaries.Width;
            double height = _preRacePanelPlotBoundaries.Height;

            // In the example, xOffSet = 300 - 3150/3300*300 ≈ 13.64 and yOffSet = 300 - 40/880*300
            // ≈ 286.36. This puts the panel origin near the bottom-left of the canvas.
            double xOffSet = SizeXViewport - Math.Abs(p2.X) / Math.Abs(width) * SizeXViewport;
            double yOffSet = SizeYViewport - Math.Abs(p1.Y) / Math.Abs(height) * SizeYViewport;


            // A single scale from the larger side keeps the aspect ratio. In the example,
            // zoomAdjust = 3300/300 = 11, so the panel is drawn about 272.7 by 72.7 units.
            double zoomAdjust = Math.Max(width, height) / SizeXViewport;

            TransformGroup tg1 = new TransformGroup();
            // The canvas flips the Y axis so that L1 grows upward, then shifts the origin by the
            // offsets.
            tg1.Children.Add(new ScaleTransform(1, -1));
            tg1.Children.Add(new TranslateTransform(xOffSet, yOffSet));


            _pulsPlotCanvas = new Canvas()
            {
                Width = SizeXViewport,
                Height = SizeYViewport,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                RenderTransform = tg1
            };

            // Plate panel:
            double line1Start_x = 0 / zoomAdjust;
            double line1Start_y = 0 / zoomAdjust;

            double line1End_x = thisModel.PULSData.PULSL2 / zoomAdjust;
            double line1End_y = 0 / zoomAdjust;

            // Start
            Line myLine = new Line();
            myLine.Stroke = Brushes.RoyalBlue;
            myLine.StrokeThickness = 1.7;
            myLine.Fill = Brushes.Transparent;
            myLine.X1 = line1Start_x;
            myLine.Y1 = line1Start_y;
            myLine.X2 = line1End_x;
            myLine.Y2 = line1End_y;

            this._pulsPlotCanvas.Children.Add(myLine);

            TransformGroup tg2 = new TransformGroup();
            tg2.Children.Add(new ScaleTransform(1, -1));
            // The label carries its own Y flip, which cancels the canvas flip so the text reads
            // upright. It is placed at mid-span along the bottom edge.
            tg2.Children.Add(new TranslateTransform(thisModel.PULSData.PULSL2 / 2 / zoomAdjust, 0));

            TextBlock tb2 = new TextBlock();
            tb2.RenderTransform = tg2;
            tb2.Text = "L2";

            this._pulsPlotCanvas.Children.Add(tb2);

            line1Start_x = line1End_x;
            line1Start_y = line1End_y;

            // The outline is drawn as four lines in turn: the bottom edge to (L2, 0), the right
            // edge up to (L2, L1), the top edge back to (0, L1), and the left edge down to the
            // origin.
            line1End_x = thisModel.PULSData.PULSL2 / zoomAdjust;
            line1End_y = thisModel.PULSData.PULSL1 / zoomAdjust;

            // Start
            Line myLine2 = new Line();
            myLine2.Stroke = Brushes.RoyalBlue;
            myLine2.StrokeThickness = 1.7;
            myLine2.Fill = Brushes.Transparent;
            myLine2.X1 = line1Start_x;
            myLine2.Y1 = line1Start_y;
            myLine2.X2 = line1End_x;
            myLine2.Y2 = line1End_y;

            this._pulsPlotCanvas.Children.Add(myLine2);


            //end location
            line1Start_x = line1End_x;
            line1Start_y = line1End_y;

            line1End_x = 0;
            line1End_y = thisModel.PULSData.PULSL1 / zoomAdjust;

            // Start
            Line myLine3 = new Line();
            myLine3.Stroke = Brushes.RoyalBlue;
            myLine3.StrokeThickness = 1.7;
            myLine3.Fill = Brushes.Transparent;
            myLine3.X1 = line1Start_x;
            myLine3.Y1 = line1Start_y;
            myLine3.X2 = line1End_x;
            myLine3.Y2 = line1End_y;

            this._pulsPlotCanvas.Children.Add(myLine3);

            line1Start_x = line1End_x;
            line1Start_y = line1End_y;

            line1End_x = 0 / zoomAdjust;
            line1End_y = 0 / zoomAdjust;

            // Start
            Line myLine4 = new Line();
            myLine4.Stroke = Brushes.RoyalBlue;
            myLine4.StrokeThickness = 1.7;
            myLine4.Fill = Brushes.Transparent;
            myLine4.X1 = line1Start_x;
            myLine4.Y1 = line1Start_y;
            myLine4.X2 = line1End_x;
            myLine4.Y2 = line1End_y;

            this._pulsPlotCanvas.Children.Add(myLine4);

            TransformGroup tg3 = new TransformGroup();
            tg3.Children.Add(new ScaleTransform(1, -1));
            // Like the L2 label, this flips back for upright text and sits at half of L1 on the
            // left edge.
            tg3.Children.Add(new TranslateTransform(0, thisModel.PULSData.PULSL1 / 2 / zoomAdjust));

            TextBlock tb3 = new TextBlock();
            tb3.RenderTransform = tg3;
            tb3.Text = " L1";

            this._pulsPlotCanvas.Children.Add(tb3);

            #region adding stiffeners to plots
            // The stiffeners are vertical full-height lines at multiples of the spacing, starting
            // one spacing from the left edge. With spacing 750 and zoom 11, three stiffeners fall
            // at about 68.2, 136.4 and 204.5. Their positions depend only on the spacing, not on
            // L2.
            for (int sCount = 1; sCount <= thisModel.PULSData.PULSNumberOfStiffeners; sCount++)
            {
                line1Start_x = thisModel.PULSData.PULSStiffenerSpacing / zoomAdjust * sCount;
                line1Start_y = 0 / zoomAdjust;

                line1End_x = thisModel.PULSData.PULSStiffenerSpacing / zoomAdjust * sCount;
                line1End_y = thisModel.PULSData.PULSL1 / zoomAdjust;

                // Start
                Line myLine5 = new Line();
                myLine5.Stroke = Brushes.RoyalBlue;
                myLine5.StrokeThickness = 1.7;
                myLine5.Fill = Brushes.Transparent;
                myLine5.X1 = line1Start_x;
                myLine5.Y1 = line1Start_y;
                myLine5.X2 = line1End_x;
                myLine5.Y2 = line1End_y;

                this._pulsPlotCanvas.Children.Add(myLine5);
            }
            #endregion

            #region adding secondary stiffeners to plots
            // The secondary stiffeners are horizontal, thinner and lighter lines that split L1
            // into equal parts. With one of them and L1 = 800, distance = 400, so the line lies at
            // 400/11 ≈ 36.4.
            for (int sCount = 1; sCount <= thisModel.PULSData.PULSNumberOfSecStiffeners; sCount++)
            {
                double distance = thisModel.PULSData.PULSL1 / (thisModel.PULSData.PULSNumberOfSecStiffeners + 1);

                line1Start_x = 0 / zoomAdjust;
                line1Start_y = distance / zoomAdjust * sCount;

                line1End_x = thisModel.PULSData.PULSL2 / zoomAdjust;
                line1End_y = distance / zoomAdjust * sCount;

                // Start
                Line myLine5 = new Line();
                myLine5.Stroke = Brushes.LightBlue;
                myLine5.StrokeThickness = 0.7;
                myLine5.Fill = Brushes.Transparent;
                myLine5.X1 = line1Start_x;
                myLine5.Y1 = line1Start_y;
                myLine5.X2 = line1End_x;
                myLine5.Y2 = line1End_y;

                this._pulsPlotCanvas.Children.Add(myLine5);
            }
            #endregion

            // The notice for DrawingCanvases is raised after the new canvas has been added, so
            // bound views pick up the finished drawing.
            DrawingCanvases.Add(_pulsPlotCanvas);
            RaisePropertyChanged("DrawingCanvases");
        }
        #endregion
    }
}
