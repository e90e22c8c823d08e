/*
 * Shows and edits the inputs that vary per operating condition for a shaft-type element or a
 * bearing, in one or two bound grids with one row per condition. The constructor picks a mode from
 * InputTypeEnum. In the Multi modes it merges the selected elements from the type-descriptor
 * context into one clone, blanking the fields where the selection disagrees. Grid edits go into
 * that clone through the binding source, and the Multi handlers then write each changed cell into
 * every selected element at the same row index. Adding or removing a condition changes the model
 * and rebinds the grids; OK fires a geometry change only if an edit or condition change was
 * flagged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.SolverCommon;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class DlgConditionDependent : Form
    {
        /// <summary>
        /// Model whose operating conditions are added and removed here. Its UnitQuantity drives
        /// cell formatting and header text, and OK fires its geometry change.
        /// </summary>
        private readonly DataModel _model;
        /// <summary>
        /// Number formats passed to CellStyles each time a cell is formatted for display.
        /// </summary>
        private readonly NumberFormats _numberFormats;
        /// <summary>
        /// Element whose ConditionalInput is bound to both grids. In Multi modes it is the merged
        /// clone built in the constructor, not one of the selected elements. Later code casts it to
        /// Shaft, or else to Bearing, so it must be one of those kinds.
        /// </summary>
        private readonly ModelElementBase _element;
        /// <summary>
        /// Context whose Instance holds the selected elements as an IScriptableObject array. It is
        /// assigned only when the constructor gets no element, so every handler that reads it
        /// depends on the Multi modes being opened that way.
        /// </summary>
        private ITypeDescriptorContext _context;
        /// <summary>
        /// Set by edits in dgvGrid1 after initialization and by every condition add or remove.
        /// Together with the next flag it decides whether btnOK_Click fires a geometry change.
        /// </summary>
        private bool _cell1ValueChanged;
        private bool _cell2ValueChanged;
        /// <summary>
        /// Stays true for the whole constructor. CellValueChanged events raised while the grids are
        /// bound and set up are still saved, but they are neither flagged as changes nor spread to
        /// other elements.
        /// </summary>
        private bool _isInitializing;

        /// <summary>
        /// Mode chosen by the caller. It selects the columns, the title, the merge rules in the
        /// constructor and which propagation helper the cell handlers call.
        /// </summary>
        private readonly InputTypeEnum _inputType;

        //Forces and loads,Bending moment.Then the unit of the two need to be changed
        public DlgConditionDependent(ModelElementBase element, DataModel m, NumberFormats nF, InputTypeEnum inputType, ITypeDescriptorContext context)
        {
            _model = m;
            _inputType = inputType;
            // Raised before InitializeComponent and the binding, and cleared only after the
            // headers are rebuilt at the end of the constructor.
            _isInitializing = true;

            // A passed element is edited directly. With null, only the Multi branches below assign
            // _element, so a null element needs a Multi input type and a context holding the
            // selection.
            if (element != null)
            {
                _element = element;
            }
            else
            {
                if (inputType == InputTypeEnum.MultiLoads)
                {
                    // The selection comes from the context instance cast to an array. The code
                    // reads elements[0] as the reference, so the selection must hold at least one
                    // element.
                    IScriptableObject[] elements = (IScriptableObject[])(context.Instance);

                    foreach (var item in elements)
                    {
                        Shaft shaft = item as Shaft;
                        if (shaft != null)
                        {
                            // Aligns each selected shaft's conditional input with the model's
                            // operating conditions before the comparison. The loops below index
                            // every shaft by the first shaft's condition count.
                            shaft.UpdateConditionDependentInput(m);
                        }
                    }

                    var firstItem = elements[0] as Shaft;
                    // The merged view starts as a copy of the first shaft's conditional input, so
                    // any field on which the whole selection agrees shows the first shaft's value.
                    var element1 = firstItem.CloneConditionalInput() as Shaft;
                    for (int i = 1; i < elements.Length; i++)
                    {
                        var other = elements[i] as Shaft;
                        // For each condition j, a load field is set to null in the clone if any
                        // other shaft differs from the first, so the grid shows it blank. Example:
                        // vertical loads of 100, 100 and 200 N in condition 2 over three shafts
                        // give null; 100, 100 and 100 keep 100.
                        for (int j = 0; j < firstItem.conditionalInput.Count; j++)
                        {
                            if (firstItem.conditionalInput[j].ExternalLoadVertical != other.conditionalInput[j].ExternalLoadVertical)
                            {
                                element1.conditionalInput[j].ExternalLoadVertical = null;
                            }
                            if (firstItem.conditionalInput[j].ExternalMomentVertical != other.conditionalInput[j].ExternalMomentVertical)
                            {
                                element1.conditionalInput[j].ExternalMomentVertical = null;
                            }
                            if (firstItem.conditionalInput[j].DistributedLoadVertical != other.conditionalInput[j].DistributedLoadVertical)
                            {
                                element1.conditionalInput[j].DistributedLoadVertical = null;
                            }
                            if (firstItem.conditionalInput[j].ExternalMomentHorizontal != other.conditionalInput[j].ExternalMomentHorizontal)
                            {
                                element1.conditionalInput[j].ExternalMomentHorizontal = null;
                            }
                            if (firstItem.conditionalInput[j].ExternalLoadHorizontal != other.conditionalInput[j].ExternalLoadHorizontal)
                            {
                                element1.conditionalInput[j].ExternalLoadHorizontal = null;
                            }
                            if (firstItem.conditionalInput[j].ExternalForceOffset != other.conditionalInput[j].ExternalForceOffset)
                            {
                                element1.conditionalInput[j].ExternalForceOffset = null;
                            }
                        }
                    }
                    // The clone, not any selected shaft, becomes the bound element. Edits reach
                    // the real shafts only through the Multi propagation helpers.
                    _element = element1;
                }
                if (inputType == InputTypeEnum.MultiVerificationShaft)
                {
                    IScriptableObject[] elements = (IScriptableObject[])(context.Instance);
                    // Merged only when the selection starts with an object whose exact type is
                    // Shaft; otherwise this branch leaves _element unassigned.
                    if (elements[0].GetType() == typeof(Shaft))
                    {
                        //To make sure all the items of parameters are clone of the parameter in the database. Otherwise, any modification will also affect the database.
                        foreach (var item in elements)
                        {
                            Shaft shaft = item as Shaft;
                            if (shaft != null)
                            {
                                shaft.UpdateConditionDependentInput(m);
                            }
                        }
                        {
                            var firstItem = elements[0] as Shaft;
                            {
                                var element1 = firstItem.CloneConditionalInput() as Shaft;
                                for (int i = 1; i < elements.Length; i++)
                                {
                                    var other = elements[i] as Shaft;
                                    for (int j = 0; j < firstItem.conditionalInput.Count; j++)
                                    {
                                        // Booleans cannot be null, so a Jack or TemporarySupport
                                        // flag that disagrees across the selection shows as false,
                                        // while stiffness and offset become null.
                                        if (firstItem.conditionalInput[j].Jack != other.conditionalInput[j].Jack)
                                        {
                                            element1.conditionalInput[j].Jack = false;
                                        }
                                        if (firstItem.conditionalInput[j].JackStiffness != other.conditionalInput[j].JackStiffness)
                                        {
                                            element1.conditionalInput[j].JackStiffness = null;
                                        }
                                        if (firstItem.conditionalInput[j].TemporarySupport != other.conditionalInput[j].TemporarySupport)
                                        {
                                            element1.conditionalInput[j].TemporarySupport = false;
                                        }
                                        if (firstItem.conditionalInput[j].TemporarySupportOffset != other.conditionalInput[j].TemporarySupportOffset)
                                        {
                                            element1.conditionalInput[j].TemporarySupportOffset = null;
                                        }
                                    }
                                }
                                _element = element1;
                            }
                        }
                    }
                }
                if (inputType == InputTypeEnum.MultiVerificationFlange)
                {
                    // Flange selection: each item is realigned with the model's conditions before
                    // the clone is compared.
                    IScriptableObject[] elements = (IScriptableObject[])(context.Instance);
                    //To make sure all the items of parameters are clone of the parameter in the database. Otherwise, any modification will also affect the database.
                    foreach (var item in elements)
                    {
                        Flange flange = item as Flange;
                        if (flange != null)
                        {
                            flange.UpdateConditionDependentInput(m);
                        }
                    }

                    //Read only for the multiverification on flash index
                    bool flangesDisabled = isMultiFlangesGapSagReadOnly(context, m);                      
                    {
                        var firstItem = elements[0] as Flange;
                        {
                            var element1 = firstItem.CloneConditionalInput() as Shaft;
                            for (int i = 1; i < elements.Length; i++)
                            {
                                var other = elements[i] as Shaft;
                                for (int j = 0; j < firstItem.conditionalInput.Count; j++)
                                {
                                    // With read-only gap/sag, every condition of the clone gets
                                    // false whatever the selection holds. Otherwise only
                                    // conditions where the flanges disagree are cleared, as for
                                    // Jack.
                                    if (flangesDisabled == true)
                                    {
                                        element1.conditionalInput[j].GapSag = false; //Use false on all conditions. If not, many problems.
                                    }
                                    else
                                    {
                                        if (firstItem.conditionalInput[j].GapSag != other.conditionalInput[j].GapSag)
                                        {
                                            element1.conditionalInput[j].GapSag = false;
                                        }
                                    }

                                    if (firstItem.conditionalInput[j].Jack != other.conditionalInput[j].Jack)
                                    {
                                        element1.conditionalInput[j].Jack = false;
                                    }
                                    // A JackStiffness that differs between the first flange and
                                    // any other becomes null, so the stiffness cell shows blank.
                                    if (firstItem.conditionalInput[j].JackStiffness != other.conditionalInput[j].JackStiffness)
                                    {
                                        element1.conditionalInput[j].JackStiffness = null;
                                    }
                                }
                            }
                            _element = element1;
                        }
                    }
                }
                if (inputType == InputTypeEnum.MultiVerificationShrinkFit)
                {
                    IScriptableObject[] elements = (IScriptableObject[])(context.Instance);
                    //To make sure all the items of parameters are clone of the parameter in the database. Otherwise, any modification will also affect the database.
                    foreach (var item in elements)
                    {
                        (item as ShrinkFit).UpdateConditionDependentInput(m);
                    }
                    {
                        // Each item is cast to ShrinkFit, so this mode expects a selection made
                        // only of shrink fits.
                        var firstItem = elements[0] as ShrinkFit;
                        {
                            var element1 = firstItem.CloneConditionalInput() as Shaft;
                            for (int i = 1; i < elements.Length; i++)
                            {
                                var other = elements[i] as ShrinkFit;
                                for (int j = 0; j < firstItem.conditionalInput.Count; j++)
                                {
                                    // Shrink fits compare gap/sag, Jack and JackStiffness.
                                    // Disagreeing flags become false and a disagreeing stiffness
                                    // becomes null.
                                    if (firstItem.conditionalInput[j].GapSag != other.conditionalInput[j].GapSag)
                                    {
                                        element1.conditionalInput[j].GapSag = false;
                                    }
                                    if (firstItem.conditionalInput[j].Jack != other.conditionalInput[j].Jack)
                                    {
                                        element1.conditionalInput[j].Jack = false;
                                    }
                                    if (firstItem.conditionalInput[j].JackStiffness != other.conditionalInput[j].JackStiffness)
                                    {
                                        element1.conditionalInput[j].JackStiffness = null;
                                    }
                                }
                            }
                            _element = element1;
                        }
                    }
                }
                if (inputType == InputTypeEnum.MultiOffsets)
                {
                    IScriptableObject[] elements = (IScriptableObject[])(context.Instance);
                    // Bearings are merged only when the first item is exactly a Bearing. They
                    // compare thermal expansion, hull deflection, wear and the two corrections,
                    // and the clone is a Bearing, so the later else branch binds bearing rows.
                    if (elements[0].GetType() == typeof(Bearing))
                    {
                        //To make sure all the items of parameters are clone of the parameter in the database. Otherwise, any modification will also affect the database.
                        foreach (var item in elements)
                        {
                            Bearing bearing = item as Bearing;
                            if (bearing != null)
                            {
                                bearing.UpdateConditionDependentInput(m);
                            }
                        }
                        {
                            var firstItem = elements[0] as Bearing;
                            {
                                // Clone of the first bearing's conditional input. The fields set
                                // to null below show blank in the offset grids.
                                var element1 = firstItem.CloneConditionalInput() as Bearing;
                                for (int i = 1; i < elements.Length; i++)
                                {
                                    var other = elements[i] as Bearing;
                                    for (int j = 0; j < firstItem.conditionalInput.Count; j++)
                                    {
                                        if (firstItem.conditionalInput[j].ThermalExpansionVertical != other.conditionalInput[j].ThermalExpansionVertical)
                                        {
                                            element1.conditionalInput[j].ThermalExpansionVertical = null;
                                        }
                                        if (firstItem.conditionalInput[j].ThermalExpansionHorizontal != other.conditionalInput[j].ThermalExpansionHorizontal)
                                        {
                                            element1.conditionalInput[j].ThermalExpansionHorizontal = null;
                                        }
                                        if (firstItem.conditionalInput[j].HullDeflection != other.conditionalInput[j].HullDeflection)
                                        {
                                            element1.conditionalInput[j].HullDeflection = null;
                                        }
                                        if (firstItem.conditionalInput[j].Wear != other.conditionalInput[j].Wear)
                                        {
                                            element1.conditionalInput[j].Wear = null;
                                        }
                                        if (firstItem.conditionalInput[j].PositionReactionPointCorrection != other.conditionalInput[j].PositionReactionPointCorrection)
                                        {
                                            element1.conditionalInput[j].PositionReactionPointCorrection = null;
                                        }
                                        if (firstItem.conditionalInput[j].VerticalOffsetCorrection != other.conditionalInput[j].VerticalOffsetCorrection)
                                        {
                                            element1.conditionalInput[j].VerticalOffsetCorrection = null;
                                        }
                                    }
                                }
                                _element = element1;
                            }
                        }
                    }
                }

                if (inputType == InputTypeEnum.MultiGeneratorOffsets)
                {
                    IScriptableObject[] elements = (IScriptableObject[])context.Instance;
                    // Generator offsets merge shafts the same way, but only when the first
                    // selected item is exactly a Shaft.
                    if (elements[0].GetType() == typeof(Shaft))
                    {
                        //To make sure all the items of parameters are clone of the parameter in the database. Otherwise, any modification will also affect the database.
                        foreach (var item in elements)
                        {
                            Shaft shaft = item as Shaft;
                            if (shaft != null)
                            {
                                shaft.UpdateConditionDependentInput(m);
                            }
                        }
                        {
                            var firstItem = elements[0] as Shaft;
                            {
                                var element1 = firstItem.CloneConditionalInput() as Shaft;
                                for (int i = 1; i < elements.Length; i++)
                                {
                                    var other = elements[i] as Shaft;
                                    for (int j = 0; j < firstItem.conditionalInput.Count; j++)
                                    {
                                        // Only vertical thermal expansion and hull deflection are
                                        // compared, matching the two columns shown in this mode.
                                        if (firstItem.conditionalInput[j].ThermalExpansionVertical != other.conditionalInput[j].ThermalExpansionVertical)
                                        {
                                            element1.conditionalInput[j].ThermalExpansionVertical = null;
                                        }
                                        if (firstItem.conditionalInput[j].HullDeflection != other.conditionalInput[j].HullDeflection)
                                        {
                                            element1.conditionalInput[j].HullDeflection = null;
                                        }
                                    }
                                }
                                _element = element1;
                            }
                        }
                    }
                }
                // The context is kept only on this null-element path. The Multi handlers later
                // read the selection from it to write edits through.
                _context = context;
            }
            _numberFormats = nF;
            
            // The designer controls must exist before the grids are bound and their columns
            // rearranged.
            InitializeComponent();

            // Both grids share one binding source, so they show the same rows and one current row,
            // which btnRemoveCondition_Click reads.
            dgvGrid1.DataSource = conditionDependentBindingSource;
            dgvGrid2.DataSource = conditionDependentBindingSource;
            // Realigns the element with the model again before binding. This also covers an
            // element passed in directly.
            _element.UpdateConditionDependentInput(m);
            // Drops the columns the grids hold, so each mode below adds only its own. The Id and
            // name columns are re-added first and sit at indices 0 and 1, which the
            // CellValueChanged handlers skip with ColumnIndex > 1.
            dgvGrid1.Columns.Clear();
            dgvGrid2.Columns.Clear();

            // Dialog-wide styling and two-row headers are applied before the per-mode columns are
            // added.
            NMCP.Common.Win.CellStyles.FormatDialog(this);
            NMCPDataGridView.FormatDataGridViewTwoRowHeader(dgvGrid1);
            NMCPDataGridView.FormatDataGridViewTwoRowHeader(dgvGrid2);

            dgvGrid1.Columns.Add(colIndex1);
            dgvGrid1.Columns.Add(colOperatingConditionDescription1);
            dgvGrid2.Columns.Add(colIndex2);
            dgvGrid2.Columns.Add(colOperatingConditionDescription2);
          

            // Tooltip for the vertical copy button; the horizontal one comes from the designer.
            // Later branches change BodyText on this same info object to match the mode.
            var superToolTip = new SuperToolTipInfoWrapper();
            var toolTipInfo = new SuperToolTipInfo
            {
                BackgroundGradientBegin = Color.FromArgb(255, 255, 192),
                BackgroundGradientEnd = Color.FromArgb(255, 255, 192),
                BackgroundGradientMiddle = Color.FromArgb(255, 255, 192),
                BodyFont = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point,
                    ((byte)(0))),
                BodyText =
                    "Apply the vertical load values\n\rin condition 1 to all the other conditions."
            };
            superToolTip.SuperToolTipInfo = toolTipInfo;
            superToolTip.UseSuperToolTip = true;

            superToolTip1.SetSuperStuff(btnCopyValuesVertical, superToolTip);

            // Both copy buttons start visible, and the mode branches hide the ones that do not
            // apply.
            btnCopyValuesHorizontal.Visible = btnCopyValuesVertical.Visible = true;

            // Any element that is not a Shaft is cast to Bearing in the else branch below.
            if (_element is Shaft)
            {
                // Binding to ConditionalInput makes each row one operating condition, in list
                // order. A row index is therefore also the index into conditionalInput that the
                // Multi helpers use.
                conditionDependentBindingSource.DataSource = ((Shaft)_element).ConditionalInput;

                // Load mode puts vertical load, moment, distributed load and offset in the first
                // grid, and horizontal load and moment in the second. A single element's title
                // includes its type name and Index.
                if (inputType == InputTypeEnum.Loads || inputType == InputTypeEnum.MultiLoads)
                {
                    Text = inputType == InputTypeEnum.Loads
                        ? "External loads - " + _element.GetType().Name + " " + _element.Index
                        : "External loads";
                    lblHeading1.Text = "Vertical loads:";
                    dgvGrid1.Columns.Add(colLV);
                    dgvGrid1.Columns.Add(colMV);
                    dgvGrid1.Columns.Add(colDLV);
                    dgvGrid1.Columns.Add(colOffset);
                    dgvGrid2.Visible = true;
                    lblHeading2.Text = "Horizontal loads:";
                    dgvGrid2.Columns.Add(colLH);
                    dgvGrid2.Columns.Add(colMH);

                    // Each numeric column's Tag names a unit quantity. All Tags are set before the
                    // CellStyles header call at the end of the constructor.
                    colLV.Tag = "Forces and loads";
                    colLH.Tag = "Forces and loads";
                    colMV.Tag = "Bending moment";
                    colMH.Tag = "Bending moment";
                    colDLV.Tag = "DistributedLoad";
                    colOffset.Tag = "Length (small)";
                }
                else if (inputType == InputTypeEnum.Verification || inputType == InputTypeEnum.MultiVerificationShaft || inputType == InputTypeEnum.MultiVerificationShrinkFit || inputType == InputTypeEnum.MultiVerificationFlange)
                {
                    // The verification modes have no copy buttons.
                    btnCopyValuesHorizontal.Visible = btnCopyValuesVertical.Visible = false;

                    // Flanges and shrink fits, single or Multi, get one grid with gap/sag and jack
                    // columns. The second grid stays hidden as set in the designer, and the form
                    // is shortened.
                    if (_element.GetType() == typeof(Flange) || inputType == InputTypeEnum.MultiVerificationFlange || _element.GetType() == typeof(ShrinkFit) || inputType == InputTypeEnum.MultiVerificationShrinkFit)
                    {
                        Text = (inputType == InputTypeEnum.MultiVerificationFlange)
                        ? "Open shaft "
                        : "Open shaft - " + _element.GetType().Name + " " + _element.Index;
                        lblHeading1.Text = "Open shaft (for gap and sag calculation):";
                        dgvGrid1.Columns.Add(colGapSag);
                        dgvGrid1.Columns.Add(colJack);
                        dgvGrid1.Columns.Add(colJackContinueAfterReachTop);
                        dgvGrid1.Columns.Add(colJackStiffness);
                        colJackStiffness.Tag = "Stiffness (pedestal)";

                        // With the designed grid height of 169 and label height of 13, this
                        // removes 169 + 26 - 20 = 175 pixels.
                        Height -= dgvGrid2.Height + 2 * lblHeading2.Height - 20; // roll back
                        NMCPDataGridView.FormatDataGridView(dgvGrid1);
                    }
                    else if (inputType == InputTypeEnum.Verification || inputType == InputTypeEnum.MultiVerificationShaft)
                    {
                        // Plain shafts get jacks in the first grid and temporary supports in the
                        // second.
                        Text = (inputType == InputTypeEnum.Verification)
                        ? "Jacks and temporary supports - " + _element.GetType().Name + " " + _element.Index
                        : "Jacks and temporary supports";
                        lblHeading1.Text = "Jacks:";
                        dgvGrid1.Columns.Add(colJack);
                        dgvGrid1.Columns.Add(colJackContinueAfterReachTop);
                        dgvGrid1.Columns.Add(colJackStiffness);
                        colJackStiffness.Tag = "Stiffness (pedestal)";

                        dgvGrid2.Visible = true;
                        lblHeading2.Text = "Temp supports:";
                        dgvGrid2.Columns.Add(colTemporarySupport);
                        dgvGrid2.Columns.Add(colTemporarySupportOffset);
                        colTemporarySupportOffset.Tag = "Length (very small)";

                    }

                    //Confort function. If enabled, many existing cases need to be checked
                    if (_inputType != InputTypeEnum.MultiVerificationFlange) //Confort function where Flanges gap sag is showed in grid.
                    {
                        // For a single element, gap/sag becomes read-only when an odd number of
                        // flanges lies before it. For the Multi flange mode the same rule is
                        // checked over the whole selection.
                        UpdateGapSapStatus((Shaft)_element, m);
                    }
                    else
                    {
                        // The Multi flange rule is applied to the column, so the CellClick warning
                        // and the propagation checks below see it.
                        colGapSag.ReadOnly = isMultiFlangesGapSagReadOnly(context, m);
                    }
                }
                else if (inputType == InputTypeEnum.GeneratorOffsets || inputType == InputTypeEnum.MultiGeneratorOffsets)
                {
                    // Generator offsets use the first grid only. The form loses the same 175
                    // pixels as the flange case, and the second grid, its label and the horizontal
                    // copy button are hidden.
                    Text = "Shaft generator offset corrections";

                    Height -= dgvGrid2.Height + 2 * lblHeading2.Height - 20; // roll back
                    lblHeading1.Text = "Thermal expansion and hull deflection:";
                    // Rewords the vertical copy button's tooltip for the thermal and hull columns
                    // this mode shows.
                    toolTipInfo.BodyText = "Apply the thermal expansion and hull deflection\n\rin condition 1 to all the other conditions.";

                    conditionDependentBindingSource.DataSource = ((Shaft)_element).ConditionalInput;
                    dgvGrid1.Columns.Add(colBearingTEV);
                    dgvGrid1.Columns.Add(colHullDeflection);

                    colBearingTEV.Tag = "Length (very small)";
                    colHullDeflection.Tag = "Length (very small)";

                    lblHeading2.Visible = false;
                    dgvGrid2.Visible = false;
                    btnCopyValuesHorizontal.Visible = false;
                }
            }
            else
            {
                // Bearing path: the horizontal copy button is hidden unless the offset branch
                // turns it back on, and both tooltips are reworded for the thermal and other
                // corrections.
                btnCopyValuesHorizontal.Visible = false;
                toolTipInfo.BodyText = "Apply the thermal expansion and hull deflection\n\rin condition 1 to all the other conditions.";
                superToolTipInfo1.BodyText = "Apply the other corrections \n\rin condition 1 to all the other conditions.";
                conditionDependentBindingSource.DataSource = ((Bearing)_element).ConditionalInput;

                // Offset mode puts thermal expansion and hull deflection in the first grid, and
                // wear, reaction point correction and vertical offset correction in the second.
                if (inputType == InputTypeEnum.Offsets || inputType == InputTypeEnum.MultiOffsets)
                {
                    Text = (inputType == InputTypeEnum.Offsets)
                        ? "Offset corrections - " + _element.GetType().Name + " " + _element.Index
                        : "Offset corrections";
                    lblHeading1.Text = "Thermal expansion and hull deflection:";
                    dgvGrid1.Columns.Add(colBearingTEV);
                    dgvGrid1.Columns.Add(colBearingTEH);
                    dgvGrid1.Columns.Add(colHullDeflection);
                    colBearingTEV.Tag = "Length (very small)";
                    colBearingTEH.Tag = "Length (very small)";
                    colHullDeflection.Tag = "Length (very small)";
                    dgvGrid2.Visible = true;
                    lblHeading2.Text = "Other corrections:";
                    dgvGrid2.Columns.Add(colClearance);
                    dgvGrid2.Columns.Add(colBearingRPC);
                    dgvGrid2.Columns.Add(colBearingVOC);
                    colClearance.Tag = "Length (very small)";
                    colBearingRPC.Tag = "Length (small)";
                    colBearingVOC.Tag = "Length (very small)";
                    btnCopyValuesHorizontal.Visible = true;
                }
            }

            // Every mode except the two load modes drops the load-direction picture. All controls
            // below it move up, and the form shrinks by the same amount.
            if (inputType == InputTypeEnum.Offsets || inputType == InputTypeEnum.Verification || inputType == InputTypeEnum.MultiVerificationShaft
                || inputType == InputTypeEnum.MultiOffsets || inputType == InputTypeEnum.MultiVerificationShrinkFit || inputType == InputTypeEnum.MultiVerificationFlange
                || inputType == InputTypeEnum.GeneratorOffsets || inputType == InputTypeEnum.MultiGeneratorOffsets)
            {
                // With the designed picture height of 192, every listed control moves up 212
                // pixels; for example dgvGrid1 moves from y 246 to y 34.
                int deltaHeight = picDirOfLoads.Height + 20;
                lblHeading1.Location = new Point(lblHeading1.Location.X, lblHeading1.Location.Y - deltaHeight);
                lblHeading2.Location = new Point(lblHeading2.Location.X, lblHeading2.Location.Y - deltaHeight);
                dgvGrid1.Location = new Point(dgvGrid1.Location.X, dgvGrid1.Location.Y - deltaHeight);
                dgvGrid2.Location = new Point(dgvGrid2.Location.X, dgvGrid2.Location.Y - deltaHeight);
                btnCopyValuesHorizontal.Location = new Point(btnCopyValuesHorizontal.Location.X, btnCopyValuesHorizontal.Location.Y - deltaHeight);
                btnCopyValuesVertical.Location = new Point(btnCopyValuesVertical.Location.X, btnCopyValuesVertical.Location.Y - deltaHeight);
                btnOK.Location = new Point(btnOK.Location.X, btnOK.Location.Y - deltaHeight);
                btnAddCondition.Location = new Point(btnAddCondition.Location.X, btnAddCondition.Location.Y - deltaHeight);
                btnRemoveCondition.Location = new Point(btnRemoveCondition.Location.X, btnRemoveCondition.Location.Y - deltaHeight);
                Height -= deltaHeight;

                // When only the first grid is used, the bottom buttons move up a further grid
                // height plus 25, that is 169 + 25 = 194 pixels, so they sit under that grid.
                if (_element.GetType() == typeof(Flange) || _element.GetType() == typeof(ShrinkFit) || inputType == InputTypeEnum.MultiVerificationFlange || inputType == InputTypeEnum.MultiVerificationShrinkFit
                    || (_element.GetType() == typeof(Shaft) && (inputType == InputTypeEnum.GeneratorOffsets || inputType == InputTypeEnum.MultiGeneratorOffsets)))
                {
                    int deltaHeightForFlange = dgvGrid2.Height + 25;
                    btnOK.Location = new Point(btnOK.Location.X, btnOK.Location.Y - deltaHeightForFlange);
                    btnAddCondition.Location = new Point(btnAddCondition.Location.X, btnAddCondition.Location.Y - deltaHeightForFlange);
                    btnRemoveCondition.Location = new Point(btnRemoveCondition.Location.X, btnRemoveCondition.Location.Y - deltaHeightForFlange);
                }

                picDirOfLoads.Visible = false;
            }

            // Header texts are rebuilt with the model's unit quantity once every column and Tag is
            // in place.
            CellStyles.HeaderTextChangedTwoRowHeader(dgvGrid1, m.UnitQuantity);
            CellStyles.HeaderTextChangedTwoRowHeader(dgvGrid2, m.UnitQuantity);

            // From here on, cell edits count as user changes and are propagated.
            _isInitializing = false;

            //After a closing the dialog box, by defult the propertyGrid will be refreshed. Because some parameters related to Condition dependent parameters (e.g. Bearing.BearingReactionHorVec) are also editable in PropertyGrid.
            //Want to close this confort. Otherwise, the updated Condition dependent parameters in _element clonned shafts may be discarded by this refreshing in propertyGrid.
            _model.NotNeedUpdatePropertyGrid = true;

        }

        private TranslationalStiffness NearestBearingStiffness()
        {
            TranslationalStiffness result = new TranslationalStiffness();//In normal case, there should be no non-zero data in the returned result.
            var shaft = (Shaft)_element;
            for (int i = 0; i < _model.Bearings.Count - 1; i++) //check among the bearings
            {               
                    if ((shaft.PositionFwd.Amount - _model.Bearings[i].Position.Amount) * (shaft.PositionFwd.Amount - _model.Bearings[i + 1].Position.Amount) < 0) //there is at least one bearing on either its left or its right sides
                    {
                        if (Math.Abs(shaft.PositionFwd.Amount - _model.Bearings[i].Position.Amount) >= Math.Abs(shaft.PositionFwd.Amount - _model.Bearings[i + 1].Position.Amount))
                        {
                            result = _model.Bearings[i + 1].StiffnessStructuralVertical;
                            break;
                        }
                        else
                        {
                            result = _model.Bearings[i].StiffnessStructuralVertical;
                            break;
                        }

                    }
            }

            return result;
        }

        /// <summary>
        /// Returns true as soon as any selected item has an odd number of Flange elements strictly
        /// before its position, and false if none does. Example: with flanges at 1 m and 3 m, an
        /// item at 3 m has one flange before it, so the result is true; an item at 5 m alone has
        /// two, so the result is false.
        /// </summary>
        private bool isMultiFlangesGapSagReadOnly(ITypeDescriptorContext context, DataModel m)
        {
            foreach (var item in (IScriptableObject[])context.Instance)
            {
                // Each item is read as a Shaft to get its Position for the comparison.
                var flange = item as Shaft;

                //Check the number of flanges
                int flanges = 0;
                // Walks the model's elements in position order, for as many entries as m.Elements
                // holds.
                for (int i = 0; i < m.Elements.Count; i++)
                {
                    var element = m.ElementsByPosition[i];
                    if (element.Position < flange.Position && element is Flange)
                    {
                        flanges++;
                    }
                }

                if (flanges % 2 == 1)
                {
                    return true;                                                                                           
                }                            
            }

            return false;
        }

        /// <summary>
        /// Applies the same odd-flange count to one element. It only ever sets ReadOnly to true;
        /// otherwise the column keeps the designer's editable default. A flange with one flange
        /// before it gets a read-only column.
        /// </summary>
        private void UpdateGapSapStatus(Shaft s, DataModel m)
        {
            int flanges = 0;
            for (int i = 0; i < m.Elements.Count; i++)
            {
                var element = m.ElementsByPosition[i];
                if (element.Position < s.Position && element is Flange)
                {
                    flanges++;
                }
            }

            if (flanges % 2 == 1)
            {
                colGapSag.ReadOnly = true;
            }
        }

        /// <summary>
        /// Adds a condition to the model, then realigns the element and rebinds. The element is
        /// updated after the model so UpdateConditionDependentInput sees the new condition before
        /// the grid is rebound.
        /// </summary>
        private void btnAddCondition_Click(object sender, EventArgs e)
        {

            _model.AddOperatingCondition("New operating condition");
            _model.UpdateConditionDepedentPropertyOfSimplifiedCrankshaft();
            _element.UpdateConditionDependentInput(_model);
            UpdateConditionDependent();
            // In Multi modes the selected elements also need a row for the new condition, because
            // the propagation helpers write into them by row index.
            if (_inputType == InputTypeEnum.MultiLoads || _inputType == InputTypeEnum.MultiVerificationShaft || _inputType == InputTypeEnum.MultiOffsets || _inputType == InputTypeEnum.MultiVerificationFlange || _inputType == InputTypeEnum.MultiVerificationShrinkFit || _inputType == InputTypeEnum.MultiGeneratorOffsets)
            {
                UpdateMutipleInputConditionDependent();
            }
        }

        //Attention: for multiInput, these datamodels in the context should also be updated.
        private void UpdateMutipleInputConditionDependent()
        {
            // Shaft-based Multi modes realign every selected item that is a Shaft with the model;
            // other items are skipped.
            if (_inputType == InputTypeEnum.MultiLoads || _inputType == InputTypeEnum.MultiVerificationShaft || _inputType == InputTypeEnum.MultiVerificationFlange || _inputType == InputTypeEnum.MultiVerificationShrinkFit || _inputType == InputTypeEnum.MultiGeneratorOffsets)
            {
                foreach (var item in (IScriptableObject[])_context.Instance)
                {
                    Shaft shaft = item as Shaft;
                    if (shaft != null)
                    {
                        shaft.UpdateConditionDependentInput(_model);
                    }
                }
            }

            // MultiOffsets does the same for the selected Bearings.
            if (_inputType == InputTypeEnum.MultiOffsets)
            {
                foreach (var item in (IScriptableObject[])_context.Instance)
                {
                    Bearing bearing = item as Bearing;
                    if (bearing != null)
                    {
                        bearing.UpdateConditionDependentInput(_model);
                    }
                }
            }
        }


        private void UpdateConditionDependent()
        {
            // Reassigns the model's operating conditions with renumbered indices, then rebinds to
            // the element's list so the grids show the new row set.
            _model.OperatingConditions = _model.GetOperatingConditionsWithNewIndex();

            if (_element is Shaft)
            {
                conditionDependentBindingSource.DataSource = ((Shaft)_element).ConditionalInput;
            }
            else
            {
                conditionDependentBindingSource.DataSource = ((Bearing)_element).ConditionalInput;
            }

            // Both flags are set, so OK reports a geometry change after any add or remove.
            _cell1ValueChanged = true;
            _cell2ValueChanged = true;
        }

        private void btnRemoveCondition_Click(object sender, EventArgs e)
        {
            // The current row of the shared binding source picks the condition. It is matched to
            // the model's condition by Oid.
            var currentConditionalInput = (ConditionDependentProperties)conditionDependentBindingSource.Current;
            var currentOC = currentConditionalInput == null ? null : _model.OperatingConditions.FirstOrDefault(
                cd => cd.Oid == currentConditionalInput.OperatingCondition.Oid);

            // With no current row or no matching condition, nothing is removed.
            if (currentConditionalInput == null || currentOC == null)
            {
                return;
            }

            // In the shaft Multi modes, the clone's rows for that condition are collected first
            // and deleted afterwards, so ConditionalInput is not changed while it is being
            // enumerated.
            if (_inputType == InputTypeEnum.MultiLoads || _inputType == InputTypeEnum.MultiVerificationShaft || _inputType == InputTypeEnum.MultiVerificationFlange || _inputType == InputTypeEnum.MultiVerificationShrinkFit || _inputType == InputTypeEnum.MultiGeneratorOffsets)
            {
                var shaft = (Shaft)_element;
                var conditionalInputToDelete = new List<ConditionDependentPropertiesShaft>();

                foreach (ConditionDependentPropertiesShaft cp in shaft.ConditionalInput)
                {
                    if (cp.OperatingCondition.Oid == currentOC.Oid)
                    {
                        conditionalInputToDelete.Add(cp);
                    }
                }

                foreach (ConditionDependentPropertiesShaft cp in conditionalInputToDelete)
                {
                    shaft.DeleteConditionalInput(cp);
                }

                // Removed from OperatingConditions here, and also passed to
                // DeleteOperatingCondition below.
                _model.OperatingConditions.Remove(currentOC);
            }
            // MultiOffsets deletes the matching rows from the bearing clone in the same two steps.
            if (_inputType == InputTypeEnum.MultiOffsets)
            {
                var bearing = (Bearing)_element;
                var conditionalInputToDelete = new List<ConditionDependentPropertiesBearing>();

                foreach (ConditionDependentPropertiesBearing cp in bearing.ConditionalInput)
                {
                    if (cp.OperatingCondition.Oid == currentOC.Oid)
                    {
                        conditionalInputToDelete.Add(cp);
                    }
                }

                foreach (ConditionDependentPropertiesBearing cp in conditionalInputToDelete)
                {
                    bearing.DeleteConditionalInput(cp);
                }
            }

            // Every mode, single or Multi, removes the condition from the model here.
            _model.DeleteOperatingCondition(currentOC);



            // At least one operating condition is always kept. Removing the last one adds a fresh
            // condition with the same name btnAddCondition_Click uses.
            if (_model.OperatingConditions.Count == 0)
            {
                _model.AddOperatingCondition("New operating condition");
            }

            // The element is realigned with the model before UpdateConditionDependent rebinds the
            // grids.
            _element.UpdateConditionDependentInput(_model);

            UpdateConditionDependent();
        }


        /// <summary>
        /// Shared by both grids. CellStyles formats the bound quantity for display using the
        /// model's unit quantity and the number formats.
        /// </summary>
        private void dgvGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (sender is DataGridView)
            {
                CellStyles.GetFormattedCellValue((DataGridView)sender, e, _model.UnitQuantity, _numberFormats);
            }
        }

        /// <summary>
        /// Shared by both grids. CellStyles turns the typed text back into the cell's value.
        /// </summary>
        private void dgvGrid_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            if (sender is DataGridView)
            {
                CellStyles.CellParsing((DataGridView)sender, e);
            }
        }

        /// <summary>
        /// Saves the edited value first. Outside initialization it then flags a change and, in
        /// Multi modes, writes the new value into every selected element. Columns 0 and 1, the Id
        /// and the name, are skipped.
        /// </summary>
        private void dgvGrid1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (sender is DataGridView)
            {
                CellStyles.SaveFormattedCellValue((DataGridView)sender, e, _model.UnitQuantity);

                //not allowed to change value while initializing, probably also when setting default values
                if (!_isInitializing)
                {
                    // Marks the first grid as edited so btnOK_Click fires a geometry change.
                    _cell1ValueChanged = true;

                    // add statical values to the others.
                    //If not using UpdateConditionalInputForMultiElements, UpdateCondDepdentForMultiLoad should be used for dgv1 and dgv2 also for other corresponding modification. Otherwise, the data after multi-element selection may be wrong. 
                    if (e.ColumnIndex > 1 && _inputType == InputTypeEnum.MultiLoads)
                    {
                        UpdateCondDepdentForMultiLoad((DataGridView)sender, e);
                    }
                    if (e.ColumnIndex > 1 && _inputType == InputTypeEnum.MultiVerificationShaft)
                    {
                        UpdateCondDepdentForShaftMultiVerification((DataGridView)sender, e);
                    }
                    if (e.ColumnIndex > 1 && _inputType == InputTypeEnum.MultiVerificationFlange)
                    {
                        UpdateCondDepdentForFlangeMultiVerification((DataGridView)sender, e);
                    }
                    if (e.ColumnIndex > 1 && _inputType == InputTypeEnum.MultiVerificationShrinkFit)
                    {
                        UpdateCondDepdentForShrinkFitMultiVerification((DataGridView)sender, e);
                    }
                    if (e.ColumnIndex > 1 && _inputType == InputTypeEnum.MultiOffsets)
                    {
                        UpdateCondDepdentForBearingMultiOffSets((DataGridView)sender, e);
                    }

                    //Hard code for material: when JackStiffness is input automatically, Jack is chosen as true. //Confort function
                    if (e.ColumnIndex > 1 && _inputType == InputTypeEnum.Verification)
                    {
                        // Single-element verification applies the jack rules in
                        // UpdateJackStiffness instead of propagating.
                        UpdateJackStiffness((DataGridView)sender, e);//For multiVerification, the updates are implemented when rows selection changed
                    }

                    if (e.ColumnIndex > 1 && _inputType == InputTypeEnum.MultiGeneratorOffsets)
                    {
                        UpdateCondDepdentForShaftMultiGeneratorOffsets((DataGridView)sender, e);
                    }
                }
            }
        }

        /// <summary>
        /// Second-grid counterpart. It propagates only for the load, shaft verification and offset
        /// modes, which are the modes that put data columns in dgvGrid2.
        /// </summary>
        private void dgvGrid2_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (sender is DataGridView)
            {
                CellStyles.SaveFormattedCellValue((DataGridView)sender, e, _model.UnitQuantity);
                //not allowed to change value while initializing, probably also when setting default values
                if (!_isInitializing)
                {
                    // Marks the second grid as edited for btnOK_Click.
                    _cell2ValueChanged = true;                    
                    
                    //If not using UpdateConditionalInputForMultiElements, UpdateCondDepdentForMultiLoad should be used for dgv1 and dgv2 also for other corresponding modification. Otherwise, the data after multi-element selection may be wrong. 
                    if (e.ColumnIndex > 1 && _inputType == InputTypeEnum.MultiLoads)
                    {
                        UpdateCondDepdentForMultiLoad((DataGridView)sender, e);
                    }

                    if (e.ColumnIndex > 1 && _inputType == InputTypeEnum.MultiVerificationShaft)
                    {
                        UpdateCondDepdentForShaftMultiVerification((DataGridView)sender, e);
                    }

                    if (e.ColumnIndex > 1 && _inputType == InputTypeEnum.MultiOffsets)
                    {
                        UpdateCondDepdentForBearingMultiOffSets((DataGridView)sender, e);
                    }                  
                }
            }
        }

        /// <summary>
        /// Shared click handler. It warns when the read-only gap/sag column is clicked on a data
        /// row. In the Multi verification modes it also sends jack, temporary support and gap/sag
        /// clicks to the shaft helper at once.
        /// </summary>
        private void dgvGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (sender is DataGridView)
            {
                //Confort function o the case of Flanges close index. //temporary number 1 issue
                if (colGapSag.ReadOnly == true && e.ColumnIndex == ((DataGridView)sender).Columns.IndexOf(colGapSag) && e.RowIndex >= 0)
                {
                    // Shown on every click on a data row of that column while it is read-only.
                    // ReadOnly keeps the box from toggling.
                    MessageBox.Show("Gap & Sag can only be set for flanges with odd index.\nFlanges should be created in pair.","Warning" , MessageBoxButtons.OK);
                }

                // For ConditionalInput of multiple shafts.
                if (e.RowIndex >= 0 && ((_inputType == InputTypeEnum.MultiVerificationShaft && (e.ColumnIndex == ((DataGridView)sender).Columns.IndexOf(colTemporarySupport) || e.ColumnIndex == ((DataGridView)sender).Columns.IndexOf(colJack))) || (_inputType == InputTypeEnum.MultiVerificationShrinkFit && (e.ColumnIndex == ((DataGridView)sender).Columns.IndexOf(colGapSag) || e.ColumnIndex == ((DataGridView)sender).Columns.IndexOf(colJack))) || (_inputType == InputTypeEnum.MultiVerificationFlange && (e.ColumnIndex == ((DataGridView)sender).Columns.IndexOf(colGapSag) || e.ColumnIndex == ((DataGridView)sender).Columns.IndexOf(colJack)))))
                {
                    // Clicks in the shrink-fit and flange Multi modes also go to the shaft helper,
                    // which writes GapSag only for those two modes.
                    UpdateCondDepdentForShaftMultiVerification((DataGridView)sender, e);
                }
            }
        }

        /// <summary>
        /// Copies condition 1's first-grid values into every later condition. A null in condition
        /// 1, such as a field blanked because the selection disagrees, leaves the later value
        /// unchanged. Example: loads of 1000, 500 and 700 N become 1000 in all three; with
        /// condition 1 null, 500 and 700 stay.
        /// </summary>
        private void btnCopyValuesVertical_Click(object sender, EventArgs e)
        {
            if (_element is Shaft)
            {
                var shaft = _element as Shaft;
                // Starts at 1 because row 0 is the source.
                for (int i = 1; i < shaft.ConditionalInput.Count; i++)
                {
                    if (_inputType == InputTypeEnum.Loads || _inputType == InputTypeEnum.MultiLoads)
                    {
                        shaft.conditionalInput[i].ExternalMomentVertical = shaft.conditionalInput[0].ExternalMomentVertical ??
                                                                           shaft.conditionalInput[i].ExternalMomentVertical;

                        shaft.conditionalInput[i].ExternalLoadVertical = shaft.conditionalInput[0].ExternalLoadVertical ??
                                                                         shaft.conditionalInput[i].ExternalLoadVertical;

                        shaft.conditionalInput[i].DistributedLoadVertical = shaft.conditionalInput[0].DistributedLoadVertical ??
                                                                            shaft.conditionalInput[i].DistributedLoadVertical;

                        shaft.conditionalInput[i].ExternalForceOffset =
                            shaft.conditionalInput[0].ExternalForceOffset ?? shaft.conditionalInput[i].ExternalForceOffset;
                    }
                    if (_inputType == InputTypeEnum.GeneratorOffsets || _inputType == InputTypeEnum.MultiGeneratorOffsets) {
                        shaft.conditionalInput[i].ThermalExpansionVertical =
                            shaft.conditionalInput[0].ThermalExpansionVertical ?? shaft.conditionalInput[i].ThermalExpansionVertical;

                        shaft.conditionalInput[i].HullDeflection =
                            shaft.conditionalInput[0].HullDeflection ?? shaft.conditionalInput[i].HullDeflection;
                    }
                }

                // With a selection in the context, the clone's condition-1 values are written into
                // every condition of each selected shaft, row 0 included, since those shafts' own
                // first rows may differ from the merged one.
                if (_context != null && _context.Instance is Array) //For multi-inputs exception this for ManagedProperty-dependent inputs
                {
                    foreach (var item in (IScriptableObject[])_context.Instance)
                    {
                        var element = item as Shaft;
                        for (int i = 0; i < element.conditionalInput.Count; i++)
                        {
                            if (_inputType == InputTypeEnum.MultiLoads)
                            {
                                element.conditionalInput[i].ExternalMomentVertical = shaft.conditionalInput[0].ExternalMomentVertical ??
                                                                                   element.conditionalInput[i].ExternalMomentVertical;

                                element.conditionalInput[i].ExternalLoadVertical = shaft.conditionalInput[0].ExternalLoadVertical ??
                                                                                   element.conditionalInput[i].ExternalLoadVertical;

                                element.conditionalInput[i].DistributedLoadVertical = shaft.conditionalInput[0].DistributedLoadVertical ??
                                                                                      element.conditionalInput[i].DistributedLoadVertical;

                                element.conditionalInput[i].ExternalForceOffset =
                                    shaft.conditionalInput[0].ExternalForceOffset ?? element.conditionalInput[i].ExternalForceOffset;
                            }

                            if (_inputType == InputTypeEnum.MultiGeneratorOffsets)
                            {
                                element.conditionalInput[i].ThermalExpansionVertical =
                                 shaft.conditionalInput[0].ThermalExpansionVertical ?? element.conditionalInput[i].ThermalExpansionVertical;

                                element.conditionalInput[i].HullDeflection =
                                    shaft.conditionalInput[0].HullDeflection ?? element.conditionalInput[i].HullDeflection;
                            }
                        }
                    }
                }
            }
            // A bearing copies vertical and horizontal thermal expansion and hull deflection. In
            // MultiOffsets these also go into every condition of each selected bearing.
            if (_element is Bearing)
            {
                var bearing = _element as Bearing;
                for (int i = 1; i < bearing.conditionalInput.Count; i++)
                {
                    bearing.conditionalInput[i].ThermalExpansionVertical =
                        bearing.conditionalInput[0].ThermalExpansionVertical ??
                        bearing.conditionalInput[i].ThermalExpansionVertical;

                    bearing.conditionalInput[i].ThermalExpansionHorizontal =
                        bearing.conditionalInput[0].ThermalExpansionHorizontal ??
                        bearing.conditionalInput[i].ThermalExpansionHorizontal;

                    bearing.conditionalInput[i].HullDeflection =
                        bearing.conditionalInput[0].HullDeflection ?? bearing.conditionalInput[i].HullDeflection;
                }

                if (_inputType == InputTypeEnum.MultiOffsets)
                {
                    foreach (var item in (IScriptableObject[])_context.Instance)
                    {
                        var element = item as Bearing;
                        for (int i = 0; i < element.conditionalInput.Count; i++)
                        {
                            element.conditionalInput[i].ThermalExpansionVertical =
                                bearing.conditionalInput[0].ThermalExpansionVertical ?? element.conditionalInput[i].ThermalExpansionVertical;

                            element.conditionalInput[i].ThermalExpansionHorizontal =
                                bearing.conditionalInput[0].ThermalExpansionHorizontal ?? element.conditionalInput[i].ThermalExpansionHorizontal;

                            element.conditionalInput[i].HullDeflection =
                                bearing.conditionalInput[0].HullDeflection ?? element.conditionalInput[i].HullDeflection;
                        }
                    }
                }
            }

            // The values were changed in the objects rather than through cells, so the first grid
            // is redrawn to show them.
            dgvGrid1.Refresh();
        }

        /// <summary>
        /// Shafts copy horizontal loads and bearings copy wear and the two corrections; then the
        /// second grid is redrawn.
        /// </summary>
        private void btnCopyValuesHorizontal_Click(object sender, EventArgs e)
        {
            if (_element is Shaft)
            {
                ReplicateShaftConditionalInputsHorizontal();
            }

            if (_element is Bearing)
            {
                ReplicateBearingConditionalInputs();
            }
            dgvGrid2.Refresh();
        }

        /// <summary>
        /// Uses the same rule as the vertical copy, where null keeps the existing value, for
        /// horizontal moment and load. In MultiLoads the clone's condition-1 values go into all
        /// conditions of every selected shaft.
        /// </summary>
        private void ReplicateShaftConditionalInputsHorizontal()
        {
            var shaft = _element as Shaft;
            for (int i = 1; i < shaft.ConditionalInput.Count; i++)
            {
                shaft.conditionalInput[i].ExternalMomentHorizontal = shaft.conditionalInput[0].ExternalMomentHorizontal ??
                                                                     shaft.conditionalInput[i].ExternalMomentHorizontal;

                shaft.conditionalInput[i].ExternalLoadHorizontal = shaft.conditionalInput[0].ExternalLoadHorizontal ??
                                                                   shaft.conditionalInput[i].ExternalLoadHorizontal;
            }

            if (_inputType == InputTypeEnum.MultiLoads)
            {
                foreach (var item in (IScriptableObject[])_context.Instance)
                {
                    var element = item as Shaft;
                    for (int i = 0; i < element.conditionalInput.Count; i++)
                    {
                        element.conditionalInput[i].ExternalMomentHorizontal = shaft.conditionalInput[0].ExternalMomentHorizontal ??
                                                                               element.conditionalInput[i].ExternalMomentHorizontal;

                        element.conditionalInput[i].ExternalLoadHorizontal = shaft.conditionalInput[0].ExternalLoadHorizontal ??
                                                                             element.conditionalInput[i].ExternalLoadHorizontal;
                    }
                }
            }
        }

        /// <summary>
        /// Copies wear, reaction point correction and vertical offset correction from condition 1
        /// of the clone to its later conditions, keeping a later value wherever condition 1 is
        /// null.
        /// </summary>
        private void ReplicateBearingConditionalInputs()
        {
            var bearing = _element as Bearing;

            for (int i = 1; i < bearing.conditionalInput.Count; i++)
            {
                bearing.conditionalInput[i].Wear = bearing.conditionalInput[0].Wear ??
                                                   bearing.conditionalInput[i].Wear;

                bearing.conditionalInput[i].PositionReactionPointCorrection = bearing.conditionalInput[0].PositionReactionPointCorrection ??
                                                                              bearing.conditionalInput[i].PositionReactionPointCorrection;

                bearing.conditionalInput[i].VerticalOffsetCorrection = bearing.conditionalInput[0].VerticalOffsetCorrection ??
                                                                       bearing.conditionalInput[i].VerticalOffsetCorrection;
            }

            // In MultiOffsets each selected bearing copies its own condition-1 values to its later
            // conditions. The loop runs to the clone's condition count.
            if (_inputType == InputTypeEnum.MultiOffsets)
            {
                foreach (var item in (IScriptableObject[])_context.Instance)
                {
                    var element = item as Bearing;
                    for (int i = 1; i < bearing.conditionalInput.Count; i++)
                    {
                        element.conditionalInput[i].Wear = element.conditionalInput[0].Wear ??
                                                           element.conditionalInput[i].Wear;

                        element.conditionalInput[i].PositionReactionPointCorrection = element.conditionalInput[0].PositionReactionPointCorrection ??
                                                                                      element.conditionalInput[i].PositionReactionPointCorrection;

                        element.conditionalInput[i].VerticalOffsetCorrection = element.conditionalInput[0].VerticalOffsetCorrection ??
                                                                               element.conditionalInput[i].VerticalOffsetCorrection;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the edited cell into the same condition row of every selected shaft. The grid is
        /// told apart by its Name, the column by comparing against each known column's current
        /// index, and each value is cast to its unit type.
        /// </summary>
        private void UpdateCondDepdentForMultiLoad(DataGridView dgv, DataGridViewCellEventArgs e)
        {
            foreach (var item in (IScriptableObject[])_context.Instance)
            {
                var shaft = item as Shaft;
                if (shaft != null)
                {
                    if (dgv.Name == "dgvGrid1")
                    {
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colLV))
                        {
                            shaft.conditionalInput[e.RowIndex].ExternalLoadVertical = (Force)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colMV))
                        {
                            shaft.conditionalInput[e.RowIndex].ExternalMomentVertical = (MomentOfForce)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colDLV))
                        {
                            shaft.conditionalInput[e.RowIndex].DistributedLoadVertical = (DistributedLoad)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colOffset))
                        {
                            shaft.conditionalInput[e.RowIndex].ExternalForceOffset = (Length)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                    }
                    else // dgvGrid2
                    {
                        // The second grid holds only the horizontal load and moment columns in
                        // load mode.
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colLH))
                        {
                            shaft.conditionalInput[e.RowIndex].ExternalLoadHorizontal = (Force)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colMH))
                        {
                            shaft.conditionalInput[e.RowIndex].ExternalMomentHorizontal = (MomentOfForce)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes flange verification edits into every selected Flange at the same row. Gap/sag is
        /// copied only while the column is editable.
        /// </summary>
        private void UpdateCondDepdentForFlangeMultiVerification(DataGridView dgv, DataGridViewCellEventArgs e)
        {
            foreach (var item in (IScriptableObject[])_context.Instance)
            {
                var flange = item as Flange;
                if (flange != null)
                {
                    if (e.ColumnIndex == dgv.Columns.IndexOf(colGapSag) && colGapSag.ReadOnly == false)
                    {
                        flange.conditionalInput[e.RowIndex].GapSag = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }

                    if (e.ColumnIndex == dgv.Columns.IndexOf(colJack))
                    {
                        flange.conditionalInput[e.RowIndex].Jack = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }

                    if (e.ColumnIndex == dgv.Columns.IndexOf(colJackContinueAfterReachTop))
                    {
                        flange.conditionalInput[e.RowIndex].CalculateWhenReachTop = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }

                    if (e.ColumnIndex == dgv.Columns.IndexOf(colJackStiffness))
                    {
                        flange.conditionalInput[e.RowIndex].JackStiffness = (TranslationalStiffness)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Does the same for shrink fits, where gap/sag is copied without the read-only check.
        /// </summary>
        private void UpdateCondDepdentForShrinkFitMultiVerification(DataGridView dgv, DataGridViewCellEventArgs e)
        {
            foreach (var item in (IScriptableObject[])_context.Instance)
            {
                var shrinkfit = item as ShrinkFit;
                if (shrinkfit != null)
                {
                    if (e.ColumnIndex == dgv.Columns.IndexOf(colGapSag))
                    {
                        shrinkfit.conditionalInput[e.RowIndex].GapSag = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }

                    if (e.ColumnIndex == dgv.Columns.IndexOf(colJack))
                    {
                        shrinkfit.conditionalInput[e.RowIndex].Jack = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }

                    if (e.ColumnIndex == dgv.Columns.IndexOf(colJackContinueAfterReachTop))
                    {
                        shrinkfit.conditionalInput[e.RowIndex].CalculateWhenReachTop = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }

                    if (e.ColumnIndex == dgv.Columns.IndexOf(colJackStiffness))
                    {
                        shrinkfit.conditionalInput[e.RowIndex].JackStiffness = (TranslationalStiffness)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Writes jack, gap/sag and temporary support edits into every selected shaft. It is called
        /// from both CellValueChanged and CellClick.
        /// </summary>
        private void UpdateCondDepdentForShaftMultiVerification(DataGridView dgv, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with row -1 and are ignored.
            if (e.RowIndex < 0)
            {
                return;
            }

            foreach (var item in (IScriptableObject[])_context.Instance)
            {
                var shaft = item as Shaft;
                // A shaft with fewer conditions than the row index is skipped.
                if (shaft != null && e.RowIndex < shaft.conditionalInput.Count) //check the index cutoff
                {
                    if (dgv.Name == "dgvGrid1")
                    {
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colJack))
                        {
                            shaft.conditionalInput[e.RowIndex].Jack = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }

                        if (e.ColumnIndex == dgv.Columns.IndexOf(colJackContinueAfterReachTop))
                        {
                            shaft.conditionalInput[e.RowIndex].CalculateWhenReachTop = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }

                        if (e.ColumnIndex == dgv.Columns.IndexOf(colJackStiffness))
                        {
                            shaft.conditionalInput[e.RowIndex].JackStiffness = (TranslationalStiffness)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                        // GapSag is written only for shrink fits, or for flanges while the column
                        // is editable.
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colGapSag) && _inputType == InputTypeEnum.MultiVerificationShrinkFit)
                        {
                            shaft.conditionalInput[e.RowIndex].GapSag = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colGapSag) && _inputType == InputTypeEnum.MultiVerificationFlange && colGapSag.ReadOnly == false) //Confort setting
                        {
                            shaft.conditionalInput[e.RowIndex].GapSag = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                    }
                    else
                    {
                        // The second grid holds the temporary support flag and offset in shaft
                        // verification.
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colTemporarySupport))
                        {
                            shaft.conditionalInput[e.RowIndex].TemporarySupport = (bool)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }

                        if (e.ColumnIndex == dgv.Columns.IndexOf(colTemporarySupportOffset))
                        {
                            shaft.conditionalInput[e.RowIndex].TemporarySupportOffset = (Length)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        } 
                    }
                }                                                             
            }
        }
        /// <summary>
        /// Copies vertical thermal expansion and hull deflection edits into every selected shaft.
        /// Only dgvGrid1 holds data in this mode.
        /// </summary>
        private void UpdateCondDepdentForShaftMultiGeneratorOffsets(DataGridView dgv, DataGridViewCellEventArgs e)
        {

            foreach (var item in (IScriptableObject[])_context.Instance)
            {
                var shaft = item as Shaft;
                if (shaft != null)
                {
                    if (dgv.Name == "dgvGrid1")
                    {
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colBearingTEV))
                        {
                            shaft.conditionalInput[e.RowIndex].ThermalExpansionVertical = (Length)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }

                        if (e.ColumnIndex == dgv.Columns.IndexOf(colHullDeflection))
                        {
                            shaft.conditionalInput[e.RowIndex].HullDeflection = (Length)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Jack rules for a single element. Toggling Jack resets its stiffness to zero and, when
        /// Jack ends up off, clears continue-after-top. Continue-after-top is accepted only while
        /// Jack is on; otherwise it is reverted with a warning.
        /// </summary>
        private void UpdateJackStiffness(DataGridView dgv, DataGridViewCellEventArgs e)
        {
            Shaft selectedElement = _element as Shaft;

            //if jack is toggled, reset JackStiffness to 0
            if ((selectedElement != null) && dgv.Name == "dgvGrid1" && e.ColumnIndex == dgv.Columns.IndexOf(colJack))
            {
                // The stiffness is reset on every Jack toggle, both on and off.
                selectedElement.conditionalInput[e.RowIndex].JackStiffness = new TranslationalStiffness(0);
                //if jack has been unselected, Continue after reaching top should be set to false
                if (!selectedElement.conditionalInput[e.RowIndex].Jack)
                {
                    int colindex = dgv.Columns.IndexOf(colJackContinueAfterReachTop);
                    // Clearing the cell writes false back through the binding to the bound row.
                    dgv.Rows[e.RowIndex].Cells[colindex].Value = false;
                }
            }

            if ((selectedElement != null) && dgv.Name == "dgvGrid1" && e.ColumnIndex == dgv.Columns.IndexOf(colJackContinueAfterReachTop))
            {
                if (selectedElement.conditionalInput[e.RowIndex].Jack)
                {
                    // The accepted value is also written directly into the element's row.
                    selectedElement.conditionalInput[e.RowIndex].CalculateWhenReachTop = (bool) dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                }
                else
                {
                    dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = false;
                    MessageBox.Show("This option can be chosen only when a Jack is added!", "Warning", MessageBoxButtons.OK);
                }

            }
        }

        /// <summary>
        /// Writes bearing offset edits into every selected bearing at the same row. Thermal and
        /// hull values come from dgvGrid1, and wear and the two corrections from dgvGrid2.
        /// </summary>
        private void UpdateCondDepdentForBearingMultiOffSets(DataGridView dgv, DataGridViewCellEventArgs e)
        {
            foreach (var item in (IScriptableObject[])_context.Instance)
            {
                var target = item as Bearing;
                if (target != null)
                {
                    if (dgv.Name == "dgvGrid1")
                    {
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colBearingTEV))
                        {
                            target.conditionalInput[e.RowIndex].ThermalExpansionVertical = (Length)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }

                        if (e.ColumnIndex == dgv.Columns.IndexOf(colBearingTEH))
                        {
                            target.conditionalInput[e.RowIndex].ThermalExpansionHorizontal = (Length)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }

                        if (e.ColumnIndex == dgv.Columns.IndexOf(colHullDeflection))
                        {
                            target.conditionalInput[e.RowIndex].HullDeflection = (Length)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }
                    }
                    else
                    {
                        if (e.ColumnIndex == dgv.Columns.IndexOf(colClearance))
                        {
                            target.conditionalInput[e.RowIndex].Wear = (Length)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }

                        if (e.ColumnIndex == dgv.Columns.IndexOf(colBearingRPC))
                        {
                            target.conditionalInput[e.RowIndex].PositionReactionPointCorrection = (Length)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }

                        if (e.ColumnIndex == dgv.Columns.IndexOf(colBearingVOC))
                        {
                            target.conditionalInput[e.RowIndex].VerticalOffsetCorrection = (Length)dgv.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// The button's DialogResult closes the dialog. The geometry change is fired only if a cell
        /// was edited after initialization or a condition was added or removed.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_cell1ValueChanged || _cell2ValueChanged)
            {
                _model.FireGeometryChange();
            }
        }

        /// <summary>
        /// Commits a pending checkbox edit at once, so CellValueChanged on dgvGrid1 fires when a
        /// box is ticked rather than when the cell is left.
        /// </summary>
        private void dgvGrid1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            dgvGrid1.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }
}
