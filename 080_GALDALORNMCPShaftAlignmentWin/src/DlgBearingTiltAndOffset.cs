/*
 * Lets the user set the vertical offsets of one bearing group from a start offset at the first
 * real bearing plus a first slope and an optional second slope in mm/m, writing the results
 * straight into the Bearing objects of the caller's list. The constructor may wrap that list with
 * aft and forward chamfering end points, then UpdateUserInterface fills the spinners and snapshots
 * positions and original offsets, and SetChartResult draws the original and adjusted series. A
 * spinner change runs RefreshResult, which first rewrites every offset in CreateAdjustOffsetLine
 * and then redraws. A grid edit of an offset instead saves that value and pushes the offsets into
 * a group in a cloned model to read slopes and end-point offsets back. The flags _isUpdatingUi and
 * _isInitializing stop these two paths from triggering each other or running during construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.Brix.Units;
using ChartFX.WinForms;
using ChartFX.WinForms.Adornments;
using ChartFX.WinForms.DataProviders;
using GALDALOR.NMCP.Common.MVVM;
using ChartFX.WinForms.Annotation;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Dialog that sets the vertical offsets of a bearing group from a start offset and one or two
    /// slopes. It shows the offsets when opened and the adjusted offsets in a chart and a grid.
    /// </summary>
    public class DlgBearingTiltAndOffset : Form
    {
        /// <summary>
        /// Source of the bearing group, of the unit quantity used by the grid helpers, and of the
        /// clone used after grid edits.
        /// </summary>
        private readonly DataModel _model;
        private readonly NumberFormats _numberFormats;
        /// <summary>
        /// Order of entries: aft end point (chamfering only), the real bearings in the given order,
        /// then the forward end point (chamfering only).
        /// </summary>
        private readonly List<Bearing> _bearingsFacade;
        /// <summary>
        /// True only when a group was found for the first bearing and that group has chamfering on;
        /// decides whether end points exist and whether the chart has six series or two.
        /// </summary>
        private readonly bool _astbWithChamfering;
        private bool _cell1ValueChanged = false;
        /// <summary>
        /// Set while code itself assigns spinner values, so the ValueChanged and Validating
        /// handlers return at once instead of recomputing.
        /// </summary>
        private bool _isUpdatingUi;
        /// <summary>
        /// Start offset in SI units taken from the offset spinner; recomputed on each
        /// CreateAdjustOffsetLine call.
        /// </summary>
        private double _adjustOffset;
        /// <summary>
        /// Offsets in "Length (very small)" display units, parallel to the facade and taken once
        /// when the dialog opens.
        /// </summary>
        private double[] _originalBearingOffset;
        /// <summary>
        /// Same layout as the original offsets, but refilled from the current bearing offsets on
        /// every SetChartResult call.
        /// </summary>
        private double[] _adjustBearingsOffset;
        /// <summary>
        /// Facade positions in "Length (large)" display units; the chart X values and the axis
        /// range come from these.
        /// </summary>
        private double[] _position;
        /// <summary>
        /// Group of the first passed bearing, or null; when set, it supplies the opening slopes and
        /// the chamfering end-point offsets.
        /// </summary>
        private readonly BearingGroup _bearingGroup;
        /// <summary>
        /// Group found in a model clone during the latest grid edit; the spinners read their slopes
        /// back from it.
        /// </summary>
        private BearingGroup _bearingGroupForSlope;
        /// <summary>
        /// Unit header names appended to the axis titles.
        /// </summary>
        private string _yUnit;
        private string _xUnit;
        /// <summary>
        /// True only while the constructor runs; the grid's CellValueChanged handler checks it
        /// before redrawing or touching the model clone.
        /// </summary>
        private readonly bool _isInitializing;
        private int _aftEndSupport = 0;

        private IContainer components;
        private GroupBox groupBox1;
        private Label lblFirstSlope;
        private Label lblCalculatedOffset;
        private Label lblSlopeDescription;
        private Button btnOK;
        private Button btnCancel;
        private NumericUpDown numFirstSlope;
        private NumericUpDown numBearingOffset;
        private Label lblFirstSlopeUnit;
        private Label lblOffset;
        private NMCPDataGridView dgvCalculatedOffset;
        private Label lblBearingOffset;
        private Chart chart1;
        private BindingSource bearingBindingSource;
        private NumericUpDown numSecondSlope;
        private Label lblSecondSlopeUnit;
        private Label lblSecondSlope;
        private DataGridViewTextBoxColumn colIndex;
        private DataGridViewTextBoxColumn colDescription;
        private DataGridViewTextBoxColumn colPosition;
        private DataGridViewTextBoxColumn colOffset;
        private DataGridViewTextBoxColumn colClearance;
        
        /// <summary>
        /// Takes the selected bearings, modifies the passed list when chamfering applies, and
        /// leaves all later offset changes on those same Bearing objects.
        /// </summary>
        public DlgBearingTiltAndOffset(List<Bearing> bearings, DataModel m, NumberFormats nF)
        {
            _isInitializing = true;
            _model = m;
            _numberFormats = nF;
            // Requires at least one bearing; an empty list throws here.
            _bearingGroup = _model.FindBearingGroup(bearings[0]);
            if (_bearingGroup != null)
            {
                _astbWithChamfering = _bearingGroup.WithChamfering;
            }
            // The facade is the caller's own list, so the two end points inserted below also
            // appear in the caller's list.
            _bearingsFacade = bearings;
            // Reached only when a group was found, because the flag stays false otherwise, so the
            // _bearingGroup calls in this block never run on null.
            if (_astbWithChamfering)
            {
                var aftEndBearing = new Bearing();
                var aftEndBearingDescription = "Aft end";
                aftEndBearing.Description = aftEndBearingDescription;
                // Aft end point = first bearing position minus its aft extension minus its
                // chamfering length. For example, 10 - 0.5 - 0.2 = 9.3.
                aftEndBearing.Position.Amount = bearings[0].Position.Amount - bearings[0].AftExtension.Amount - bearings[0].ChamferingLength.Amount;
                aftEndBearing.OffsetVertical = _bearingGroup.GetChamferingPointVerticalOffset(true);
                var fwdEndBearing = new Bearing();
                var fwdEndBearingDescription = "Fwd end";
                fwdEndBearing.Description = fwdEndBearingDescription;
                // Both end points use the first bearing's chamfering length.
                fwdEndBearing.Position.Amount = bearings[bearings.Count - 1].Position.Amount + bearings[bearings.Count - 1].FwdExtension.Amount + bearings[0].ChamferingLength.Amount;
                fwdEndBearing.OffsetVertical = _bearingGroup.GetChamferingPointVerticalOffset(false);
                _bearingsFacade.Insert(0, aftEndBearing);
                _bearingsFacade.Add(fwdEndBearing);
                // Facade index of the first real bearing: 1 when the end points were inserted,
                // otherwise 0.
                _aftEndSupport = 1;
            }

            // UpdateUserInterface must run before SetChartResult, because it allocates the offset
            // and position arrays that SetChartResult fills and reads.
            InitializeComponent();
            UpdateUserInterface();
            SetChartResult(_bearingsFacade);
            // Binding to the facade makes the end points appear as the first and last grid rows
            // when chamfering is on.
            bearingBindingSource.DataSource = _bearingsFacade;
            Common.Win.CellStyles.FormatDialog(this);
            NMCPDataGridView.FormatDataGridViewTwoRowHeader(dgvCalculatedOffset);

            // The columns are re-added in a fixed order: index, description, position, offset,
            // clearance.
            dgvCalculatedOffset.Columns.Clear();
            dgvCalculatedOffset.Columns.Add(colIndex);
            dgvCalculatedOffset.Columns.Add(colDescription);
            dgvCalculatedOffset.Columns.Add(colPosition);
            dgvCalculatedOffset.Columns.Add(colOffset);
            dgvCalculatedOffset.Columns.Add(colClearance);

            colIndex.ReadOnly = true;
            colDescription.ReadOnly = true;
            colPosition.ReadOnly = true;
            // Offset is the only editable column, overriding the read-only flag set in
            // InitializeComponent.
            colOffset.ReadOnly = false;
            colClearance.ReadOnly = true;

            // Each tag holds the unit category name of its column, the same names this class
            // passes to UnitSettingMgr.
            colPosition.Tag = "Length (large)";
            colOffset.Tag = "Length (very small)";
            colClearance.Tag = "Length (very small)";

            Model.CellStyles.HeaderTextChangedTwoRowHeader(dgvCalculatedOffset, _model.UnitQuantity);

            // Cleared last, so that CellValueChanged events raised while the grid is bound and its
            // columns rebuilt do not redraw the chart or rewrite offsets.
            _isInitializing = false;
        }

        /// <summary>
        /// Reads unit settings, sizes the three arrays to the facade, and sets the spinners from
        /// the group or from a slope derived from the bearings. Every spinner assignment here
        /// happens while _isUpdatingUi is set.
        /// </summary>
        private void UpdateUserInterface()
        {
            // Suppresses the spinner ValueChanged handlers. Otherwise each assignment below would
            // rerun CreateAdjustOffsetLine and overwrite the bearing offsets with half-loaded
            // values.
            _isUpdatingUi = true;
            // Header names of the unit settings, appended to the chart axis titles.
            _xUnit = UnitSettingMgr.GetUnitHeaderName("Length (large)");
            _yUnit = UnitSettingMgr.GetUnitHeaderName("Length (very small)");
            lblOffset.Text = UnitSettingMgr.GetUnitHeaderName("Length (very small)");
            // All three spinners share the decimals of "Length (very small)", including the two
            // slope spinners shown in mm/m.
            numFirstSlope.DecimalPlaces = numSecondSlope.DecimalPlaces = numBearingOffset.DecimalPlaces = UnitSettingMgr.FindUnitSetting("Length (very small)").Decimals;
            if (numBearingOffset.DecimalPlaces != 0)
            {
                // Step is one unit in the last shown decimal, e.g. 2 decimals gives 0.01. With 0
                // decimals the existing increment is kept.
                numFirstSlope.Increment = numSecondSlope.Increment = numBearingOffset.Increment = Convert.ToDecimal(1 / (Math.Pow(10, numBearingOffset.DecimalPlaces)));
            }
            // Sized to the facade count, so with chamfering each array holds two more entries than
            // there are real bearings.
            _originalBearingOffset = new double[_bearingsFacade.Count];
            _adjustBearingsOffset = new double[_bearingsFacade.Count];
            _position = new double[_bearingsFacade.Count];
            // With end points inserted the count is always above 2, so only the slope-change
            // bearing decides.
            numSecondSlope.Enabled = SlopeChangeBearingIndex >= 0 && _bearingsFacade.Count > 2;
            // Shows the first real bearing's offset, not the aft end point's. Values outside the
            // ±1,000,000 spinner range throw.
            numBearingOffset.Value = (decimal)UnitSettingMgr.GetDisplayAmount(_bearingsFacade[_aftEndSupport].OffsetVertical.Amount * Length.Meter, "Length (very small)");
            // The initial values of the slopes should be the actual values, not the default value.
            if (_bearingGroup != null)
            {
                // Convert.ToDecimal of the group's double slope; a value outside the ±1,000,000
                // spinner range throws.
                numFirstSlope.Value = Convert.ToDecimal(_bearingGroup.FirstSlope);
                numSecondSlope.Value = Convert.ToDecimal(_bearingGroup.SecondSlope);
            }
            else
            {
                // Without a group, a single slope is used only if every adjacent pair matches the
                // first-to-last slope within 1e-6. Otherwise it starts at 0, and the second slope
                // keeps its default.
                var tempBearingGroup = new BearingGroup(_model != null && _model.UseShaftCenterAsBearingVerticalOffsetRef);
                // Starts with the slope between the first and last facade entries.
                var initialSlop = tempBearingGroup.GetSlope(_bearingsFacade[0], _bearingsFacade[_bearingsFacade.Count - 1]);
                // Example: pair slopes 0.5, 0.5, 0.5 with an end-to-end slope of 0.5 keep 0.5; if
                // one pair gives 0.7 the loop sets 0 and stops.
                for (int i = 0; i < _bearingsFacade.Count - 1; i++)
                {
                    if (Math.Abs(initialSlop - tempBearingGroup.GetSlope(_bearingsFacade[i], _bearingsFacade[i + 1])) >= 1e-6)
                    {
                        initialSlop = 0;
                        break;
                    }
                }

                numFirstSlope.Value = Convert.ToDecimal(initialSlop);
            }

            // UpdateUserInterface runs only from the constructor, so the "original" series is a
            // snapshot taken when the dialog opens.
            for (int i = 0; i < _bearingsFacade.Count; i++)
            {
                // Positions are multiplied by Length.Meter to form a quantity before conversion to
                // the display unit.
                _position[i] = UnitSettingMgr.GetDisplayAmount(_bearingsFacade[i].Position.Amount * Length.Meter, "Length (large)");
                _originalBearingOffset[i] = UnitSettingMgr.GetDisplayAmount(_bearingsFacade[i].OffsetVertical.Amount * Length.Meter, "Length (very small)");
            }
            _isUpdatingUi = false;
        }

        #region Property
        /// <summary>
        /// Grid edits also change it, because the edit handler writes the first real bearing's
        /// offset back into the offset spinner.
        /// </summary>
        public double AdjustedOffset
        {
            // Convert the offset amount from display value to SI value based on the unit setting.
            // The current amount is the display value, the displayed quantity is SI base unit.
            get =>
                Convert.ToDouble(numBearingOffset.Value) * UnitSettingMgr.FindUnitSetting("Length (very small)").CurrentQuantity.Amount;
        }

        /// <summary>
        /// Raw spinner value in mm/m, with no unit conversion.
        /// </summary>
        public double FirstSlope
        {
             get => Convert.ToDouble(numFirstSlope.Value);
        }

        /// <summary>
        /// Returns the spinner value even when that spinner is disabled.
        /// </summary>
        public double SecondSlope
        {
            get => Convert.ToDouble(numSecondSlope.Value);
        }

        /// <summary>
        /// Recomputed on every access from the facade, so the index includes the aft end point when
        /// chamfering is on.
        /// </summary>
        private int SlopeChangeBearingIndex => SaUtilities.SlopeChangeBearingIndex(_bearingsFacade);
        #endregion Property

        /// <summary>
        /// Builds a green-bordered, movable and resizable text note anchored at chart coordinates,
        /// drawn before the series; a new font is created on each call.
        /// </summary>
        private AnnotationText ShowAnnotationForChamfering(double positionX, double positionY)
        {
            var textAnnotation = new AnnotationText("The dot lines represent chamfering length at bearing each end.");
            textAnnotation.Border.Color = Color.Green;
            textAnnotation.AllowMove = true;
            textAnnotation.AllowModify = true;
            textAnnotation.Color = Color.Transparent;
            textAnnotation.PaintBefore = true;
            textAnnotation.Font = new Font("Verdana", 8);
            textAnnotation.Align = StringAlignment.Near;
            textAnnotation.LineAlignment = StringAlignment.Near;
            textAnnotation.Attach(positionX, positionY);
            textAnnotation.Visible = true;
            return textAnnotation;
        }

        /// <summary>
        /// With chamfering there are six series. Series 0 and 1 hold only the real bearings; series
        /// 2-5 are dotted two-point segments joining each end point to its neighbouring bearing.
        /// </summary>
        private void SetChartResult(List<Bearing> lstBearings)
        {
            // Copies the offsets now held by the bearings, as just written by
            // CreateAdjustOffsetLine or by a grid edit, into the adjusted array.
            for (int i = 0; i < lstBearings.Count; i++)
            {
                _adjustBearingsOffset[i] = UnitSettingMgr.GetDisplayAmount(lstBearings[i].OffsetVertical.Amount * Length.Meter, "Length (very small)");
            }
            // One array per series; the series numbering in the summary follows the order of this
            // array.
            var values = new object[_astbWithChamfering ? 6 : 2];
            if (_astbWithChamfering)
            {
                // The two chamfering end points, always present here, are left out of these.
                var originalOffsetExChamferingPoint = new double[_originalBearingOffset.Length - 2];
                var adjustedOffsetExChamferingPoint = new double[_adjustBearingsOffset.Length - 2];
                // Facade length including both end points; the last two indices give the forward
                // pair.
                var count = _adjustBearingsOffset.Length;
                for (int i = 1; i < _adjustBearingsOffset.Length - 1; i++)
                {
                    originalOffsetExChamferingPoint[i - 1] = _originalBearingOffset[i];
                    adjustedOffsetExChamferingPoint[i - 1] = _adjustBearingsOffset[i];
                }
                values[0] = originalOffsetExChamferingPoint;
                values[1] = adjustedOffsetExChamferingPoint;
                // The aft pair joins the aft end point with the first real bearing.
                var originalOffsetAftChamfering = new double[] { _originalBearingOffset[0], _originalBearingOffset[1] };
                // The forward pair joins the last real bearing with the forward end point.
                var originalOffsetFwdChamfering = new double[] { _originalBearingOffset[count - 2], _originalBearingOffset[count - 1] };
                var adjustedOffsetAftChamfering = new double[] { _adjustBearingsOffset[0], _adjustBearingsOffset[1] };
                var adjustedOffsetFwdChamfering = new double[] { _adjustBearingsOffset[count - 2], _adjustBearingsOffset[count - 1] };
                values[2] = originalOffsetAftChamfering;
                values[3] = originalOffsetFwdChamfering;
                values[4] = adjustedOffsetAftChamfering;
                values[5] = adjustedOffsetFwdChamfering;
            }
            else
            {
                values[0] = _originalBearingOffset;
                values[1] = _adjustBearingsOffset;
            }
            var provider = new ListProvider(values);
            chart1.DataSourceSettings.DataSource = provider;
            chart1.Series[0].Text = "Original offset";
            chart1.Series[1].Text = "Adjusted offset";
            chart1.Series[0].MarkerShape = MarkerShape.Diamond;
            chart1.Series[1].MarkerShape = MarkerShape.Marble;
            chart1.LegendBox.ContentLayout = ContentLayout.Near;
            chart1.LegendBox.Dock = DockArea.Top;
            // Must follow the data source assignment, because it writes X values into the series
            // the provider created. The annotation placement below depends on the axis limits set
            // here.
            SetAxisValue();
            if (_astbWithChamfering)
            {
                chart1.Series[2].Color = chart1.Series[0].Color;
                chart1.Series[3].Color = chart1.Series[0].Color;
                chart1.Series[4].Color = chart1.Series[1].Color;
                chart1.Series[5].Color = chart1.Series[1].Color;
                chart1.Series[2].MarkerShape = chart1.Series[0].MarkerShape;
                chart1.Series[3].MarkerShape = chart1.Series[0].MarkerShape;
                chart1.Series[4].MarkerShape = chart1.Series[1].MarkerShape;
                chart1.Series[5].MarkerShape = chart1.Series[1].MarkerShape;
                chart1.Series[2].Line.Style = System.Drawing.Drawing2D.DashStyle.Dot;
                chart1.Series[3].Line.Style = System.Drawing.Drawing2D.DashStyle.Dot;
                chart1.Series[4].Line.Style = System.Drawing.Drawing2D.DashStyle.Dot;
                chart1.Series[5].Line.Style = System.Drawing.Drawing2D.DashStyle.Dot;
                // Size 2 is given to series 0, 2 and 3, the original-offset series; series 1, 4
                // and 5 keep their size.
                var amarkersize = 2;
                chart1.Series[0].MarkerSize = chart1.Series[2].MarkerSize = chart1.Series[3].MarkerSize = (short)amarkersize;
                // Placed at the horizontal middle, one twentieth of the Y range below the top. For
                // example, X 0..100 and Y -2..8 give (50, 7.5).
                var annotationTextX = chart1.AxisX.Min + (chart1.AxisX.Max - chart1.AxisX.Min) / 2.0;
                var annotationTextY = chart1.AxisY.Max - (chart1.AxisY.Max - chart1.AxisY.Min)/20.0;
                var annotationText = ShowAnnotationForChamfering(annotationTextX, annotationTextY);
                var annotations = new Annotations();
                annotations.List.Add(annotationText);
                // Clearing first keeps repeated redraws from stacking annotations.
                chart1.Extensions.Clear();
                chart1.Extensions.Add(annotations);
            }
            // Repaints the grid so its rows show the offsets just written into the bound bearings.
            dgvCalculatedOffset.Refresh();
        }

        /// <summary>
        /// Writes each series' X values from _position, then sets both axis ranges and titles.
        /// Chamfering mode writes six series and plain mode two, matching the data SetChartResult
        /// assigns.
        /// </summary>
        private void SetAxisValue()
        {
            if (_astbWithChamfering)
            {
                // Skips index 0 and the last index, which are the chamfering end points.
                for (int i = 1; i < _position.Length - 1; i++)
                {
                    // Real-bearing series skip the aft end point, hence i - 1.
                    chart1.Data.X[0, i - 1] = _position[i];
                    chart1.Data.X[1, i - 1] = _position[i];
                }
                // Series 2 and 4 share the aft pair of X values; series 3 and 5 share the forward
                // pair.
                chart1.Data.X[2, 0] = chart1.Data.X[4, 0] = _position[0];
                chart1.Data.X[2, 1] = chart1.Data.X[4, 1] = _position[1];
                chart1.Data.X[3, 0] = chart1.Data.X[5, 0] = _position[_position.Length - 2];
                chart1.Data.X[3, 1] = chart1.Data.X[5, 1] = _position[_position.Length - 1];
            }
            else
            {
                // Without chamfering every facade entry is a real bearing, so indices map one to
                // one.
                for (int i = 0; i < _position.Length; i++)
                {
                    chart1.Data.X[0, i] = _position[i];
                    chart1.Data.X[1, i] = _position[i];
                }
            }
            // Pads the X axis by 10% of the span on each side, with the minimum clamped to 0. For
            // example, 2000..12000 gives 1000..13000, and 500..10500 gives 0..11500.
            var minPosition = _position[0] - 0.1 * (_position[_position.Length - 1] - _position[0]) < 0 ? 0 : _position[0] - 0.1 * (_position[_position.Length - 1] - _position[0]);
            var maxPosition = _position[_position.Length - 1] + 0.1 * (_position[_position.Length - 1] - _position[0]);
            chart1.AxisX.Min = minPosition;
            chart1.AxisX.Max = maxPosition;
            // y axis
            var originalMax = SaUtilities.MaxInArray(_originalBearingOffset);
            var adjustedMax = SaUtilities.MaxInArray(_adjustBearingsOffset);
            var originalMin = SaUtilities.MinInArray(_originalBearingOffset);
            var adjustedMin = SaUtilities.MinInArray(_adjustBearingsOffset);
            var maxOffset = originalMax > adjustedMax ? originalMax : adjustedMax;
            var minOffset = originalMin < adjustedMin ? originalMin : adjustedMin;
            // Position labels show no decimals.
            chart1.AxisX.LabelsFormat.Decimals = 0;
            // Pads by 20% of each limit's magnitude; a limit of 0 gets no padding. For example,
            // max 5 gives 6 and min 3 gives 2.4.
            var yMax = maxOffset + Math.Abs(maxOffset) * 0.2;
            // A negative minimum moves further down, for example -5 gives -6.
            var yMin = minOffset - Math.Abs(minOffset) * 0.2;
            ChartFxHelper.AdjustYaxisScales(yMax, yMin, chart1);
            // Titles end with the unit header names read in UpdateUserInterface.
            chart1.AxisX.Title.Text = "Position of the selected bearings " + _xUnit;
            chart1.AxisY.Title.Text = "Bearing offset " + _yUnit;
        }

        /// <summary>
        /// A typed or stepped start offset rewrites every bearing offset and redraws.
        /// </summary>
        private void numBearingOffset_ValueChanged(object sender, EventArgs e)
        {
           if (_isUpdatingUi)
           {
               return;
           }
            RefreshResult();
        }

        /// <summary>
        /// Offsets are written before drawing, because SetChartResult reads them from the bearings.
        /// </summary>
        private void RefreshResult() 
        { 
            CreateAdjustOffsetLine();
            // Update the chart
            SetChartResult(_bearingsFacade);
        }

        /// <summary>
        /// A first-slope change recomputes every offset the same way as a start-offset change.
        /// </summary>
        private void numFirstSlope_ValueChanged(object sender, EventArgs e)
        {
            if (_isUpdatingUi)
            {
                return;
            }
            RefreshResult();
        }

        /// <summary>
        /// Writes OffsetVertical on every facade entry, end points included, from the three spinner
        /// values. When it runs, the end points follow the straight line and not
        /// GetChamferingPointVerticalOffset. Bearings are visited in facade order, but each one is
        /// placed by comparing its position with the slope-change position.
        /// </summary>
        private void CreateAdjustOffsetLine()
        {
            // Same conversion as AdjustedOffset: display value times the current quantity of
            // "Length (very small)".
            _adjustOffset = Convert.ToDouble(numBearingOffset.Value) * UnitSettingMgr.FindUnitSetting("Length (very small)").CurrentQuantity.Amount;
            // Distances are measured from the first real bearing. The aft end point therefore lies
            // at a negative distance and gets the first slope extrapolated backwards.
            var aftPosition = _bearingsFacade[_aftEndSupport].Position;
            // With no slope-change bearing, the change point is the last facade entry, so every
            // bearing uses the first slope.
            var slopeChangePosition = _bearingsFacade[_bearingsFacade.Count - 1].Position;
            // A negative index means no slope-change bearing was found, and the default of the
            // last entry is kept.
            if (SlopeChangeBearingIndex >= 0)
            {
                slopeChangePosition = _bearingsFacade[SlopeChangeBearingIndex].Position;
            }
            // Slopes are in mm/m and the distance is in metres, so dividing by 1000 gives metres.
            // For example, with a 0.002 m start offset, a 4 m distance and a slope of 0.5 mm/m,
            // the slope-change point sits at 0.002 + 4 * 0.5 / 1000 = 0.004 m.
            var offsetOfSlopeChangeBearing = _adjustOffset + (slopeChangePosition - aftPosition).ConvertTo(Length.Meter) * Convert.ToDouble(numFirstSlope.Value) / 1000;
            foreach (var bearing in _bearingsFacade)
            {
                // Position should be earlier or earlyest
                if (bearing.Position <= slopeChangePosition)
                {
                    // A bearing exactly at the slope-change position still uses the first slope,
                    // because the comparison is "<=".
                    bearing.OffsetVertical.Amount = _adjustOffset + (bearing.Position - aftPosition).ConvertTo(Length.Meter) * Convert.ToDouble(numFirstSlope.Value) / 1000;
                }
                // Position should be after slopeChangePosition
                else
                {
                    // Bearings beyond the slope change continue from that point's offset with the
                    // second slope, so the line stays continuous. For example, 0.004 m plus 2 m at
                    // -1 mm/m gives 0.002 m.
                    bearing.OffsetVertical.Amount = offsetOfSlopeChangeBearing + (bearing.Position - slopeChangePosition).ConvertTo(Length.Meter) * Convert.ToDouble(numSecondSlope.Value) / 1000;
                }
            }
        }

        /// <summary>
        /// Unit conversion and number formatting for displayed cells are left to the shared
        /// cell-style helper.
        /// </summary>
        private void dgvCalculatedOffset_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var grid = sender as DataGridView;
            if (grid != null)
            {
                Model.CellStyles.GetFormattedCellValue(grid, e, _model.UnitQuantity, _numberFormats);
            }
        }

        /// <summary>
        /// A second-slope change changes only bearings beyond the slope-change position; those at
        /// or before it keep first-slope offsets.
        /// </summary>
        private void numSecondSlope_ValueChanged(object sender, EventArgs e)
        {
            if (_isUpdatingUi)
            {
                return;
            }
            RefreshResult();
        }

        /// <summary>
        /// Turns typed cell text back into the bound value through the shared helper.
        /// </summary>
        private void dgvCalculatedOffset_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            var grid = sender as DataGridView;
            if (grid != null)
            {
                Model.CellStyles.CellParsing(grid, e);
            }
        }
        /// <summary>
        /// Without chamfering, every row's offset cell can be edited.
        /// </summary>
        private void dgvCalculatedOffset_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            
            var grid = sender as DataGridView;
            if (grid != null && _astbWithChamfering)
            {
                // End-point rows are computed values, so editing is blocked on the first and last
                // rows.
                if (e.RowIndex == 0 || e.RowIndex == (grid.RowCount - 1))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// After an edit, saves the typed offset, redraws, then copies the facade offsets into the
        /// matching group of a model clone. The spinners and, with chamfering, the end points are
        /// then set from that group, so the dialog controls follow a manual edit.
        /// </summary>
        private void dgvCalculatedOffset_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Guards against re-entry while the cell value is being saved.
            if (_cell1ValueChanged)
            {
                return;
            }
            _cell1ValueChanged = true;
            var grid = sender as DataGridView;
            if (grid != null)
            {
                // Saves the typed text into the bound bearing using the model's unit quantity.
                Model.CellStyles.SaveFormattedCellValue(grid, e, _model.UnitQuantity);
            }
            _cell1ValueChanged = false;
            // Not show the chart when hit dgvCalculatedofset init
            if (!_isInitializing)
            {
                // Draws the chart with the edited value before the clone is consulted.
                SetChartResult(_bearingsFacade);
                // The group is looked up in a clone of the model. Its bearings take the facade
                // offsets starting at the first real bearing, so the facade index runs
                // _aftEndSupport ahead of the group index.
                var model = _model.Clone();
                // Also adjust the data for the other bearing
                _bearingGroupForSlope = model.FindBearingGroup(_bearingsFacade[_aftEndSupport]);
                if (_bearingGroupForSlope != null)
                {
                    // Keeps the spinner assignments below from recomputing every offset and
                    // discarding the value just typed into the grid.
                    _isUpdatingUi = true;
                    // Stop event fire off from below value change
                    var beariggroupIndex = _aftEndSupport;
                    // Walks the group's bearings in order and pairs each with the facade entry at
                    // the same offset from _aftEndSupport, assigning the facade's OffsetVertical
                    // object to it.
                    foreach (var bearing in _bearingGroupForSlope.Bearings)
                    {
                        bearing.OffsetVertical = _bearingsFacade[beariggroupIndex].OffsetVertical;
                        beariggroupIndex++;
                    }
                    // Adjust the data
                    numBearingOffset.Value = (decimal)UnitSettingMgr.GetDisplayAmount(_bearingsFacade[_aftEndSupport].OffsetVertical.Amount * Length.Meter, "Length (very small)");
                    // The slope spinners take the values the cloned group reports after its
                    // offsets were replaced.
                    numFirstSlope.Value = Convert.ToDecimal(_bearingGroupForSlope.FirstSlope);
                    numSecondSlope.Value = Convert.ToDecimal(_bearingGroupForSlope.SecondSlope);
                    if (_astbWithChamfering)
                    {
                        // End points are read back from the group after each edit, and the chart
                        // is drawn again with them.
                        _bearingsFacade[0].OffsetVertical = _bearingGroupForSlope.GetChamferingPointVerticalOffset(true);
                        _bearingsFacade[_bearingsFacade.Count-1].OffsetVertical = _bearingGroupForSlope.GetChamferingPointVerticalOffset(false);
                        SetChartResult(_bearingsFacade);
                    }

                    // Cleared only inside this block, because it is set only there.
                    _isUpdatingUi = false;
                }
            }
        }

        private void numBearingOffset_Validating(object sender, CancelEventArgs e)
        {
            if (_isUpdatingUi)
            {
                return;
            }
            // The limit is compared in SI units, i.e. metres. For example, 12000 mm becomes 12 m
            // and is rejected.
            if (Math.Abs(AdjustedOffset) > 10.0)
            {
                MessageBox.Show("Absoluete value of AdjustedOffset should be no larger than 10 m");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the binding source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their handlers. The grid source here is the Bearing type,
        /// and the constructor replaces it with the facade list. The second-slope spinner starts
        /// disabled, and every spinner is limited to ±1,000,000. The ValueChanged handlers wired
        /// here fire when UpdateUserInterface sets values, where _isUpdatingUi makes them return.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var columnHeadersCellStyle = new DataGridViewCellStyle();
            var defaultCellStyle = new DataGridViewCellStyle();
            var rowHeadersCellStyle = new DataGridViewCellStyle();
            var positionCellStyle = new DataGridViewCellStyle();
            var gradientBackground1 = new GradientBackground();
            var offsetCellStyle = new DataGridViewCellStyle();
            this.groupBox1 = new GroupBox();
            this.numSecondSlope = new NumericUpDown();
            this.lblSecondSlopeUnit = new Label();
            this.lblSecondSlope = new Label();
            this.dgvCalculatedOffset = new NMCPDataGridView();
            this.colIndex = new DataGridViewTextBoxColumn();
            this.colDescription = new DataGridViewTextBoxColumn();
            this.colPosition = new DataGridViewTextBoxColumn();
            this.numFirstSlope = new NumericUpDown();
            this.numBearingOffset = new NumericUpDown();
            this.lblFirstSlopeUnit = new Label();
            this.lblFirstSlope = new Label();
            this.lblOffset = new Label();
            this.lblBearingOffset = new Label();
            this.lblCalculatedOffset = new Label();
            this.lblSlopeDescription = new Label();
            this.chart1 = new Chart();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.colOffset = new DataGridViewTextBoxColumn();
            this.colClearance = new DataGridViewTextBoxColumn();
            this.bearingBindingSource = new BindingSource(this.components);
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.numSecondSlope)).BeginInit();
            ((ISupportInitialize)(this.dgvCalculatedOffset)).BeginInit();
            ((ISupportInitialize)(this.numFirstSlope)).BeginInit();
            ((ISupportInitialize)(this.numBearingOffset)).BeginInit();
            ((ISupportInitialize)(this.chart1)).BeginInit();
            ((ISupportInitialize)(this.bearingBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numSecondSlope);
            this.groupBox1.Controls.Add(this.lblSecondSlopeUnit);
            this.groupBox1.Controls.Add(this.lblSecondSlope);
            this.groupBox1.Controls.Add(this.dgvCalculatedOffset);
            this.groupBox1.Controls.Add(this.numFirstSlope);
            this.groupBox1.Controls.Add(this.numBearingOffset);
            this.groupBox1.Controls.Add(this.lblFirstSlopeUnit);
            this.groupBox1.Controls.Add(this.lblFirstSlope);
            this.groupBox1.Controls.Add(this.lblOffset);
            this.groupBox1.Controls.Add(this.lblBearingOffset);
            this.groupBox1.Controls.Add(this.lblCalculatedOffset);
            this.groupBox1.Controls.Add(this.lblSlopeDescription);
            this.groupBox1.Controls.Add(this.chart1);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(553, 595);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Original and new offset for each reaction point:";
            // 
            // numSecondSlope
            // 
            this.numSecondSlope.Enabled = false;
            this.numSecondSlope.Location = new Point(96, 359);
            this.numSecondSlope.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.numSecondSlope.Minimum = new decimal(new int[] { 1000000, 0, 0, int.MinValue });
            this.numSecondSlope.Name = "numSecondSlope";
            this.numSecondSlope.Size = new Size(85, 20);
            this.numSecondSlope.TabIndex = 2;
            this.numSecondSlope.TextAlign = HorizontalAlignment.Right;
            this.numSecondSlope.ValueChanged += new EventHandler(this.numSecondSlope_ValueChanged);
            // 
            // lblSecondSlopeUnit
            // 
            this.lblSecondSlopeUnit.AutoSize = true;
            this.lblSecondSlopeUnit.Location = new Point(187, 359);
            this.lblSecondSlopeUnit.Name = "lblSecondSlopeUnit";
            this.lblSecondSlopeUnit.Size = new Size(42, 13);
            this.lblSecondSlopeUnit.TabIndex = 102;
            this.lblSecondSlopeUnit.Text = "[mm/m]";
            // 
            // lblSecondSlope
            // 
            this.lblSecondSlope.AutoSize = true;
            this.lblSecondSlope.Location = new Point(8, 359);
            this.lblSecondSlope.Name = "lblSecondSlope";
            this.lblSecondSlope.Size = new Size(85, 13);
            this.lblSecondSlope.TabIndex = 101;
            this.lblSecondSlope.Text = "Slope (2nd part):";
            // 
            // dgvCalculatedOffset
            // 
            this.dgvCalculatedOffset.AllowUserToAddRows = false;
            this.dgvCalculatedOffset.AllowUserToDeleteRows = false;
            this.dgvCalculatedOffset.AllowUserToResizeRows = false;
            this.dgvCalculatedOffset.AutoGenerateColumns = false;
            columnHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersCellStyle.BackColor = SystemColors.Control;
            columnHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeadersCellStyle.ForeColor = SystemColors.WindowText;
            columnHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgvCalculatedOffset.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            this.dgvCalculatedOffset.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCalculatedOffset.Columns.AddRange(new DataGridViewColumn[] {
            this.colIndex,
            this.colDescription,
            this.colPosition,
            this.colOffset,
            this.colClearance});
            this.dgvCalculatedOffset.DataSource = this.bearingBindingSource;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dgvCalculatedOffset.DefaultCellStyle = defaultCellStyle;
            this.dgvCalculatedOffset.Location = new Point(8, 425);
            this.dgvCalculatedOffset.MultiSelect = false;
            this.dgvCalculatedOffset.Name = "dgvCalculatedOffset";
            rowHeadersCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = SystemColors.Control;
            rowHeadersCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rowHeadersCellStyle.ForeColor = SystemColors.WindowText;
            rowHeadersCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgvCalculatedOffset.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            this.dgvCalculatedOffset.RowTemplate.Height = 24;
            this.dgvCalculatedOffset.Size = new Size(537, 162);
            this.dgvCalculatedOffset.TabIndex = 5;
            this.dgvCalculatedOffset.TabStop = false;
            this.dgvCalculatedOffset.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvCalculatedOffset_CellFormatting);
            this.dgvCalculatedOffset.CellParsing += new DataGridViewCellParsingEventHandler(this.dgvCalculatedOffset_CellParsing);
            this.dgvCalculatedOffset.CellValueChanged += new DataGridViewCellEventHandler(this.dgvCalculatedOffset_CellValueChanged);
            this.dgvCalculatedOffset.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dgvCalculatedOffset_CellBeginEdit);
            // 
            // colIndex
            // 
            this.colIndex.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colIndex.DataPropertyName = "Index";
            this.colIndex.HeaderText = "Index\n";
            this.colIndex.Name = "colIndex";
            this.colIndex.ReadOnly = true;
            this.colIndex.Width = 58;
            // 
            // colDescription
            // 
            this.colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.DataPropertyName = "Description";
            this.colDescription.HeaderText = "Description\n";
            this.colDescription.Name = "colDescription";
            this.colDescription.ReadOnly = true;
            // 
            // colPosition
            // 
            this.colPosition.DataPropertyName = "Position";
            positionCellStyle.Format = "F0";
            positionCellStyle.NullValue = null;
            positionCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.colPosition.DefaultCellStyle = positionCellStyle;
            this.colPosition.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colPosition.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.colPosition.HeaderText = "Position";
            this.colPosition.Name = "colPosition";
            this.colPosition.ReadOnly = true;
            this.colPosition.Width = 100;
            // 
            // numFirstSlope
            // 
            this.numFirstSlope.Location = new Point(96, 334);
            this.numFirstSlope.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.numFirstSlope.Minimum = new decimal(new int[] { 1000000, 0, 0, int.MinValue });
            this.numFirstSlope.Name = "numFirstSlope";
            this.numFirstSlope.Size = new Size(85, 20);
            this.numFirstSlope.TabIndex = 1;
            this.numFirstSlope.TextAlign = HorizontalAlignment.Right;
            this.numFirstSlope.ValueChanged += new EventHandler(this.numFirstSlope_ValueChanged);
            // 
            // numBearingOffset
            // 
            this.numBearingOffset.Location = new Point(381, 334);
            this.numBearingOffset.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.numBearingOffset.Minimum = new decimal(new int[] { 1000000, 0, 0, int.MinValue });
            this.numBearingOffset.Name = "numBearingOffset";
            this.numBearingOffset.Size = new Size(85, 20);
            this.numBearingOffset.TabIndex = 3;
            this.numBearingOffset.TextAlign = HorizontalAlignment.Right;
            this.numBearingOffset.ValueChanged += new EventHandler(this.numBearingOffset_ValueChanged);
            this.numBearingOffset.Validating += new CancelEventHandler(this.numBearingOffset_Validating);
            // 
            // lblFirstSlopeUnit
            // 
            this.lblFirstSlopeUnit.AutoSize = true;
            this.lblFirstSlopeUnit.Location = new Point(187, 334);
            this.lblFirstSlopeUnit.Name = "lblFirstSlopeUnit";
            this.lblFirstSlopeUnit.Size = new Size(42, 13);
            this.lblFirstSlopeUnit.TabIndex = 1;
            this.lblFirstSlopeUnit.Text = "[mm/m]";
            // 
            // lblFirstSlope
            // 
            this.lblFirstSlope.AutoSize = true;
            this.lblFirstSlope.Location = new Point(8, 334);
            this.lblFirstSlope.Name = "lblFirstSlope";
            this.lblFirstSlope.Size = new Size(81, 13);
            this.lblFirstSlope.TabIndex = 1;
            this.lblFirstSlope.Text = "Slope (1st part):";
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new Point(481, 334);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new Size(29, 13);
            this.lblOffset.TabIndex = 0;
            this.lblOffset.Text = "[mm]";
            // 
            // lblBearingOffset
            // 
            this.lblBearingOffset.AutoSize = true;
            this.lblBearingOffset.Location = new Point(304, 334);
            this.lblBearingOffset.Name = "lblBearingOffset";
            this.lblBearingOffset.Size = new Size(75, 13);
            this.lblBearingOffset.TabIndex = 0;
            this.lblBearingOffset.Text = "Bearing offset:";
            // 
            // lblCalculatedOffset
            // 
            this.lblCalculatedOffset.AutoSize = true;
            this.lblCalculatedOffset.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblCalculatedOffset.Location = new Point(8, 405);
            this.lblCalculatedOffset.Name = "lblCalculatedOffset";
            this.lblCalculatedOffset.Size = new Size(128, 13);
            this.lblCalculatedOffset.TabIndex = 0;
            this.lblCalculatedOffset.Text = "Calculated vertical offsets";
            // 
            // lblSlopeDescription
            // 
            this.lblSlopeDescription.AutoSize = true;
            this.lblSlopeDescription.Location = new Point(8, 380);
            this.lblSlopeDescription.Name = "lblSlopeDescription";
            this.lblSlopeDescription.Size = new Size(200, 13);
            this.lblSlopeDescription.TabIndex = 103;
            this.lblSlopeDescription.Text = "Slope: Unloaded bearing slope considering clearance";
            this.lblSlopeDescription.ForeColor = Color.Blue;
            // 
            // chart1
            // 
            gradientBackground1.ColorFrom = Color.White;
            this.chart1.Background = gradientBackground1;
            this.chart1.Location = new Point(8, 20);
            this.chart1.Name = "chart1";
            this.chart1.Size = new Size(537, 300);
            this.chart1.TabIndex = 100;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(407, 613);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(488, 613);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // colOffset
            // 
            this.colOffset.DataPropertyName = "OffsetVertical";
            offsetCellStyle.Format = "F0";
            offsetCellStyle.NullValue = null;
            offsetCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.colOffset.DefaultCellStyle = offsetCellStyle;
            this.colOffset.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colOffset.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.colOffset.HeaderText = "Offset vertical";
            this.colOffset.Name = "colOffset";
            this.colOffset.ReadOnly = true;
            this.colOffset.Width = 120;
            // 
            // colClearance
            // 
            this.colClearance.DataPropertyName = "Clearance";
            this.colClearance.DefaultCellStyle = offsetCellStyle;
            this.colClearance.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colClearance.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.colClearance.HeaderText = "Clearance";
            this.colClearance.Name = "colClearance";
            this.colClearance.ReadOnly = true;
            this.colClearance.Width = 100;
            // 
            // bearingBindingSource
            // 
            this.bearingBindingSource.DataSource = typeof(Bearing);
            // 
            // DlgBearingTiltAndOffset
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(575, 644);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.Name = "DlgBearingTiltAndOffset";
            this.Text = "Bearing Tilt and Offset";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.numSecondSlope)).EndInit();
            ((ISupportInitialize)(this.dgvCalculatedOffset)).EndInit();
            ((ISupportInitialize)(this.numFirstSlope)).EndInit();
            ((ISupportInitialize)(this.numBearingOffset)).EndInit();
            ((ISupportInitialize)(this.chart1)).EndInit();
            ((ISupportInitialize)(this.bearingBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
