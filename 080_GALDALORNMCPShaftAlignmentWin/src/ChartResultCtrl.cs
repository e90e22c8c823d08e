/*
 * Displays shaft-alignment results in one control and routes each result category to one of four
 * views: the line/bar chart, the gap/sag control, the resultant bearing force control, or a WPF
 * chart placed in elementHost1. The user picks a filter and a category in the toolbar, then checks
 * operating conditions (and, for jack and vibration categories, jacks or modes) in pop-up checked
 * lists; their mouse-up and check handlers call RefreshResults and SetResults. For chart
 * categories SetChartResults fetches series from Results.GetChartResult, fills the chart, scales
 * the axes and adds the shaft picture and the bearing, gap/sag, jack and Campbell overlays. The
 * overlays live in six annotation collections that Initialize creates, so Initialize must run
 * before any drawing. The y/x extents, the picture band and the label offsets are stored in fields
 * between steps, because later placement reads them; printing, clipboard export and the EMF Image
 * stream reuse the finished chart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.ShaftAlignment.Win.Properties;
using ChartFX.WinForms;
using ChartFX.WinForms.Annotation;
using ChartFX.WinForms.DataProviders;
using ChartFX.WinForms.Adornments;
using System.IO;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    using DoubleHelper = GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver.DoubleHelper;
    using CellStyles = GALDALOR.NMCP.ShaftAlignment.Model.CellStyles;

    public partial class ChartResultCtrl : UserControl
    {
        /// <summary>
        /// Result set passed to Initialize. Most methods dereference it directly; only
        /// SetGapSagResults, SetResultantBearingForceResults, UpdateUserInterface, Initialize and
        /// the result-filter handler check it for null first.
        /// </summary>
        private Results _results;
        /// <summary>
        /// The six collections below are recreated and registered as chart extensions in
        /// Initialize. Each one is cleared on its own, so one kind of overlay can be rebuilt
        /// without touching the others: shaft picture, jack notes, gap/sag boxes, bearing load
        /// labels, bearing offset labels and Campbell curve labels.
        /// </summary>
        private Annotations _annots;
        private Annotations _annotsGapSag;
        private Annotations _annotsJack;
        private Annotations _annotsBearingLoad;
        private Annotations _annotsBearingOffset;
        private Annotations _annotsCampbellDiagram;
        /// <summary>
        /// Extra entry in tscbAnnotations, offered only for open-shaft deflections with one checked
        /// condition; selecting it sets _showGapsagAnnotations to false. Its text is also compared
        /// against the selected item, so that the item is not cast to int.
        /// </summary>
        private const string HideGapSag = "Hide Gap/Sag text";
        /// <summary>
        /// First entry of the frequency list for vibration and Campbell categories. Checking it
        /// checks every mode, and the loops that collect mode indices skip it, which is why
        /// vibration mode positions are offset by one.
        /// </summary>
        private const string SelectAll = "Select all";
        /// <summary>
        /// Category texts are matched with exact string equality against tscbCategory.Text, so each
        /// constant, including its leading carriage return, must equal the text placed in the
        /// category combo by the results object.
        /// </summary>
        private const string GAPSAGNAME = "\rGap and sag in flanges and shrink fits";
        private const string OilFilmPressureChart = "\rASTB oil film pressure";
        private const string OperatingConditionsCriticalSpeedAnalysis = "\rRequired minimum shaft rotational speed";
        private const string BEARINGLOADNAME = "\rBearing loads seen from aftward";
        private const string SHAFTDRAWINGNAME = "\rShaft drawing";
        private const string JACKLOADNAME = "\rJack loads";
        private const string JACKLOADINCLUDINGMAGNETICFORCE = "\rJack loads - With vs. Without Magnetic Force";
        private const string AXIALVIBRATIONMODESHAPE = "\rAxial vibration mode shape";
        /// <summary>
        /// The only category constant here without a leading carriage return; comparisons with it
        /// need the combo text without one too.
        /// </summary>
        private const string CAMPBELLDIAGRAM = "Campbell Diagram";
        private const string WHIRLINGVIBRATIONMODEFORWARD = "\rWhirling vibration mode forward";
        private const string WHIRLINGVIBRATIONMODEREVERSE = "\rWhirling vibration mode reverse";
        private const string FLANGEDIAGRAMOPTIMIZATIONNAME = "\rFlange diagram - optimization";
        private const string FLANGEDIAGRAMNAME = "\rFlange diagram";
        private const string BEARINGREACTIONS = "\rBearing reactions in vertical";
        private const string DEFLECTIONSHORIZONTAL = "\rDeflections - horizontal";
        private const string DEFLECTIONSVERTICAL = "\rDeflections - vertical";
        private const string DEFLECTIONSOPENSHAFTVERTICAL = "\rDeflections - vertical - open shaft";
        private const string DEFLECTIONSOPTIMIZATIONVERTICAL = "\rDeflections - vertical - optimization";
        private const string STRESSESVERTICAL = "\rStresses - vertical";
        private const string STRESSESHORIZONTAL = "\rStresses - horizontal";
        private const string STRESSESOPENSHAFTVERTICAL = "\rStresses - vertical- open shaft";
        private const string MOMENTSVERTICAL = "\rMoments - vertical";
        private const string MOMENTSHORIZONTAL = "\rMoments - horizontal";
        private const string MOMENTSOPENSHAFTVERTICAL = "\rMoments - vertical - open shaft";
        /// <summary>
        /// Re-evaluated on every read. It is true only when results and a data model exist and the
        /// model uses the shaft center as the reference for vertical bearing offsets; the bearing
        /// offsets are then raised by half the clearance and printed deflection titles get a note.
        /// </summary>
        private bool _offsetVerticalRefShaftCenter => _results != null && _results.DataModel != null && _results.DataModel.UseShaftCenterAsBearingVerticalOffsetRef;
        /// <summary>
        /// Controls the shaft picture, bearing labels and clearance lines. SetChartResults turns it
        /// off for jack and flange categories and on when printing deflections; the annotation
        /// combo sets it from the user's choice.
        /// </summary>
        private bool _showAnnotations = true;
        /// <summary>
        /// False when the annotation combo selects HideGapSag or nothing. It suppresses the gap/sag
        /// boxes on open-shaft deflections, and it stops the combo's condition number from choosing
        /// which condition's bearing clearances are drawn.
        /// </summary>
        private bool _showGapsagAnnotations = true;
        /// <summary>
        /// Category reapplied by SelectLastView and updated whenever the category combo changes.
        /// The category handler reads it to decide whether all remembered conditions or only the
        /// first one are re-checked.
        /// </summary>
        private string _lastResultCategory = "";
        /// <summary>
        /// Reads and writes the same field that the category handler overwrites with the combo text
        /// on each change.
        /// </summary>
        public string SelectedCategory
        {
            get { return _lastResultCategory; }
            set { _lastResultCategory = value; }
        }
        /// <summary>
        /// Appended under the title of the chart print preview; it stays empty when the
        /// parameterless constructor is used.
        /// </summary>
        private readonly string _projectName = "";

        /// <summary>
        /// Exposes the list object itself, holding zero-based list-box positions rather than
        /// condition numbers. RefreshWhenConditionsListBoxMouseUp clears and refills whatever list
        /// is assigned here.
        /// </summary>
        public List<int> SelectedConditions
        {
            get { return _lastResultItemsChecked; }
            set { _lastResultItemsChecked = value; }
        }
        /// <summary>
        /// SetChartResults sets this to null first and to a new EMF export only at its end, so
        /// after an early return (no conditions, no data) it stays null.
        /// </summary>
        public Stream Image = new MemoryStream();
        /// <summary>
        /// Marker cycle for monochrome printing of vibration mode charts, stored as ints and cast
        /// back to MarkerShape; it has six entries.
        /// </summary>
        private readonly int[] _markerShapes = { Convert.ToInt32(MarkerShape.None), Convert.ToInt32(MarkerShape.InvertedTriangle), Convert.ToInt32(MarkerShape.Circle), Convert.ToInt32(MarkerShape.VerticalLine), Convert.ToInt32(MarkerShape.Triangle), Convert.ToInt32(MarkerShape.Rect) };
        /// <summary>
        /// Dash styles cycled together with the markers once a series index reaches six. Three
        /// entries, so series 6, 7 and 8 get styles 0, 1 and 2.
        /// </summary>
        private readonly int[] _lineShapes = { Convert.ToInt32(System.Drawing.Drawing2D.DashStyle.DashDotDot), Convert.ToInt32(System.Drawing.Drawing2D.DashStyle.Dot), Convert.ToInt32(System.Drawing.Drawing2D.DashStyle.Dot) };
        /// <summary>
        /// Marker per condition for the odd-numbered series of flange diagrams; the seven shapes
        /// are used in order, and later conditions fall back to InvertedTriangle.
        /// </summary>
        private readonly MarkerShape[] _allMarkerShapes = { MarkerShape.InvertedTriangle, MarkerShape.Circle, MarkerShape.Triangle, MarkerShape.Marble, MarkerShape.Cross, MarkerShape.Rect, MarkerShape.VerticalLine };
        /// <summary>
        /// Colour per condition for the same flange-diagram series, in order; beyond seven
        /// conditions the series becomes blue and its points keep their colours.
        /// </summary>
        private readonly Color[] _allColors = { Color.Blue, Color.Brown, Color.Green, Color.Orange, Color.Violet, Color.Turquoise, Color.Yellow };
        /// <summary>
        /// Fixed width used when formatting the chart for export to a printer report; the print
        /// preview dialog also uses it as its height.
        /// </summary>
        private const int PrintChartExportWidthPx = 800;
        //Ann. - Scales and offsets
        private const double ScaleValue = 1.5;
        /// <summary>
        /// Unscaled data extremes of the last draw, widened by bearing clearance values. The shaft
        /// picture band height and the bearing label clearance are computed from them.
        /// </summary>
        private double _maxYvalue = 0;
        private double _minYvalue = 0;
        /// <summary>
        /// Largest x value over all series. It is reset to 0 at the start of each draw and set only
        /// after the axes are scaled, so it is the right edge for the shaft picture and the zero
        /// line.
        /// </summary>
        private double _maxXvalue = 0;
        /// <summary>
        /// Top and bottom in y units of the band where the shaft picture is drawn below the curves;
        /// bearing load and offset labels are placed relative to this band.
        /// </summary>
        private double _dyPicTop = 0;
        private double _dyPicButtom = 0;
        /// <summary>
        /// Extra y space needed so that bearing load labels (above the picture) and offset labels
        /// (below it) do not overlap curves or fall off the axis; ShowAnnotationForBearing
        /// recomputes both.
        /// </summary>
        private double _adjustBearingLoadYvalue = 0;
        private double _adjustBearingOffsetYvalue = 0;
        /// <summary>
        /// Gap and sag per flange for the open-shaft annotation boxes, filled by
        /// SetGapSagResults(false, ...). The boxes are drawn only when their count equals the
        /// number of section positions, pairing them by order.
        /// </summary>
        private List<double> _gaps = null;
        private List<double> _sags = null;
        //Ann. - keep original inputs and results
        private List<int> _lastResultItemsChecked;
        /// <summary>
        /// The icons are copied from the chart's command strip before the child controls are
        /// arranged. Selecting the first filter raises the filter handler; with no results yet it
        /// only clears the combos.
        /// </summary>
        public ChartResultCtrl()
        {
            InitializeComponent();
            _lastResultItemsChecked = new List<int>();
            AddIconsToToolbar();
            // The gap/sag and shaft drawing controls fill the same area as the chart; SetResults
            // then chooses which of them is visible.
            shaftDrawingCtrl.Location = gapSagCtrl.Location = chartResult.Location;
            shaftDrawingCtrl.Dock = gapSagCtrl.Dock = DockStyle.Fill;
            shaftDrawingCtrl.Visible = gapSagCtrl.Visible = false;
            tscbResultFilter.Items.Clear();
            tscbResultFilter.Items.AddRange(Results.ResultFilterItems);
            tscbResultFilter.SelectedIndex = 0;
            // Sizes the combos at DPI scale; it runs again after every resize and after the
            // category list is refilled.
            EnsureToolbarComboWidths();
        }
        /// <summary>
        /// Same setup as the parameterless constructor, plus the project name used in printed
        /// titles.
        /// </summary>
        public ChartResultCtrl(string projectName) : this() => _projectName = projectName;
        /// <summary>
        /// Must run before any drawing, because SetChartResults and ShowAnnotations clear these
        /// collections without null checks. With non-null results it passes the data model to the
        /// child controls, refills the combos and condition list, draws the shaft picture, and
        /// restores the last category and checked conditions.
        /// </summary>
        public void Initialize(Results newResults, DataModel dataModel)
        {
            _annots = new Annotations(); //pictures showed in the bottom
            _annotsGapSag = new Annotations();// annotation for gapsag
            _annotsJack = new Annotations(); // annotation for Jack load
            _annotsBearingLoad = new Annotations();// annotation for bearing load text
            _annotsBearingOffset = new Annotations();// annotation for bearing offset text
            _annotsCampbellDiagram = new Annotations(); // annotation for Campbell Diagram
            // Removes the collections registered by an earlier call, so repeated Initialize calls
            // do not stack old overlays on the chart.
            chartResult.Extensions.Clear();
            chartResult.Extensions.Add(_annots);
            chartResult.Extensions.Add(_annotsJack);
            chartResult.Extensions.Add(_annotsGapSag);
            chartResult.Extensions.Add(_annotsBearingLoad);
            chartResult.Extensions.Add(_annotsBearingOffset);
            chartResult.Extensions.Add(_annotsCampbellDiagram);
            _annotsGapSag.EnableUI = true;// enable the user to edit gapsag annotation
            _annotsCampbellDiagram.EnableUI = true;// enable the user to edit the annotation move the annotations
            _results = newResults;
            // The shaft drawing gets the dataModel argument, while the bearing force and gap/sag
            // controls below get the results' own data model.
            shaftDrawingCtrl.DataModel = dataModel;
            if (_results != null)
            {
                resultantBearingForceChartCtrl.DataModel = _results.DataModel;
                gapSagCtrl.DataModel = _results.DataModel;
                UpdateUserInterface();
                if (_showAnnotations)
                {
                    // Builds the shaft picture from the extents left by the previous draw;
                    // SetChartResults builds it again with the current ones.
                    ShowAnnotations(false);
                }
                // Does nothing unless a category and at least one checked position were
                // remembered.
                SelectLastView();
            }
        }
        /// <summary>
        /// Dispatches on the category text. Gap/sag and bearing loads go to their own controls, the
        /// oil film and speed-criteria categories to a new WPF window hosted in elementHost1, the
        /// shaft drawing category changes nothing, and every other category is drawn in
        /// chartResult.
        /// </summary>
        public void SetResults()
        {           
            if (tscbCategory.Text == GAPSAGNAME)
            {
                gapSagCtrl.Visible = true;
                resultantBearingForceChartCtrl.Visible = false;
                chartResult.Visible = false;
                shaftDrawingCtrl.Visible = false;
                SetGapSagResults(true, null);
                elementHost1.Visible = false;
            }
            else if (tscbCategory.Text == OilFilmPressureChart)
            {
                gapSagCtrl.Visible = false;
                resultantBearingForceChartCtrl.Visible = false;
                chartResult.Visible = false;
                shaftDrawingCtrl.Visible = false;
                // Only the first checked condition is shown; the item-check handler keeps a single
                // condition checked for this category anyway.
                var selectedIndexes = GetSelectedConditionIndexes();
                if (selectedIndexes.Count >= 1)
                {
                    // A new window replaces the hosted child on every refresh. If no condition is
                    // checked, the other views are hidden and elementHost1 keeps whatever it
                    // showed before.
                    OilFilmSurfaceChart window = new OilFilmSurfaceChart();
                    window.Condition = selectedIndexes[0];
                    window.Path = _results.pathForOilFilmSurfaceChart(selectedIndexes[0]);
                    window.Loaded += window.Window_Loaded;
                    elementHost1.Child = window;
                    elementHost1.BackColor = System.Drawing.Color.Transparent;
                    elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
                    elementHost1.Visible = true;
                    // Stored in the field so that print, copy, legend and zoom act on the window
                    // that is actually shown.
                    oilFilmPressureChart = window;
                }
            }
            else if (tscbCategory.Text == OperatingConditionsCriticalSpeedAnalysis)
            {
                gapSagCtrl.Visible = false;
                resultantBearingForceChartCtrl.Visible = false;
                chartResult.Visible = false;
                shaftDrawingCtrl.Visible = false;
                // Unlike the oil film chart, this chart takes every checked condition as
                // OperatingCondition objects.
                var operatingConditions = GetSelectedConditions();
                if (operatingConditions.Count >= 1)
                {
                    ASTBLubricationCriteriaChart window = new ASTBLubricationCriteriaChart( );
                    window.OperatingConditions = operatingConditions;
                    window.Loaded += window.Window_Loaded;
                    elementHost1.Child = window;
                    elementHost1.BackColor = System.Drawing.Color.Transparent;
                    elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
                    elementHost1.Visible = true;
                    lubricationCriteriaChart = window;
                }
            }
            else if (tscbCategory.Text == BEARINGLOADNAME)
            {
                resultantBearingForceChartCtrl.Visible = true;
                chartResult.Visible = false;
                shaftDrawingCtrl.Visible = false;
                gapSagCtrl.Visible = false;
                // Null makes the method read the checked conditions from the list box.
                SetResultantBearingForceResults(null);
                elementHost1.Visible = false;
            }
            else if (tscbCategory.Text == SHAFTDRAWINGNAME)
            {
                
            }
            else
            {
                // Hides the other views so the chart is the only one showing before it is filled.
                gapSagCtrl.Visible = false;// hide gapsag user control
                elementHost1.Visible = false;
                resultantBearingForceChartCtrl.Visible = false;
                shaftDrawingCtrl.Visible = false;
                this.chartResult.Visible = true;// show chart result
                lblNoDataAvailable.Visible = false;
                SetChartResults();
            }
        }
        /// <summary>
        /// Resets the chart to its default look, shows the result filter only when open-shaft
        /// results exist, places the pop-up lists under their combos, reloads every available
        /// category unfiltered, and rebuilds the condition list for the current category.
        /// </summary>
        private void UpdateUserInterface()
        {
            BackColor = System.Drawing.Color.White;
            checkedListBoxConditions.Height = 84;
            checkedListBoxFrequencies.Height = 84;
            chartResult.Personalize.SetAsDefault();
            chartResult.Data.Clear();
            chartResult.Series.Clear();
            checkedListBoxConditions.ClearSelected();
            tscbResultFilter.Visible = false;
            tscbResultFilter.Text = Results.ResultFilterItems[0];
            if (_results != null && _results.GetAvailableGraphicResultTypes().HasOpenShaftResults())
                tscbResultFilter.Visible = true;
            // Bounds are relative to the tool strip, so only the X of each pop-up list follows its
            // combo; the Y set in the designer is kept.
            var udLoc = tscbConditions.Bounds.Location.X;
            var udLoc1 = tscbFrequencies.Bounds.Location.X;
            checkedListBoxConditions.Location = new Point(udLoc, checkedListBoxConditions.Location.Y);
            checkedListBoxFrequencies.Location = new Point(udLoc1, checkedListBoxFrequencies.Location.Y);
            tscbCategory.Items.Clear();
            if(_results != null)
            {
                // Here all categories are listed; the result-filter handler instead refills this
                // combo through CellStyles.SetResultCategory for the chosen filter.
                foreach (var type in _results.GetAvailableGraphicResultTypes()) tscbCategory.Items.Add(type);
            }
            UpdateConditionListBox();
            EnsureToolbarComboWidths();
        }
        /// <summary>
        /// Wrapper used by SetResults. For jack, vibration and Campbell categories it draws only
        /// when a frequency or a condition is checked, and turns checked frequency positions into
        /// zero-based jack or mode indices; other categories are drawn with no frequency list. The
        /// colour-print setting is passed even for screen drawing.
        /// </summary>
        private void SetChartResults()
        {
            if (tscbCategory.Text == JACKLOADNAME || 
                tscbCategory.Text == JACKLOADINCLUDINGMAGNETICFORCE ||
                tscbCategory.Text == AXIALVIBRATIONMODESHAPE ||
                tscbCategory.Text == CAMPBELLDIAGRAM ||
                tscbCategory.Text == WHIRLINGVIBRATIONMODEFORWARD ||
                tscbCategory.Text == WHIRLINGVIBRATIONMODEREVERSE)
            {
                if (checkedListBoxFrequencies.CheckedIndices.Count > 0 || checkedListBoxConditions.CheckedIndices.Count > 0)
                {
                    List<int> cks = new List<int>();
                    for (int i = 0; i < checkedListBoxFrequencies.CheckedIndices.Count; i++)
                    {
                        // The "Select all" row is not a mode and is skipped.
                        if (checkedListBoxFrequencies.CheckedItems[i].ToString() == SelectAll) continue;
                        // Vibration lists start with "Select all", so position 2 (label "2")
                        // becomes mode index 1. Jack lists have no such row, so position 0 (label
                        // "1") is jack index 0.
                        int idx = tscbCategory.Text == JACKLOADNAME || tscbCategory.Text == JACKLOADINCLUDINGMAGNETICFORCE ? checkedListBoxFrequencies.CheckedIndices[i] : checkedListBoxFrequencies.CheckedIndices[i] - 1;
                        cks.Add(idx);
                    }
                    // If only conditions are checked, cks is empty and the chart gets an empty
                    // frequency list.
                    this.SetChartResults("", null, cks, false, Settings.Default.IsColorPrint);
                }
            }
            else
            {
                this.SetChartResults("", null, null, false, Settings.Default.IsColorPrint);
            }
            
        }
        /// <summary>
        /// Draws the checked conditions with a caller-supplied list of zero-based frequency
        /// indices.
        /// </summary>
        private void SetChartResults(List<int> frequencies)
        {
                this.SetChartResults("", null, frequencies, false, Settings.Default.IsColorPrint);
        }
        /// <summary>
        /// Main chart builder. Conditions are 1-based condition numbers (null means the checked
        /// ones) and frequencies are zero-based jack or mode indices. It clears the overlays, maps
        /// conditions to result rows, fills X/Y, sets the axes and labels per category, adds
        /// clearance lines, split curves and annotations, and ends by exporting the chart as EMF
        /// into Image. With toPrinter it also enables annotations, adds title notes, can switch to
        /// monochrome, and formats the chart to a fixed size for the export.
        /// </summary>
        internal void SetChartResults(string category, List<int> conditions, List<int> frequencies, bool toPrinter, bool useColorPrint)
        {
            // Reset on every call because bearing reactions switch to bars and Campbell to fast
            // lines further down.
            chartResult.Gallery = Gallery.Lines;
            // clear
            _annotsGapSag.List.Clear();
            _annotsJack.List.Clear();
            _annotsBearingLoad.List.Clear();
            _annotsBearingOffset.List.Clear();
            chartResult.Series.Clear();
            // Image remains null if any of the early returns below is taken.
            Image = null;
            _maxYvalue = 0;
            _minYvalue = 0;
            _maxXvalue = 0;
            // GetSelectedConditionIndexes returns 1-based positions of checked items, so condition
            // numbers follow list order.
            if (conditions == null)
            {
                conditions = GetSelectedConditionIndexes();
            }
            // With nothing checked the chart is emptied and nothing is exported.
            if (conditions.Count == 0)
            {
                chartResult.Data.Clear();
                return;
            }
            if (category == "")
            {
                category = tscbCategory.Text;
            }
            // These categories are drawn by other controls, so the chart is simply emptied.
            if (category == "" ||
                category == GAPSAGNAME ||
                category == BEARINGLOADNAME)
            {
                chartResult.Data.Clear();
                return;
            }

            // Jack and flange charts never show the shaft picture. The flag stays off until the
            // annotation combo picks something other than "None", or a print call for a deflection
            // category turns it on.
            if (category == JACKLOADNAME ||
                category == JACKLOADINCLUDINGMAGNETICFORCE||
                category== FLANGEDIAGRAMOPTIMIZATIONNAME ||
                category == FLANGEDIAGRAMNAME
                )
            {

                _showAnnotations = false;
            }
            // Index values of the conditions that have no graphic result for this category; their
            // list items are the indeterminate ones.
            List<int> indeterminateIndexes = _results.OperatingConditions
            .Where(oc=>!_results.IsGraphicResultsExist(category, oc))
            .Select(oc=>oc.Index).ToList();
            List<List<double>> resultsX;
            List<int> filteredConditions;
            string xLabel, yLabel;
            // Turns each checked condition number into its row in the compact result set, which
            // leaves out conditions without results; condition numbers and Index values are
            // treated as the same 1-based numbering. Example: four conditions, 2 has no result,
            // checked 1 and 3: condition 1 gives 0, and condition 3 gives 3-1-1 = 1.
            var resultIndexes = conditions
            .Select(conditionIndex => new
            {
                conditionIndex,
                oc = _results.OperatingConditions[conditionIndex - 1]
            })
            .Where(a=>_results.IsGraphicResultsExist(category, a.oc))
            .Select(a=> a.conditionIndex-1-indeterminateIndexes.Count(idx=>a.conditionIndex>idx)).ToList();
            // Returns one y list per series and, through out parameters, the matching x lists, the
            // conditions actually drawn and the unit labels for both axes.
            var results = _results.GetChartResult(conditions, resultIndexes,
            frequencies, category, out resultsX, out filteredConditions, out xLabel, out yLabel);
            // From here on conditions holds only the conditions that produced series, and series
            // names and titles are built from it.
            conditions = filteredConditions;
            if (results == null)
            {
                chartResult.Data.Clear();
                return;
            }
            // Here the chart data is not cleared, although the series were already removed at the
            // top of the method.
            if (results.Count == 0 ||
                resultsX.Count == 0)
            {
                return;
            }
            chartResult.Data.Clear();
            chartResult.Points.Clear();
            chartResult.Series.Clear();
            // Extremes start from the first point and are then widened by every point; _maxYvalue
            // and _minYvalue track the y extremes before any scaling.
            double maxY = results[0][0]; // max val in y
            double minY = results[0][0]; // min val in y
            _maxYvalue = maxY;
            _minYvalue = minY;
            double maxX = resultsX[0][0]; // max val in x
            double minX = resultsX[0][0]; // min val in x
            // Series i is written point by point, with the x list's length as the point count.
            // Later code relies on writing to index Data.Series to append a new series.
            for (int i = 0; i < results.Count; i++)
            {
                for (int j = 0; j < resultsX[i].Count; j++)
                {
                    chartResult.Data.X[i, j] = resultsX[i][j];
                    chartResult.Data.Y[i, j] = results[i][j];
                    if (maxY < results[i][j])
                    {
                        maxY = results[i][j];
                        _maxYvalue = maxY;
                    }
                    if (minY > results[i][j])
                    {
                        minY = results[i][j];
                        _minYvalue = minY;
                    }
                    if (maxX < resultsX[i][j])
                    {
                        maxX = resultsX[i][j];
                    }
                    if (minX > resultsX[i][j])
                    {
                        minX = resultsX[i][j];
                    }
                }
            }
            // Bearing reactions become bars at x = 1, 2, ... one per bearing of the data model,
            // and the resultant force control is updated for the same conditions.
            if (category == BEARINGREACTIONS)
            {
                SetResultantBearingForceResults(conditions);
                chartResult.Gallery = Gallery.Bar;
                for (int i = 0; i < conditions.Count; i++)
                {
                    for (int j = 0; j < _results.DataModel.Bearings.Count; j++)
                    {
                        chartResult.Data.X[i, j] = j + 1;
                        chartResult.Data.Y[i, j] = results[i][j];
                    }
                }
            }
            
            //Open shaft deflection: special curves for the first condition only
            if (category.Contains("open shaft") && _results.DataModel.HasOpenFlange(conditions[0]))
            {
                // Only the first condition is split. SplitCurve replaces series 0 with one series
                // per shaft section between the section positions, so the curve breaks at open
                // flanges; this matches any category containing "open shaft".
                var oc = _results.DataModel.GetOperatingConditionByIndex(conditions[0]);
                SplitCurve(0, _results.DataModel.GetShaftSectionPositions(oc, null, null), resultsX[0]);
            }
            ///// chart parameters
            if (maxY * minY > 0)
            {
                // When both extremes have the same sign, the larger side gets 1.5 times its size
                // and the other side half of it beyond the extreme. Example: max 2, min 0.5 gives
                // Max 3 and Min 0.5 - 1 = -0.5; max -0.5, min -2 gives Max 0.5 and Min -3.
                if (Math.Abs(maxY) >= Math.Abs(minY))
                {
                    chartResult.AxisY.Max = Math.Abs(maxY) * ScaleValue;
                    chartResult.AxisY.Min = minY - 0.5 * Math.Abs(maxY);
                }
                else
                {
                    chartResult.AxisY.Max = maxY + 0.5 * Math.Abs(minY);
                    chartResult.AxisY.Min = -Math.Abs(minY) * ScaleValue;
                }
            }
            else
            {
                // For opposite signs, or a zero, both extremes are multiplied by 1.5: max 2, min
                // -1 gives an axis from -1.5 to 3. If all values are 0 both bounds become 0, which
                // is widened further down.
                chartResult.AxisY.Max = maxY * ScaleValue;
                chartResult.AxisY.Min = minY * ScaleValue;
            }
            if (category == JACKLOADNAME ||
                category== JACKLOADINCLUDINGMAGNETICFORCE)
            {
                chartResult.AxisY.Title.Text = "Jack offset " + yLabel;
                chartResult.AxisX.Title.Text = "Jack load " + xLabel;
            }
            else if (category == FLANGEDIAGRAMOPTIMIZATIONNAME||
                category == FLANGEDIAGRAMNAME)
            {
                chartResult.AxisY.Title.Text = "F + G " + yLabel;
                chartResult.AxisX.Title.Text = "Bending moment " + xLabel;
            }
            else if (category == CAMPBELLDIAGRAM)
            {
                chartResult.AxisY.Title.Text = "Natural frequency " + yLabel;
                chartResult.AxisX.Title.Text = "Rotational speed " + xLabel;
            }
            else if (category == BEARINGREACTIONS)
            {
                chartResult.AxisY.Title.Text = "Bearing vertical load " + yLabel;
                chartResult.AxisX.Title.Text = "Bearing/Support point index";
            }
            else
            {
                // Generic categories put the category text in front of the unit label on the y
                // axis; x is a position along the shaft.
                chartResult.AxisY.Title.Text = category + yLabel;
                chartResult.AxisX.Title.Text = "Position " + xLabel;
            }
            ///////
            string stn = " - Condition ";
            // Builds the title suffix: [1] gives " - Condition 1", [2, 4] gives "2 and 4", and [1,
            // 3, 5] gives "1,3 and 5".
            for (int i = 0; i < conditions.Count; i++)
            {
                if(i == 0 )
                {
                    stn += conditions[i].ToString(CultureInfo.InvariantCulture);
                }
                if (i > 0 && i< conditions.Count-1)
                {
                    stn +="," + conditions[i];
                }
                if(i == conditions.Count-1 && i > 0)
                {
                    stn += " and " + conditions[i];
                }
            }
            chartResult.Titles[0].Text = category + stn;
            if (category == JACKLOADNAME ||
                category == JACKLOADINCLUDINGMAGNETICFORCE)
            {
                if (frequencies != null && frequencies.Count > 0)
                {
                    // The first frequency is a position in the first condition's active-jack list;
                    // the jack number shown is that jack index plus 1.
                    int jackIndex = _results.OperatingConditions[conditions[0] - 1].ActiveJackIndices[frequencies[0]] + 1;
                    chartResult.Titles[0].Text += " - Jack " + jackIndex.ToString(CultureInfo.InvariantCulture);
                    // A status from the nearest bearing adds a movable note at the middle of the x
                    // range and the top data value; any other status adds nothing.
                    string jackStatus = _results.GetNearestBearingStatusOfJack(_results.OperatingConditions[conditions[0] - 1], category, jackIndex); //Only if one jack jacking available at the moment
                    switch (jackStatus)
                    {
                        case "UnloadedBeforeJacking":
                            ShowAnnotationForJack("The nearest bearing is unloaded before jacking", maxX / 2, maxY);
                            break;
                        case "OtherReachTop":
                            ShowAnnotationForJack("Other bearing has reached top before the nearest bearing is unloaded ", maxX / 2, maxY);
                            break;
                    }
                }
            }
            if (category == WHIRLINGVIBRATIONMODEFORWARD || category == WHIRLINGVIBRATIONMODEREVERSE || category == AXIALVIBRATIONMODESHAPE)
            {//reset series text for RPM frequency chart
                // Series are assumed to be ordered by condition and then by selected mode, so j
                // runs through them in that order. For rpm 1200, order 1 and mode index 2 the text
                // is "1200 rpm - Order 1 - Mode 3".
                int j = 0;
                foreach (var i in conditions)
                {
                    List<double> whirlingAxialRpms = _results.GetWhirlingAxialRpms(category, _results.OperatingConditions[i - 1]);
                    if (frequencies != null)
                    {
                        foreach (var f in frequencies)
                        {
                            chartResult.Series[j].Text = string.Format("{0:F0} rpm - Order {1:F0} - Mode {2}", whirlingAxialRpms[f], _results.OperatingConditions[i - 1].WhirlingVibrationOrder, f+1);
                            j++;
                        }
                    }
                }
            }
            else if (category == CAMPBELLDIAGRAM)
            {//label name
                // The first Campbell series are the speed and order lines: four when a propeller
                // with two or more blades exists, otherwise two. Each selected mode then has a
                // forward and a reverse series. With four lead series and modes [0, 2], series 4
                // to 7 become Fwd/Rev Mode 1 and Fwd/Rev Mode 3.
                int initializeSerie = (_results.DataModel.Propeller != null && _results.DataModel.Propeller.NumberOfBlades >= 2) ? 4 : 2;
                for (var i = 0; i < frequencies.Count; i++)
                {
                    // A pair is named only when its reverse series exists.
                    if (2 * i + initializeSerie + 1 < chartResult.Series.Count)
                    {
                        string fwd = string.Format("Fwd. Mode {0}", frequencies[i] + 1);
                        string rev = string.Format("Rev. Mode {0}", frequencies[i] + 1);
                        chartResult.Series[initializeSerie + 2 * i].Text = string.Format(fwd);
                        chartResult.Series[initializeSerie + 2 * i + 1].Text = string.Format(rev);
                    }
                }
            }
            else if (category == FLANGEDIAGRAMOPTIMIZATIONNAME || category == FLANGEDIAGRAMNAME)
            {
                // Series are split evenly per condition and the last one of each group carries the
                // condition name: six series for two conditions names series 2 and 5.
                var numberOfSeriesPerCondition = chartResult.Series.Count / conditions.Count;
                for (var i = 1; i <= conditions.Count; i++)
                {
                    chartResult.Series[i * numberOfSeriesPerCondition - 1].Text = _results.OperatingConditions[conditions[i - 1] - 1].Name;
                }
            }
            else if (category == JACKLOADNAME ||
                category == JACKLOADINCLUDINGMAGNETICFORCE)
            {
                // The first series of each condition group carries the name; with magnetic force
                // the first two of each group are labelled without and with the force.
                var numberOfSeriesPerCondition = chartResult.Series.Count / conditions.Count;
                for (var i = 0; i < conditions.Count; i++)
                {
                    if (category == JACKLOADNAME)
                    {
                        chartResult.Series[i * numberOfSeriesPerCondition].Text = _results.OperatingConditions[conditions[i] - 1].Name;
                    }
                    else if (category == JACKLOADINCLUDINGMAGNETICFORCE)
                    {
                        chartResult.Series[i * numberOfSeriesPerCondition].Text = "Without magnetic force";
                        if (i * numberOfSeriesPerCondition + 1 < chartResult.Series.Count)
                        {
                            chartResult.Series[i * numberOfSeriesPerCondition + 1].Text = "With magnetic force";
                        }
                    }
                }
            }
            else if (category == DEFLECTIONSOPTIMIZATIONVERTICAL)
            {//because the calculation result of no optimization and optimization are in the same array.
                // New and original results come in pairs per condition. The name is looked up by
                // Index, and a missing condition gives just " - New".
                var numberOfSeriesPerCondition = chartResult.Series.Count / conditions.Count;
                for (var i = 0; i < conditions.Count; i++)
                {
                    var operatingCondition = _results.OperatingConditions.FirstOrDefault(oc => oc.Index == conditions[i]);
                    var name = operatingCondition == null ? null : operatingCondition.Name;
                    chartResult.Series[i * numberOfSeriesPerCondition].Text = name + " - New";
                    if(numberOfSeriesPerCondition > 1)
                    {
                        chartResult.Series[i * numberOfSeriesPerCondition + 1].Text = name + " - Org";
                    }
                }
            }
            else
            {
                // One series per condition, named in order, when the chart has any series.
                int i = 0;
                foreach (var c in conditions)
                {
                    if (chartResult.Series?.Count > 0)
                    {
                        chartResult.Series[i].Text = _results.OperatingConditions[c - 1].Name;
                        i++;
                    }
                }
            }
            // For the deflection charts, every bearing with positive clearance extends the y axis
            // so that its clearance lines fit; values are compared after the 1.5 factor, and the
            // unscaled value becomes the new extreme.
            if (category == DEFLECTIONSHORIZONTAL ||
                category == DEFLECTIONSOPENSHAFTVERTICAL ||
                category== DEFLECTIONSOPTIMIZATIONVERTICAL||
                category== DEFLECTIONSVERTICAL)
            {
                foreach (var currentBearing in _results.DataModel.Bearings)
                {// show the bearing offset and clearance
                    if (currentBearing.Clearance.Amount > 0.0)
                    {
                        double[] xvalue, beariongClearance;
                        var yValues = new double[3];
                        // Despite its name, this holds the bearing clearance converted to the
                        // display unit for very small lengths.
                        var showsOffset = UnitSettingMgr.GetDisplayAmount(currentBearing.Clearance.Amount * Length.Meter, "Length (very small)");
                        double expansion = 0;
                        // offset and clearance are dependence on the value of the operating condition
                        if (currentBearing.conditionalInput.Count > 0 && currentBearing.conditionalInput.Count > (conditions[0] - 1))
                        {
                            // The vertical thermal expansion for the first drawn condition is used
                            // when the bearing has that many conditional inputs; otherwise the
                            // expansion is 0.
                            expansion = UnitSettingMgr.GetDisplayAmount(currentBearing.conditionalInput[conditions[0] - 1].ThermalExpansionVertical.Amount * Length.Meter, "Length (very small)");
                        }
                        currentBearing.GetBearingVisualExtensionLines(expansion, out xvalue, out beariongClearance);
                        yValues[0] = beariongClearance[0] + showsOffset;
                        yValues[1] = beariongClearance[1] + showsOffset;
                        yValues[2] = beariongClearance[2] + showsOffset;
                        // With the shaft center as the reference, vertical charts other than
                        // optimization move the band up by half the clearance, matching
                        // GetBearingData.
                        if (_offsetVerticalRefShaftCenter && category != DEFLECTIONSHORIZONTAL && category != DEFLECTIONSOPTIMIZATIONVERTICAL)
                        {
                            yValues[0] += 0.5 * showsOffset;
                            yValues[1] += 0.5 * showsOffset;
                            yValues[2] += 0.5 * showsOffset;
                        }
                        // Starts from the bounds set above and only widens them; the loops run
                        // over xvalue's length for both arrays.
                        var axisYMax = chartResult.AxisY.Max;
                        var axisYMin = chartResult.AxisY.Min;
                        for (var i = 0; i < xvalue.Length; i++)
                        {
                            if (axisYMax < beariongClearance[i] * ScaleValue)
                            {
                                axisYMax = beariongClearance[i] * ScaleValue;
                                _maxYvalue = beariongClearance[i];
                            }
                            if (axisYMin > beariongClearance[i] * ScaleValue)
                            {
                                axisYMin = beariongClearance[i] * ScaleValue;
                                _minYvalue = beariongClearance[i];
                            }
                        }
                        for (var i = 0; i < xvalue.Length; i++)
                        {
                            if (axisYMax < yValues[i] * ScaleValue)
                            {
                                axisYMax = yValues[i] * ScaleValue;
                                _maxYvalue = yValues[i];
                            }
                            if (axisYMin > yValues[i] * ScaleValue)
                            {
                                axisYMin = yValues[i] * ScaleValue;
                                _minYvalue = yValues[i];
                            }
                        }
                        chartResult.AxisY.Max = axisYMax;
                        chartResult.AxisY.Min = axisYMin;
                    }
                }
            }
            // The clearance bands are drawn when annotations are on or when printing. If the
            // annotation combo holds a condition number and gap/sag text is not hidden, that
            // condition's bearings are drawn instead of the first drawn condition's.
            if (category == DEFLECTIONSVERTICAL ||
                category == DEFLECTIONSHORIZONTAL ||
                category == DEFLECTIONSOPENSHAFTVERTICAL)
            {
                if (_showAnnotations | toPrinter)// or fit evegthin into a full screen size
                {
                    if (toPrinter)
                    {
                        // Printing turns annotations on, and the flag stays on after this call.
                        _showAnnotations = true;
                    }
                    int conditionIndex = conditions[0];
                    if (_showGapsagAnnotations && tscbAnnotations.SelectedItem is int)
                    {
                        conditionIndex = (int)tscbAnnotations.SelectedItem;
                    }
                    PlotBearingVisualExtension(conditionIndex, category);
                }
            }
            if (toPrinter)
            {
                // The printed title notes the shaft-center reference for vertical deflections.
                if (_offsetVerticalRefShaftCenter)
                {
                    if (category == DEFLECTIONSVERTICAL || category == DEFLECTIONSOPENSHAFTVERTICAL)
                    {
                        string refNote = "\r\nNOTE: Shaft center is used as reference point for bearing vertical offset (OffsetVertical)\r\n";
                        this.chartResult.Titles[0].Text += refNote;
                    }
                }
                // Monochrome printing paints all series black on a white background, so vibration
                // mode curves are told apart by marker and dash instead.
                if (useColorPrint == false)
                {
                    this.chartResult.AllSeries.Color = Color.Black;
                    this.chartResult.BackColor = Color.White;
                    this.chartResult.Background = null;
                    if (category == WHIRLINGVIBRATIONMODEFORWARD || category == WHIRLINGVIBRATIONMODEREVERSE || category == AXIALVIBRATIONMODESHAPE)
                    {//forward and reverse freq rpm must have different marker and line appearance
                        for (var i = 0; i < chartResult.Series.Count; i++)
                        {
                            if (i < _markerShapes.Length)
                            {
                                chartResult.Series[i].MarkerShape = (MarkerShape)_markerShapes[i];
                            }
                            else
                            {
                                // Past the sixth series, the marker and dash indices cycle modulo
                                // 6 and modulo 3: series 7 gets marker 1 (InvertedTriangle) and
                                // dash 1 (Dot). The first six series keep their default line
                                // style.
                                var indexM = i - i / _markerShapes.Length * _markerShapes.Length;
                                var indexL = i - i / _lineShapes.Length * _lineShapes.Length;
                                chartResult.Series[i].MarkerShape = (MarkerShape)_markerShapes[indexM];
                                chartResult.Series[i].Line.Style = (System.Drawing.Drawing2D.DashStyle)_lineShapes[indexL];
                            }
                            chartResult.Series[i].MarkerStep = 10;
                        }
                    }
                }
            }
            // Every condition with an open flange gets its curve broken at its own section
            // positions; openFlanges counts these conditions and also serves as the series index,
            // so they are assumed to be the first series in order.
            if (category == DEFLECTIONSOPENSHAFTVERTICAL)
            {
                int openFlanges = 0;
                var sectionPositions = new Dictionary<int, double>();
                var filtered = new Dictionary<int, int>();
                var endMinusOffsetPairs = new Dictionary<int, double>();
                foreach (var conditionIndex in conditions)
                {
                    if (_results.DataModel.HasOpenFlange(conditionIndex))
                    {
                        var oc = _results.DataModel.GetOperatingConditionByIndex(conditionIndex);
                        //Refresh due to magnetic force
                        sectionPositions = _results.DataModel.GetShaftSectionPositions(oc, filtered, endMinusOffsetPairs);
                        // GetShaftSectionPositions is called again per condition and also fills
                        // filtered and endMinusOffsetPairs, which the gap/sag boxes use for
                        // shrink-fit shifts.
                        SplitOpenShaftDeflectionCurve(openFlanges, sectionPositions, resultsX[openFlanges]);
                        openFlanges++;
                    }
                }
                // Gap/sag boxes appear only when exactly one drawn condition has an open flange,
                // since a single set of gaps and sags is fetched.
                if (openFlanges == 1 && _showGapsagAnnotations)
                {
                    SetGapSagResults(false, conditions);
                    var positions = sectionPositions.Keys.ToList();
                    for (var i = 0; i < sectionPositions.Count; i++)
                    {
                        // Gaps are paired with section positions by order, so no box is drawn when
                        // the counts differ.
                        if (sectionPositions.Count == _gaps.Count)
                        {
                            var flangeEndMinusBearingOffset = 0.0;
                            var showFlangeEndMinusOffsetPair = false;
                            // Positions present in filtered are shrink fits; their
                            // flange-end-minus-offset value is shown as a third "Shift" line.
                            if (filtered.ContainsKey(positions[i]))
                            {
                                flangeEndMinusBearingOffset = endMinusOffsetPairs[positions[i]];
                                showFlangeEndMinusOffsetPair = true;
                            }
                            // Boxes are anchored at the section position, converted to the
                            // large-length display unit, and at the top data value.
                            ShowAnnotationForGapSagShift(UnitSettingMgr.GetDisplayAmount(sectionPositions[positions[i]] * Length.Millimeter, "Length (large)") * (Length.Meter / Length.Millimeter), maxY, _gaps[i], _sags[i], flangeEndMinusBearingOffset, showFlangeEndMinusOffsetPair);
                        }
                    }
                }
            }
            // Every point is recoloured to its series' first point colour. Open-shaft deflection
            // is excluded so the transparent break points set above survive, and the Campbell,
            // flange and vibration charts keep their colours.
            if (category != DEFLECTIONSOPENSHAFTVERTICAL &&
                category != WHIRLINGVIBRATIONMODEFORWARD &&
                category != WHIRLINGVIBRATIONMODEREVERSE &&
                category != CAMPBELLDIAGRAM &&
                category != FLANGEDIAGRAMNAME &&
                category != FLANGEDIAGRAMOPTIMIZATIONNAME &&
                category != AXIALVIBRATIONMODESHAPE )
            {
                for (int i = 0; i < results.Count; i++)
                {
                    for (int j = 1; j < results[i].Count; j++)
                    {
                        chartResult.Points[i, j].Color = chartResult.Points[i, 0].Color;
                    }
                }

             if (category != JACKLOADINCLUDINGMAGNETICFORCE&&
                category != JACKLOADNAME)
                {
                    // With a single condition, every series after the first is filled down to
                    // zero.
                    if (conditions.Count == 1 && this.chartResult.Series.Count > 1)
                    {
                        for (int i = 1; i < this.chartResult.Series.Count; i++)
                        {
                            this.chartResult.Series[i].FillMode = FillMode.ToZero;
                        }
                    }
                }
             else
                {
                    // For jack charts the second series of each condition group is painted black:
                    // four series for two conditions gives series 1 and 3.
                    var numberOfSeriesPerCondition = this.chartResult.Series.Count / conditions.Count;
                    for (var i = 0; i < conditions.Count; i++)
                    {
                        if (i * numberOfSeriesPerCondition + 1 < chartResult.Series.Count && i * numberOfSeriesPerCondition + 1 < results.Count)
                        {
                            this.chartResult.Series[i * numberOfSeriesPerCondition + 1].Color = Color.Black;
                            for (int j = 0; j < results[i * numberOfSeriesPerCondition + 1].Count; j++)
                            {
                                chartResult.Points[i * numberOfSeriesPerCondition + 1, j].Color = Color.Black;
                            }
                        }
                    }
                }
            }

            // ShowAnnotationForShaftImage resets these margins and sets the same values again.
            chartResult.PlotAreaMargin.Left = 50;
            chartResult.PlotAreaMargin.Right = 50;
            chartResult.PlotAreaMargin.Top = 50;
            chartResult.PlotAreaMargin.Bottom = 50;
          
            // Vibration charts ask for a shaft picture with highlighted bearings, and open-shaft
            // results ask for the open-shaft drawing of the first condition.
            var isHilightBearings = (category == WHIRLINGVIBRATIONMODEFORWARD ||
                                    category == WHIRLINGVIBRATIONMODEREVERSE ||
              category == AXIALVIBRATIONMODESHAPE);
            var openShaftResult = category == DEFLECTIONSOPENSHAFTVERTICAL || category == GAPSAGNAME;
            var firstCondition = _results.DataModel.GetOperatingConditionByIndex(conditions[0]);
            // ShowAnnotations rebuilds the shaft picture and lowers AxisY.Min to make room for it.
            // HideAnnotations then only hides it, together with the tagged clearance series.
            ShowAnnotations(isHilightBearings, openShaftResult, firstCondition, toPrinter);
            if (!_showAnnotations)
            {
                HideAnnotations();
            }
            // Largest absolute axis bound. Deflection and jack charts use it to pick the y step:
            // 0.05 gives 0.01 with two decimals, 0.8 gives 0.1, 1.5 gives 0.2, 3 gives 0.5, and 7
            // leaves the step to the chart.
            var tem = Math.Abs(chartResult.AxisY.Max) > Math.Abs(chartResult.AxisY.Min) ? Math.Abs(chartResult.AxisY.Max) : Math.Abs(chartResult.AxisY.Min);
            if (category == DEFLECTIONSVERTICAL ||
                category == DEFLECTIONSOPENSHAFTVERTICAL ||
                category == DEFLECTIONSOPTIMIZATIONVERTICAL||
                category == JACKLOADNAME ||
                category == JACKLOADINCLUDINGMAGNETICFORCE)
            {
                if (tem < 0.1)
                {
                    this.chartResult.AxisY.LabelsFormat.Decimals = 2;
                    this.chartResult.AxisY.Step = 0.01;
                }
                else
                    if (tem < 1)
                    {
                        this.chartResult.AxisY.LabelsFormat.Decimals = 1;
                        this.chartResult.AxisY.Step = 0.1;
                    }
                    else
                        if (tem < 2)
                        {
                            this.chartResult.AxisY.LabelsFormat.Decimals = 1;
                            this.chartResult.AxisY.Step = 0.2;
                        }
                        else
                            if (tem < 5)
                            {
                                this.chartResult.AxisY.LabelsFormat.Decimals = 1;
                                this.chartResult.AxisY.Step = 0.5;
                            }
                            else
                            {
                                this.chartResult.AxisY.Step = 0;
                                this.chartResult.AxisY.AdjustScale();
                            }
                if((category == JACKLOADNAME ||
                        category == JACKLOADINCLUDINGMAGNETICFORCE))
                {
                    // For jack charts with a minimum data value of 0, the axis starts at 0 again,
                    // dropping the space that was made for the shaft picture.
                    if( DoubleHelper.AreEqual( this._minYvalue, 0))
                        this.chartResult.AxisY.Min = 0;
                }
            }
            else if (category == CAMPBELLDIAGRAM)
            {
                this.chartResult.AxisY.Min = 0;
                // The y maximum is 1.2 times the last point of the second-to-last series; the
                // first series is drawn as a black dashed line.
                this.chartResult.AxisY.Max = results[results.Count - 2][results[results.Count - 2].Count - 1] * 1.2;// for making diagram fit
                this.chartResult.AxisY.Step = 0;
                this.chartResult.Gallery = Gallery.FastLines;
                this.chartResult.Series[0].Color = Color.Black;
                this.chartResult.Series[0].Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                for (int i = 0; i < results[0].Count; i++)
                {
                    chartResult.Points[0, i].Color = Color.Black;
                }
            }
            else
            {
                this.chartResult.AxisY.Step = 0;
                this.chartResult.AxisY.AdjustScale();
            }
            // If both bounds are within 1e-4 of zero, the axis gets a fixed ±1e-4 range with
            // autoscale, so a flat zero curve still has a usable scale.
            if (Math.Abs(chartResult.AxisY.Min) < 0.0001 && Math.Abs(chartResult.AxisY.Max) < 0.0001)
            {
                chartResult.AxisY.Min = -0.0001;
                chartResult.AxisY.Max = 0.0001;
                chartResult.AxisY.AutoScale = true;
            }
            // Largest x over all series. Below 20 the step is 1, below 40 it is 2, below 100 it is
            // 5, and otherwise automatic; 35 gives 2.
            tem = resultsX.Select(x => x.MaxInList()).ToList().MaxInList();
            if (tem < 10)
            {
                this.chartResult.AxisX.Step = 1f;
            }
            else if (tem < 20)
            {
                this.chartResult.AxisX.Step = 1f;
            }
            else if (tem < 40)
            {
                this.chartResult.AxisX.Step = 2f;
            }
            else if (tem < 100)
            {
                this.chartResult.AxisX.Step = 5f;
            }
            else
            {
                this.chartResult.AxisX.Step = 0;
                this.chartResult.AxisX.AdjustScale();
            }
            if (category == FLANGEDIAGRAMOPTIMIZATIONNAME ||
                category == FLANGEDIAGRAMNAME)
            {
                // Flange diagrams span 1.2 times the data x range on both sides.
                this.chartResult.AxisX.Min = minX * 1.2;
                this.chartResult.AxisX.Max = maxX * 1.2;
                this.chartResult.AxisX.Step = 0;
                this.chartResult.AxisX.AdjustScale();
            }
            else if (category == CAMPBELLDIAGRAM)
            {
                this.chartResult.AxisX.Min = 0;
                // Campbell x runs from 0 to twice the operating speed of the first drawn
                // condition's result row, and at least to 150.
                this.chartResult.AxisX.Max = Math.Max(_results.OperatingConditions[resultIndexes[0]].OperationSpeed * 2, 150);// for making diagram fit
                this.chartResult.AxisX.Step = 0;
            }
            else
            {
                // Other charts start at 0 and end 5% past the largest x: 80 gives 84.
                this.chartResult.AxisX.Min = 0; 
                this.chartResult.AxisX.Max = tem * 1.05;
            }
            // The shaft picture, zero line and bearing labels attached after this point use the
            // largest x of the current data.
            _maxXvalue = tem;
            // Bars at 1..n get an axis from 0 to n+1. The y range covers the first condition's row
            // plus 5% and always includes 0.
            if (category == BEARINGREACTIONS)
            {
                SetResultantBearingForceResults(conditions);
                this.chartResult.AxisX.Step = 1;
                this.chartResult.AxisX.Max = _results.DataModel.Bearings.Count + 1;
                this.chartResult.AxisX.Min = 0;
                this.chartResult.AxisY.Max = results[0].Max() * 1.05;
                this.chartResult.AxisY.Min = Math.Min(results[0].Min(),0) * 1.05; 
            }
            // Deflection, stress and moment charts get a grey zero line from 0 to the largest x,
            // appended as a new series after the existing ones.
            if (category == DEFLECTIONSVERTICAL ||
                category == DEFLECTIONSHORIZONTAL ||
                category == DEFLECTIONSOPENSHAFTVERTICAL ||
                category == STRESSESVERTICAL ||
                category == STRESSESHORIZONTAL ||
                category == STRESSESOPENSHAFTVERTICAL ||
                category == MOMENTSVERTICAL ||
                category == MOMENTSHORIZONTAL ||
                category == MOMENTSOPENSHAFTVERTICAL)
            {
                int newSeriesIndex = chartResult.Data.Series;
                double[] x_center_line = { 0.0, _maxXvalue };
                for (int j = 0; j < 2; j++)
                {
                    chartResult.Data.X[newSeriesIndex, j] = x_center_line[j];
                    chartResult.Data.Y[newSeriesIndex, j] = 0;
                    chartResult.Series[newSeriesIndex].Line.Width = 1;
                    chartResult.Series[newSeriesIndex].Color = Color.Gray;
                }
                if (_showAnnotations)
                {
                    // Bearing labels use the first drawn condition, and the bearing result is
                    // chosen by category, so stress and moment charts get none.
                    var br = GetBearingResult(conditions[0], category);
                    if(br != null)
                    {
                        // Stress and moment charts use 1.8 instead of 1.5 when converting label
                        // heights to y space.
                        var magnifier = ScaleValue;
                        if (category.Contains("Moments") || category.Contains("Stresses"))
                        {
                            magnifier = 1.8;
                        }
                        // With more than one condition the labels are measured and the axis is
                        // extended, but the labels are then removed.
                        ShowAnnotationForBearing(br, magnifier, toPrinter, conditions.Count > 1);
                    }
                }
            }

            // The picture was attached when the largest x was still 0, so for vibration charts it
            // is attached again with the full width.
            if (isHilightBearings)
            {
                foreach (AnnotationPicture pic in _annots.List)
                {
                    pic.Attach(0, _dyPicTop, _maxXvalue, _dyPicButtom);
                }
            }
            // Campbell curve labels are cleared for every category and rebuilt only for Campbell
            // diagrams.
            RefreshAnnotationsForCampbellDiagram(category);
            if (category == JACKLOADNAME)
            {
                if (this.chartResult.Series.Count > 1)
                {
                    // Odd series of jack charts are drawn dash-dot.
                    for (int i = 1; i < this.chartResult.Series.Count; i = i + 2)
                    {
                        this.chartResult.Series[i].Line.Style = System.Drawing.Drawing2D.DashStyle.DashDot;
                    }
                }
            }
            else if (category == FLANGEDIAGRAMOPTIMIZATIONNAME||
                category == FLANGEDIAGRAMNAME)
            {
                if (this.chartResult.Series.Count > 1)
                {
                    int j = 0;
                    // Odd series of flange diagrams get the j-th marker and colour: series 1 gets
                    // InvertedTriangle in blue, series 3 gets Circle in brown.
                    for (int i = 1; i < this.chartResult.Series.Count; i = i + 2, j++)
                    {
                        if (j < _allMarkerShapes.Length)
                        {
                            this.chartResult.Series[i].MarkerShape = _allMarkerShapes[j];
                        }
                        else
                        {
                            this.chartResult.Series[i].MarkerShape = MarkerShape.InvertedTriangle;
                        }
                        if (j < _allColors.Length)
                        {
                            this.chartResult.Series[i].Color = _allColors[j];
                            for (int p = 0; p < results[i].Count; p++)
                            {
                                chartResult.Points[i, p].Color = _allColors[j];
                            }
                        }
                        else
                        {
                            this.chartResult.Series[i].Color = Color.Blue;
                        }
                    }
                }
            }
            this.chartResult.AxisX.Line.Color = Color.Black;
            this.chartResult.AxisY.Line.Color = Color.Black;
            // A width of 0 leaves no major grid lines; only the ticks on the framed axes remain.
            this.chartResult.AxisX.Grids.Major.Width = 0;
            this.chartResult.AxisY.Grids.Major.Width = 0;
            this.chartResult.AxisX.Grids.Major.Style =System.Drawing.Drawing2D.DashStyle.Solid;
            this.chartResult.AxisY.Grids.Major.Style = System.Drawing.Drawing2D.DashStyle.Solid;
            this.chartResult.AxisX.Grids.Major.TickMark = TickMark.Normal;
            this.chartResult.AxisY.Grids.Major.TickMark = TickMark.Normal;

            this.chartResult.AxesStyle = AxesStyle.FrameAndLabels;
           
            this.lblNoDataAvailable.Visible = false;
          
            // Image gets a fresh EMF export of the finished chart. When printing, the chart is
            // first formatted to a fixed export size and hidden, then restored after the export,
            // and made visible again in both cases.
            Image = new MemoryStream();
            ChartFxHelper.ChartExportLayoutState chartExportState = null;
            if (toPrinter)
            {               
                int? campbellDiagramExportHeightPx = null;
                if (category == CAMPBELLDIAGRAM)
                {
                    // Campbell diagrams are exported with a fixed height of round(1600 × 2/3) =
                    // 1067 px; other categories pass no height.
                    campbellDiagramExportHeightPx = Math.Max(1, (int)Math.Round(1600.0 * 2.0 / 3.0));
                }
                chartExportState = ChartFxHelper.FormatChartForDeterministicRtfExport(
                    chartResult,
                    PrintChartExportWidthPx,
                    campbellDiagramExportHeightPx,
                    false);
                chartResult.Visible = false;
            }

            this.chartResult.Export(ChartFX.WinForms.FileFormat.EMF, Image);

            if (toPrinter)
            {
                ChartFxHelper.RestoreAfterDpiIndependentExport(chartResult, chartExportState);
            }

            this.chartResult.Visible = true;

        }

        /// <summary>
        /// Shows the "No Data Available" label, empties every combo and list, and leaves only
        /// "None" in the annotation combo; _results and the remembered view are kept.
        /// </summary>
        public void ClearData()
        {
            chartResult.Data.Clear();
            chartResult.Visible = false;
            lblNoDataAvailable.Visible = true;
            tscbCategory.Items.Clear();
            tscbConditions.Items.Clear();
            checkedListBoxConditions.Items.Clear();
            tscbFrequencies.Items.Clear();
            checkedListBoxFrequencies.Items.Clear();
            tscbAnnotations.Items.Clear();
            tscbAnnotations.Items.Add("None");
        }

        #region API
        /// <summary>
        /// Last selected index of the annotation combo, restored by SelectLastView when it is still
        /// in range.
        /// </summary>
        private int _lastAnnotationIndex;
        /// <summary>
        /// Restores the remembered category and checked positions, then refreshes the condition
        /// text and redraws as a mouse-up would, which also records the checked positions again.
        /// </summary>
        public void SelectLastView()
        {
            if (_lastResultCategory != "" && _lastResultItemsChecked.Count > 0)
            {
                tscbCategory.Text = _lastResultCategory;               
                // SetItemChecked raises the item-check handler, which keeps indeterminate items
                // unchanged and, for single-selection categories, unchecks the others.
                for (int i = 0; i < checkedListBoxConditions.Items.Count; i++)
                {
                    if (_lastResultItemsChecked.Contains(i))
                    {
                        checkedListBoxConditions.SetItemChecked(i, true);
                    }
                }
                RefreshWhenConditionsListBoxSelectedValueChanged();
                RefreshWhenConditionsListBoxMouseUp();
                // Setting SelectedIndex raises the annotation handler, which redraws with that
                // choice.
                if (tscbAnnotations.Items.Count > _lastAnnotationIndex && tscbAnnotations.Enabled)   tscbAnnotations.SelectedIndex = _lastAnnotationIndex;
            }
        }
        /// <summary>
        /// Exports the chart as currently drawn into a new memory stream, which belongs to the
        /// caller.
        /// </summary>
        public Stream ExportToStream()
        {
            Stream stream = new MemoryStream();
            chartResult.Export(FileFormat.EMF, stream);
            return stream;
        }
        public bool LegendBoxVisible
        {
            set { chartResult.LegendBox.Visible = value; }
        }
        public DockArea LegendDockPosition
        {
            set { chartResult.LegendBox.Dock = value; }
        }
        #endregion
       
        /// <summary>
        /// Converts logical pixels to device pixels, rounding up: 25 at a scale of 1.25 gives 32.
        /// </summary>
        private int ScaleByCurrentDpi(int logicalPixels)
        {
            var scale = ControlHelper.GetScalingSize();
            return (int)Math.Ceiling(logicalPixels * scale);
        }

        /// <summary>
        /// Returns the DPI-scaled minimum, or when matchContent is set and items exist, the wider
        /// of that minimum and the longest item or current text measured in the combo font plus 25
        /// scaled pixels for the drop-down button.
        /// </summary>
        private int MeasureToolStripComboWidth(ToolStripComboBox combo, int minimumLogicalWidth, bool matchContent = false)
        {
            if (combo == null)
            {
                return ScaleByCurrentDpi(minimumLogicalWidth);
            }

            if (matchContent && combo.Items.Count > 0)
            {
                string longestText = string.Empty;
                foreach (object item in combo.Items)
                {
                    string itemText = Convert.ToString(item, CultureInfo.CurrentCulture) ?? string.Empty;
                    if (itemText.Length > longestText.Length)
                    {
                        longestText = itemText;
                    }
                }

                // The current text also counts, so a value that is not among the items is not cut
                // off.
                if (!string.IsNullOrEmpty(combo.Text) && combo.Text.Length > longestText.Length)
                {
                    longestText = combo.Text;
                }

                int measuredWidth = (string.IsNullOrEmpty(longestText) ? 0 : TextRenderer.MeasureText(longestText, combo.Font).Width) + ScaleByCurrentDpi(25);
                return Math.Max(ScaleByCurrentDpi(minimumLogicalWidth), measuredWidth);
            }

            return ScaleByCurrentDpi(minimumLogicalWidth);
        }

        /// <summary>
        /// Gives the fixed-width combos their scaled minimums. The category combo grows to fit its
        /// longest text only if the strip still has space after every other item, that content
        /// width and 26 pixels; otherwise it keeps its 200-pixel minimum.
        /// </summary>
        private void EnsureToolbarComboWidths()
        {
            tscbResultFilter.AutoSize = false;
            tscbCategory.AutoSize = false;
            tscbConditions.AutoSize = false;
            tscbFrequencies.AutoSize = false;
            tscbAnnotations.AutoSize = false;

            tscbResultFilter.Width = MeasureToolStripComboWidth(tscbResultFilter, 140);
            tscbConditions.Width = MeasureToolStripComboWidth(tscbConditions, 100);
            tscbFrequencies.Width = MeasureToolStripComboWidth(tscbFrequencies, 60);
            tscbAnnotations.Width = MeasureToolStripComboWidth(tscbAnnotations, 80);

            // Sum of every toolbar item except the category combo.
            int fixedWidth = tscbResultFilter.Width
                + tscbConditions.Width
                + toolStripSeparator1.Width
                + tscbFrequencies.Width
                + toolStripLabel1.Width
                + tscbAnnotations.Width
                + btnCopyToClipboard.Width
                + btnPrint.Width
                + toolStripSeparator2.Width
                + btnAxesSettings.Width
                + btnLegendBox.Width
                + btnZoom.Width;

            int minimumCategoryWidth = MeasureToolStripComboWidth(tscbCategory, 200, true);
            // Example: strip 900, fixed 600, content width 250 gives 900 - 600 - 250 - 26 = 24, so
            // the combo widens to 250.
            int remainingWidth = toolStrip1.Width - fixedWidth - minimumCategoryWidth - 26;
            bool expandCategory = remainingWidth > 0;

            tscbCategory.Width = MeasureToolStripComboWidth(tscbCategory, 200, expandCategory);

            // Drop-down lists are never narrower than their boxes.
            if (tscbResultFilter.DropDownWidth < tscbResultFilter.Width)
            {
                tscbResultFilter.DropDownWidth = tscbResultFilter.Width;
            }

            if (tscbCategory.DropDownWidth < tscbCategory.Width)
            {
                tscbCategory.DropDownWidth = tscbCategory.Width;
            }

            if (tscbAnnotations.DropDownWidth < tscbAnnotations.Width)
            {
                tscbAnnotations.DropDownWidth = tscbAnnotations.Width;
            }
        }

        /// <summary>
        /// Copies the chart's built-in command icons onto the custom toolbar buttons and clipboard
        /// menu items. The first pass sets the buttons and the second the menu items.
        /// </summary>
        private void AddIconsToToolbar()
        {
            CommandCollection myCommandCollection = chartResult.Commands;
            var img = myCommandCollection.Image;
            //Get the Icons
            foreach (Command myCommand in myCommandCollection)
            {
                if (myCommand.ID == (int)CommandId.CopyToClipboard)
                {
                    btnCopyToClipboard.Image = GetIconFromChartFxToolbar(img, myCommand.ImageIndex);
                }
                else if (myCommand.ID == (int)CommandId.Print)
                {
                    btnPrint.Image = GetIconFromChartFxToolbar(img, myCommand.ImageIndex);
                }
                else if (myCommand.ID == (int)CommandId.AxesDialog)
                {
                    btnAxesSettings.Image = GetIconFromChartFxToolbar(img, myCommand.ImageIndex);
                }
                else if (myCommand.ID == (int)CommandId.Dock)
                {
                    btnLegendBox.Image = GetIconFromChartFxToolbar(img, myCommand.ImageIndex);
                }
                else if (myCommand.ID == (int)CommandId.Zoom)
                {
                    btnZoom.Image = GetIconFromChartFxToolbar(img, myCommand.ImageIndex);
                }
            }
            //copy to clipboard
            foreach (Command myCommand in myCommandCollection)
            {
                if (myCommand.ID == (int)CommandId.Bitmap)
                {
                    asABitmapToolStripMenuItem.Image = GetIconFromChartFxToolbar(img, myCommand.ImageIndex);
                }
                else if (myCommand.ID == (int)CommandId.Metafile)
                {
                    asAMetafileToolStripMenuItem.Image = GetIconFromChartFxToolbar(img, myCommand.ImageIndex);
                }
                else if (myCommand.ID == (int)CommandId.Text)
                {
                    asTextToolStripMenuItem.Image = GetIconFromChartFxToolbar(img, myCommand.ImageIndex);
                }
            }
        }

        /// <summary>
        /// The command image is a horizontal strip of 16×16 icons, so index 3 is copied from x =
        /// 48. The caller owns the returned bitmap.
        /// </summary>
        private static Image GetIconFromChartFxToolbar(Image toolbarImage, int index)
        {
            Bitmap result = new Bitmap(16, 16);
            Graphics g = Graphics.FromImage(result);
            g.DrawImage(toolbarImage, new Rectangle(0, 0, 16, 16), new Rectangle(index * 16, 0, 16, 16), GraphicsUnit.Pixel);
            g.Dispose();
            return result;
        }
        
        /// <summary>
        /// True when any operating condition has oil film analysis; false for an empty list.
        /// </summary>
        private bool IsOilFilmSurfaceChartResult()
        {
            foreach (var oc in _results.OperatingConditions)
            {
                if (oc.IsOilFilmAnalysis) return true;
            }
            return false;
        }

        #region Annotations
        /// <summary>
        /// Fetches gap/sag data for the given 1-based conditions, or for the checked ones when
        /// null. It either passes all arrays to the gap/sag control, or keeps only gaps and sags
        /// for the open-shaft annotation boxes. It does nothing without results.
        /// </summary>
        private void SetGapSagResults(bool isShowGapSagResult, List<int> condition)
        {
            if (_results == null) return;
            double[] gap, sag, cutting, shift, fwdShift, cutCenter;
            int[] flangeFwdIds, flangeAftIds;
            string[] flangeFwdTypes;
            double[] gapDemandForFwdFlanges, sagDemandForFwdFlanges;
            GapSagNoteType[] noteTypes;
            bool[] iccInFlanges;
            var condList = condition ?? GetSelectedConditionIndexes();
            _results.GetGapSagResult(condList, out gap, out sag, out cutting, out shift, out fwdShift, out flangeFwdTypes, out flangeFwdIds, out flangeAftIds, out cutCenter, out iccInFlanges, out gapDemandForFwdFlanges, out sagDemandForFwdFlanges, out noteTypes);
            if (isShowGapSagResult)
            {
                gapSagCtrl.SetGapSag(gap, sag, cutting, shift, fwdShift, flangeFwdTypes, flangeFwdIds, flangeAftIds, cutCenter, iccInFlanges, gapDemandForFwdFlanges, sagDemandForFwdFlanges, noteTypes); 
            }
            else
            {

                _gaps = new List<double>();
                _sags = new List<double>();
                foreach (var g in gap)
                {
                    _gaps.Add(g);
                }
                foreach (var s in sag)
                {
                    _sags.Add(s);
                }
            }
        }
        /// <summary>
        /// Passes per-bearing load, angle and offset for both sides to the resultant force control,
        /// for the given or checked conditions; it does nothing without results.
        /// </summary>
        private void SetResultantBearingForceResults(List<int> condition)
        {
            if (_results == null) return;
            double[] rightLoad, rightAngle, rightOffset, leftLoad, leftAngle, leftOffset;
            int[] indexes, bearingIds;
            string[] names;
            var condList = condition ?? GetSelectedConditionIndexes();
            _results.GetResultantBearingForceResult(condList, out indexes, out names, out rightLoad, out rightAngle, out rightOffset, out leftLoad, out leftAngle, out leftOffset, out bearingIds);
            resultantBearingForceChartCtrl.SetResultantBearingForce(indexes, names, rightLoad, rightAngle, rightOffset, leftLoad, leftAngle, leftOffset, bearingIds);

        }
        /// <summary>
        /// Replaces the single shaft picture; the defaults mean a screen picture without
        /// highlighting or open-shaft drawing.
        /// </summary>
        private void ShowAnnotations(bool isHilightBearings, bool openShaftResult = false,OperatingCondition oc = null, bool toPrinter = false)
        {
                _annots.List.Clear();
                ShowAnnotationForShaftImage(isHilightBearings, openShaftResult, oc, toPrinter);
        }

        /// <summary>
        /// Hides the shaft picture and every series tagged "AnnotationObject", which are the
        /// clearance bands and open-shaft offset markers; the text label collections are left as
        /// they are.
        /// </summary>
        private void HideAnnotations()
        {
            if (_annots.List.Count > 0)
            {
                foreach (AnnotationPicture annotation in _annots.List)
                {
                    annotation.Visible = false;
                }
            }
            foreach (SeriesAttributes c in chartResult.Series)
            {
                if (c.Tag is string && (string)c.Tag == "AnnotationObject")
                {
                    c.Visible = false;
                }
            }
        }

        private void ShowAnnotationForShaftImage(bool isHilightBearings,bool openShaftResult = false, OperatingCondition oc = null, bool toPrinter =false)
        {
            // Resetting first drops any margins the user or the chart set before the fixed
            // 50-pixel margins are applied.
            chartResult.PlotAreaMargin.Reset();
            chartResult.PlotAreaMargin.Left = 50;
            chartResult.PlotAreaMargin.Right = 50;
            chartResult.PlotAreaMargin.Top = 50;
            chartResult.PlotAreaMargin.Bottom = 50;
            Image image = null;
            // The picture is 110 px narrower than the chart and an eighth of its height, so a
            // 772×394 chart gives 662×49; on screen the height is then multiplied by the DPI scale
            // minus 0.1, but never by less than 1.
            int w = Math.Max(0, this.chartResult.Width - 110);
            int h = Math.Max(0, this.chartResult.Height / 8);
            if (!toPrinter)
            {
                var scale = ControlHelper.GetScalingSize();
                h = (int)(h * Math.Max(1.0, scale - 0.1));
            }
            // No picture is made while the results are dirty or the chart is too small; the method
            // then returns without changing the axis.
            if (!_results.Dirty && w > 0 && h > 0)
            {
                image = _results.DataModel.GetShaft2DImage(w, h, isHilightBearings, openShaftResult, oc, toPrinter);
            }
            if (image == null) return;

            var dyk = Math.Abs(_maxYvalue) > Math.Abs(_minYvalue) ? Math.Abs(this._maxYvalue) : Math.Abs(this._minYvalue);
            // Converts the picture height in pixels into y units, using 1.5 times the largest data
            // extreme over the plot height, which is the chart height minus 100. Example: extreme
            // 2, height 394, h 49 gives 1.5 × 2 / 294 × 49 = 0.5.
            double dy = ScaleValue * dyk / (chartResult.Height - 100) * h;

            // If all data is non-negative, the band starts half of the current axis minimum below
            // zero; otherwise it starts at the minimum value. The band is twice dy tall.
            _dyPicTop = _minYvalue >= 0 ? - Math.Abs( this.chartResult.AxisY.Min/2) : 1 * _minYvalue;
            _dyPicButtom = _dyPicTop - Math.Abs(dy * 2);

            // The axis is lowered to 1.5 times the band bottom. Example: minimum -1 and dy 0.5
            // give a band from -1 to -2 and an axis minimum of -3.
            this.chartResult.AxisY.Min = _dyPicButtom * ScaleValue;

            // Painted before the series, stretched into the band, resizable but not movable.
            AnnotationPicture pic = new AnnotationPicture(image)
            {
                Border = { Color = Color.Transparent},
                AllowMove = false,// no move
                AllowModify = true,// resize
                Color = Color.Transparent,
                PaintBefore = true,
                Mode = AnnImageMode.Stretch
            };

            pic.Attach(0, _dyPicTop, _maxXvalue, _dyPicButtom);
            pic.Visible =  true;
            _annots.List.Add(pic);
        }

        /// <summary>
        /// Adds a movable, green-framed note at data coordinates to the jack collection, which is
        /// cleared at the start of each draw.
        /// </summary>
        private void ShowAnnotationForJack(string textString, double positionX, double positionY)
        {
            AnnotationText annoText = new AnnotationText(textString)
            {
                Border = { Color = Color.Green },
                AllowMove = true,
                AllowModify = true,
                Color = Color.Transparent,
                Font = new Font("Verdana", 8),
                PaintBefore = true
            };
            annoText.Attach(positionX, positionY);
            annoText.Visible = true;
            _annotsJack.List.Add(annoText);
        }

        private void ShowAnnotationForGapSagShift(double positionX, double positionY, double gap, double sag, double shrinkFitShift, bool isShrinkFit)
        {
            var gapText = UnitSettingMgr.GetDisplayString(gap * (Length.Meter / Length.Millimeter) * Length.Millimeter, "Length (very small)", false, false);
            var sagText = UnitSettingMgr.GetDisplayString(sag * (Length.Meter / Length.Millimeter) * Length.Millimeter, "Length (very small)", false, false);
            var shiftText = UnitSettingMgr.GetDisplayString(shrinkFitShift * (Length.Meter / Length.Millimeter) * Length.Millimeter, "Length (small)", false, false);
            // Two lines, gap and sag, plus a shift line for shrink fits; each value is formatted
            // with the display unit settings.
            var text = "Gap=" + gapText + "\n\rSag=" + sagText;
            if (isShrinkFit)
            {
                text += "\n\rShift=" + shiftText;
            }
            AnnotationText annoText = new AnnotationText(text)
            {
                Border = { Color = Color.Green },
                AllowMove = true,
                AllowModify = true,
                Color = Color.Transparent,
                Font = new Font("Verdana", 8),
                PaintBefore = true
            };
            annoText.Attach(positionX, positionY);
            annoText.Visible = true;
            _annotsGapSag.List.Add(annoText);
        }

        /// <summary>
        /// Places a vertical load label above and an offset label below each bearing position,
        /// pushes them and the shaft picture down when they would overlap the curves, and extends
        /// the y axis to match. Nearby bearings are merged into one label, large bearing groups
        /// show one summed load, and shaft generator magnetic forces get arrows and values.
        /// </summary>
        private void ShowAnnotationForBearing(BearingReactionsResult bearingResult, double magnifier, bool toPrinter, bool multipleCondition)
        {
            _adjustBearingLoadYvalue = 0.0;
            _adjustBearingOffsetYvalue = 0.0;
            var scale = ControlHelper.GetScalingSize();
            // For printing, the chart is resized to 900×600 and the scale is 1, so the pixel
            // conversions below match the print layout.
            if (toPrinter)
            {
                this.chartResult.Height = 600;
                this.chartResult.Width = 900;
                scale = 1.0F;  //New UI environment ,the system zoom is the same as the chart zoom
            }
            // y units per pixel of plot height. Example: axis -3..3 with height 394 gives 6 / 294
            // ≈ 0.0204.
            double yf2p = (this.chartResult.AxisY.Max - this.chartResult.AxisY.Min) /
                (chartResult.Height - 100);
            // Merge distance in x units, equal to 15 scaled pixels. Example: axis 0..84, width
            // 772, scale 1 gives 84 / 672 × 15 = 1.875.
            double xf2p = (this.chartResult.AxisX.Max - this.chartResult.AxisX.Min) /
                (chartResult.Width - 100) * 15 * scale;
            double dyTop = _dyPicTop;
            double dyButtom = _dyPicButtom;
            double singlex;
            string load = null;
            string offset = null;
            int nrOfBearings = bearingResult.Bearings.Count;
            BearingGroup cutGroup = null;
            var xValues = new List<double>();
            var loadAnns = new List<string>();
            var loadAnnsMulti = new List<string>();
            var showMoreValues = new List<bool>();
            // i walks the bearing and position lists, while loadidx walks the load and offset
            // lists. loadidx advances for every processed entry, including skipped group members
            // and skipped generator points.
            for (int i = 0, loadidx = 0; i < nrOfBearings; i++)
            {               
                var x = (bearingResult.Positions[i] * Length.Millimeter).Amount;
                var y = bearingResult.Loads[loadidx];
                if (loadidx < bearingResult.Loads.Count)
                {
                    Bearing currentBearing = bearingResult.Bearings[i];
                    // A null bearing stands for a shaft generator extension point; it is skipped
                    // when a shaft generator position lies within 1e-6 of it.
                    if (currentBearing == null) //Shaft generator extended bearing
                    {
                        //Skip the shaft generator extension if it is positioned equally with a bearing
                        if (bearingResult.ShaftGeneratorResult != null)
                        {
                            if (bearingResult.ShaftGeneratorResult.Positions.Any(p => Math.Abs(p - bearingResult.Positions[i]) <= 1E-6))
                            {
                                ++loadidx;
                                continue;
                            }                            
                        }
                        showMoreValues.Add(true);
                    }
                    if (currentBearing != null && currentBearing.DataModel != null)
                    {
                        var load1 = 0.0D;
                        var group = currentBearing.DataModel.FindBearingGroup(currentBearing);
                        // Groups of more than three bearings are shown once: the first member
                        // found adds the summed load of all members at the group centre without an
                        // offset, and later members are skipped by group id.
                        if (group != null && group.Bearings.Count > 3)
                        {
                            if (cutGroup != null && cutGroup.GroupId == group.GroupId)
                            {
                                ++loadidx;
                                continue;
                            }
                            // Group loads are looked up by bearing Index - 1 in BearingLoads, not
                            // by loadidx.
                            foreach (var b in group.Bearings)
                            {
                                var idx = b.Index - 1;
                                load1 += bearingResult.BearingLoads[idx];
                            }
                            cutGroup = group;
                            x = (group.Position + group.Extension / 2).Amount;
                            y = load1;
                            showMoreValues.Add(false);
                        }
                        else
                        {
                            showMoreValues.Add(true);
                        }
                    }
                    // The label texts use the display units for forces and very small lengths.
                    load = UnitSettingMgr.GetDisplayNumber(y * Force.Newton, "Forces and loads").Trim();
                    offset = UnitSettingMgr.GetDisplayNumber(bearingResult.Offsets[loadidx] * Length.Millimeter, "Length (very small)").Trim();
                    ++loadidx;
                }
                singlex = UnitSettingMgr.GetDisplayAmount(x * (Length.Meter / Length.Millimeter) * Length.Millimeter, "Length (large)");
                xValues.Add(singlex);
                loadAnns.Add(load);
                loadAnnsMulti.Add(offset);
            }

            var xValuesTmp = new List<double>();
            var showMoreValuesTmp = new List<bool>();
            var loadAnnsTmp = new List<string>();
            var loadAnnsMultiTmp = new List<string>();
            // Runs of positions that GetMergedEndIndex combines become one label at their average
            // x, with the texts on separate lines. Example: if 10.0 and 11.0 merge, one label at
            // 10.5 shows both loads.
            for (var i = 0; i < xValues.Count;)
            {
                var endIndex = xValues.GetMergedEndIndex(bearingResult.Bearings, i, xf2p);// if two x positions are close, the elements get combined
                double x1 = 0;
                var groupLoad = new List<string>();
                var groupOffset = new List<string>();
                for (var j = i; j <= endIndex; j++)
                {
                    x1 += xValues[j];
                    if (!string.IsNullOrEmpty( loadAnns[j]))
                    {
                        groupLoad.Add(loadAnns[j]);
                    }
                    // Offsets are collected only for entries flagged to show them, so a merged
                    // label shows offsets only when at least one member has one.
                    if (j<showMoreValues.Count && showMoreValues[j] && !string.IsNullOrEmpty(loadAnnsMulti[j]))
                    {
                        groupOffset.Add(loadAnnsMulti[j]);
                    }
                }
                int span = endIndex - i + 1;
                x1 = x1 / span;
                xValuesTmp.Add(x1);
                loadAnnsTmp.Add(string.Join(Environment.NewLine, groupLoad));
                showMoreValuesTmp.Add(groupOffset.Count > 0 );
                loadAnnsMultiTmp.Add(string.Join(Environment.NewLine, groupOffset));
                i = endIndex + 1;
            }
            xValues = xValuesTmp;
            showMoreValues = showMoreValuesTmp;
            for (var i = 0; i < xValues.Count; i++)
            {
                // Load labels are added first and in merged order, so list position i matches
                // xValues[i] when they are attached below.
                AnnotationText bearingTextNormalValue = new AnnotationText(loadAnnsTmp[i])
                {
                    Border = { Color = Color.Empty },
                    AllowMove = true,
                    AllowModify = true,
                    Color = Color.Transparent,
                    Font = new Font("Verdana", 7),
                    PaintBefore = true,
                    Orientation = 1,
                    Visible = true,
                    Align = StringAlignment.Near,
                    LineAlignment = StringAlignment.Center
                };
                _annotsBearingLoad.List.Add(bearingTextNormalValue);                
                // How far a label of this height, stacked from the picture top, rises above the
                // minimum data value. A positive value means overlap, and the largest such value
                // becomes the downward shift. Example: top -1, height 40, 0.0204 per pixel, factor
                // 1.5 and minimum -1 give 1.224.
                var adjustBearingLoadYvalue = dyTop + yf2p * bearingTextNormalValue.Height * magnifier - _minYvalue;
                if (adjustBearingLoadYvalue > 0)
                {
                    if (_adjustBearingLoadYvalue < adjustBearingLoadYvalue) _adjustBearingLoadYvalue = adjustBearingLoadYvalue;
                }

                AnnotationText bearingTextMultiValue = new AnnotationText(loadAnnsMultiTmp[i])
                {
                    Border = { Color = Color.Empty },
                    AllowMove = true,
                    AllowModify = true,
                    Color = Color.Transparent,
                    Font = new Font("Verdana", 7),
                    PaintBefore = true,
                    Orientation = 1,
                    Visible = showMoreValues[i],
                    Align = StringAlignment.Far,
                    LineAlignment = StringAlignment.Center
                };
                _annotsBearingOffset.List.Add(bearingTextMultiValue);
                if (showMoreValues[i])
                {
                    // Bottom edge of an offset label below the picture; the part below the current
                    // axis minimum becomes extra axis space.
                    var adjustBearingOffsetYvalue = dyButtom - yf2p * bearingTextMultiValue.Height * magnifier;
                    adjustBearingLoadYvalue = this.chartResult.AxisY.Min - adjustBearingOffsetYvalue;
                    if (adjustBearingLoadYvalue > 0)
                    {
                        if (_adjustBearingOffsetYvalue < adjustBearingLoadYvalue) _adjustBearingOffsetYvalue = adjustBearingLoadYvalue;
                    }                  
                }
            }
            // The unit headers are added last to both collections and are later placed just right
            // of the last bearing.
            AnnotationText yAxisBearingTextNormalValue = new AnnotationText(UnitSettingMgr.GetUnitHeaderName("Forces and loads").Trim())
            {
                Border = { Color = Color.Empty },
                AllowMove = true,
                AllowModify = true,
                Color = Color.Transparent,
                Font = new Font("Verdana", 7),
                PaintBefore = true,
                Orientation = 1,
                Visible = true,
                Align = StringAlignment.Near
            };
            _annotsBearingLoad.List.Add(yAxisBearingTextNormalValue);
            AnnotationText yAxisBearingTextMultiValue = new AnnotationText(UnitSettingMgr.GetUnitHeaderName("Length (very small)").Trim()) // Bearing offset [mm]                
            {
                Border = { Color = Color.Empty },
                AllowMove = true,
                AllowModify = true,
                Color = Color.Transparent,
                Font = new Font("Verdana", 7),
                PaintBefore = true,
                Orientation = 1,
                Visible = true,
                Align = StringAlignment.Far
            };
            _annotsBearingOffset.List.Add(yAxisBearingTextMultiValue);
            // A 10% margin on both shifts.
            _adjustBearingLoadYvalue *= 1.1;
            _adjustBearingOffsetYvalue *= 1.1;// for show bearing offset with enough space
            // The load shift moves both anchor lines down, so the offsets move together with the
            // loads and the picture.
            if (_adjustBearingLoadYvalue > 0)
            {
                dyTop -= _adjustBearingLoadYvalue;
                dyButtom -= _adjustBearingLoadYvalue;
            }
            //attach offset to chart
            for (int i = 0; i < xValues.Count; i++)
            {
                // Load labels hang from the top line and offset labels from the bottom line, both
                // centred on the merged x.
                singlex = xValues[i];
                ((AnnotationText)_annotsBearingLoad.List[i]).Attach(StringAlignment.Center, singlex, StringAlignment.Far, dyTop);
                if (loadAnnsMultiTmp.Count > 0)
                {
                    AnnotationText t = ((AnnotationText)_annotsBearingOffset.List[i]);
                    if (showMoreValues[i])
                    {
                        t.Attach(StringAlignment.Center, singlex, StringAlignment.Near, dyButtom);
                    }
                    else
                    {
                        t.Visible = false;
                    }
                }
            }
            //Add an extra annotation for the final bearing - this is a workaround to avoid some problems with collision detection not very obvious...
            singlex = UnitSettingMgr.GetDisplayAmount(((bearingResult.Positions[nrOfBearings - 1] * Length.Millimeter).Amount * (Length.Meter / Length.Millimeter) * Length.Millimeter), "Length (large)");
            // Headers go just right of the last bearing, but at least one merge distance inside
            // the axis: last bearing 80, step 1.875, axis max 84 gives min(81.875, 82.125) =
            // 81.875.
            var x2 = Math.Min(singlex + xf2p, this.chartResult.AxisX.Max - xf2p);
            ((AnnotationText)_annotsBearingLoad.List[_annotsBearingLoad.List.Count - 1]).Attach(StringAlignment.Center, x2, StringAlignment.Far, dyTop);
            ((AnnotationText)_annotsBearingOffset.List[_annotsBearingOffset.List.Count - 1]).Attach(StringAlignment.Center, x2, StringAlignment.Near, dyButtom);
            //Attach the shaft picture to the chart again            
            foreach (AnnotationPicture shaft in _annots.List)
            {

                // The picture moves down by the same load shift, now spanning the full width.
                var topNew = _dyPicTop - _adjustBearingLoadYvalue;
                var buttomNew = _dyPicButtom - _adjustBearingLoadYvalue;
                shaft.Attach(0, topNew, _maxXvalue, buttomNew);
            }
            // Magnetic-force marks are drawn only when generator results exist, the model
            // considers magnetic force and at least one element has a positive magnetic pull
            // value.
            if(bearingResult.ShaftGeneratorResult != null && _results.DataModel.ConsiderMagneticForce)
            {
                if(_results.DataModel.Elements.Any(shaft => shaft.ConsiderMagneticForce && shaft.UMP.Amount >0))
                {
                    for (int i = 0; i < bearingResult.ShaftGeneratorResult.Positions.Count; i++)
                    {
                        var xSeries = UnitSettingMgr.GetDisplayAmount(bearingResult.ShaftGeneratorResult.Positions[i] * Length.Millimeter, "Length (large)");
                        var yDeflctSeries = UnitSettingMgr.GetDisplayAmount(bearingResult.ShaftGeneratorResult.Deflections[i] * Length.Millimeter, "Length (very small)");

                        var magneticForce = bearingResult.ShaftGeneratorResult.MagneticForces[i];

                        var shaftGeneratorOffset = bearingResult.ShaftGeneratorResult.BalanceOffsets[i];
                        
                        // Arrows appear only for forces of 0.001 or more in magnitude; a positive
                        // force docks the arrowhead left and a negative one right.
                        if (Math.Abs(magneticForce) >= 0.001)
                        {
                            var lineColor = System.Drawing.Color.FromArgb(0x1A, 0x50, 0xFF);
                            DockArea dockArea = DockArea.Right;
                            if(magneticForce > 0)
                            {
                                dockArea = DockArea.Left;
                            }
                            else
                            {
                                dockArea = DockArea.Right;
                            }
                            var line = ChartFxHelper.CustomizedClosedArrowLine(25, 8, 6, dockArea, lineColor, System.Drawing.Drawing2D.DashStyle.Solid, 1);
                            line.Attach(StringAlignment.Center, xSeries, StringAlignment.Far, yDeflctSeries);
                            _annotsBearingLoad.List.Add(line);
                        }

                        // The force value goes above and the balance offset below, at the
                        // generator position, in the same collections as the bearing labels.
                        var magneticForceAnnotation = new AnnotationText(UnitSettingMgr.GetDisplayNumber(magneticForce * Force.Newton,"Forces and loads"))
                        {
                            Border = { Color = Color.Empty },
                            AllowMove = true,
                            AllowModify = true,
                            Color = Color.Transparent,
                            Font = new Font("Verdana", 7),
                            PaintBefore = true,
                            Orientation = 1,
                            Visible = true,
                            Align = StringAlignment.Near,
                            LineAlignment = StringAlignment.Center
                        };
                        var shaftGeneratorOffsetAnnotation = new AnnotationText(UnitSettingMgr.GetDisplayNumber(shaftGeneratorOffset * Length.Millimeter, "Length (very small)"))
                        {
                            Border = { Color = Color.Empty },
                            AllowMove = true,
                            AllowModify = true,
                            Color = Color.Transparent,
                            Font = new Font("Verdana", 7),
                            PaintBefore = true,
                            Orientation = 1,
                            Visible = true,
                            Align = StringAlignment.Far,
                            LineAlignment = StringAlignment.Center
                        };

                        magneticForceAnnotation.Attach(StringAlignment.Center, xSeries, StringAlignment.Far, dyTop);
                        shaftGeneratorOffsetAnnotation.Attach(StringAlignment.Center, xSeries, StringAlignment.Near, dyButtom);

                        _annotsBearingLoad.List.Add(magneticForceAnnotation);
                        _annotsBearingOffset.List.Add(shaftGeneratorOffsetAnnotation);
                    }                    
                }                
            }
            // The axis is lowered by both shifts so the moved labels stay inside the plot.
            if (_adjustBearingLoadYvalue > 0 || _adjustBearingOffsetYvalue > 0)
            {

                this.chartResult.AxisY.Min = this.chartResult.AxisY.Min - _adjustBearingLoadYvalue - _adjustBearingOffsetYvalue;

            }
            // With several conditions the labels would not match every curve, so they are removed
            // after the picture and axis have been adjusted.
            if(multipleCondition)
            {
                _annotsBearingOffset.List.Clear();
                _annotsBearingLoad.List.Clear();
            }
        }
        /// <summary>
        /// Rebuilds the Campbell labels from the end points of series 0 to 3, clipped to the axes,
        /// so it must run again whenever the axes change; other categories only get the collection
        /// cleared.
        /// </summary>
        private void RefreshAnnotationsForCampbellDiagram(string category)
        {
            _annotsCampbellDiagram.List.Clear();
            if (category == CAMPBELLDIAGRAM)
            {
                var numberOfPoints = chartResult.Data.Points;
                var color = Color.Black;
                var fontSize = 8F;
                // "Shaft Speed" sits at the x of the second point of series 0 on the x axis, but
                // not past the axis maximum.
                ChartFxHelper.AddAnnotationText(_annotsCampbellDiagram, "Shaft Speed", color,
                    Math.Min(chartResult.Data.X[0, 1], chartResult.AxisX.Max), 0, fontSize, StringAlignment.Near, StringAlignment.Far);
                // The height of the first label, or 10 when it was not added, serves as the margin
                // below the top of the axis.
                var adjustYValue = _annotsCampbellDiagram.List.Count >= 1 ? _annotsCampbellDiagram.List[0].Height : 10;
                var align = StringAlignment.Far;
                var plumbAlign = StringAlignment.Far;
                var textAlign = StringAlignment.Far;
                var x = chartResult.Data.X[1, numberOfPoints - 1];
                var y = chartResult.Data.Y[1, numberOfPoints - 1];
                var finalX = Math.Min(x, chartResult.AxisX.Max);
                // The end of the first shaft order line is clipped to both axis maxima; near the
                // top, its label flips to hang below the point.
                var finalY = Math.Min(y, chartResult.AxisX.Max);
                finalY = Math.Min(finalY, chartResult.AxisY.Max);
                if (finalY > chartResult.AxisY.Max - adjustYValue)//if even by adjustment ,this test also failed,just put it inside
                {
                    plumbAlign = StringAlignment.Near;
                }
                ChartFxHelper.AddAnnotationText(_annotsCampbellDiagram, "1st Shaft Order", color,
                    finalX, finalY, fontSize, align, plumbAlign, textAlign);

                // The width of the second label, or 50, serves as the margin before the right
                // edge.
                var adjustXValue = _annotsCampbellDiagram.List.Count >= 2 ? _annotsCampbellDiagram.List[1].Width : 50;
                // Without a propeller, the blade count is taken as 1, so no blade order labels are
                // added.
                var numberOfBlands = _results.DataModel.Propeller != null ? _results.DataModel.Propeller.NumberOfBlades : 1;
                if (numberOfBlands >= 2)
                {
                    align = StringAlignment.Near;
                    plumbAlign = StringAlignment.Near;
                    textAlign = StringAlignment.Near;
                    x = chartResult.Data.X[2, numberOfPoints - 1];
                    y = chartResult.Data.Y[2, numberOfPoints - 1];
                    // The x is clipped to the y maximum divided by the blade count, and to the x
                    // maximum: AxisY.Max 600 with 4 blades gives 150.
                    finalX = Math.Min(x, chartResult.AxisY.Max / numberOfBlands);
                    finalX = Math.Min(finalX, chartResult.AxisX.Max);
                    // Near the right edge the label is moved to the left of its point.
                    if (finalX > chartResult.AxisX.Max - adjustXValue)//if even by adjustment ,this test also failed,just put it inside
                    {
                        align = StringAlignment.Far;
                        textAlign = StringAlignment.Far;
                    }
                    finalY = Math.Min(y, numberOfBlands * chartResult.AxisX.Max);
                    finalY = Math.Min(finalY, chartResult.AxisY.Max);
                    // Labels well below the top are anchored below their point.
                    if (finalY < chartResult.AxisY.Max - adjustYValue)
                    {
                        plumbAlign = StringAlignment.Far;
                    }
                    ChartFxHelper.AddAnnotationText(_annotsCampbellDiagram, "1st Blade Order", color,
                    finalX, finalY, fontSize, align, plumbAlign, textAlign);

                    align = StringAlignment.Near;
                    plumbAlign = StringAlignment.Near;
                    textAlign = StringAlignment.Near;
                    x = chartResult.Data.X[3, numberOfPoints - 1];
                    y = chartResult.Data.Y[3, numberOfPoints - 1];
                    // The second blade order uses twice the blade count, so the same example gives
                    // 600 / 8 = 75.
                    finalX = Math.Min(x, chartResult.AxisY.Max / (2 * numberOfBlands));
                    finalX = Math.Min(finalX, chartResult.AxisX.Max);
                    if (finalX > chartResult.AxisX.Max - adjustXValue)//if even by adjustment ,this test also failed,just put it inside
                    {
                        align = StringAlignment.Far;
                        textAlign = StringAlignment.Far;
                    }
                    finalY = Math.Min(y, 2 * numberOfBlands * chartResult.AxisX.Max);
                    finalY = Math.Min(finalY, chartResult.AxisY.Max);
                    if (finalY < chartResult.AxisY.Max - adjustYValue)
                    {
                        plumbAlign = StringAlignment.Far;
                    }
                    ChartFxHelper.AddAnnotationText(_annotsCampbellDiagram, "2nd Blade Order", color,
                    finalX, finalY, fontSize, align, plumbAlign, textAlign);
                }
            }
        }
        #endregion
        #region split open shaft deflection curve
        /// <summary>
        /// Breaks one series at the given section positions by making the matching points
        /// transparent, after giving every point the series' first colour. Split values are
        /// multiplied by 1000 to match the scale used by GetIndex.
        /// </summary>
        internal void SplitOpenShaftDeflectionCurve(int seriesIndex, Dictionary<int, double> splitPoints, List<double> xdata)
        {
            for (var j = 1; j < xdata.Count; j++)
            {
                chartResult.Points[seriesIndex, j].Color = chartResult.Points[seriesIndex, 0].Color;
            }
            foreach (var sp in splitPoints)
            {
                var index = GetIndex(xdata, sp.Value * 1000);
                // When the matched point repeats the x of the previous point, the earlier one is
                // made transparent instead.
                if (index >= 1 && index <= xdata.Count - 1 && DoubleHelper.AreEqual(xdata[index - 1],xdata[index]))
                {
                    index -= 1;
                }
                if (index >= 0)
                {
                    chartResult.Points[seriesIndex, index].Color = Color.Transparent;
                }
            }
        }

        /// <summary>
        /// Returns the first index whose x, converted through the large-length unit's current
        /// factor and multiplied by 1000, differs from point by less than 1 after truncation, or
        /// -1. Example: 12000.4 against 12000 gives 0, so it matches.
        /// </summary>
        private int GetIndex(List<double> data, double point)
        {
            List<double> amounts = new List<double>(data.Count);
            var lengthLargeUnit = UnitSettingMgr.FindUnitSetting("Length (large)");
            amounts.AddRange(data.Select(
                d => d * lengthLargeUnit.CurrentQuantity.Amount * 1000));

            for (int i = 0; i < amounts.Count; i++)
            {
                if ((int) Math.Abs(amounts[i] - point) == 0)
                {
                    return i;
                }
            }
            return -1;
        }
        #endregion

        #region split curve
        /// <summary>
        /// Splits series 0 at the section positions into several series: each piece runs from after
        /// the previous split up to and including the next split point, and the last piece runs to
        /// the end. The pieces' y values are loaded through a list provider, their x values written
        /// afterwards, and all are drawn royal blue.
        /// </summary>
        internal void SplitCurve(int seriesIndex, Dictionary<int, double> splitPoints, List<double> xdata)
        {
            List<double> ydata = new List<double>();
            for (int i = 0; i < chartResult.Data.Points; i++)
            {
                ydata.Add(chartResult.Data.Y[0, i]);
            }
            List<CurveResult> lstCurveResult = new List<CurveResult>();


            var list = splitPoints.Values.ToList();
            if (list.Count > 0)
            {              
                // A first split point that is not found gives -1, and then no pieces are built.
                int i = 0, startIndex = 0, endIndex = GetIndex(xdata, list[i] * 1000);                

                // Example with 10 points split at indices 3 and 6: the pieces are 0..3, 4..6 and
                // 7..9, after which endIndex becomes 10 and the loop ends.
                while (endIndex >= 0 && endIndex < xdata.Count)
                {
                    var result = new CurveResult("Temporary curve");
                    for (int j = startIndex; j <= endIndex; j++)
                    {
                        result.AddValue(xdata[j], chartResult.Data.Y[0, j]);
                    }
                    lstCurveResult.Add(result);
                    i++;
                    startIndex = endIndex + 1;
                    if (i < list.Count)
                    {
                        endIndex = GetIndex(xdata, list[i] * 1000);
                    }
                    else
                    {
                        // After the last split point, the end moves to the last index; if it is
                        // already there, it moves to Count, which stops the loop.
                        endIndex = (endIndex < xdata.Count - 1) ? (xdata.Count - 1) : xdata.Count;
                    }
                }
                object[] xData = new object[lstCurveResult.Count];
                int lsti = 0;
                foreach (var item in lstCurveResult)
                {
                    var data = new Double[item.Xdata.Count];
                    for (int k = 0; k < item.Xdata.Count; k++)
                    {
                        data[k] = item.Ydata[k];
                    }
                    xData[lsti] = data;
                    lsti++;
                }
                var listProvider = new ListProvider(xData);
                // Setting the data source replaces the existing series with one series per piece.
                this.chartResult.DataSourceSettings.DataSource = listProvider;
                for (var j = 0; j < xData.Length; j++)
                {
                    for (var k = 0; k < lstCurveResult[j].Xdata.Count; k++)
                    {
                        this.chartResult.Data.X[j, k] = lstCurveResult[j].Xdata[k];
                    }
                    chartResult.Series[j].Color = Color.RoyalBlue;
                }
            }
        }
        #endregion
        /// <summary>
        /// Picks the bearing reaction set by name for the category: horizontal deflections use the
        /// horizontal set, vertical deflections and bearing reactions the vertical one, and
        /// open-shaft deflections the open-shaft one; any other category returns null.
        /// </summary>
        private BearingReactionsResult GetBearingResult(int conditionIndex, string category)
        {
            var bearingResults = _results.GetBearingLoadsForCondition(conditionIndex);
            if (category == DEFLECTIONSHORIZONTAL)
            {
                return bearingResults.FirstOrDefault(br => br.Name == "Bearing reactions in horizontal");
            }
            if (category == DEFLECTIONSVERTICAL || category == BEARINGREACTIONS)
            {
                return bearingResults.FirstOrDefault(br => br.Name == "Bearing reactions in vertical");
            }
            if(category == DEFLECTIONSOPENSHAFTVERTICAL)
            {
                return bearingResults.FirstOrDefault(br => br.Name == "Bearing reactions in vertical - open shaft");
            }
            return null;
        }
        /// <summary>
        /// Same selection by name for shaft generator reactions; categories other than the three
        /// deflections return null.
        /// </summary>
        private ShaftGeneratorResult GetShaftGeneratorResult(int conditionIndex, string category)
        {
            var bearingResults = _results.GetShaftGeneratorForCondition(conditionIndex);
            if (category == DEFLECTIONSHORIZONTAL)
            {
                return bearingResults.FirstOrDefault(br => br.Name == "Shaft generator reactions in horizontal");
            }
            if (category == DEFLECTIONSVERTICAL)
            {
                return bearingResults.FirstOrDefault(br => br.Name == "Shaft generator reactions in vertical");
            }
            if (category == DEFLECTIONSOPENSHAFTVERTICAL)
            {
                return bearingResults.FirstOrDefault(br => br.Name == "Shaft generator reactions in vertical - open shaft");
            }
            return null;
        }
        /// <summary>
        /// Draws each bearing with positive clearance as two 4-pixel black three-point lines, the
        /// bottom and top of its clearance band, appended as new series tagged "AnnotationObject".
        /// On open-shaft deflections, null bearings (generator extension points) get a small red
        /// caret at their offset. index follows the position in the reaction lists.
        /// </summary>
        private void PlotBearingVisualExtension(int conditionIndex, string category)
        {
            BearingReactionsResult bearingResult = GetBearingResult(conditionIndex,category);
            // Starts one below the next free series index because each line increments it before
            // writing.
            var newSeriesIndex = this.chartResult.Data.Series - 1;
            int index = 0;           
            foreach (var bearing in bearingResult.Bearings)
            {
                if (bearing != null)
                {
                    if (bearing.Clearance.Amount > 0.0)
                    {
                        double[] x = new double[3];
                        double[] y = new double[3];
                        double[] y1 = new double[3];
                        // Aft edge, centre and forward edge in mm: position 5000, aft extension
                        // 200 and extension 400 give 4800, 5000 and 5200.
                        var xCenterValue = (bearing.Position).ConvertTo(Length.Millimeter) - (bearing.AftExtension).ConvertTo(Length.Millimeter);
                        var xCenter = xCenterValue + 0.5 * (bearing.Extension).ConvertTo(Length.Millimeter);
                        var xForward = xCenterValue + (bearing.Extension).ConvertTo(Length.Millimeter);
                        x[0] = UnitSettingMgr.GetDisplayAmount(xCenterValue * Length.Millimeter, "Length (large)");
                        x[1] = UnitSettingMgr.GetDisplayAmount(xCenter * Length.Millimeter, "Length (large)");
                        x[2] = UnitSettingMgr.GetDisplayAmount(xForward * Length.Millimeter, "Length (large)");
                        var tem = bearing.Clearance.ConvertTo(Length.Millimeter);

                        // The band is the offset minus and plus half the clearance: with an offset
                        // of 0.3 and a clearance of 0.6 the lines lie at 0.0 and 0.6.
                        double center = UnitSettingMgr.GetDisplayAmount(tem * Length.Millimeter, "Length (very small)");
                        // When there is no offset entry for this position, the flat band stays
                        // centred on 0.
                        if (index < bearingResult.Offsets.Count)
                        {
                            double thermalExpansion, hullDefelction;
                            Double offset;
                            // offset and clearance are dependence on the value of the operating condition
                            GetBearingData(bearing, category, conditionIndex, out offset, ref tem, out thermalExpansion, out hullDefelction);

                            // Ungrouped bearings get a flat band at their offset plus thermal
                            // expansion plus hull deflection.
                            if (bearing.Group == 0)
                            {
                                y[0] = y[1] = y[2] = UnitSettingMgr.GetDisplayAmount((offset + thermalExpansion + hullDefelction) * Length.Millimeter, "Length (very small)");
                                y[0] = y[0] - center / 2;
                                y[1] = y[1] - center / 2;
                                y[2] = y[2] - center / 2;
                                y1[0] = y[0] + center;
                                y1[1] = y[1] + center;
                                y1[2] = y[2] + center;
                            }
                            else if (bearing.DataModel != null)
                            {
                                var group = bearing.DataModel.FindBearingGroup(bearing);
                                if (group != null)
                                {
                                    var y0 = offset + thermalExpansion + hullDefelction;

                                    // In a group with equal clearances, where the slope changes at
                                    // an end bearing or nowhere, each bearing gets its own band
                                    // through its centre: aft half at the aft slope, forward half
                                    // at the forward slope.
                                    if ((group.SlopeChangeIndex == -1 || group.Bearings[0].SlopeChange || group.Bearings[group.Bearings.Count - 1].SlopeChange)
                                        && !group.WithDifferentClearances)
                                    {
                                        xCenterValue = (bearing.Position).ConvertTo(Length.Millimeter) - (bearing.AftExtension).ConvertTo(Length.Millimeter);
                                        var xCenterValue1 = (bearing.Position).ConvertTo(Length.Millimeter);
                                        xForward = xCenterValue1 + (bearing.FwdExtension).ConvertTo(Length.Millimeter);
                                        x[0] = UnitSettingMgr.GetDisplayAmount(xCenterValue * Length.Millimeter, "Length (large)");
                                        x[1] = UnitSettingMgr.GetDisplayAmount(xCenterValue1 * Length.Millimeter, "Length (large)");
                                        x[2] = UnitSettingMgr.GetDisplayAmount(xForward * Length.Millimeter, "Length (large)");
                                        var bearingSlope = GetBearingSlopes(bearing, category, conditionIndex);
                                        y[0] = UnitSettingMgr.GetDisplayAmount(((bearingSlope[0] * (xCenterValue - xCenterValue1) + y0) * Length.Millimeter), "Length (very small)");
                                        y[1] = UnitSettingMgr.GetDisplayAmount(y0 * Length.Millimeter, "Length (very small)");
                                        y[2] = UnitSettingMgr.GetDisplayAmount(((bearingSlope[1] * (xForward - xCenterValue1) + y0) * Length.Millimeter), "Length (very small)");
                                        y[0] = y[0] - center / 2;
                                        y[1] = y[1] - center / 2;
                                        y[2] = y[2] - center / 2;
                                        y1[0] = y[0] + center;
                                        y1[1] = y[1] + center;
                                        y1[2] = y[2] + center;
                                    }
                                    else if (bearing == group.Bearings[0] || group.SlopeChangeIndex == -1 || bearing == group.Bearings[group.SlopeChangeIndex])
                                    {
                                        if (bearing != group.Bearings[group.Bearings.Count - 1])
                                        {
                                            xCenterValue = (bearing.Position).ConvertTo(Length.Millimeter) - (bearing.AftExtension).ConvertTo(Length.Millimeter);
                                            var xCenterValue1 = (bearing.Position).ConvertTo(Length.Millimeter);                                            
                                            Bearing bearing2 = new Bearing();
                                            // The first bearing spans to the slope-change bearing,
                                            // a bearing in a group without a slope-change index
                                            // spans to the next one, and otherwise the band runs
                                            // to the forward edge of the group's last bearing.
                                            if (bearing == group.Bearings[0] && group.SlopeChangeIndex != -1)
                                            {
                                                //Only if bearing offsets are not equal to calculate the slope, the slope only defines the bearing height at the bearing center
                                                xForward = (group.Bearings[group.SlopeChangeIndex].Position).ConvertTo(Length.Millimeter);
                                                bearing2 = group.Bearings[group.SlopeChangeIndex];
                                            }
                                            else if (group.SlopeChangeIndex == -1 && (group.Bearings.IndexOf(bearing) + 1) < group.Bearings.Count)
                                            {
                                                xCenterValue = (bearing.Position).ConvertTo(Length.Millimeter);
                                                bearing2 = group.Bearings[group.Bearings.IndexOf(bearing) + 1];
                                                xForward = (bearing2.Position).ConvertTo(Length.Millimeter);
                                            }
                                            else
                                            {
                                                xCenterValue = (bearing.Position).ConvertTo(Length.Millimeter);
                                                bearing2 = group.Bearings[group.Bearings.Count - 1];
                                                xForward = (bearing2.Position).ConvertTo(Length.Millimeter) + (bearing2.FwdExtension).ConvertTo(Length.Millimeter);
                                            }
                                            x[0] = UnitSettingMgr.GetDisplayAmount(xCenterValue * Length.Millimeter, "Length (large)");
                                            x[1] = UnitSettingMgr.GetDisplayAmount(xCenterValue1 * Length.Millimeter, "Length (large)");
                                            x[2] = UnitSettingMgr.GetDisplayAmount(xForward * Length.Millimeter, "Length (large)");


                                            // offset and clearance are dependence on the value of the operating condition
                                            double offset1 = 0;
                                            double clearance1 = 0;
                                            double thermalExpansion1 = 0;
                                            double hullDefelction1 = 0;
                                            // The partner's offset, thermal expansion and hull
                                            // deflection set the slope; the clearance passed in
                                            // starts at 0 and only receives the wear.
                                            GetBearingData(bearing2,
                                            category, conditionIndex, out offset1,
                                            ref clearance1, out thermalExpansion1, out hullDefelction1);

                                            var y1_0 = offset1 + thermalExpansion1 + hullDefelction1;

                                            var bearingSlope = GetBearingSlope(bearing, bearing2, y0, y1_0);
                                            y[0] = UnitSettingMgr.GetDisplayAmount(((bearingSlope * (xCenterValue - xCenterValue1) + y0) * Length.Millimeter), "Length (very small)");
                                            y[1] = UnitSettingMgr.GetDisplayAmount(y0 * Length.Millimeter, "Length (very small)");
                                            y[2] = UnitSettingMgr.GetDisplayAmount(((bearingSlope * (xForward - xCenterValue1) + y0) * Length.Millimeter), "Length (very small)");


                                            // The forward end uses the partner's clearance, so the
                                            // band can change width along the group.
                                            var bearing2Center = UnitSettingMgr.GetDisplayAmount(bearing2.Clearance, "Length (very small)");
                                            y[0] = y[0] - center / 2;
                                            y[1] = y[1] - center / 2;
                                            y[2] = y[2] - bearing2Center / 2;
                                            y1[0] = y[0] + center;
                                            y1[1] = y[1] + center;
                                            y1[2] = y[2] + bearing2Center;
                                        }
                                        else
                                        {
                                            // Skipped bearings still advance index so that it
                                            // stays aligned with the offset list.
                                            index++;
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        index++;
                                        continue;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no offset available, y is still zero here, so the band is
                            // centred on 0.
                            y[0] = y[0] - center / 2;
                            y[1] = y[1] - center / 2;
                            y[2] = y[2] - center / 2;
                            y1[0] = y[0] + center;
                            y1[1] = y[1] + center;
                            y1[2] = y[2] + center;
                        }
                        // Bottom line first, then the top line, each taking the next series index.
                        newSeriesIndex++;
                        for (int j = 0; j < x.Length; j++)
                        {
                            this.chartResult.Data.X[newSeriesIndex, j] = x[j];
                            this.chartResult.Data.Y[newSeriesIndex, j] = y[j];
                        }
                        chartResult.Series[newSeriesIndex].Tag = "AnnotationObject";
                        this.chartResult.Series[newSeriesIndex].Line.Width = 4;
                        this.chartResult.Series[newSeriesIndex].Color = Color.Black;
                        newSeriesIndex++;
                        for (int j = 0; j < x.Length; j++)
                        {
                            this.chartResult.Data.X[newSeriesIndex, j] = x[j];
                            this.chartResult.Data.Y[newSeriesIndex, j] = y1[j];
                        }
                        chartResult.Series[newSeriesIndex].Tag = "AnnotationObject";
                        this.chartResult.Series[newSeriesIndex].Line.Width = 4;
                        this.chartResult.Series[newSeriesIndex].Color = Color.Black;
                    }
                }
                else if (category == DEFLECTIONSOPENSHAFTVERTICAL)
                {
                    // Generator extension points lying within 1e-6 of a generator position are not
                    // marked.
                    if (bearingResult.ShaftGeneratorResult != null)
                    {
                        if (bearingResult.ShaftGeneratorResult.Positions.Any(p => Math.Abs(p - bearingResult.Positions[index]) <= 1E-6))
                        {
                            ++index;
                            continue;
                        }
                    }
                    double[] values = new double[3];
                    double[] yValues = new double[3];
                    var showOffset = bearingResult.Offsets[index];
                    var x1 = (bearingResult.Positions[index] * Length.Millimeter).Amount;
                    x1 = UnitSettingMgr.GetDisplayAmount(
                        x1 * (Length.Meter / Length.Millimeter) *
                        Length.Millimeter, "Length (large)");
                    // The caret is 0.6% of the x range wide on each side and 6% of the y range
                    // tall: ranges 84 and 6 give 0.504 and 0.36.
                    var xAdjust = (chartResult.AxisX.Max - chartResult.AxisX.Min) * 0.006;
                    var x11 = x1 - xAdjust;
                    showOffset = UnitSettingMgr.GetDisplayAmount(showOffset * Length.Millimeter, "Length (very small)");
                    var yAdjust = (chartResult.AxisY.Max - chartResult.AxisY.Min) * 0.06;
                    var yValues1 = showOffset - yAdjust;
                    var y12 = showOffset - yAdjust;
                    values[0] = x11;
                    values[1] = x1;
                    values[2] = x1 + xAdjust;
                    yValues[0] = yValues1;
                    yValues[1] = showOffset;
                    yValues[2] = y12;
                    newSeriesIndex++;
                    for (int j = 0; j < values.Length; j++)
                    {
                        chartResult.Data.X[newSeriesIndex, j] = values[j];
                        chartResult.Data.Y[newSeriesIndex, j] = yValues[j];
                    }
                    chartResult.Series[newSeriesIndex].Tag = "AnnotationObject";
                    chartResult.Series[newSeriesIndex].Color = Color.Red;
                }
                index++;
            }
        }
       
        /// <summary>
        /// Slope in offset per mm between two bearing positions: offsets 0.2 and 0.5 at 4000 and
        /// 7000 give 0.0001.
        /// </summary>
        private double GetBearingSlope(Bearing bearing1, Bearing bearing2, double offset1, double offset2)
        {
            return (offset2 - offset1) / (bearing2.Position.ConvertTo(Length.Millimeter) - bearing1.Position.ConvertTo(Length.Millimeter));
        }
        /// <summary>
        /// Returns the aft and forward slopes at a grouped bearing. The first and last bearings use
        /// their single neighbour for both; a middle bearing uses the previous one for the aft
        /// slope and the next one for the forward slope. A group of one or fewer bearings gives
        /// zeros.
        /// </summary>
        private double[] GetBearingSlopes(Bearing bearing, string category, int conditionIndex)
        {
            double[] slopes = new double[2];
            var group = bearing.DataModel.FindBearingGroup(bearing);
            if (group != null && group.Bearings.Count <= 1) return slopes;

            double thermalExpansion, hullDefelction;
            Double offset;
            // offset and clearance are dependence on the value of the operating condition
            var tem = bearing.Clearance.ConvertTo(Length.Millimeter);
            GetBearingData(bearing, category, conditionIndex, out offset, ref tem, out thermalExpansion, out hullDefelction);
            var bearingOffset = offset + thermalExpansion + hullDefelction;

            // The bearing's position in its group is found by matching Index.
            int index = 0;
            foreach(var b in group.Bearings)
            {
                if (b.Index == bearing.Index) break;
                ++index;
            }
            if(index == 0)
            {
                var bearing2 = group.Bearings[1];
                double thermalExpansionNext, hullDefelctionNext, offsetNext;
                var nextClearance = bearing2.Clearance.ConvertTo(Length.Millimeter);
                GetBearingData(bearing2, category, conditionIndex, out offsetNext, ref nextClearance, out thermalExpansionNext, out hullDefelctionNext);
                var bear2Offset = offsetNext + thermalExpansionNext + hullDefelctionNext;
                var slope = GetBearingSlope(bearing, bearing2, bearingOffset, bear2Offset);
                slopes[0] = slope;
                slopes[1] = slope;
            }
            else if(index == group.Bearings.Count-1)
            {
                var bearing2 = group.Bearings[index-1];
                double thermalExpansionNext, hullDefelctionNext, offsetNext;
                var nextClearance = bearing2.Clearance.ConvertTo(Length.Millimeter);
                GetBearingData(bearing2, category, conditionIndex, out offsetNext, ref nextClearance, out thermalExpansionNext, out hullDefelctionNext);
                var bear2Offset = offsetNext + thermalExpansionNext + hullDefelctionNext;
                var slope = GetBearingSlope(bearing, bearing2, bearingOffset, bear2Offset);
                slopes[0] = slope;
                slopes[1] = slope;
            }
            else
            {
                var bearing2 = group.Bearings[index - 1];
                double thermalExpansionNext, hullDefelctionNext, offsetNext;
                var nextClearance = bearing2.Clearance.ConvertTo(Length.Millimeter);
                GetBearingData(bearing2, category, conditionIndex, out offsetNext, ref nextClearance, out thermalExpansionNext, out hullDefelctionNext);
                var bear2Offset = offsetNext + thermalExpansionNext + hullDefelctionNext;
                var slope = GetBearingSlope(bearing, bearing2, bearingOffset, bear2Offset);
                slopes[0] = slope;

                var bearing3 = group.Bearings[index+1];
                double thermalExpansionNext1, hullDefelctionNext1, offsetNext1;
                var bearing3Center = bearing3.Clearance.ConvertTo(Length.Millimeter);
                GetBearingData(bearing3, category, conditionIndex, out offsetNext1, ref bearing3Center, out thermalExpansionNext1, out hullDefelctionNext1);
                var bear3Offset = offsetNext1 + thermalExpansionNext1 + hullDefelctionNext1;
                slope = GetBearingSlope(bearing, bearing3, bearingOffset, bear3Offset);
                slopes[1] = slope;
            }
            return slopes;
        }

        /// <summary>
        /// Offset, thermal expansion and hull deflection in mm for one bearing, one condition and
        /// one direction; a category containing "horizontal" (in any case) uses the horizontal
        /// values. The clearance is passed by reference and gets the condition's wear added.
        /// Without conditional input for that condition, both expansion values stay 0.
        /// </summary>
        private void GetBearingData(Bearing bearing, string category, int conditionIndex, out double bearingOffet, ref double clearance, out double thermalExpansion, out double hullDefelction)
        {
            if (!category.ToUpper().Contains("horizontal".ToUpper()))
            {
                bearingOffet = (bearing.OffsetVertical).ConvertTo(Length.Millimeter);
                // The shaft-center reference raises the vertical offset by half the clearance, so
                // the band centre sits at the shaft centre.
                if (_offsetVerticalRefShaftCenter)
                {
                    bearingOffet += 0.5 * ((bearing.Clearance).ConvertTo(Length.Millimeter));
                }
            }
            else
            {
                bearingOffet = (bearing.OffsetHorizontal).ConvertTo(Length.Millimeter);
            }
            hullDefelction = 0.0;
            thermalExpansion = 0.0;
            if (bearing.HasConditionalInput(_results.DataModel.OperatingConditions[conditionIndex - 1]))
            {// offset and clearance are dependence on the value of the operating condition
                // The conditional input is matched by the operating condition's Oid, so the list
                // order does not matter here.
                var conditoionInput = bearing.conditionalInput.FirstOrDefault(
                    c => c.OperatingCondition.Oid == _results.DataModel.OperatingConditions[conditionIndex - 1].Oid);
                if (conditoionInput == null) return;

                clearance = clearance + conditoionInput.Wear.ConvertTo(Length.Millimeter);

                // Hull deflection is applied only in the vertical direction.
                if (category.ToUpper().Contains("horizontal".ToUpper()))
                {
                    thermalExpansion = conditoionInput.ThermalExpansionHorizontal.ConvertTo(Length.Millimeter);
                }
                else// vertical
                {
                    thermalExpansion = conditoionInput.ThermalExpansionVertical.ConvertTo(Length.Millimeter);
                    hullDefelction = conditoionInput.HullDeflection.ConvertTo(Length.Millimeter);
                }
            }
        }
        /// <summary>
        /// Lists every operating condition as "Index - Name" and marks those without results for
        /// the current category as indeterminate, which the item-check handler then keeps fixed.
        /// The combo summaries are then rebuilt.
        /// </summary>
        private void UpdateConditionListBox()
        {
            checkedListBoxConditions.Items.Clear();
            checkedListBoxFrequencies.Items.Clear();
            string cateogry = tscbCategory.Text;
            int ioc = 0;
            foreach (OperatingCondition oc in _results.OperatingConditions)
            {
                checkedListBoxConditions.Items.Add(oc.Index.ToString() + " - " + oc.Name);

                if (!_results.IsGraphicResultsExist(cateogry, oc))
                {
                    checkedListBoxConditions.SetItemCheckState(ioc, CheckState.Indeterminate);
                }
                ioc++;
            }
            RefreshWhenConditionsListBoxSelectedValueChanged();
        }

        /// <summary>
        /// 1-based positions of the fully checked items, leaving out indeterminate ones: items 0
        /// and 2 checked give [1, 3].
        /// </summary>
        private List<int> GetSelectedConditionIndexes()
        {
            List<int> selectedIndexes = new List<int>();
            for (int i = 1; i <= checkedListBoxConditions.Items.Count; i++)
            {
                if (checkedListBoxConditions.GetItemCheckState(i - 1) == CheckState.Checked)
                {
                    selectedIndexes.Add(i);
                }
            }
            return selectedIndexes;
        }

        /// <summary>
        /// Same selection as condition objects, which assumes the list order matches the results'
        /// condition order.
        /// </summary>
        private List<OperatingCondition> GetSelectedConditions()
        {
            var operatingConditions = new List<OperatingCondition>();
            for (int i = 1; i <= checkedListBoxConditions.Items.Count; i++)
            {
                if (checkedListBoxConditions.GetItemCheckState(i - 1) == CheckState.Checked)
                {
                    operatingConditions.Add(_results.OperatingConditions[i - 1]);
                }
            }
            return operatingConditions;
        }
        /// <summary>
        /// Closes both pop-up lists, refreshes the gap/sag and resultant force controls for the
        /// current checks, empties the chart, and redraws through SetResults only when a condition
        /// is checked.
        /// </summary>
        private void RefreshResults()
        {
            checkedListBoxConditions.Visible = false;
            checkedListBoxFrequencies.Visible = false;
            SetGapSagResults(true, null);
            SetResultantBearingForceResults(null);
            this.chartResult.Data.Clear();
            this.chartResult.Series.Clear();
            if (checkedListBoxConditions.CheckedIndices.Count > 0)
            {
                this.SetResults();
            }
            this.Refresh();
        }
        #region Vibration mode change when open electronic controll unit or ui
        /// <summary>
        /// Re-checks stored zero-based modes, which sit one row lower because of "Select all":
        /// modes [0, 2] with 3 modes check rows 1 and 3. Modes at or beyond the count are ignored.
        /// </summary>
        private void SetCheckedVibrationModesBasedOnSettingInUI(int frequencyNumber, int[] checkedModes)
        {
            if(checkedModes != null && checkedListBoxFrequencies.Items != null && checkedListBoxFrequencies.Items.Count > 0)
            {
                for(var i = 0; i < checkedModes.Length; ++i)
                {
                    if (checkedModes[i] < frequencyNumber)
                    {
                        // SetItemChecked raises the frequency item-check handler for each row.
                        checkedListBoxFrequencies.SetItemChecked(checkedModes[i] + 1, true);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Fewer than 4 items give a fixed 84 px, more than 12 are capped at 12 rows, and otherwise
        /// the list fits its rows: 7 items of height 14 give 102.
        /// </summary>
        private void UpdateCheckedListBoxHeight(CheckedListBox chlBox)
        {
            if (chlBox == null) return;
            if (chlBox.Items == null) return;
            var ccount = chlBox.Items.Count;
            if (ccount < 4)
            {
                chlBox.Height = 84;
            }
            else if (ccount > 12)
            {
                chlBox.Height = 12 * chlBox.ItemHeight + 4;
            }
            else
            {
                chlBox.Height = ccount * chlBox.ItemHeight + 4;
            }
        }

        /// <summary>
        /// Gap/sag, oil film, speed criteria and bearing load views are rendered by their own
        /// controls and copied as an image, ignoring fileFormat. Chart categories are exported by
        /// the chart to the clipboard in that format, and failures are shown in a message box.
        /// </summary>
        private void CopyChartImageToClipboard(FileFormat fileFormat)
        {
            try
            {
                Clipboard.Clear();
                var category = tscbCategory.Text;
                var stream = GetChartImageStream(category);
                if (stream != null)
                {
                    using (var image = System.Drawing.Image.FromStream(stream))
                    {
                        Clipboard.SetImage(image);
                    }
                }
                else
                {
                    chartResult.Export(fileFormat);
                }
            }
            catch(Exception exception)
            {
                MessageBox.Show($"Failed to copy the chart image to clipboard. {exception.Message}", "Copy To Clipboard", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Has the control for the category render itself and returns its image stream; chart
        /// categories return null so the caller uses the chart's own export.
        /// </summary>
        private Stream GetChartImageStream(string category)
        {
            if (category == GAPSAGNAME)
            {
                
                gapSagCtrl.GetPictrue();
                return gapSagCtrl.Image;
            }
            else if (category == OilFilmPressureChart)
            {
                oilFilmPressureChart.GetPictureHighResolution();
                return oilFilmPressureChart.Image;
            }
            else if (category == OperatingConditionsCriticalSpeedAnalysis)
            {
                lubricationCriteriaChart.GetPictureHighResolution();
                return lubricationCriteriaChart.Image;
            }
            else if (category == BEARINGLOADNAME)
            {
                resultantBearingForceChartCtrl.GetPicture();
                return resultantBearingForceChartCtrl.Image;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Writes the checked frequency labels into the frequency combo as "1;3", skipping "Select
        /// all", and for vibration and Campbell categories stores the zero-based modes on the first
        /// checked condition, so they are checked again when that condition is chosen later.
        /// </summary>
        private void RefreshWhenFrequenciesListBoxSelectedIndexChanged()
        {
            string frequenciesText = "";
            List<int> cks = new List<int>();
            for (int i = 1; i <= checkedListBoxFrequencies.Items.Count; i++)
            {
                if (checkedListBoxFrequencies.GetItemCheckState(i - 1) == CheckState.Checked)
                {
                    string tem = checkedListBoxFrequencies.Items[i - 1].ToString();
                    if (tem == SelectAll) continue;
                    frequenciesText += tem + " ";
                    // i is a 1-based row number and the rows start with "Select all", so i - 2 is
                    // the mode index: checked rows 1 and 3 give [0, 2].
                    cks.Add(i - 2);
                }
            }
            // The tooltip follows the category, since jack lists select jacks rather than modes.
            tscbFrequencies.ToolTipText = tscbCategory.Text == JACKLOADNAME ||
                tscbCategory.Text == JACKLOADINCLUDINGMAGNETICFORCE ? "Select jack index" : "Select vibratory mode(s)";
            frequenciesText = frequenciesText.Trim();
            frequenciesText = frequenciesText.Replace(" ", ";");
            tscbFrequencies.Items.Clear();
            tscbFrequencies.Items.Add(frequenciesText);
            tscbFrequencies.SelectedIndex = 0;
            if (checkedListBoxFrequencies.Items.Count > 0)
            {
                if(tscbCategory.Text == WHIRLINGVIBRATIONMODEFORWARD ||
                    tscbCategory.Text == WHIRLINGVIBRATIONMODEREVERSE ||
                    tscbCategory.Text == CAMPBELLDIAGRAM ||
                    tscbCategory.Text == AXIALVIBRATIONMODESHAPE)
                {
                    var selectedConditionIndexes = GetSelectedConditionIndexes();
                    if (selectedConditionIndexes.Count >= 1 && selectedConditionIndexes[0] - 1 >= 0)
                    {
                        if(tscbCategory.Text == CAMPBELLDIAGRAM)
                        {
                            // The arrays are written into the data model's operating conditions,
                            // which the check handler reads back through the results.
                            _results.DataModel.OperatingConditions[selectedConditionIndexes[0] - 1].CampbellDiagramModes = cks.ToArray();
                        }
                        else if(tscbCategory.Text == WHIRLINGVIBRATIONMODEFORWARD)
                        {
                            _results.DataModel.OperatingConditions[selectedConditionIndexes[0] - 1].WhirlingModesForward = cks.ToArray();
                        }
                        else if (tscbCategory.Text == WHIRLINGVIBRATIONMODEREVERSE)
                        {
                            _results.DataModel.OperatingConditions[selectedConditionIndexes[0] - 1].WhirlingModesReverse = cks.ToArray();
                        }
                        else if (tscbCategory.Text == AXIALVIBRATIONMODESHAPE)
                        {
                            _results.DataModel.OperatingConditions[selectedConditionIndexes[0] - 1].AxialVibrationModes = cks.ToArray();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refills the annotation combo with the checked condition numbers as ints, keeping the
        /// previous choice if it is still checked, adds HideGapSag for open-shaft deflections with
        /// exactly one checked condition, and adds "None" last. The conditions combo then shows
        /// "1;3".
        /// </summary>
        private void RefreshWhenConditionsListBoxSelectedValueChanged()
        {
            int preSelected = -1;
            if (tscbAnnotations.SelectedItem != null && tscbAnnotations.SelectedItem.ToString() != "None" && tscbAnnotations.SelectedItem.ToString() != HideGapSag)
            {
                // Items other than the two text entries are ints, so the cast only applies to
                // condition numbers.
                preSelected = (int)tscbAnnotations.SelectedItem;
            }
            tscbAnnotations.Items.Clear();
            string conditionsText = "";
            int times = 0;
            for (int i = 1; i <= checkedListBoxConditions.Items.Count; i++)
            {
                if (checkedListBoxConditions.GetItemCheckState(i - 1) == CheckState.Checked)
                {
                    conditionsText += i.ToString() + " ";
                    tscbAnnotations.Items.Add(i);

                    // Selecting the item raises the annotation handler, which redraws the chart.
                    if (i == preSelected)
                    {
                        tscbAnnotations.SelectedItem = i;
                    }
                    times++;
                }

            }
            conditionsText = conditionsText.Trim();
            conditionsText = conditionsText.Replace(" ", ";");
            tscbConditions.Items.Clear();
            tscbConditions.Items.Add(conditionsText);
            tscbConditions.SelectedIndex = 0;
            if (tscbCategory.Text == DEFLECTIONSOPENSHAFTVERTICAL)
            {
                if (times == 1)
                {
                    tscbAnnotations.Items.Add(HideGapSag);
                }
            }
            tscbAnnotations.Items.Add("None");
            // The frequency summary is refreshed as well, since it depends on the first checked
            // condition.
            RefreshWhenFrequenciesListBoxSelectedIndexChanged();
        }

        /// <summary>
        /// Redraws, then records which positions are checked so that later category changes and
        /// SelectLastView can restore them.
        /// </summary>
        private void RefreshWhenConditionsListBoxMouseUp()
        {
            
            RefreshResults();
            _lastResultItemsChecked.Clear();
            for (int i = 0; i < checkedListBoxConditions.Items.Count; i++)
            {
                if (checkedListBoxConditions.GetItemCheckState(i) == CheckState.Checked)
                {
                    _lastResultItemsChecked.Add(i);
                }
            }
        }

        #region Control Event
        /// <summary>
        /// Empties the combos and refills only the category combo with the categories of the chosen
        /// filter; no redraw happens until a category is picked.
        /// </summary>
        private void tscbResultFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            tscbCategory.Items.Clear();
            tscbConditions.Items.Clear();
            tscbFrequencies.Items.Clear();
            tscbAnnotations.Items.Clear();
            checkedListBoxConditions.ClearSelected();
            checkedListBoxFrequencies.ClearSelected();
            if(_results != null)
            CellStyles.SetResultCategory(tscbCategory, tscbResultFilter.Text, _results.GetAvailableGraphicResultTypes());
        }
        /// <summary>
        /// Rebuilds the condition list with the indeterminate marks for the new category, sets
        /// which toolbar items apply, re-checks the remembered conditions and redraws.
        /// </summary>
        private void tscbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateConditionListBox();
            chartResult.Data.Clear();
            chartResult.Series.Clear();
            checkedListBoxConditions.ClearSelected();
            checkedListBoxFrequencies.ClearSelected();
            _lastResultCategory = tscbCategory.Text;
            // Annotation choices only affect deflection, moment and stress charts.
            if (tscbCategory.Text.Contains("Deflections") ||
                    tscbCategory.Text.Contains("Moments") ||
                    tscbCategory.Text.Contains("Stresses"))
            {
                tscbAnnotations.Enabled = true;
            }
            else
            {
                tscbAnnotations.Enabled = false;
            }
            if (tscbCategory.Text == JACKLOADNAME ||
                tscbCategory.Text == JACKLOADINCLUDINGMAGNETICFORCE ||
                tscbCategory.Text == AXIALVIBRATIONMODESHAPE ||
                tscbCategory.Text == CAMPBELLDIAGRAM ||
                tscbCategory.Text == WHIRLINGVIBRATIONMODEFORWARD ||
                tscbCategory.Text == WHIRLINGVIBRATIONMODEREVERSE)
            {
                tscbFrequencies.Visible = true;
            }
            else
            {
                tscbFrequencies.Visible = false;
            }
            // The WPF-hosted charts have no chart axes to edit, and the speed criteria chart
            // cannot zoom.
            if (tscbCategory.Text == OilFilmPressureChart
                || tscbCategory.Text == OperatingConditionsCriticalSpeedAnalysis)
            {
                btnAxesSettings.Enabled = false;
            }
            else
            {
                btnAxesSettings.Enabled = true;
            }
            if (tscbCategory.Text == OperatingConditionsCriticalSpeedAnalysis)
            {
                btnZoom.Enabled = false;
            }
            else
            {
                btnZoom.Enabled = true;
            }
            // Each SetItemChecked raises the item-check handler, which for single-selection
            // categories unchecks the others and builds the frequency list. Vibration and Campbell
            // categories stop after the first remembered condition.
            for (int i = 0; i < checkedListBoxConditions.Items.Count; i++)
            {
                if (_lastResultItemsChecked.Contains(i))
                {
                    checkedListBoxConditions.SetItemChecked(i, true);
                    if(_lastResultCategory == WHIRLINGVIBRATIONMODEFORWARD ||
                         _lastResultCategory == WHIRLINGVIBRATIONMODEREVERSE ||
                        _lastResultCategory == CAMPBELLDIAGRAM ||
                        _lastResultCategory == AXIALVIBRATIONMODESHAPE)
                    {
                        break;
                    }
                }
            }
            // The frequency combo may have just become visible, so the list is moved under its new
            // position.
            checkedListBoxFrequencies.Location = new Point(tscbFrequencies.Bounds.Location.X, checkedListBoxFrequencies.Location.Y);
            RefreshWhenConditionsListBoxSelectedValueChanged();
            RefreshWhenFrequenciesListBoxSelectedIndexChanged();
            RefreshResults();
        }
        private void checkedListBoxConditions_MouseUp(object sender, MouseEventArgs e)
        {

            RefreshWhenConditionsListBoxMouseUp();
        }

        private void checkedListBoxConditions_SelectedValueChanged(object sender, EventArgs e)
        {
            RefreshWhenConditionsListBoxSelectedValueChanged();
        }

        private void asABitmapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyChartImageToClipboard(FileFormat.Bitmap);
        }

        private void asAMetafileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyChartImageToClipboard(FileFormat.EMF);
        }

        /// <summary>
        /// Exports the chart's data as text to the clipboard, whatever view is shown.
        /// </summary>
        private void asTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.Clear();
                chartResult.Export(FileFormat.Text);
            }
            catch (Exception exception)
            {
                MessageBox.Show($"Failed to export the chart as text. {exception.Message}", "Copy To Clipboard", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Views drawn by other controls go into an RTF report with the image and the title
        /// "category - Condition 1, 3", saved under a timestamped name in the temp folder and
        /// opened. The shaft drawing prints nothing. Chart categories open a landscape print
        /// preview with annotation boxes resized for the printer and the title extended, all
        /// restored afterwards.
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            var tmpCategroy = tscbCategory.Text.Trim();
            // The conditions summary "1;3" becomes "1, 3" in the report title.
            if (tscbConditions.SelectedItem != null && !string.IsNullOrEmpty(tscbConditions.SelectedItem.ToString()))
            {
                tmpCategroy = tmpCategroy + " - Condition " + tscbConditions.SelectedItem.ToString().Replace(";", ", ");
            }
            if (tscbCategory.Text == GAPSAGNAME)
            {
                var report = new RTFBuilder();
                report.SetHeader("");
                report.SetFooter("");
                gapSagCtrl.GetPictrue();

                report.AddImage(gapSagCtrl.Image, RTFAlignment.Center, tmpCategroy);
                var fileName = Path.Combine(FileVisitor.GetTempPath(),
                    "Report_ShaftAlignment_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");
                if (!report.Open(fileName))
                {
                    MessageBox.Show("Failed to open the report: " + fileName, "Open report",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (tscbCategory.Text == BEARINGLOADNAME)
            {
                var report = new RTFBuilder();
                report.SetHeader("");
                report.SetFooter("");
                resultantBearingForceChartCtrl.GetPicture();
                report.AddImage(resultantBearingForceChartCtrl.Image, RTFAlignment.Center, tmpCategroy);
                var fileName = Path.Combine(FileVisitor.GetTempPath(),
                  "Report_ShaftAlignment_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");
                if (!report.Open(fileName))
                {
                    MessageBox.Show("Failed to open the report: " + fileName, "Open report",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (tscbCategory.Text == OilFilmPressureChart)
            {
                var report = new RTFBuilder();
                report.SetHeader("");
                report.SetFooter("");
                oilFilmPressureChart.GetPictureHighResolution();
                report.AddImage(oilFilmPressureChart.Image, RTFAlignment.Center, tmpCategroy);
                var fileName = Path.Combine(FileVisitor.GetTempPath(),
                  "Report_ShaftAlignment_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");
                if (!report.Open(fileName))
                {
                    MessageBox.Show("Failed to open the report: " + fileName, "Open report",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (tscbCategory.Text == OperatingConditionsCriticalSpeedAnalysis)
            {
                var report = new RTFBuilder();
                report.SetHeader("");
                report.SetFooter("");
                lubricationCriteriaChart.GetPictureHighResolution();
                report.AddImage(lubricationCriteriaChart.Image, RTFAlignment.Center, tmpCategroy);
                var fileName = Path.Combine(FileVisitor.GetTempPath(),
                  "Report_ShaftAlignment_" + DateTime.Now.ToString("MM_dd_yyyy_HH_mm_ss") + ".rtf");
                if (!report.Open(fileName))
                {
                    MessageBox.Show("Failed to open the report: " + fileName, "Open report",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (tscbCategory.Text == SHAFTDRAWINGNAME)
            {

            }
            else
            {
                // Measurements come from the printer document before anything changes, and each
                // changed size is recorded for the restore in finally.
                this.chartResult.Printer.ForceColors = true;
                this.chartResult.Printer.Orientation = PageOrientation.Landscape;
                var printDocument = this.chartResult.Printer.Document;
                var bearingTextNormalHeight = GetAnnotationTextHeight(printDocument, _annotsBearingLoad);
                var bearingTextMultiHeight = GetAnnotationTextHeight(printDocument, _annotsBearingOffset);
                var jackTextSize = GetAnnotationTextSize(printDocument, _annotsJack);
                var gsTextSize = GetAnnotationTextSize(printDocument, _annotsGapSag);
                var campbellDiagramTextSize = GetAnnotationTextSize(printDocument, _annotsCampbellDiagram);
                var originalHeights = new List<KeyValuePair<AnnotationText, int>>();
                var originalJackSizes = new List<KeyValuePair<AnnotationText, Size>>();
                var originalGapSagSizes = new List<KeyValuePair<AnnotationText, Size>>();
                var originalCampbellDiagramSizes = new List<KeyValuePair<AnnotationText, Size>>();
                // The two bearing label collections share one list of original heights, and the
                // other collections each keep their own sizes.
                if (bearingTextNormalHeight > 0)
                    AdjustAnnotationTextHeight(_annotsBearingLoad, bearingTextNormalHeight, originalHeights);
                if (bearingTextMultiHeight > 0)
                    AdjustAnnotationTextHeight(_annotsBearingOffset, bearingTextMultiHeight, originalHeights);
                if (!jackTextSize.IsEmpty)
                    AdjustAnnotationTextSize(_annotsJack, jackTextSize, originalJackSizes);
                if (!gsTextSize.IsEmpty)
                    AdjustAnnotationTextSize(_annotsGapSag, gsTextSize, originalGapSagSizes);
                if (!campbellDiagramTextSize.IsEmpty)
                    AdjustAnnotationTextSize(_annotsCampbellDiagram, campbellDiagramTextSize, originalCampbellDiagramSizes);
                // The title is saved so it can be restored once the preview closes.
                var titleText = this.chartResult.Titles[0].Text;
                string refNote = "\r\n";
                if (_offsetVerticalRefShaftCenter)
                {
                    if (tscbCategory.Text == DEFLECTIONSVERTICAL || tscbCategory.Text == DEFLECTIONSOPENSHAFTVERTICAL)
                    {
                        refNote = "\r\nNOTE: Shaft center is used as reference point for bearing vertical offset (OffsetVertical)\r\n";
                    }
                }
                try
                {                  
                    //add the project name to the printed chart
                    this.chartResult.Titles[0].Text = titleText + refNote + _projectName;

                    using (PrintPreviewDialog preview = new PrintPreviewDialog())
                    {
                        preview.Document = printDocument;
                        // The preview height reuses the chart export width of 800.
                        preview.Size = new Size(1000, PrintChartExportWidthPx);
                        preview.ShowDialog();
                    }
                }
                finally
                {
                    // The finally block runs even if the preview fails, disposing the document and
                    // putting the title and annotation sizes back.
                    printDocument.Dispose();
                    this.chartResult.Titles[0].Text = titleText;
                    RestoreAnnotationTextHeight(originalHeights);
                    RestoreAnnotationTextSize(originalJackSizes);
                    RestoreAnnotationTextSize(originalGapSagSizes);
                    RestoreAnnotationTextSize(originalCampbellDiagramSizes);
                }
            }
        }

        // Records original sizes so they can be restored after printing.
        private void AdjustAnnotationTextSize(Annotations annotations, Size targetSize, List<KeyValuePair<AnnotationText, Size>> originalSizes)
        {
            // Nothing to resize or record for an empty collection.
            if (annotations == null || annotations.List == null || annotations.List.Count == 0) return;

            if (targetSize.IsEmpty) return;
            foreach (var anno in annotations.List)
            {
                var textAnno = anno as AnnotationText;
                // Only visible text annotations are changed, and each one's original size is
                // recorded first.
                if (textAnno != null && textAnno.Visible)
                {
                    originalSizes.Add(new KeyValuePair<AnnotationText, Size>(textAnno, new Size(textAnno.Width, textAnno.Height)));
                    textAnno.Width = targetSize.Width;
                    textAnno.Height = targetSize.Height;
                }
            }
        }

        /// <summary>
        /// Sets every visible text annotation to the target height, recording the old height first;
        /// an empty collection or a non-positive height leaves everything unchanged.
        /// </summary>
        private void AdjustAnnotationTextHeight(Annotations annotations, int targetHeight, List<KeyValuePair<AnnotationText, int>> originalHeights)        {
            if (annotations == null || annotations.List == null || annotations.List.Count == 0) return;

            if (targetHeight <= 0) return;
            foreach (var anno in annotations.List)
            {
                var textAnno = anno as AnnotationText;
                if (textAnno != null && textAnno.Visible)
                {
                    originalHeights.Add(new KeyValuePair<AnnotationText, int>(textAnno, textAnno.Height));
                    textAnno.Height = targetHeight;
                }
            }
        }

        /// <summary>
        /// Puts the recorded heights back; a null or empty list does nothing.
        /// </summary>
        private static void RestoreAnnotationTextHeight(List<KeyValuePair<AnnotationText, int>> originalHeights)
        {
            if (originalHeights == null || originalHeights.Count == 0) return;

            foreach (var item in originalHeights)
            {
                if (item.Key != null)
                {
                    item.Key.Height = item.Value;
                }
            }
        }

        /// <summary>
        /// Puts recorded widths and heights back in the same way.
        /// </summary>
        private static void RestoreAnnotationTextSize(List<KeyValuePair<AnnotationText, Size>> originalSizes)
        {
            if (originalSizes == null || originalSizes.Count == 0) return;

            foreach (var item in originalSizes)
            {
                if (item.Key != null)
                {
                    item.Key.Width = item.Value.Width;
                    item.Key.Height = item.Value.Height;
                }
            }
        }

        /// <summary>
        /// Measures, in the printer's graphics context, the visible annotation whose longest line
        /// is the longest, and returns its extent plus 6 px. For vertical text (Orientation 1) the
        /// measured width is the height needed. Returns 0 when nothing visible has text.
        /// </summary>
        private int GetAnnotationTextHeight(PrintDocument printDocument, Annotations annotations)
        {
            if (annotations == null || annotations.List == null || annotations.List.Count == 0)
                return 0;

            AnnotationText refAnno = null;
            string longestText = null;
            var longestLineLength = -1;
            foreach (var anno in annotations.List)
            {
                var textAnno = anno as AnnotationText;
                if (textAnno == null || !textAnno.Visible) continue;

                var annoText = textAnno.Text;
                if (string.IsNullOrWhiteSpace(annoText)) continue;

                // Lines are split on any newline form, so labels joined by the bearing merge are
                // compared line by line.
                var lines = annoText.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
                var annoLongestLine = 0;
                foreach (var line in lines)
                {
                    if (line.Length > annoLongestLine)
                        annoLongestLine = line.Length;
                }
                if (annoLongestLine > longestLineLength)
                {
                    longestText = annoText;
                    refAnno = textAnno;
                    longestLineLength = annoLongestLine;
                }
            }

            if (string.IsNullOrWhiteSpace(longestText) || refAnno == null)
                return 0;

            float fittedTextLength = 0;
            Graphics measurementGraphics = null;
            try
            {
                // Printer document needs a printer-visible measurement context; fall back to control graphics if unavailable.
                if (printDocument != null && printDocument.PrinterSettings != null)
                {
                    measurementGraphics = printDocument.PrinterSettings.CreateMeasurementGraphics();
                }
            }
            catch
            {
                measurementGraphics = null;
            }

            try
            {
                if (measurementGraphics == null)
                {
                    // When no printer graphics could be created, the control's own graphics is
                    // used for measuring.
                    measurementGraphics = this.CreateGraphics();
                }

                var annoFont = refAnno.Font ?? this.Font;
                var measuredSize = measurementGraphics.MeasureString(longestText, annoFont);
                // Vertical labels are rotated, so their measured width becomes the needed height.
                fittedTextLength = refAnno.Orientation == 1 ? measuredSize.Width : measuredSize.Height;
            }
            finally
            {
                if (measurementGraphics != null)
                {
                    measurementGraphics.Dispose();
                }
            }

            // Small padding keeps printed edges from clipping.
            return (int)Math.Ceiling(fittedTextLength) + 6;
        }

        /// <summary>
        /// Returns the largest width and largest height over all visible text annotations, swapping
        /// the axes for vertical text, each rounded up with 6 px padding: 80.2×12.5 gives 87×19.
        /// Returns Size.Empty when nothing was measured.
        /// </summary>
        private Size GetAnnotationTextSize(PrintDocument printDocument, Annotations annotations)
        {
            if (annotations == null || annotations.List == null || annotations.List.Count == 0)
                return Size.Empty;

            float maxWidth = 0;
            float maxHeight = 0;
            Graphics measurementGraphics = null;
            try
            {
                if (printDocument != null && printDocument.PrinterSettings != null)
                {
                    measurementGraphics = printDocument.PrinterSettings.CreateMeasurementGraphics();
                }
            }
            catch
            {
                measurementGraphics = null;
            }

            try
            {
                if (measurementGraphics == null)
                {
                    measurementGraphics = this.CreateGraphics();
                }

                foreach (var anno in annotations.List)
                {
                    var textAnno = anno as AnnotationText;
                    if (textAnno == null || !textAnno.Visible) continue;
                    string annoText = textAnno.Text;
                    if (string.IsNullOrWhiteSpace(annoText)) continue;

                    var annoFont = textAnno.Font ?? this.Font;
                    var measuredSize = measurementGraphics.MeasureString(annoText, annoFont);
                    bool vertical = textAnno.Orientation == 1;
                    var textWidth = vertical ? measuredSize.Height : measuredSize.Width;
                    var textHeight = vertical ? measuredSize.Width : measuredSize.Height;
                    if (textWidth > maxWidth) maxWidth = textWidth;
                    if (textHeight > maxHeight) maxHeight = textHeight;
                }
            }
            finally
            {
                if (measurementGraphics != null)
                {
                    measurementGraphics.Dispose();
                }
            }

            if (maxWidth <= 0 || maxHeight <= 0)
                return Size.Empty;

            return new Size((int)Math.Ceiling(maxWidth) + 6, (int)Math.Ceiling(maxHeight) + 6);
        }
        /// <summary>
        /// The legend button acts on the hosted WPF chart when one of those categories is shown.
        /// </summary>
        private void btnLegendBox_Click(object sender, EventArgs e)
        {
            if (tscbCategory.Text == OilFilmPressureChart)
            {
                oilFilmPressureChart.SetLegendBoxVisibility(btnLegendBox.Checked);
            }
            else if(tscbCategory.Text == OperatingConditionsCriticalSpeedAnalysis)
            {
                lubricationCriteriaChart.SetLegendBoxVisibility(btnLegendBox.Checked);
            }
            else
            {
                chartResult.LegendBox.Visible = btnLegendBox.Checked;
            }
        }

        /// <summary>
        /// For chart categories, the first click turns zoom mode on and later clicks zoom back to
        /// 100%; the oil film chart gets the button state instead.
        /// </summary>
        private void btnZoom_Click(object sender, EventArgs e)
        {
            if (tscbCategory.Text == OilFilmPressureChart)
            {
                oilFilmPressureChart.Zoom(btnZoom.Checked);
            }
            else
            {
                if (!chartResult.Zoom)
                {
                    chartResult.Zoom = true;
                }
                else
                {
                    chartResult.ZoomToPercentage(100);
                }
            }
        }

        /// <summary>
        /// Opens the chart's own property dialog for the axis; user changes raise ChangedByUser,
        /// which re-places the Campbell labels.
        /// </summary>
        private void xAxisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chartResult.ShowPropertiesDialog(chartResult.AxisX, 2);
        }

        private void yAxisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            chartResult.ShowPropertiesDialog(chartResult.AxisY, 2);
        }
        #endregion

        /// <summary>
        /// Keeps the empty-state label centred and refits the toolbar combos to the new width.
        /// </summary>
        private void ChartResultCtrl_Resize(object sender, EventArgs e)
        {
            int panelLocationX = this.Width / 2 - lblNoDataAvailable.Width / 2;
            int panelLocationY = this.Height / 2 - lblNoDataAvailable.Height / 2;

            lblNoDataAvailable.Left = panelLocationX; // Position horizontally
            lblNoDataAvailable.Top = panelLocationY; // Position vertically
            EnsureToolbarComboWidths();
        }

        /// <summary>
        /// Axis edits and zooms move the Campbell curve end points relative to the axes, so their
        /// labels are placed again.
        /// </summary>
        private void chartResults_ChangedByUser(object sender, EventArgs e)
        {
            RefreshAnnotationsForCampbellDiagram(tscbCategory.Text);
        }

        /// <summary>
        /// Indeterminate items are conditions without results and cannot be changed. For
        /// single-selection categories every other checkable item is unchecked; for jack, vibration
        /// and Campbell categories the frequency list is rebuilt for the newly checked condition.
        /// </summary>
        private void checkedListBoxConditions_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.CurrentValue == CheckState.Indeterminate)
            {
                e.NewValue = CheckState.Indeterminate;
                return;
            }
            if (tscbCategory.Text == DEFLECTIONSOPENSHAFTVERTICAL || 
                tscbCategory.Text == BEARINGLOADNAME ||
                tscbCategory.Text == GAPSAGNAME ||
                tscbCategory.Text == JACKLOADNAME ||
                tscbCategory.Text == JACKLOADINCLUDINGMAGNETICFORCE ||
                tscbCategory.Text == WHIRLINGVIBRATIONMODEFORWARD ||
                tscbCategory.Text == WHIRLINGVIBRATIONMODEREVERSE ||
                tscbCategory.Text == CAMPBELLDIAGRAM ||
                tscbCategory.Text == OilFilmPressureChart ||
                tscbCategory.Text == AXIALVIBRATIONMODESHAPE)
            {
                for (int i = 0; i < checkedListBoxConditions.Items.Count; i++)
                {
                    if (checkedListBoxConditions.GetItemCheckState(i) != CheckState.Indeterminate && i != e.Index)
                    {
                        checkedListBoxConditions.SetItemCheckState(i, CheckState.Unchecked);
                    }
                }
                if (tscbCategory.Text == JACKLOADNAME ||
                    tscbCategory.Text == JACKLOADINCLUDINGMAGNETICFORCE ||
                    tscbCategory.Text == WHIRLINGVIBRATIONMODEFORWARD ||
                    tscbCategory.Text == WHIRLINGVIBRATIONMODEREVERSE ||
                    tscbCategory.Text == CAMPBELLDIAGRAM ||
                    tscbCategory.Text == AXIALVIBRATIONMODESHAPE)
                {
                    // Unchecking a condition leaves the frequency list empty.
                    checkedListBoxFrequencies.Items.Clear();
                    if (e.NewValue == CheckState.Checked)
                    {
                        var times = 0;
                        // The count comes from the curve result whose name contains the category
                        // and whose condition Index is this row + 1; the last match wins.
                        foreach (var curveResult in _results.CurveResults)
                        {
                            if (curveResult.Name.Contains(tscbCategory.Text) && curveResult.OperatingCondition.Index == e.Index + 1)
                            {
                                times = curveResult.SeriesCount;
                            }
                        }
                        if (tscbCategory.Text == JACKLOADNAME ||
                     tscbCategory.Text == JACKLOADINCLUDINGMAGNETICFORCE)
                        {
                            // Jack curves come in pairs per jack, so six series give three jacks.
                            times /= 2;
                        }
                        else if (tscbCategory.Text == CAMPBELLDIAGRAM)
                        {
                            // Campbell diagrams use the condition's configured number of
                            // frequencies instead of a series count.
                            var oc = _results.OperatingConditions[e.Index];
                            if(oc != null)
                            {
                                times = oc.NumberOfFrequencies;
                            }
                        }

                        if ( tscbCategory.Text == WHIRLINGVIBRATIONMODEFORWARD ||
                        tscbCategory.Text == WHIRLINGVIBRATIONMODEREVERSE ||
                        tscbCategory.Text == CAMPBELLDIAGRAM ||
                        tscbCategory.Text == AXIALVIBRATIONMODESHAPE)
                        {
                            checkedListBoxFrequencies.Items.Add(SelectAll);

                        }
                        // Labels are 1-based, so row k (after "Select all") is mode k - 1.
                        for (int i = 1; i <= times; i++)
                        {
                            checkedListBoxFrequencies.Items.Add(i.ToString(CultureInfo.InvariantCulture));
                        }

                        // Modes stored earlier on this condition are checked again.
                        if (tscbCategory.Text == WHIRLINGVIBRATIONMODEFORWARD)
                        {
                            SetCheckedVibrationModesBasedOnSettingInUI(times, _results.OperatingConditions[e.Index].WhirlingModesForward);
                        }
                        else if (tscbCategory.Text == WHIRLINGVIBRATIONMODEREVERSE)
                        {
                            SetCheckedVibrationModesBasedOnSettingInUI(times, _results.OperatingConditions[e.Index].WhirlingModesReverse);
                        }
                        else if (tscbCategory.Text == AXIALVIBRATIONMODESHAPE)
                        {
                            SetCheckedVibrationModesBasedOnSettingInUI(times, _results.OperatingConditions[e.Index].AxialVibrationModes);
                        }
                        else if (tscbCategory.Text == CAMPBELLDIAGRAM)
                        {
                            SetCheckedVibrationModesBasedOnSettingInUI(times, _results.OperatingConditions[e.Index].CampbellDiagramModes);
                        }
                        else if (checkedListBoxFrequencies.Items.Count > 0)
                        {
                            // Jack lists start with the first jack checked.
                            checkedListBoxFrequencies.SetItemChecked(0, true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// "None", or no selection, turns annotations off; HideGapSag, or no selection, turns
        /// gap/sag text off; a condition number keeps both on and picks the condition whose bearing
        /// clearances are drawn. The chart is then redrawn and the index remembered.
        /// </summary>
        private void tscbAnnotations_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tscbAnnotations.SelectedItem == null || tscbAnnotations.SelectedItem.ToString() == "None")
            {
                _showAnnotations = false;
            }
            else
            {
                _showAnnotations = true;
            }
            if (tscbAnnotations.SelectedItem == null || tscbAnnotations.SelectedItem.ToString() == HideGapSag)
            {
                _showGapsagAnnotations = false;
            }
            else
            {
                _showGapsagAnnotations = true;
            }
            SetChartResults("", null, null, false, Settings.Default.IsColorPrint);
            _lastAnnotationIndex = tscbAnnotations.SelectedIndex;
        }
        /// <summary>
        /// Toggles the condition list under its combo, at least 180 scaled pixels wide, with a
        /// height that fits its item count, and brings it to the front with focus.
        /// </summary>
        private void tscbConditions_Click(object sender, EventArgs e)
        {
            checkedListBoxConditions.Visible = !(checkedListBoxConditions.Visible);
            if (checkedListBoxConditions.Visible)
            {
                var tscbConditionsAbsolutelocation = tscbConditions.Bounds;
                var xy = toolStrip1.Location;
                checkedListBoxConditions.Location = new Point(xy.X + tscbConditionsAbsolutelocation.X,
                    xy.Y + toolStrip1.Height);
                checkedListBoxConditions.Width = Math.Max(ScaleByCurrentDpi(180), tscbConditionsAbsolutelocation.Width);
                UpdateCheckedListBoxHeight(checkedListBoxConditions);
                checkedListBoxConditions.Focus();
                checkedListBoxConditions.Select();
                checkedListBoxConditions.BringToFront();
            }
        }

        /// <summary>
        /// Same toggle for the frequency list, at least 75 scaled pixels wide.
        /// </summary>
        private void tscbFrequencies_Click(object sender, EventArgs e)
        {
            checkedListBoxFrequencies.Visible = !(checkedListBoxFrequencies.Visible);
            if (checkedListBoxFrequencies.Visible)
            {
                var tscbFrequenciesAbsolutelocation = tscbFrequencies.Bounds;
                var xy = toolStrip1.Location;
                checkedListBoxFrequencies.Location = new Point(xy.X + tscbFrequenciesAbsolutelocation.X,
                    xy.Y + toolStrip1.Height);
                checkedListBoxFrequencies.Width = Math.Max(ScaleByCurrentDpi(75), tscbFrequenciesAbsolutelocation.Width);
                UpdateCheckedListBoxHeight(checkedListBoxFrequencies);
                checkedListBoxFrequencies.Focus();
                checkedListBoxFrequencies.Select();
                checkedListBoxFrequencies.BringToFront();
            }
        }

        private void checkedListBoxFrequencies_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshWhenFrequenciesListBoxSelectedIndexChanged();
        }

        /// <summary>
        /// Closing the list redraws with the current frequencies, as long as anything is checked.
        /// </summary>
        private void checkedListBoxFrequencies_MouseUp(object sender, MouseEventArgs e)
        {
            checkedListBoxFrequencies.Visible = false;
            SetGapSagResults(true, null);
            SetResultantBearingForceResults(null);
            this.chartResult.Data.Clear();
            this.chartResult.Series.Clear();
            if (checkedListBoxFrequencies.CheckedIndices.Count > 0 || checkedListBoxConditions.CheckedIndices.Count > 0)
            {
                this.SetResults();
            }
        }

        /// <summary>
        /// Jack lists allow a single jack. For vibration and Campbell lists, "Select all" checks or
        /// unchecks every mode, and changing another row while it is checked marks it
        /// indeterminate.
        /// </summary>
        private void checkedListBoxFrequencies_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (tscbCategory.Text == JACKLOADNAME ||
                tscbCategory.Text == JACKLOADINCLUDINGMAGNETICFORCE)
            {
                for (int i = 0; i < checkedListBoxFrequencies.CheckedIndices.Count; i++)
                {
                    if (checkedListBoxFrequencies.CheckedIndices[i] != e.Index)
                    {
                        checkedListBoxFrequencies.SetItemChecked(checkedListBoxFrequencies.CheckedIndices[i], false);
                    }
                }
            }
            else if (tscbCategory.Text == WHIRLINGVIBRATIONMODEFORWARD ||
                                    tscbCategory.Text == WHIRLINGVIBRATIONMODEREVERSE ||
                tscbCategory.Text == CAMPBELLDIAGRAM ||
                tscbCategory.Text == AXIALVIBRATIONMODESHAPE)
            {
                // Row 0 is "Select all"; the other rows are set to its new state.
                if (e.Index == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        for (var i = 1; i < checkedListBoxFrequencies.Items.Count; ++i)
                        {
                            checkedListBoxFrequencies.SetItemChecked(i, true);
                        }
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        for (var i = 1; i < checkedListBoxFrequencies.Items.Count; ++i)
                        {
                            checkedListBoxFrequencies.SetItemChecked(i, false);
                        }
                    }
                }
                else if(checkedListBoxFrequencies.GetItemCheckState(0) == CheckState.Checked)
                {
                    // An indeterminate "Select all" signals that only part of the modes is
                    // checked.
                    checkedListBoxFrequencies.SetItemCheckState(0, CheckState.Indeterminate);
                }
            }
        }
    }
}
