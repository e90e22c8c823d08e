/*
 * Edits the propeller's per-operating-condition data in water (mass in water, gravity offset and
 * entrained-water terms) stored on the model's propeller shaft. The constructor binds the
 * propeller and the model, points the grid at the shaft's conditional input and tags, orders and
 * formats the columns. It then adds a default row for each operating condition that has none. Grid
 * events pass formatting, parsing and saving to CellStyles with the model's unit quantity. The
 * buttons fill entrained-water values into every row or add and remove operating conditions, and
 * OK raises a geometry change only when the dialog was marked as changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class
        DlgPropeller: Form

    {
        /// <summary>
        /// Copy of the model taken in the constructor before any edit; the dialog itself edits
        /// _model in place.
        /// </summary>
        public DataModel modelCloned { get; set; }
        private readonly DataModel _model;
        private readonly NumberFormats _numberFormats;
        /// <summary>
        /// Set by cell edits after construction and by adding or removing conditions; read by OK to
        /// decide whether to fire a geometry change.
        /// </summary>
        private bool _cellValueChanged;
        /// <summary>
        /// True while the constructor runs, so CellValueChanged events raised during binding and
        /// default-row creation are not counted as edits.
        /// </summary>
        private bool _isInitializing;

        public DlgPropeller(Propeller p, DataModel m, NumberFormats formats)
        {
            // Cloned before UpdateConditionDependentInput adds rows, so the copy holds the model
            // as it was passed in.
            modelCloned = m.Clone();
            _model = m;
            _numberFormats = formats;
            // Set before InitializeComponent and binding, because both can raise cell events.
            _isInitializing = true;
            InitializeComponent();
            propellerBindingSource.DataSource = p;
            shaftModelBindingSource.DataSource = m;
           
            // With no propeller shaft, the conditional-input source gets no data and the grid
            // shows no rows.
            var shaft = m.GetPropellerShaft();
            if (shaft != null)
            {
               conditionalInputBindingSource.DataSource = shaft.ConditionalInput;
            }

            // Each numeric column is tagged with a quantity name before the CellStyles calls below
            // and the cell handlers use the grid.
            colMassInWaterDataGridViewTextBoxColumn.Tag = "Mass";
            colGravityOffsetDataGridViewTextBoxColumn.Tag = "Length (very small)";
            colEntrainedWaterMassAxial.Tag = "Mass";
            colEntrainedWaterMass.Tag = "Mass";
            colEntrainedPolarMassMoment.Tag = "Mass moment of inertia"; 
            colEntrainedDiametralMassMoment.Tag = "Mass moment of inertia";

            // Display order; a grid column not in this list is hidden.
            List<DataGridViewColumn> order = new List<DataGridViewColumn>
            {
                colIndex,
               colOperatingConditionNameDataGridViewTextBoxColumn,
                colMassInWaterDataGridViewTextBoxColumn,
                colGravityOffsetDataGridViewTextBoxColumn,
                colEntrainedWaterMassAxial,

                colEntrainedWaterMass,
                colEntrainedPolarMassMoment,
                colEntrainedDiametralMassMoment
            };

            foreach (DataGridViewColumn item in dgvConditionDependentProperties.Columns)
            {
                // IndexOf gives -1 for a column outside the list; e.g. the gravity offset column
                // gets DisplayIndex 3.
                if (order.IndexOf(item) >= 0)
                {
                    item.DisplayIndex = order.IndexOf(item);
                }
                else
                {
                    item.Visible = false;
                }

                // Only the condition name column stays sortable and keeps its alignment; the
                // numeric columns are right-aligned.
                if (item != colOperatingConditionNameDataGridViewTextBoxColumn)
                {
                    item.SortMode = DataGridViewColumnSortMode.NotSortable;
                    item.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                    item.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
            }

            NMCP.Common.Win.CellStyles.FormatDialog(this, true, true);
            NMCPDataGridView.FormatDataGridViewTwoRowHeader(dgvConditionDependentProperties, false, true, false);
            
            CellStyles.FormatNumericInputFields(this, m.UnitQuantity, formats);
            CellStyles.HeaderTextChangedTwoRowHeader(dgvConditionDependentProperties, m.UnitQuantity);
            // Runs after formatting so that any added default rows are shown with the same styles.
            UpdateConditionDependentInput();
            _isInitializing = false;
        }
        
        /// <summary>
        /// Update data grid for operating condition input.
        /// </summary>
        private void UpdateConditionDependentInput()
        {
            var m = (DataModel)shaftModelBindingSource.Current;
            var shaft = m.GetPropellerShaft();
            // Rows are filled in only when the shaft has fewer entries than there are conditions.
            // E.g. 3 conditions and 1 entry: the loop builds 3 defaults and adds the 2 the shaft
            // lacks. Mass in water starts at the propeller's mass in air, and every other value
            // starts at zero.
            if (shaft != null && shaft.ConditionalInput.Count < m.GetOperatingConditionsWithIndex().Count)
            {
                for (int i = 0; i < m.GetOperatingConditionsWithIndex().Count; i++)
                {
                    var conditionDependentProperties =
                        new ConditionDependentPropertiesShaft(m.GetOperatingConditionsWithIndex()[i], shaft)
                        {
                            MassInWater = new Mass(shaft.Propeller.MassInAir.Amount),
                            GravityOffset = new Length(0.0),
                            EntrainedWaterMassAxial = new Mass(0.0),
                            EntrainedWaterMass = new Mass(0.0),
                            EntrainedPolarMassMoment = new MassMomentOfInertia(),
                            EntrainedDiametralMassMoment = new MassMomentOfInertia()
                        };
                    if (!shaft.HasConditionalInput(
                            m.GetOperatingConditionsWithIndex()[i]))
                    {
                        shaft.AddConditionalInput(conditionDependentProperties);
                    }
                }
                // Rebinding makes the grid show the rows that were added.
                conditionalInputBindingSource.DataSource = shaft.ConditionalInput;
            }
        }
        
        #region DataGridView events

        private void dgvConditionDependentProperties_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling DataError shows the exception text in a message box instead of the grid's
            // own error handling.
            MessageBox.Show(e.Exception.Message, "Propeller",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void dgvConditionDependentProperties_CellFormatting(object sender,
            DataGridViewCellFormattingEventArgs e)
        {
            // Column 0 is the read-only index column, which is left unformatted.
            if (sender is DataGridView && e.ColumnIndex != 0)
            {
                CellStyles.GetFormattedCellValue((DataGridView)sender, e, _model.UnitQuantity, _numberFormats);
            }
        }

        private void dgvConditionDependentProperties_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (sender is DataGridView)
            {
                // The value is saved even during initialization; only the change flag is held back
                // then.
                CellStyles.SaveFormattedCellValue((DataGridView)sender, e, _model.UnitQuantity);
                if (!_isInitializing)
                {
                    _cellValueChanged = true;
                }
            }
        }

        public Shaft NewPropellerShaft { get; set; }

        private void dgvConditionDependentProperties_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            //Validate only the condition name.
            if (!dgvConditionDependentProperties.Columns[e.ColumnIndex].HeaderText.Equals("Operating condition") )
            {
                return;
            }

            // Cancelling keeps the edit in the cell until a non-empty name is typed.
            if (String.IsNullOrEmpty(e.FormattedValue.ToString()))
            {
                e.Cancel = true;
                MessageBox.Show("Condition name must not be empty", "Nauticus Machinery",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void dgvConditionDependentProperties_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            if (sender is DataGridView)
            {
                CellStyles.CellParsing((DataGridView)sender, e);
            }
        }
        #endregion

        private void btnEntrainedWater_Click(object sender, EventArgs e)
        {
            // The text gives ranges, but the code below applies the upper bound of each: 0.2 and
            // 0.6 times the mass in air, 0.5 times Jp and 1.0 times Jd.
            string message = "Entrained water at propeller will have both mass and rotary inertia effects.\n\r\n\r" +
                          "d_m_a:            Increase mass for axial vibration with 60%\n\r" +
                          "d_m_w:           Increase mass for whirling vibration with 10-20%\n\r" +
                          "d_Jp:                Increase Jp with 25-50%\n\r" +
                          "d_Jd:                Increase Jd with 50-100%\n\r\n\r" +
                          "Do you want to apply these maximum settings?";
            if (MessageBox.Show(message,
                "Entrained water at propeller (Guidelines)",
                 MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                // The propeller comes from the binding source, that is, the instance passed to the
                // constructor.
                Propeller propeller = propellerBindingSource.Current as Propeller;
                var shaft = ((DataModel)shaftModelBindingSource.Current).GetPropellerShaft();
                if (shaft == null) return;
                // The same values go into every condition row. E.g. a mass in air of 10,000 gives
                // d_m_w 2,000 and d_m_a 6,000. Amounts are changed in place, so ResetBindings is
                // needed to refresh the grid.
                foreach (ConditionDependentPropertiesShaft item in shaft.conditionalInput)
                {
                    item.EntrainedWaterMass.Amount = propeller.MassInAir.Amount * 0.2;
                    item.EntrainedWaterMassAxial.Amount = propeller.MassInAir.Amount * 0.6;
                    item.EntrainedPolarMassMoment.Amount = propeller.PolarMassMomentOfInertia.Amount*0.5;
                    item.EntrainedDiametralMassMoment.Amount = propeller.DiametralMassMomentOfInertia.Amount;
                    conditionalInputBindingSource.ResetBindings(false);
                }
            }
        }  

        private void btnEntrainedWaterCalculator_Click(object sender, EventArgs e)
        {

            // The calculator gets the model's propeller, not the one bound to this dialog.
            Propeller propeller = _model.Propeller;

            var entrainedWater = new DlgEntrainedWaterCalculator(propeller);
            if (entrainedWater.ShowDialog(this) == DialogResult.OK)
            {
                var shaft = ((DataModel)shaftModelBindingSource.Current).GetPropellerShaft();
                if (shaft == null) return;
                foreach (ConditionDependentPropertiesShaft item in shaft.conditionalInput)
                {
                    // The calculator returns plain numbers, which are multiplied by the kilogram
                    // or kg·m² unit to make quantities. Each property is replaced with a new
                    // object rather than having its amount changed.
                    item.EntrainedWaterMass = entrainedWater.EntrainedWaterMassWhirling * Mass.Kilogram;
                    item.EntrainedWaterMassAxial = entrainedWater.EntrainedWaterMassAxial * Mass.Kilogram;
                    item.EntrainedPolarMassMoment = entrainedWater.EntrainedPolarMassMoment * MassMomentOfInertia.KilogramMeterSquared;
                    item.EntrainedDiametralMassMoment = entrainedWater.EntrainedDiametralMassMoment * MassMomentOfInertia.KilogramMeterSquared;
                    conditionalInputBindingSource.ResetBindings(false);


                }
            }
        }

        private void btnAddCondition_Click(object sender, EventArgs e)
        {
            // The new condition is added to the model first, then the grid is rebound through
            // UpdateConditionDependent.
            _model.AddOperatingCondition("New operating condition");
            _model.UpdateConditionDepedentPropertyOfSimplifiedCrankshaft();
            UpdateConditionDependent();
        }

        private void btnRemoveCondition_Click(object sender, EventArgs e)
        {
            var remove = (ConditionDependentProperties)conditionalInputBindingSource.Current;
            // The selected row is matched to a model condition by Oid, not by reference. If
            // nothing is selected, nothing is removed.
            var condition = remove == null ? null : _model.OperatingConditions.FirstOrDefault(cd => cd.Oid == remove.OperatingCondition.Oid);
            if (remove != null && condition != null)
            {
                _model.DeleteOperatingCondition(condition);
                // At least one operating condition is kept: deleting the last one adds a fresh
                // default condition.
                if (_model.OperatingConditions.Count == 0)
                {
                    _model.AddOperatingCondition("New operating condition");
                }
                UpdateConditionDependent();
            }
        }

        private void UpdateConditionDependent()
        {
            // Conditions are renumbered before rebinding so the index column stays in sequence.
            // The dialog is marked changed whether or not a shaft exists.
            _model.OperatingConditions = _model.GetOperatingConditionsWithNewIndex();
            var shaft = _model.GetPropellerShaft();
            if (shaft != null)
            {
                conditionalInputBindingSource.DataSource = shaft.ConditionalInput;
            }
            _cellValueChanged = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK's DialogResult closes the dialog in either case; this only decides whether
            // listeners hear of a geometry change.
            if (_cellValueChanged)
            {
                _model.FireGeometryChange();
            }
        }
    }
}
