/*
 * Builds a tab page for editing gear data in three columns: a considered mesh, then the pinion and
 * the wheel of mesh two. Every numeric box binds its Tag to a property of one shared Data object
 * through a BindingSource. The BindingSource starts typed to Data, and RefreshBinding attaches the
 * real instance each time the tab is entered. Choosing the double helix type locks the mesh-two
 * inputs, and after each considered-mesh box is validated its values are copied into mesh two. The
 * mesh-two wheel boxes set the unit and decimal count for the other boxes in their row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.ZALRELIO.GearFaceloadDistribution.Win;

namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
	/// <summary>
	/// Derives from TabPage so it can be placed straight into a tab control, with Text as the tab
	/// caption.
	/// </summary>
	public class ucGearData : TabPage
	{
        /// <summary>
        /// The Data instance that every binding and the copy method read and write; it comes from
        /// the constructor and is never replaced here.
        /// </summary>
        private Data _data;
        /// <summary>
        /// Owns the BindingSource created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label7;
        private Label label8;
        private Label label13;
        private ComboBox cboTypeOfHelix;
        private ComboBox cboHelixAngleDirection;
        private TextBoxNumeric txtCMModule;
        private TextBoxNumeric txtM2PModule;
        private TextBoxNumeric txtM2WModule;
        private TextBoxNumeric txtCMHelixAngle;
        private TextBoxNumeric txtM2PHelixAngle;
        private TextBoxNumeric txtM2WHelixAngle;
        private TextBoxNumeric txtCMTransversePressureAngle;
        private TextBoxNumeric txtCMNormalPressureAngle;
        private TextBoxNumeric txtMeanMeshStiffness;
        private TextBoxNumeric txtM2PTransversePressureAngle;
        private TextBoxNumeric txtM2WTransversePressureAngle;
        private TextBoxNumeric txtM2PReferenceDiameter;
        private TextBoxNumeric txtM2PNormalPressureAngle;
        private TextBoxNumeric txtM2PToolAddendum;
        private TextBoxNumeric txtM2PAddendum;
        private TextBoxNumeric txtM2PTeeth;
        private TextBoxNumeric txtM2WTeeth;
        private TextBoxNumeric txtM2WAddendum;
        private TextBoxNumeric txtM2WToolAddendum;
        private TextBoxNumeric txtM2WNormalPressureAngle;
        private TextBoxNumeric txtM2WReferenceDiameter;
        private TextBoxNumeric txtCMWReferenceDiameter;
        private TextBoxNumeric txtCMPReferenceDiameter;
        private TextBoxNumeric txtCMWTeeth;
        private TextBoxNumeric txtCMWAddendum;
        private TextBoxNumeric txtCMWToolAddendum;
        private TextBoxNumeric txtCMPTeeth;
        private TextBoxNumeric txtCMPAddendum;
        private TextBoxNumeric txtCMPToolAddendum;
        private NMCPLabel lbHelixAngle;
        private NMCPLabel lbModule;
        private NMCPLabel lbAddendumModCoeff;
        private NMCPLabel lbAddendumTool;
        private NMCPLabel lbStiffness;
        private NMCPLabel lbPressureAngle;
        private NMCPLabel lbTransversePressureAngle;
		/// <summary>
		/// Typed to Data at design time, so the bindings resolve property names; it points at _data
		/// only after RefreshBinding.
		/// </summary>
		private System.Windows.Forms.BindingSource dataBindingSource;

		public ucGearData(Data data)
		{
			_data = data;
			this.Text = "Gear data";
			InitializeComponent();

			cboTypeOfHelix.Items.Add(HelixType.Single);
			cboTypeOfHelix.Items.Add(HelixType.Double);
			// InitializeComponent has already wired SelectedIndexChanged, so this fires the
			// handler and the page starts as Single with the mesh-two boxes editable.
			cboTypeOfHelix.SelectedIndex = 0;

			// No item is selected here; the HelixDir binding on Text picks the matching item once
			// data is attached.
			cboHelixAngleDirection.Items.Add(Direction.Right);
			cboHelixAngleDirection.Items.Add(Direction.Left);

			this.BackColor = Color.White;

			// Rebinding on every Enter means changes made to _data elsewhere show up each time the
			// page is reached.
			this.Enter += new EventHandler(ucData_Enter);
		}

        private void ucData_Enter(object sender, EventArgs e)
        {
			RefreshBinding();
		}

        public void RefreshBinding()
        {
            dataBindingSource.DataSource = _data;
            // Passing false says only values changed, not the property list, so each bound control
            // re-reads its Data property.
            dataBindingSource.ResetBindings(false);
		}

        private void cboTypeOfHelix_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When nothing is selected, the read-only state is left as it was.
            if (cboTypeOfHelix.SelectedItem != null)
            {
                // For a double helix, mesh two is filled by CopyConsideredMeshDataToMeshTwo, so
                // its inputs become read-only and the direction choice is disabled; Single undoes
                // this. The mesh-two reference diameter and transverse angle boxes are not touched
                // here and keep the ReadOnly set in InitializeComponent.
                bool toDouble = ((HelixType)cboTypeOfHelix.SelectedItem) == HelixType.Double ? true : false;
                txtM2PModule.ReadOnly = toDouble;
                txtM2WModule.ReadOnly = toDouble;
                txtM2PHelixAngle.ReadOnly = toDouble;
                txtM2WHelixAngle.ReadOnly = toDouble;
                txtM2PTeeth.ReadOnly = toDouble;
                txtM2WTeeth.ReadOnly = toDouble;
                txtM2PAddendum.ReadOnly = toDouble;
                txtM2WAddendum.ReadOnly = toDouble;
                txtM2PToolAddendum.ReadOnly = toDouble;
                txtM2WToolAddendum.ReadOnly = toDouble;
                txtM2PNormalPressureAngle.ReadOnly = toDouble;
                txtM2WNormalPressureAngle.ReadOnly = toDouble;
                cboHelixAngleDirection.Enabled = !toDouble;
            }
		}

		#region Events

        /// <summary>
        /// The wheel box is the only one in this row that shows its unit, and it drives the rest of
        /// the row: a decimals change there is copied to the considered-mesh and pinion boxes.
        /// </summary>
        private void txtM2WModule_DecimalsChanged(object sender, TextBoxNumeric.DecimalsChangedEventArgs e)
        {
			txtCMModule.Decimals = txtM2WModule.Decimals;
			txtM2PModule.Decimals = txtM2WModule.Decimals;
		}

		private void txtM2WHelixAngle_DecimalsChanged(object sender, TextBoxNumeric.DecimalsChangedEventArgs e)
        {
			txtCMHelixAngle.Decimals = txtM2WHelixAngle.Decimals;
			txtM2PHelixAngle.Decimals = txtM2WHelixAngle.Decimals;
		}

		private void txtM2WNormalPressureAngle_DecimalsChanged(object sender, TextBoxNumeric.DecimalsChangedEventArgs e)
        {
			txtCMNormalPressureAngle.Decimals = txtM2WNormalPressureAngle.Decimals;
			txtM2PNormalPressureAngle.Decimals = txtM2WNormalPressureAngle.Decimals;
		}

		/// <summary>
		/// The reference diameter row has three followers: both considered-mesh boxes and the
		/// mesh-two pinion box.
		/// </summary>
		private void txtM2WReferenceDiameter_DecimalsChanged(object sender, TextBoxNumeric.DecimalsChangedEventArgs e)
        {
			txtCMPReferenceDiameter.Decimals = txtM2WReferenceDiameter.Decimals;
			txtCMWReferenceDiameter.Decimals = txtM2WReferenceDiameter.Decimals;
			txtM2PReferenceDiameter.Decimals = txtM2WReferenceDiameter.Decimals;
		}

		private void txtM2WTransversePressureAngle_DecimalsChanged(object sender, TextBoxNumeric.DecimalsChangedEventArgs e)
        {
			txtCMTransversePressureAngle.Decimals = txtM2WTransversePressureAngle.Decimals;
			txtM2PTransversePressureAngle.Decimals = txtM2WTransversePressureAngle.Decimals;
		}

		/// <summary>
		/// Unit changes spread the same way, so every box in a row shows its value in the unit
		/// chosen on the wheel box.
		/// </summary>
		private void txtM2WModule_UnitChanged(object sender, TextBoxNumeric.UnitChangedEventArgs e)
        {
			txtCMModule.Unit = txtM2WModule.Unit;
			txtM2PModule.Unit = txtM2WModule.Unit;
		}

		private void txtM2WHelixAngle_UnitChanged(object sender, TextBoxNumeric.UnitChangedEventArgs e)
        {
			txtCMHelixAngle.Unit = txtM2WHelixAngle.Unit;
			txtM2PHelixAngle.Unit = txtM2WHelixAngle.Unit;
		}

		private void txtM2WNormalPressureAngle_UnitChanged(object sender, TextBoxNumeric.UnitChangedEventArgs e)
        {
			txtCMNormalPressureAngle.Unit = txtM2WNormalPressureAngle.Unit;
			txtM2PNormalPressureAngle.Unit = txtM2WNormalPressureAngle.Unit;
		}

		private void txtM2WReferenceDiameter_UnitChanged(object sender, TextBoxNumeric.UnitChangedEventArgs e)
        {
			txtCMPReferenceDiameter.Unit = txtM2WReferenceDiameter.Unit;
			txtCMWReferenceDiameter.Unit = txtM2WReferenceDiameter.Unit;
			txtM2PReferenceDiameter.Unit = txtM2WReferenceDiameter.Unit;
		}

		private void txtM2WTransversePressureAngle_UnitChanged(object sender, TextBoxNumeric.UnitChangedEventArgs e)
        {
			txtCMTransversePressureAngle.Unit = txtM2WTransversePressureAngle.Unit;
			txtM2PTransversePressureAngle.Unit = txtM2WTransversePressureAngle.Unit;
		}

        private void cboHelixAngleDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        #region Leave Events

        /// <summary>
        /// Although these handlers are named Leave, InitializeComponent attaches them to Validated.
        /// By then the box's binding has written the new value into _data, so the copy reads the
        /// edited value.
        /// </summary>
        private void txtCMModule_Leave(object sender, EventArgs e)
        {
            CopyConsideredMeshDataToMeshTwo();
        }

        private void txtCMHelixAngle_Leave(object sender, EventArgs e)
        {
            CopyConsideredMeshDataToMeshTwo();
        }

        private void txtCMPTeeth_Leave(object sender, EventArgs e)
        {
            CopyConsideredMeshDataToMeshTwo();
        }

        private void txtCMWTeeth_Leave(object sender, EventArgs e)
        {
            CopyConsideredMeshDataToMeshTwo();
        }

        private void txtCMPAddendum_Leave(object sender, EventArgs e)
        {
            CopyConsideredMeshDataToMeshTwo();
        }

        private void txtCMWAddendum_Leave(object sender, EventArgs e)
        {
            CopyConsideredMeshDataToMeshTwo();
        }

        private void txtCMPToolAddendum_Leave(object sender, EventArgs e)
        {
            CopyConsideredMeshDataToMeshTwo();
        }

        private void txtCMWToolAddendum_Leave(object sender, EventArgs e)
        {
            CopyConsideredMeshDataToMeshTwo();
        }

        private void txtCMNormalPressureAngle_Leave(object sender, EventArgs e)
        {
            CopyConsideredMeshDataToMeshTwo();
        }

        /// <summary>
        /// Stiffness is not among the values copied; this handler only re-runs the copy.
        /// </summary>
        private void txtMeanMeshStiffness_Leave(object sender, EventArgs e)
        {
            CopyConsideredMeshDataToMeshTwo();
        }

        /// <summary>
        /// Does nothing unless the helix type is Double. With CTeeth1 = 20 and CTeeth2 = 61, mesh
        /// two gets STeeth1P = 20 and STeeth1W = 61, so pinion maps to pinion and wheel to wheel.
        /// It writes only to _data and does not call RefreshBinding.
        /// </summary>
        public void CopyConsideredMeshDataToMeshTwo()
        {
            if (_data.CHelix == HelixType.Double)
            {
                // Make data in the other mesh equal that of the considered mesh
                _data.SModuleP = _data.SModuleW = _data.CModule;
                // The chained assignment gives pinion and wheel the same helix angle; module and
                // normal pressure angle are copied the same way.
                _data.SHAngleP = _data.SHAngleW = _data.CHAngle;
                _data.STeeth1P = _data.CTeeth1;
                _data.STeeth1W = _data.CTeeth2;
                _data.SAddendum1P = _data.CAddendum1;
                _data.SAddendum1W = _data.CAddendum2;
                // By the bindings, FirstHA01/02 feed the considered-mesh tool addendum boxes and
                // SecondHA01/02 feed the mesh-two ones.
                _data.SecondHA01 = _data.FirstHA01;
                _data.SecondHA02 = _data.FirstHA02;
                _data.SPAngleP = _data.SPAngleW = _data.CPAngle;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Disposes the container, and with it the BindingSource, before TabPage disposes its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.cboTypeOfHelix = new System.Windows.Forms.ComboBox();
			this.dataBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.cboHelixAngleDirection = new System.Windows.Forms.ComboBox();
			this.txtM2WReferenceDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2WNormalPressureAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2WTransversePressureAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2WHelixAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.lbTransversePressureAngle = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lbPressureAngle = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lbStiffness = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lbAddendumTool = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lbAddendumModCoeff = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lbModule = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.lbHelixAngle = new GALDALOR.NMCP.Common.Win.NMCPLabel();
			this.txtCMModule = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMHelixAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMWTeeth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMPAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMPTeeth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMWAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMPToolAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMWToolAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMNormalPressureAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMPReferenceDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMWReferenceDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtCMTransversePressureAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2PTransversePressureAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2PReferenceDiameter = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2PNormalPressureAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2PToolAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2PAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2PTeeth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2PHelixAngle = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2PModule = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtMeanMeshStiffness = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2WModule = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2WTeeth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2WAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			this.txtM2WToolAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
			((System.ComponentModel.ISupportInitialize)(this.dataBindingSource)).BeginInit();
			this.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(324), 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(130), ControlHelper.GetScaledValue(17));
			this.label1.TabIndex = 0;
			this.label1.Text = "Considered mesh";
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(503), 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(127), ControlHelper.GetScaledValue(17));
			this.label2.TabIndex = 1;
			this.label2.Text = "Mesh two, pinion";
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(680), 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(124), ControlHelper.GetScaledValue(17));
			this.label3.TabIndex = 2;
			this.label3.Text = "Mesh two, wheel";
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(28));
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(97), ControlHelper.GetScaledValue(17));
			this.label4.TabIndex = 3;
			this.label4.Text = "Type of helix";
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(148));
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(142), ControlHelper.GetScaledValue(17));
			this.label7.TabIndex = 7;
			this.label7.Text = "Number of teeth, z";
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(118));
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(218), ControlHelper.GetScaledValue(17));
			this.label8.TabIndex = 6;
			this.label8.Text = "Helix angle direction on pinion";
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(298));
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(208), ControlHelper.GetScaledValue(17));
			this.label13.TabIndex = 12;
			this.label13.Text = "Reference diam., d              ";
			this.cboTypeOfHelix.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "CHelix", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.cboTypeOfHelix.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboTypeOfHelix.FormattingEnabled = true;
			this.cboTypeOfHelix.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(341), ControlHelper.GetScaledValue(25));
			this.cboTypeOfHelix.Name = "cboTypeOfHelix";
			this.cboTypeOfHelix.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(25));
			this.cboTypeOfHelix.TabIndex = 14;
			this.cboTypeOfHelix.SelectedIndexChanged += new System.EventHandler(this.cboTypeOfHelix_SelectedIndexChanged);
			this.dataBindingSource.DataSource = typeof(Data);
			this.cboHelixAngleDirection.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "HelixDir", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.cboHelixAngleDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboHelixAngleDirection.FormattingEnabled = true;
			this.cboHelixAngleDirection.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(341), ControlHelper.GetScaledValue(115));
			this.cboHelixAngleDirection.Name = "cboHelixAngleDirection";
			this.cboHelixAngleDirection.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(25));
			this.cboHelixAngleDirection.TabIndex = 17;
			this.cboHelixAngleDirection.SelectedIndexChanged += new System.EventHandler(this.cboHelixAngleDirection_SelectedIndexChanged);
			this.txtM2WReferenceDiameter.BackColor = System.Drawing.Color.White;
			this.txtM2WReferenceDiameter.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SRefDiam1W", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2WReferenceDiameter.Decimals = 2;
			this.txtM2WReferenceDiameter.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2WReferenceDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2WReferenceDiameter.ForceNumeric = true;
			this.txtM2WReferenceDiameter.ForeColor = System.Drawing.Color.Black;
			this.txtM2WReferenceDiameter.FormatType = "";
			this.txtM2WReferenceDiameter.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(695), ControlHelper.GetScaledValue(295));
			this.txtM2WReferenceDiameter.LockNumericInput = false;
			this.txtM2WReferenceDiameter.Maximum = 0D;
			this.txtM2WReferenceDiameter.Minimum = 0D;
			this.txtM2WReferenceDiameter.Name = "txtM2WReferenceDiameter";
			this.txtM2WReferenceDiameter.Physical = "Length";
			this.txtM2WReferenceDiameter.RangeCheck = false;
			this.txtM2WReferenceDiameter.RangeCheckWarningText = null;
			this.txtM2WReferenceDiameter.ReadOnly = true;
			this.txtM2WReferenceDiameter.ScientificFormat = false;
			this.txtM2WReferenceDiameter.ShowToolTip = false;
			this.txtM2WReferenceDiameter.ShowUnit = true;
			this.txtM2WReferenceDiameter.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(110), ControlHelper.GetScaledValue(24));
			this.txtM2WReferenceDiameter.StorageUnit = "mm";
			this.txtM2WReferenceDiameter.TabIndex = 43;
			this.txtM2WReferenceDiameter.Unit = "mm";
			this.txtM2WReferenceDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2WReferenceDiameter.UnitOffset = 8;
			this.txtM2WReferenceDiameter.Value = 0D;
			this.txtM2WReferenceDiameter.ValueDouble = 0D;
			this.txtM2WReferenceDiameter.UnitChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.UnitChangedHandler(this.txtM2WReferenceDiameter_UnitChanged);
			this.txtM2WReferenceDiameter.DecimalsChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.DecimalsChangedHandler(this.txtM2WReferenceDiameter_DecimalsChanged);
			this.txtM2WNormalPressureAngle.BackColor = System.Drawing.Color.White;
			this.txtM2WNormalPressureAngle.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SPAngleW", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2WNormalPressureAngle.Decimals = 2;
			this.txtM2WNormalPressureAngle.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2WNormalPressureAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2WNormalPressureAngle.ForceNumeric = true;
			this.txtM2WNormalPressureAngle.ForeColor = System.Drawing.Color.Black;
			this.txtM2WNormalPressureAngle.FormatType = "";
			this.txtM2WNormalPressureAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(695), ControlHelper.GetScaledValue(265));
			this.txtM2WNormalPressureAngle.LockNumericInput = false;
			this.txtM2WNormalPressureAngle.Maximum = 0D;
			this.txtM2WNormalPressureAngle.Minimum = 0D;
			this.txtM2WNormalPressureAngle.Name = "txtM2WNormalPressureAngle";
			this.txtM2WNormalPressureAngle.Physical = "Angle(plane)";
			this.txtM2WNormalPressureAngle.RangeCheck = false;
			this.txtM2WNormalPressureAngle.RangeCheckWarningText = null;
			this.txtM2WNormalPressureAngle.ReadOnly = false;
			this.txtM2WNormalPressureAngle.ScientificFormat = false;
			this.txtM2WNormalPressureAngle.ShowToolTip = false;
			this.txtM2WNormalPressureAngle.ShowUnit = true;
			this.txtM2WNormalPressureAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(110), ControlHelper.GetScaledValue(24));
			this.txtM2WNormalPressureAngle.StorageUnit = "deg";
			this.txtM2WNormalPressureAngle.TabIndex = 42;
			this.txtM2WNormalPressureAngle.Unit = "deg";
			this.txtM2WNormalPressureAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2WNormalPressureAngle.UnitOffset = 8;
			this.txtM2WNormalPressureAngle.Value = 0D;
			this.txtM2WNormalPressureAngle.ValueDouble = 0D;
			this.txtM2WNormalPressureAngle.UnitChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.UnitChangedHandler(this.txtM2WNormalPressureAngle_UnitChanged);
			this.txtM2WNormalPressureAngle.DecimalsChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.DecimalsChangedHandler(this.txtM2WNormalPressureAngle_DecimalsChanged);
			this.txtM2WTransversePressureAngle.BackColor = System.Drawing.Color.White;
			this.txtM2WTransversePressureAngle.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "STPAngleW", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2WTransversePressureAngle.Decimals = 2;
			this.txtM2WTransversePressureAngle.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2WTransversePressureAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2WTransversePressureAngle.ForceNumeric = true;
			this.txtM2WTransversePressureAngle.ForeColor = System.Drawing.Color.Black;
			this.txtM2WTransversePressureAngle.FormatType = "";
			this.txtM2WTransversePressureAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(695), ControlHelper.GetScaledValue(325));
			this.txtM2WTransversePressureAngle.LockNumericInput = false;
			this.txtM2WTransversePressureAngle.Maximum = 0D;
			this.txtM2WTransversePressureAngle.Minimum = 0D;
			this.txtM2WTransversePressureAngle.Name = "txtM2WTransversePressureAngle";
			this.txtM2WTransversePressureAngle.Physical = "Angle(plane)";
			this.txtM2WTransversePressureAngle.RangeCheck = false;
			this.txtM2WTransversePressureAngle.RangeCheckWarningText = null;
			this.txtM2WTransversePressureAngle.ReadOnly = true;
			this.txtM2WTransversePressureAngle.ScientificFormat = false;
			this.txtM2WTransversePressureAngle.ShowToolTip = false;
			this.txtM2WTransversePressureAngle.ShowUnit = true;
			this.txtM2WTransversePressureAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(110), ControlHelper.GetScaledValue(24));
			this.txtM2WTransversePressureAngle.StorageUnit = "deg";
			this.txtM2WTransversePressureAngle.TabIndex = 44;
			this.txtM2WTransversePressureAngle.Unit = "deg";
			this.txtM2WTransversePressureAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2WTransversePressureAngle.UnitOffset = 8;
			this.txtM2WTransversePressureAngle.Value = 0D;
			this.txtM2WTransversePressureAngle.ValueDouble = 0D;
			this.txtM2WTransversePressureAngle.UnitChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.UnitChangedHandler(this.txtM2WTransversePressureAngle_UnitChanged);
			this.txtM2WTransversePressureAngle.DecimalsChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.DecimalsChangedHandler(this.txtM2WTransversePressureAngle_DecimalsChanged);
			this.txtM2WHelixAngle.BackColor = System.Drawing.Color.White;
			this.txtM2WHelixAngle.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SHAngleW", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2WHelixAngle.Decimals = 2;
			this.txtM2WHelixAngle.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2WHelixAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2WHelixAngle.ForceNumeric = true;
			this.txtM2WHelixAngle.ForeColor = System.Drawing.Color.Black;
			this.txtM2WHelixAngle.FormatType = "";
			this.txtM2WHelixAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(695), ControlHelper.GetScaledValue(85));
			this.txtM2WHelixAngle.LockNumericInput = false;
			this.txtM2WHelixAngle.Maximum = 0D;
			this.txtM2WHelixAngle.Minimum = 0D;
			this.txtM2WHelixAngle.Name = "txtM2WHelixAngle";
			this.txtM2WHelixAngle.Physical = "Angle(plane)";
			this.txtM2WHelixAngle.RangeCheck = false;
			this.txtM2WHelixAngle.RangeCheckWarningText = null;
			this.txtM2WHelixAngle.ReadOnly = false;
			this.txtM2WHelixAngle.ScientificFormat = false;
			this.txtM2WHelixAngle.ShowToolTip = false;
			this.txtM2WHelixAngle.ShowUnit = true;
			this.txtM2WHelixAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(110), ControlHelper.GetScaledValue(24));
			this.txtM2WHelixAngle.StorageUnit = "deg";
			this.txtM2WHelixAngle.TabIndex = 38;
			this.txtM2WHelixAngle.Unit = "deg";
			this.txtM2WHelixAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2WHelixAngle.UnitOffset = 8;
			this.txtM2WHelixAngle.Value = 0D;
			this.txtM2WHelixAngle.ValueDouble = 0D;
			this.txtM2WHelixAngle.UnitChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.UnitChangedHandler(this.txtM2WHelixAngle_UnitChanged);
			this.txtM2WHelixAngle.DecimalsChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.DecimalsChangedHandler(this.txtM2WHelixAngle_DecimalsChanged);
			this.lbTransversePressureAngle.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lbTransversePressureAngle.AutoSize = true;
			this.lbTransversePressureAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(328));
			this.lbTransversePressureAngle.Name = "lbTransversePressureAngle";
			this.lbTransversePressureAngle.ShowToolTip = false;
			this.lbTransversePressureAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(275), ControlHelper.GetScaledValue(24));
			this.lbTransversePressureAngle.String = "Transverse press. angle, |2a|3t";
			this.lbTransversePressureAngle.TabIndex = 13;
			this.lbTransversePressureAngle.TabStop = false;
			this.lbTransversePressureAngle.Tooltip = "";
			this.lbPressureAngle.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lbPressureAngle.AutoSize = true;
			this.lbPressureAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(268));
			this.lbPressureAngle.Name = "lbPressureAngle";
			this.lbPressureAngle.ShowToolTip = false;
			this.lbPressureAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(253), ControlHelper.GetScaledValue(27));
			this.lbPressureAngle.String = "Normal pressure angle, |2a|3n";
			this.lbPressureAngle.TabIndex = 11;
			this.lbPressureAngle.TabStop = false;
			this.lbPressureAngle.Tooltip = "";
			this.lbStiffness.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lbStiffness.AutoSize = true;
			this.lbStiffness.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(238));
			this.lbStiffness.Name = "lbStiffness";
			this.lbStiffness.ShowToolTip = false;
			this.lbStiffness.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(253), ControlHelper.GetScaledValue(24));
			this.lbStiffness.String = "Mean mesh stiffness, c|4g";
			this.lbStiffness.TabIndex = 10;
			this.lbStiffness.TabStop = false;
			this.lbStiffness.Tooltip = "";
			this.lbAddendumTool.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lbAddendumTool.AutoSize = true;
			this.lbAddendumTool.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(208));
			this.lbAddendumTool.Name = "lbAddendumTool";
			this.lbAddendumTool.ShowToolTip = false;
			this.lbAddendumTool.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(253), ControlHelper.GetScaledValue(24));
			this.lbAddendumTool.String = "Addendum of tool, ref m|3n|1, h|3a0";
			this.lbAddendumTool.TabIndex = 9;
			this.lbAddendumTool.TabStop = false;
			this.lbAddendumTool.Tooltip = "";
			this.lbAddendumModCoeff.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lbAddendumModCoeff.AutoSize = true;
			this.lbAddendumModCoeff.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(178));
			this.lbAddendumModCoeff.Name = "lbAddendumModCoeff";
			this.lbAddendumModCoeff.ShowToolTip = false;
			this.lbAddendumModCoeff.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(275), ControlHelper.GetScaledValue(24));
			this.lbAddendumModCoeff.String = "Addendum mod coeff. ref m|3n|1, x";
			this.lbAddendumModCoeff.TabIndex = 8;
			this.lbAddendumModCoeff.TabStop = false;
			this.lbAddendumModCoeff.Tooltip = "";
			this.lbModule.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lbModule.AutoSize = true;
			this.lbModule.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(58));
			this.lbModule.Name = "lbModule";
			this.lbModule.ShowToolTip = false;
			this.lbModule.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(275), ControlHelper.GetScaledValue(24));
			this.lbModule.String = "Module, m|3n";
			this.lbModule.TabIndex = 4;
			this.lbModule.TabStop = false;
			this.lbModule.Tooltip = "";
			this.lbHelixAngle.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
			this.lbHelixAngle.AutoSize = true;
			this.lbHelixAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(88));
			this.lbHelixAngle.Name = "lbHelixAngle";
			this.lbHelixAngle.ShowToolTip = false;
			this.lbHelixAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(235), ControlHelper.GetScaledValue(27));
			this.lbHelixAngle.String = "Helix angle, |2b";
			this.lbHelixAngle.TabIndex = 5;
			this.lbHelixAngle.TabStop = false;
			this.lbHelixAngle.Tooltip = "";
			this.txtCMModule.BackColor = System.Drawing.Color.White;
			this.txtCMModule.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CModule", true));
			this.txtCMModule.Decimals = 2;
			this.txtCMModule.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMModule.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMModule.ForceNumeric = true;
			this.txtCMModule.ForeColor = System.Drawing.Color.Black;
			this.txtCMModule.FormatType = "";
			this.txtCMModule.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(341), ControlHelper.GetScaledValue(55));
			this.txtCMModule.LockNumericInput = false;
			this.txtCMModule.Maximum = 0D;
			this.txtCMModule.Minimum = 0D;
			this.txtCMModule.Name = "txtCMModule";
			this.txtCMModule.Physical = "Length";
			this.txtCMModule.RangeCheck = false;
			this.txtCMModule.RangeCheckWarningText = null;
			this.txtCMModule.ReadOnly = false;
			this.txtCMModule.ScientificFormat = false;
			this.txtCMModule.ShowToolTip = false;
			this.txtCMModule.ShowUnit = false;
			this.txtCMModule.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMModule.StorageUnit = "mm";
			this.txtCMModule.TabIndex = 15;
			this.txtCMModule.Unit = "mm";
			this.txtCMModule.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMModule.UnitOffset = 8;
			this.txtCMModule.Value = 0D;
			this.txtCMModule.ValueDouble = 0D;
			this.txtCMModule.Validated += new System.EventHandler(this.txtCMModule_Leave);
			this.txtCMHelixAngle.BackColor = System.Drawing.Color.White;
			this.txtCMHelixAngle.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CHAngle", true));
			this.txtCMHelixAngle.Decimals = 2;
			this.txtCMHelixAngle.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMHelixAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMHelixAngle.ForceNumeric = true;
			this.txtCMHelixAngle.ForeColor = System.Drawing.Color.Black;
			this.txtCMHelixAngle.FormatType = "";
			this.txtCMHelixAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(341), ControlHelper.GetScaledValue(85));
			this.txtCMHelixAngle.LockNumericInput = false;
			this.txtCMHelixAngle.Maximum = 0D;
			this.txtCMHelixAngle.Minimum = 0D;
			this.txtCMHelixAngle.Name = "txtCMHelixAngle";
			this.txtCMHelixAngle.Physical = "Angle(plane)";
			this.txtCMHelixAngle.RangeCheck = false;
			this.txtCMHelixAngle.RangeCheckWarningText = null;
			this.txtCMHelixAngle.ReadOnly = false;
			this.txtCMHelixAngle.ScientificFormat = false;
			this.txtCMHelixAngle.ShowToolTip = false;
			this.txtCMHelixAngle.ShowUnit = false;
			this.txtCMHelixAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMHelixAngle.StorageUnit = "deg";
			this.txtCMHelixAngle.TabIndex = 16;
			this.txtCMHelixAngle.Unit = "deg";
			this.txtCMHelixAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMHelixAngle.UnitOffset = 8;
			this.txtCMHelixAngle.Value = 0D;
			this.txtCMHelixAngle.ValueDouble = 0D;
			this.txtCMHelixAngle.Validated += new System.EventHandler(this.txtCMHelixAngle_Leave);
			this.txtCMWTeeth.BackColor = System.Drawing.Color.White;
			this.txtCMWTeeth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CTeeth2", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
			this.txtCMWTeeth.Decimals = 0;
			this.txtCMWTeeth.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMWTeeth.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMWTeeth.ForceNumeric = true;
			this.txtCMWTeeth.ForeColor = System.Drawing.Color.Black;
			this.txtCMWTeeth.FormatType = "";
			this.txtCMWTeeth.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(379), ControlHelper.GetScaledValue(145));
			this.txtCMWTeeth.LockNumericInput = false;
			this.txtCMWTeeth.Maximum = 0D;
			this.txtCMWTeeth.Minimum = 0D;
			this.txtCMWTeeth.Name = "txtCMWTeeth";
			this.txtCMWTeeth.Physical = "";
			this.txtCMWTeeth.RangeCheck = false;
			this.txtCMWTeeth.RangeCheckWarningText = null;
			this.txtCMWTeeth.ReadOnly = false;
			this.txtCMWTeeth.ScientificFormat = false;
			this.txtCMWTeeth.ShowToolTip = false;
			this.txtCMWTeeth.ShowUnit = false;
			this.txtCMWTeeth.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMWTeeth.StorageUnit = "";
			this.txtCMWTeeth.TabIndex = 19;
			this.txtCMWTeeth.Unit = "";
			this.txtCMWTeeth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMWTeeth.UnitOffset = 8;
			this.txtCMWTeeth.Value = 0D;
			this.txtCMWTeeth.ValueDouble = 0D;
			this.txtCMWTeeth.Validated += new System.EventHandler(this.txtCMWTeeth_Leave);
			this.txtCMPAddendum.BackColor = System.Drawing.Color.White;
			this.txtCMPAddendum.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CAddendum1", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtCMPAddendum.Decimals = 3;
			this.txtCMPAddendum.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMPAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMPAddendum.ForceNumeric = true;
			this.txtCMPAddendum.ForeColor = System.Drawing.Color.Black;
			this.txtCMPAddendum.FormatType = "";
			this.txtCMPAddendum.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(302), ControlHelper.GetScaledValue(175));
			this.txtCMPAddendum.LockNumericInput = false;
			this.txtCMPAddendum.Maximum = 0D;
			this.txtCMPAddendum.Minimum = 0D;
			this.txtCMPAddendum.Name = "txtCMPAddendum";
			this.txtCMPAddendum.Physical = "";
			this.txtCMPAddendum.RangeCheck = false;
			this.txtCMPAddendum.RangeCheckWarningText = null;
			this.txtCMPAddendum.ReadOnly = false;
			this.txtCMPAddendum.ScientificFormat = false;
			this.txtCMPAddendum.ShowToolTip = false;
			this.txtCMPAddendum.ShowUnit = false;
			this.txtCMPAddendum.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMPAddendum.StorageUnit = "";
			this.txtCMPAddendum.TabIndex = 20;
			this.txtCMPAddendum.Unit = "";
			this.txtCMPAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMPAddendum.UnitOffset = 8;
			this.txtCMPAddendum.Value = 0D;
			this.txtCMPAddendum.ValueDouble = 0D;
			this.txtCMPAddendum.Validated += new System.EventHandler(this.txtCMPAddendum_Leave);
			this.txtCMPTeeth.BackColor = System.Drawing.Color.White;
			this.txtCMPTeeth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CTeeth1", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
			this.txtCMPTeeth.Decimals = 0;
			this.txtCMPTeeth.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMPTeeth.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMPTeeth.ForceNumeric = true;
			this.txtCMPTeeth.ForeColor = System.Drawing.Color.Black;
			this.txtCMPTeeth.FormatType = "";
			this.txtCMPTeeth.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(302), ControlHelper.GetScaledValue(145));
			this.txtCMPTeeth.LockNumericInput = false;
			this.txtCMPTeeth.Maximum = 0D;
			this.txtCMPTeeth.Minimum = 0D;
			this.txtCMPTeeth.Name = "txtCMPTeeth";
			this.txtCMPTeeth.Physical = "";
			this.txtCMPTeeth.RangeCheck = false;
			this.txtCMPTeeth.RangeCheckWarningText = null;
			this.txtCMPTeeth.ReadOnly = false;
			this.txtCMPTeeth.ScientificFormat = false;
			this.txtCMPTeeth.ShowToolTip = false;
			this.txtCMPTeeth.ShowUnit = false;
			this.txtCMPTeeth.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMPTeeth.StorageUnit = "";
			this.txtCMPTeeth.TabIndex = 18;
			this.txtCMPTeeth.Unit = "";
			this.txtCMPTeeth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMPTeeth.UnitOffset = 8;
			this.txtCMPTeeth.Value = 0D;
			this.txtCMPTeeth.ValueDouble = 0D;
			this.txtCMPTeeth.Validated += new System.EventHandler(this.txtCMPTeeth_Leave);
			this.txtCMWAddendum.BackColor = System.Drawing.Color.White;
			this.txtCMWAddendum.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CAddendum2", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtCMWAddendum.Decimals = 3;
			this.txtCMWAddendum.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMWAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMWAddendum.ForceNumeric = true;
			this.txtCMWAddendum.ForeColor = System.Drawing.Color.Black;
			this.txtCMWAddendum.FormatType = "";
			this.txtCMWAddendum.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(379), ControlHelper.GetScaledValue(175));
			this.txtCMWAddendum.LockNumericInput = false;
			this.txtCMWAddendum.Maximum = 0D;
			this.txtCMWAddendum.Minimum = 0D;
			this.txtCMWAddendum.Name = "txtCMWAddendum";
			this.txtCMWAddendum.Physical = "";
			this.txtCMWAddendum.RangeCheck = false;
			this.txtCMWAddendum.RangeCheckWarningText = null;
			this.txtCMWAddendum.ReadOnly = false;
			this.txtCMWAddendum.ScientificFormat = false;
			this.txtCMWAddendum.ShowToolTip = false;
			this.txtCMWAddendum.ShowUnit = false;
			this.txtCMWAddendum.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMWAddendum.StorageUnit = "";
			this.txtCMWAddendum.TabIndex = 21;
			this.txtCMWAddendum.Unit = "";
			this.txtCMWAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMWAddendum.UnitOffset = 8;
			this.txtCMWAddendum.Value = 0D;
			this.txtCMWAddendum.ValueDouble = 0D;
			this.txtCMWAddendum.Validated += new System.EventHandler(this.txtCMWAddendum_Leave);
			this.txtCMPToolAddendum.BackColor = System.Drawing.Color.White;
			this.txtCMPToolAddendum.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "FirstHA01", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtCMPToolAddendum.Decimals = 2;
			this.txtCMPToolAddendum.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMPToolAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMPToolAddendum.ForceNumeric = true;
			this.txtCMPToolAddendum.ForeColor = System.Drawing.Color.Black;
			this.txtCMPToolAddendum.FormatType = "";
			this.txtCMPToolAddendum.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(302), ControlHelper.GetScaledValue(205));
			this.txtCMPToolAddendum.LockNumericInput = false;
			this.txtCMPToolAddendum.Maximum = 0D;
			this.txtCMPToolAddendum.Minimum = 0D;
			this.txtCMPToolAddendum.Name = "txtCMPToolAddendum";
			this.txtCMPToolAddendum.Physical = "";
			this.txtCMPToolAddendum.RangeCheck = false;
			this.txtCMPToolAddendum.RangeCheckWarningText = null;
			this.txtCMPToolAddendum.ReadOnly = false;
			this.txtCMPToolAddendum.ScientificFormat = false;
			this.txtCMPToolAddendum.ShowToolTip = false;
			this.txtCMPToolAddendum.ShowUnit = false;
			this.txtCMPToolAddendum.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMPToolAddendum.StorageUnit = "";
			this.txtCMPToolAddendum.TabIndex = 22;
			this.txtCMPToolAddendum.Unit = "";
			this.txtCMPToolAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMPToolAddendum.UnitOffset = 8;
			this.txtCMPToolAddendum.Value = 0D;
			this.txtCMPToolAddendum.ValueDouble = 0D;
			this.txtCMPToolAddendum.Validated += new System.EventHandler(this.txtCMPToolAddendum_Leave);
			this.txtCMWToolAddendum.BackColor = System.Drawing.Color.White;
			this.txtCMWToolAddendum.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "FirstHA02", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtCMWToolAddendum.Decimals = 2;
			this.txtCMWToolAddendum.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMWToolAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMWToolAddendum.ForceNumeric = true;
			this.txtCMWToolAddendum.ForeColor = System.Drawing.Color.Black;
			this.txtCMWToolAddendum.FormatType = "";
			this.txtCMWToolAddendum.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(379), ControlHelper.GetScaledValue(205));
			this.txtCMWToolAddendum.LockNumericInput = false;
			this.txtCMWToolAddendum.Maximum = 0D;
			this.txtCMWToolAddendum.Minimum = 0D;
			this.txtCMWToolAddendum.Name = "txtCMWToolAddendum";
			this.txtCMWToolAddendum.Physical = "";
			this.txtCMWToolAddendum.RangeCheck = false;
			this.txtCMWToolAddendum.RangeCheckWarningText = null;
			this.txtCMWToolAddendum.ReadOnly = false;
			this.txtCMWToolAddendum.ScientificFormat = false;
			this.txtCMWToolAddendum.ShowToolTip = false;
			this.txtCMWToolAddendum.ShowUnit = false;
			this.txtCMWToolAddendum.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMWToolAddendum.StorageUnit = "";
			this.txtCMWToolAddendum.TabIndex = 23;
			this.txtCMWToolAddendum.Unit = "";
			this.txtCMWToolAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMWToolAddendum.UnitOffset = 8;
			this.txtCMWToolAddendum.Value = 0D;
			this.txtCMWToolAddendum.ValueDouble = 0D;
			this.txtCMWToolAddendum.Validated += new System.EventHandler(this.txtCMWToolAddendum_Leave);
			this.txtCMNormalPressureAngle.BackColor = System.Drawing.Color.White;
			this.txtCMNormalPressureAngle.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CPAngle", true));
			this.txtCMNormalPressureAngle.Decimals = 2;
			this.txtCMNormalPressureAngle.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMNormalPressureAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMNormalPressureAngle.ForceNumeric = true;
			this.txtCMNormalPressureAngle.ForeColor = System.Drawing.Color.Black;
			this.txtCMNormalPressureAngle.FormatType = "";
			this.txtCMNormalPressureAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(341), ControlHelper.GetScaledValue(265));
			this.txtCMNormalPressureAngle.LockNumericInput = false;
			this.txtCMNormalPressureAngle.Maximum = 0D;
			this.txtCMNormalPressureAngle.Minimum = 0D;
			this.txtCMNormalPressureAngle.Name = "txtCMNormalPressureAngle";
			this.txtCMNormalPressureAngle.Physical = "Angle(plane)";
			this.txtCMNormalPressureAngle.RangeCheck = false;
			this.txtCMNormalPressureAngle.RangeCheckWarningText = null;
			this.txtCMNormalPressureAngle.ReadOnly = false;
			this.txtCMNormalPressureAngle.ScientificFormat = false;
			this.txtCMNormalPressureAngle.ShowToolTip = false;
			this.txtCMNormalPressureAngle.ShowUnit = false;
			this.txtCMNormalPressureAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMNormalPressureAngle.StorageUnit = "deg";
			this.txtCMNormalPressureAngle.TabIndex = 25;
			this.txtCMNormalPressureAngle.Unit = "deg";
			this.txtCMNormalPressureAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMNormalPressureAngle.UnitOffset = 8;
			this.txtCMNormalPressureAngle.Value = 0D;
			this.txtCMNormalPressureAngle.ValueDouble = 0D;
			this.txtCMNormalPressureAngle.Validated += new System.EventHandler(this.txtCMNormalPressureAngle_Leave);
			this.txtCMPReferenceDiameter.BackColor = System.Drawing.Color.White;
			this.txtCMPReferenceDiameter.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CRefDiam1", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtCMPReferenceDiameter.Decimals = 2;
			this.txtCMPReferenceDiameter.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMPReferenceDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMPReferenceDiameter.ForceNumeric = true;
			this.txtCMPReferenceDiameter.ForeColor = System.Drawing.Color.Black;
			this.txtCMPReferenceDiameter.FormatType = "";
			this.txtCMPReferenceDiameter.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(302), ControlHelper.GetScaledValue(295));
			this.txtCMPReferenceDiameter.LockNumericInput = false;
			this.txtCMPReferenceDiameter.Maximum = 0D;
			this.txtCMPReferenceDiameter.Minimum = 0D;
			this.txtCMPReferenceDiameter.Name = "txtCMPReferenceDiameter";
			this.txtCMPReferenceDiameter.Physical = "Length";
			this.txtCMPReferenceDiameter.RangeCheck = false;
			this.txtCMPReferenceDiameter.RangeCheckWarningText = null;
			this.txtCMPReferenceDiameter.ReadOnly = true;
			this.txtCMPReferenceDiameter.ScientificFormat = false;
			this.txtCMPReferenceDiameter.ShowToolTip = false;
			this.txtCMPReferenceDiameter.ShowUnit = false;
			this.txtCMPReferenceDiameter.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMPReferenceDiameter.StorageUnit = "mm";
			this.txtCMPReferenceDiameter.TabIndex = 26;
			this.txtCMPReferenceDiameter.Unit = "mm";
			this.txtCMPReferenceDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMPReferenceDiameter.UnitOffset = 8;
			this.txtCMPReferenceDiameter.Value = 0D;
			this.txtCMPReferenceDiameter.ValueDouble = 0D;
			this.txtCMWReferenceDiameter.BackColor = System.Drawing.Color.White;
			this.txtCMWReferenceDiameter.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CRefDiam2", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtCMWReferenceDiameter.Decimals = 2;
			this.txtCMWReferenceDiameter.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMWReferenceDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMWReferenceDiameter.ForceNumeric = true;
			this.txtCMWReferenceDiameter.ForeColor = System.Drawing.Color.Black;
			this.txtCMWReferenceDiameter.FormatType = "";
			this.txtCMWReferenceDiameter.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(379), ControlHelper.GetScaledValue(295));
			this.txtCMWReferenceDiameter.LockNumericInput = false;
			this.txtCMWReferenceDiameter.Maximum = 0D;
			this.txtCMWReferenceDiameter.Minimum = 0D;
			this.txtCMWReferenceDiameter.Name = "txtCMWReferenceDiameter";
			this.txtCMWReferenceDiameter.Physical = "Length";
			this.txtCMWReferenceDiameter.RangeCheck = false;
			this.txtCMWReferenceDiameter.RangeCheckWarningText = null;
			this.txtCMWReferenceDiameter.ReadOnly = true;
			this.txtCMWReferenceDiameter.ScientificFormat = false;
			this.txtCMWReferenceDiameter.ShowToolTip = false;
			this.txtCMWReferenceDiameter.ShowUnit = false;
			this.txtCMWReferenceDiameter.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMWReferenceDiameter.StorageUnit = "mm";
			this.txtCMWReferenceDiameter.TabIndex = 27;
			this.txtCMWReferenceDiameter.Unit = "mm";
			this.txtCMWReferenceDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMWReferenceDiameter.UnitOffset = 8;
			this.txtCMWReferenceDiameter.Value = 0D;
			this.txtCMWReferenceDiameter.ValueDouble = 0D;
			this.txtCMTransversePressureAngle.BackColor = System.Drawing.Color.White;
			this.txtCMTransversePressureAngle.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CTPAngle", true));
			this.txtCMTransversePressureAngle.Decimals = 2;
			this.txtCMTransversePressureAngle.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtCMTransversePressureAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtCMTransversePressureAngle.ForceNumeric = true;
			this.txtCMTransversePressureAngle.ForeColor = System.Drawing.Color.Black;
			this.txtCMTransversePressureAngle.FormatType = "";
			this.txtCMTransversePressureAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(341), ControlHelper.GetScaledValue(325));
			this.txtCMTransversePressureAngle.LockNumericInput = false;
			this.txtCMTransversePressureAngle.Maximum = 0D;
			this.txtCMTransversePressureAngle.Minimum = 0D;
			this.txtCMTransversePressureAngle.Name = "txtCMTransversePressureAngle";
			this.txtCMTransversePressureAngle.Physical = "Angle(plane)";
			this.txtCMTransversePressureAngle.RangeCheck = false;
			this.txtCMTransversePressureAngle.RangeCheckWarningText = null;
			this.txtCMTransversePressureAngle.ReadOnly = true;
			this.txtCMTransversePressureAngle.ScientificFormat = false;
			this.txtCMTransversePressureAngle.ShowToolTip = false;
			this.txtCMTransversePressureAngle.ShowUnit = false;
			this.txtCMTransversePressureAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtCMTransversePressureAngle.StorageUnit = "deg";
			this.txtCMTransversePressureAngle.TabIndex = 28;
			this.txtCMTransversePressureAngle.Unit = "deg";
			this.txtCMTransversePressureAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtCMTransversePressureAngle.UnitOffset = 8;
			this.txtCMTransversePressureAngle.Value = 0D;
			this.txtCMTransversePressureAngle.ValueDouble = 0D;
			this.txtM2PTransversePressureAngle.BackColor = System.Drawing.Color.White;
			this.txtM2PTransversePressureAngle.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "STPAngleP", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2PTransversePressureAngle.Decimals = 2;
			this.txtM2PTransversePressureAngle.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2PTransversePressureAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2PTransversePressureAngle.ForceNumeric = true;
			this.txtM2PTransversePressureAngle.ForeColor = System.Drawing.Color.Black;
			this.txtM2PTransversePressureAngle.FormatType = "";
			this.txtM2PTransversePressureAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(518), ControlHelper.GetScaledValue(325));
			this.txtM2PTransversePressureAngle.LockNumericInput = false;
			this.txtM2PTransversePressureAngle.Maximum = 0D;
			this.txtM2PTransversePressureAngle.Minimum = 0D;
			this.txtM2PTransversePressureAngle.Name = "txtM2PTransversePressureAngle";
			this.txtM2PTransversePressureAngle.Physical = "Angle(plane)";
			this.txtM2PTransversePressureAngle.RangeCheck = false;
			this.txtM2PTransversePressureAngle.RangeCheckWarningText = null;
			this.txtM2PTransversePressureAngle.ReadOnly = true;
			this.txtM2PTransversePressureAngle.ScientificFormat = false;
			this.txtM2PTransversePressureAngle.ShowToolTip = false;
			this.txtM2PTransversePressureAngle.ShowUnit = false;
			this.txtM2PTransversePressureAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2PTransversePressureAngle.StorageUnit = "deg";
			this.txtM2PTransversePressureAngle.TabIndex = 36;
			this.txtM2PTransversePressureAngle.Unit = "deg";
			this.txtM2PTransversePressureAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2PTransversePressureAngle.UnitOffset = 8;
			this.txtM2PTransversePressureAngle.Value = 0D;
			this.txtM2PTransversePressureAngle.ValueDouble = 0D;
			this.txtM2PReferenceDiameter.BackColor = System.Drawing.Color.White;
			this.txtM2PReferenceDiameter.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SRefDiam1P", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2PReferenceDiameter.Decimals = 2;
			this.txtM2PReferenceDiameter.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2PReferenceDiameter.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2PReferenceDiameter.ForceNumeric = true;
			this.txtM2PReferenceDiameter.ForeColor = System.Drawing.Color.Black;
			this.txtM2PReferenceDiameter.FormatType = "";
			this.txtM2PReferenceDiameter.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(518), ControlHelper.GetScaledValue(295));
			this.txtM2PReferenceDiameter.LockNumericInput = false;
			this.txtM2PReferenceDiameter.Maximum = 0D;
			this.txtM2PReferenceDiameter.Minimum = 0D;
			this.txtM2PReferenceDiameter.Name = "txtM2PReferenceDiameter";
			this.txtM2PReferenceDiameter.Physical = "Length";
			this.txtM2PReferenceDiameter.RangeCheck = false;
			this.txtM2PReferenceDiameter.RangeCheckWarningText = null;
			this.txtM2PReferenceDiameter.ReadOnly = true;
			this.txtM2PReferenceDiameter.ScientificFormat = false;
			this.txtM2PReferenceDiameter.ShowToolTip = false;
			this.txtM2PReferenceDiameter.ShowUnit = false;
			this.txtM2PReferenceDiameter.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2PReferenceDiameter.StorageUnit = "mm";
			this.txtM2PReferenceDiameter.TabIndex = 35;
			this.txtM2PReferenceDiameter.Unit = "mm";
			this.txtM2PReferenceDiameter.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2PReferenceDiameter.UnitOffset = 8;
			this.txtM2PReferenceDiameter.Value = 0D;
			this.txtM2PReferenceDiameter.ValueDouble = 0D;
			this.txtM2PNormalPressureAngle.BackColor = System.Drawing.Color.White;
			this.txtM2PNormalPressureAngle.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SPAngleP", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2PNormalPressureAngle.Decimals = 2;
			this.txtM2PNormalPressureAngle.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2PNormalPressureAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2PNormalPressureAngle.ForceNumeric = true;
			this.txtM2PNormalPressureAngle.ForeColor = System.Drawing.Color.Black;
			this.txtM2PNormalPressureAngle.FormatType = "";
			this.txtM2PNormalPressureAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(518), ControlHelper.GetScaledValue(265));
			this.txtM2PNormalPressureAngle.LockNumericInput = false;
			this.txtM2PNormalPressureAngle.Maximum = 0D;
			this.txtM2PNormalPressureAngle.Minimum = 0D;
			this.txtM2PNormalPressureAngle.Name = "txtM2PNormalPressureAngle";
			this.txtM2PNormalPressureAngle.Physical = "Angle(plane)";
			this.txtM2PNormalPressureAngle.RangeCheck = false;
			this.txtM2PNormalPressureAngle.RangeCheckWarningText = null;
			this.txtM2PNormalPressureAngle.ReadOnly = false;
			this.txtM2PNormalPressureAngle.ScientificFormat = false;
			this.txtM2PNormalPressureAngle.ShowToolTip = false;
			this.txtM2PNormalPressureAngle.ShowUnit = false;
			this.txtM2PNormalPressureAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2PNormalPressureAngle.StorageUnit = "deg";
			this.txtM2PNormalPressureAngle.TabIndex = 34;
			this.txtM2PNormalPressureAngle.Unit = "deg";
			this.txtM2PNormalPressureAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2PNormalPressureAngle.UnitOffset = 8;
			this.txtM2PNormalPressureAngle.Value = 0D;
			this.txtM2PNormalPressureAngle.ValueDouble = 0D;
			this.txtM2PToolAddendum.BackColor = System.Drawing.Color.White;
			this.txtM2PToolAddendum.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SecondHA01", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2PToolAddendum.Decimals = 2;
			this.txtM2PToolAddendum.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2PToolAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2PToolAddendum.ForceNumeric = true;
			this.txtM2PToolAddendum.ForeColor = System.Drawing.Color.Black;
			this.txtM2PToolAddendum.FormatType = "";
			this.txtM2PToolAddendum.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(518), ControlHelper.GetScaledValue(205));
			this.txtM2PToolAddendum.LockNumericInput = false;
			this.txtM2PToolAddendum.Maximum = 0D;
			this.txtM2PToolAddendum.Minimum = 0D;
			this.txtM2PToolAddendum.Name = "txtM2PToolAddendum";
			this.txtM2PToolAddendum.Physical = "";
			this.txtM2PToolAddendum.RangeCheck = false;
			this.txtM2PToolAddendum.RangeCheckWarningText = null;
			this.txtM2PToolAddendum.ReadOnly = false;
			this.txtM2PToolAddendum.ScientificFormat = false;
			this.txtM2PToolAddendum.ShowToolTip = false;
			this.txtM2PToolAddendum.ShowUnit = false;
			this.txtM2PToolAddendum.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2PToolAddendum.StorageUnit = "";
			this.txtM2PToolAddendum.TabIndex = 33;
			this.txtM2PToolAddendum.Unit = "";
			this.txtM2PToolAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2PToolAddendum.UnitOffset = 8;
			this.txtM2PToolAddendum.Value = 0D;
			this.txtM2PToolAddendum.ValueDouble = 0D;
			this.txtM2PAddendum.BackColor = System.Drawing.Color.White;
			this.txtM2PAddendum.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SAddendum1P", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2PAddendum.Decimals = 3;
			this.txtM2PAddendum.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2PAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2PAddendum.ForceNumeric = true;
			this.txtM2PAddendum.ForeColor = System.Drawing.Color.Black;
			this.txtM2PAddendum.FormatType = "";
			this.txtM2PAddendum.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(518), ControlHelper.GetScaledValue(175));
			this.txtM2PAddendum.LockNumericInput = false;
			this.txtM2PAddendum.Maximum = 0D;
			this.txtM2PAddendum.Minimum = 0D;
			this.txtM2PAddendum.Name = "txtM2PAddendum";
			this.txtM2PAddendum.Physical = "";
			this.txtM2PAddendum.RangeCheck = false;
			this.txtM2PAddendum.RangeCheckWarningText = null;
			this.txtM2PAddendum.ReadOnly = false;
			this.txtM2PAddendum.ScientificFormat = false;
			this.txtM2PAddendum.ShowToolTip = false;
			this.txtM2PAddendum.ShowUnit = false;
			this.txtM2PAddendum.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2PAddendum.StorageUnit = "";
			this.txtM2PAddendum.TabIndex = 32;
			this.txtM2PAddendum.Unit = "";
			this.txtM2PAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2PAddendum.UnitOffset = 8;
			this.txtM2PAddendum.Value = 0D;
			this.txtM2PAddendum.ValueDouble = 0D;
			this.txtM2PTeeth.BackColor = System.Drawing.Color.White;
			this.txtM2PTeeth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "STeeth1P", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
			this.txtM2PTeeth.Decimals = 0;
			this.txtM2PTeeth.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2PTeeth.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2PTeeth.ForceNumeric = true;
			this.txtM2PTeeth.ForeColor = System.Drawing.Color.Black;
			this.txtM2PTeeth.FormatType = "";
			this.txtM2PTeeth.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(518), ControlHelper.GetScaledValue(145));
			this.txtM2PTeeth.LockNumericInput = false;
			this.txtM2PTeeth.Maximum = 0D;
			this.txtM2PTeeth.Minimum = 0D;
			this.txtM2PTeeth.Name = "txtM2PTeeth";
			this.txtM2PTeeth.Physical = "";
			this.txtM2PTeeth.RangeCheck = false;
			this.txtM2PTeeth.RangeCheckWarningText = null;
			this.txtM2PTeeth.ReadOnly = false;
			this.txtM2PTeeth.ScientificFormat = false;
			this.txtM2PTeeth.ShowToolTip = false;
			this.txtM2PTeeth.ShowUnit = false;
			this.txtM2PTeeth.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2PTeeth.StorageUnit = "";
			this.txtM2PTeeth.TabIndex = 31;
			this.txtM2PTeeth.Unit = "";
			this.txtM2PTeeth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2PTeeth.UnitOffset = 8;
			this.txtM2PTeeth.Value = 0D;
			this.txtM2PTeeth.ValueDouble = 0D;
			this.txtM2PHelixAngle.BackColor = System.Drawing.Color.White;
			this.txtM2PHelixAngle.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SHAngleP", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2PHelixAngle.Decimals = 2;
			this.txtM2PHelixAngle.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2PHelixAngle.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2PHelixAngle.ForceNumeric = true;
			this.txtM2PHelixAngle.ForeColor = System.Drawing.Color.Black;
			this.txtM2PHelixAngle.FormatType = "";
			this.txtM2PHelixAngle.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(518), ControlHelper.GetScaledValue(85));
			this.txtM2PHelixAngle.LockNumericInput = false;
			this.txtM2PHelixAngle.Maximum = 0D;
			this.txtM2PHelixAngle.Minimum = 0D;
			this.txtM2PHelixAngle.Name = "txtM2PHelixAngle";
			this.txtM2PHelixAngle.Physical = "Angle(plane)";
			this.txtM2PHelixAngle.RangeCheck = false;
			this.txtM2PHelixAngle.RangeCheckWarningText = null;
			this.txtM2PHelixAngle.ReadOnly = false;
			this.txtM2PHelixAngle.ScientificFormat = false;
			this.txtM2PHelixAngle.ShowToolTip = false;
			this.txtM2PHelixAngle.ShowUnit = false;
			this.txtM2PHelixAngle.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2PHelixAngle.StorageUnit = "deg";
			this.txtM2PHelixAngle.TabIndex = 30;
			this.txtM2PHelixAngle.Unit = "deg";
			this.txtM2PHelixAngle.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2PHelixAngle.UnitOffset = 8;
			this.txtM2PHelixAngle.Value = 0D;
			this.txtM2PHelixAngle.ValueDouble = 0D;
			this.txtM2PModule.BackColor = System.Drawing.Color.White;
			this.txtM2PModule.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SModuleP", true));
			this.txtM2PModule.Decimals = 2;
			this.txtM2PModule.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2PModule.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2PModule.ForceNumeric = true;
			this.txtM2PModule.ForeColor = System.Drawing.Color.Black;
			this.txtM2PModule.FormatType = "";
			this.txtM2PModule.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(518), ControlHelper.GetScaledValue(55));
			this.txtM2PModule.LockNumericInput = false;
			this.txtM2PModule.Maximum = 0D;
			this.txtM2PModule.Minimum = 0D;
			this.txtM2PModule.Name = "txtM2PModule";
			this.txtM2PModule.Physical = "Length";
			this.txtM2PModule.RangeCheck = false;
			this.txtM2PModule.RangeCheckWarningText = null;
			this.txtM2PModule.ReadOnly = false;
			this.txtM2PModule.ScientificFormat = false;
			this.txtM2PModule.ShowToolTip = false;
			this.txtM2PModule.ShowUnit = false;
			this.txtM2PModule.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2PModule.StorageUnit = "mm";
			this.txtM2PModule.TabIndex = 29;
			this.txtM2PModule.Unit = "mm";
			this.txtM2PModule.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2PModule.UnitOffset = 8;
			this.txtM2PModule.Value = 0D;
			this.txtM2PModule.ValueDouble = 0D;
			this.txtMeanMeshStiffness.BackColor = System.Drawing.Color.White;
			this.txtMeanMeshStiffness.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CStiffness", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtMeanMeshStiffness.Decimals = 2;
			this.txtMeanMeshStiffness.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtMeanMeshStiffness.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtMeanMeshStiffness.ForceNumeric = true;
			this.txtMeanMeshStiffness.ForeColor = System.Drawing.Color.Black;
			this.txtMeanMeshStiffness.FormatType = "";
			this.txtMeanMeshStiffness.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(341), ControlHelper.GetScaledValue(235));
			this.txtMeanMeshStiffness.LockNumericInput = false;
			this.txtMeanMeshStiffness.Maximum = 0D;
			this.txtMeanMeshStiffness.Minimum = 0D;
			this.txtMeanMeshStiffness.Name = "txtMeanMeshStiffness";
			this.txtMeanMeshStiffness.Physical = "Pressure/Stress";
			this.txtMeanMeshStiffness.RangeCheck = false;
			this.txtMeanMeshStiffness.RangeCheckWarningText = null;
			this.txtMeanMeshStiffness.ReadOnly = false;
			this.txtMeanMeshStiffness.ScientificFormat = false;
			this.txtMeanMeshStiffness.ShowToolTip = false;
			this.txtMeanMeshStiffness.ShowUnit = true;
			this.txtMeanMeshStiffness.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(504), ControlHelper.GetScaledValue(24));
			this.txtMeanMeshStiffness.StorageUnit = "kN/mm^2";
			this.txtMeanMeshStiffness.TabIndex = 24;
			this.txtMeanMeshStiffness.Unit = "kN/mm^2";
			this.txtMeanMeshStiffness.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtMeanMeshStiffness.UnitOffset = 362;
			this.txtMeanMeshStiffness.Value = 0D;
			this.txtMeanMeshStiffness.ValueDouble = 0D;
			this.txtMeanMeshStiffness.Validated += new System.EventHandler(this.txtMeanMeshStiffness_Leave);
			this.txtM2WModule.BackColor = System.Drawing.Color.White;
			this.txtM2WModule.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SModuleW", true));
			this.txtM2WModule.Decimals = 2;
			this.txtM2WModule.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2WModule.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2WModule.ForceNumeric = true;
			this.txtM2WModule.ForeColor = System.Drawing.Color.Black;
			this.txtM2WModule.FormatType = "";
			this.txtM2WModule.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(695), ControlHelper.GetScaledValue(55));
			this.txtM2WModule.LockNumericInput = false;
			this.txtM2WModule.Maximum = 0D;
			this.txtM2WModule.Minimum = 0D;
			this.txtM2WModule.Name = "txtM2WModule";
			this.txtM2WModule.Physical = "Length";
			this.txtM2WModule.RangeCheck = false;
			this.txtM2WModule.RangeCheckWarningText = null;
			this.txtM2WModule.ReadOnly = false;
			this.txtM2WModule.ScientificFormat = false;
			this.txtM2WModule.ShowToolTip = false;
			this.txtM2WModule.ShowUnit = true;
			this.txtM2WModule.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(118), ControlHelper.GetScaledValue(24));
			this.txtM2WModule.StorageUnit = "mm";
			this.txtM2WModule.TabIndex = 37;
			this.txtM2WModule.Unit = "mm";
			this.txtM2WModule.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2WModule.UnitOffset = 8;
			this.txtM2WModule.Value = 0D;
			this.txtM2WModule.ValueDouble = 0D;
			this.txtM2WModule.UnitChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.UnitChangedHandler(this.txtM2WModule_UnitChanged);
			this.txtM2WModule.DecimalsChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.DecimalsChangedHandler(this.txtM2WModule_DecimalsChanged);
			this.txtM2WTeeth.BackColor = System.Drawing.Color.White;
			this.txtM2WTeeth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "STeeth1W", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N0"));
			this.txtM2WTeeth.Decimals = 0;
			this.txtM2WTeeth.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2WTeeth.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2WTeeth.ForceNumeric = true;
			this.txtM2WTeeth.ForeColor = System.Drawing.Color.Black;
			this.txtM2WTeeth.FormatType = "";
			this.txtM2WTeeth.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(695), ControlHelper.GetScaledValue(145));
			this.txtM2WTeeth.LockNumericInput = false;
			this.txtM2WTeeth.Maximum = 0D;
			this.txtM2WTeeth.Minimum = 0D;
			this.txtM2WTeeth.Name = "txtM2WTeeth";
			this.txtM2WTeeth.Physical = "";
			this.txtM2WTeeth.RangeCheck = false;
			this.txtM2WTeeth.RangeCheckWarningText = null;
			this.txtM2WTeeth.ReadOnly = false;
			this.txtM2WTeeth.ScientificFormat = false;
			this.txtM2WTeeth.ShowToolTip = false;
			this.txtM2WTeeth.ShowUnit = true;
			this.txtM2WTeeth.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2WTeeth.StorageUnit = "";
			this.txtM2WTeeth.TabIndex = 39;
			this.txtM2WTeeth.Unit = "";
			this.txtM2WTeeth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2WTeeth.UnitOffset = 8;
			this.txtM2WTeeth.Value = 0D;
			this.txtM2WTeeth.ValueDouble = 0D;
			this.txtM2WAddendum.BackColor = System.Drawing.Color.White;
			this.txtM2WAddendum.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SAddendum1W", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2WAddendum.Decimals = 3;
			this.txtM2WAddendum.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2WAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2WAddendum.ForceNumeric = true;
			this.txtM2WAddendum.ForeColor = System.Drawing.Color.Black;
			this.txtM2WAddendum.FormatType = "";
			this.txtM2WAddendum.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(695), ControlHelper.GetScaledValue(175));
			this.txtM2WAddendum.LockNumericInput = false;
			this.txtM2WAddendum.Maximum = 0D;
			this.txtM2WAddendum.Minimum = 0D;
			this.txtM2WAddendum.Name = "txtM2WAddendum";
			this.txtM2WAddendum.Physical = "";
			this.txtM2WAddendum.RangeCheck = false;
			this.txtM2WAddendum.RangeCheckWarningText = null;
			this.txtM2WAddendum.ReadOnly = false;
			this.txtM2WAddendum.ScientificFormat = false;
			this.txtM2WAddendum.ShowToolTip = false;
			this.txtM2WAddendum.ShowUnit = true;
			this.txtM2WAddendum.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2WAddendum.StorageUnit = "";
			this.txtM2WAddendum.TabIndex = 40;
			this.txtM2WAddendum.Unit = "";
			this.txtM2WAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2WAddendum.UnitOffset = 8;
			this.txtM2WAddendum.Value = 0D;
			this.txtM2WAddendum.ValueDouble = 0D;
			this.txtM2WToolAddendum.BackColor = System.Drawing.Color.White;
			this.txtM2WToolAddendum.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "SecondHA02", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
			this.txtM2WToolAddendum.Decimals = 2;
			this.txtM2WToolAddendum.EditWidth = ControlHelper.GetScaledValue(69);
			this.txtM2WToolAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.txtM2WToolAddendum.ForceNumeric = true;
			this.txtM2WToolAddendum.ForeColor = System.Drawing.Color.Black;
			this.txtM2WToolAddendum.FormatType = "";
			this.txtM2WToolAddendum.Location = new System.Drawing.Point(ControlHelper.GetScaledValue(695), ControlHelper.GetScaledValue(205));
			this.txtM2WToolAddendum.LockNumericInput = false;
			this.txtM2WToolAddendum.Maximum = 0D;
			this.txtM2WToolAddendum.Minimum = 0D;
			this.txtM2WToolAddendum.Name = "txtM2WToolAddendum";
			this.txtM2WToolAddendum.Physical = "";
			this.txtM2WToolAddendum.RangeCheck = false;
			this.txtM2WToolAddendum.RangeCheckWarningText = null;
			this.txtM2WToolAddendum.ReadOnly = false;
			this.txtM2WToolAddendum.ScientificFormat = false;
			this.txtM2WToolAddendum.ShowToolTip = false;
			this.txtM2WToolAddendum.ShowUnit = true;
			this.txtM2WToolAddendum.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(69), ControlHelper.GetScaledValue(24));
			this.txtM2WToolAddendum.StorageUnit = "";
			this.txtM2WToolAddendum.TabIndex = 41;
			this.txtM2WToolAddendum.Unit = "";
			this.txtM2WToolAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
			this.txtM2WToolAddendum.UnitOffset = 8;
			this.txtM2WToolAddendum.Value = 0D;
			this.txtM2WToolAddendum.ValueDouble = 0D;
			this.Controls.Add(this.txtM2WReferenceDiameter);
			this.Controls.Add(this.txtM2WNormalPressureAngle);
			this.Controls.Add(this.txtM2WTransversePressureAngle);
			this.Controls.Add(this.txtM2WHelixAngle);
			this.Controls.Add(this.cboHelixAngleDirection);
			this.Controls.Add(this.cboTypeOfHelix);
			this.Controls.Add(this.lbTransversePressureAngle);
			this.Controls.Add(this.label13);
			this.Controls.Add(this.lbPressureAngle);
			this.Controls.Add(this.lbStiffness);
			this.Controls.Add(this.lbAddendumTool);
			this.Controls.Add(this.lbAddendumModCoeff);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.lbModule);
			this.Controls.Add(this.lbHelixAngle);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtCMModule);
			this.Controls.Add(this.txtCMHelixAngle);
			this.Controls.Add(this.txtCMWTeeth);
			this.Controls.Add(this.txtCMPAddendum);
			this.Controls.Add(this.txtCMPTeeth);
			this.Controls.Add(this.txtCMWAddendum);
			this.Controls.Add(this.txtCMPToolAddendum);
			this.Controls.Add(this.txtCMWToolAddendum);
			this.Controls.Add(this.txtCMNormalPressureAngle);
			this.Controls.Add(this.txtCMPReferenceDiameter);
			this.Controls.Add(this.txtCMWReferenceDiameter);
			this.Controls.Add(this.txtCMTransversePressureAngle);
			this.Controls.Add(this.txtM2PTransversePressureAngle);
			this.Controls.Add(this.txtM2PReferenceDiameter);
			this.Controls.Add(this.txtM2PNormalPressureAngle);
			this.Controls.Add(this.txtM2PToolAddendum);
			this.Controls.Add(this.txtM2PAddendum);
			this.Controls.Add(this.txtM2PTeeth);
			this.Controls.Add(this.txtM2PHelixAngle);
			this.Controls.Add(this.txtM2PModule);
			this.Controls.Add(this.txtMeanMeshStiffness);
			this.Controls.Add(this.txtM2WModule);
			this.Controls.Add(this.txtM2WTeeth);
			this.Controls.Add(this.txtM2WAddendum);
			this.Controls.Add(this.txtM2WToolAddendum);
			this.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CHAngle", true));
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "ucGearData";
			this.Size = new System.Drawing.Size(ControlHelper.GetScaledValue(855), ControlHelper.GetScaledValue(423));
			((System.ComponentModel.ISupportInitialize)(this.dataBindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion
	}
}
