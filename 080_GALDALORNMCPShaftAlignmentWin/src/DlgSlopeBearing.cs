/*
 * Runs a Windows Forms dialog where the user sets how a bearing slopes: start position, total
 * extension, single or double slope, where the slope changes, and how many reaction points each
 * part has. The constructor sets up the unit display of the three numeric boxes and fills them
 * from the existing group's values or from the bearing itself. It then records the starting
 * choices in the readonly fields. UpdateUI shows, hides or enables the point-count controls
 * whenever the type, the checkbox or the slope change box changes. On OK, ValidateInputFields
 * checks double-slope geometry in whole millimetres, and SlopeSettingChanged is raised when the
 * final choices differ from the recorded ones.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
	using CellStyles = GALDALOR.NMCP.Common.Win.CellStyles;

	public class DlgSlopeBearing : Form
	{
		#region Variables
		private readonly Bearing _bearing;
		/// <summary>
		/// These readonly fields snapshot the values shown when the dialog opened; btnOK_Click
		/// compares the final entries against them to decide SlopeSettingChanged.
		/// </summary>
		private readonly int _bearingsAmountInCurrentGroup;
		private readonly double _positionofSlopeChange;
		private readonly int _cmbBearingTypeIndex;
		private readonly decimal _numReactionPointsAft;
		private readonly decimal _numReactionPointsFwd;
		private bool _slopeSettingChanged;
		private bool _isMultipleSupportPoints;
		#endregion

		#region UI Controls

		private IContainer components;
		private BindingSource bearingBindingSource;
		private Button btnOK;
		private Label label5;
		private Label label10;
		private Label lblAftPoints;
		private Button btnCancel;
		private Label label16;
		private PictureBox pictureBox1;
		private TextBoxNumeric numStartPosition;
		private TextBoxNumeric numTotalExtension;
		private TextBoxNumeric numSlopeChangePosition;
		private NumericUpDown numReactionPointsAft;
		private Label lblFwdPoints;
		private NumericUpDown numReactionPointsFwd;
		private CheckBox chkJumpTiltFeature;
		private Label label1;
		private ComboBox cmbBearingType;
		private CheckBox chkMutipleSupportPoints;
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public DlgSlopeBearing(Bearing bearing, bool isJumpToTiltFeature, 
			int bearingsAmountInCurrentGroup, Length startPostion, Length totalExtension, Length positionofSlopeChange,  
			int bearingAmountInAftPart, string title, bool isMultiple)
		{
			InitializeComponent();

			CellStyles.FormatDialog(this, true, true);

			// The start position uses the "Length (large)" unit setting, while the extension and
			// slope change boxes use "Length (small)"; ConvertToMM depends on the latter.
			numStartPosition.Unit = UnitSettingMgr.GetUnitHeaderName("Length (large)");
			numStartPosition.Physical = "Length (large)";
			numStartPosition.ScientificFormat = UnitSettingMgr.FindUnitSetting("Length (large)").Scientific;
			numStartPosition.Decimals = UnitSettingMgr.FindUnitSetting("Length (large)").Decimals;

			numTotalExtension.Unit = UnitSettingMgr.GetUnitHeaderName("Length (small)");
			numTotalExtension.Physical = "Length (small)";
			numTotalExtension.ScientificFormat = UnitSettingMgr.FindUnitSetting("Length (small)").Scientific;
			numTotalExtension.Decimals = UnitSettingMgr.FindUnitSetting("Length (small)").Decimals;

			numSlopeChangePosition.Unit = UnitSettingMgr.GetUnitHeaderName("Length (small)");
			numSlopeChangePosition.Physical = "Length (small)";
			numSlopeChangePosition.ScientificFormat = UnitSettingMgr.FindUnitSetting("Length (small)").Scientific;
			numSlopeChangePosition.Decimals = UnitSettingMgr.FindUnitSetting("Length (small)").Decimals;

			_bearing = bearing;
			bearingBindingSource.DataSource = _bearing;

			// use the current values when the bearing group exists, otherwise use the position of the selected bearing in Bearing dialog 
			if (bearingsAmountInCurrentGroup > 0)
			{
                        numStartPosition.Value = UnitSettingMgr.GetDisplayAmount(startPostion, "Length (large)");
                        numTotalExtension.Value = UnitSettingMgr.GetDisplayAmount(totalExtension, "Length (small)");
                        numSlopeChangePosition.Value = UnitSettingMgr.GetDisplayAmount(positionofSlopeChange, "Length (small)");
                        // A slope change at zero or at the full extension means there is no second
                        // part, so the group is shown as single slope.
                        if (positionofSlopeChange.Amount == 0 || positionofSlopeChange == totalExtension)// single slope
				{
					// Setting SelectedIndex fires cmbBearingType_SelectedIndexChanged, which
					// clears the multiple-points checkbox, so the checkbox must be set afterwards,
					// as below.
					cmbBearingType.SelectedIndex = 0;
					// The up-down minimum is 2, and NumericUpDown throws if Value is set below
					// Minimum. An aft count of 0 with a group of 5 shows 5, and a group of 1 shows
					// 2.
					numReactionPointsAft.Value =
						bearingAmountInAftPart < 2 ?
							Math.Max(2, bearingsAmountInCurrentGroup) : bearingAmountInAftPart;
				}
				else //double slope
				{
					cmbBearingType.SelectedIndex = 1;
					numReactionPointsAft.Value = bearingAmountInAftPart;
					// With 5 bearings and 3 in the aft part, the forward count is 5 - 3 + 1 = 3,
					// so the two counts together include one bearing twice.
					numReactionPointsFwd.Value = bearingsAmountInCurrentGroup - bearingAmountInAftPart + 1;
				}

				// A single slope needs more than 2 bearings and a double slope more than 3 to
				// count as multiple support points, unless the caller passes isMultiple.
				if (isMultiple ||
				    ((cmbBearingType.SelectedIndex == 0 && bearingsAmountInCurrentGroup > 2)
				     || (cmbBearingType.SelectedIndex == 1 && bearingsAmountInCurrentGroup > 3)))
				{
					chkMutipleSupportPoints.Checked = true;
				}
				else
				{
					chkMutipleSupportPoints.Checked = false;
				}
			}
			else
			{
                // When there is no group, the bearing's own aft position, extension and aft
                // extension seed the boxes, and the dialog starts as single slope without multiple
                // points.
                numStartPosition.Value = UnitSettingMgr.GetDisplayAmount(bearing.PositionAft, "Length (large)");
                numTotalExtension.Value = UnitSettingMgr.GetDisplayAmount(bearing.Extension, "Length (small)");
                numSlopeChangePosition.Value = UnitSettingMgr.GetDisplayAmount(bearing.AftExtension, "Length (small)");

                cmbBearingType.SelectedIndex = 0;
				chkMutipleSupportPoints.Checked = false;
			}

			Text = title;
			chkJumpTiltFeature.Checked = isJumpToTiltFeature;
			_bearingsAmountInCurrentGroup = bearingsAmountInCurrentGroup;
			// The snapshot is taken after all boxes are filled, so it holds exactly what the user
			// first sees.
			_cmbBearingTypeIndex = cmbBearingType.SelectedIndex;
			_positionofSlopeChange = numSlopeChangePosition.Value;
			_numReactionPointsAft = numReactionPointsAft.Value;
			_numReactionPointsFwd = numReactionPointsFwd.Value;
			UpdateUI();
		}

		/// <summary>
		/// Only indexes 0 and 1 exist in the combo box. Single slope locks the slope change box and
		/// hides the forward count, while double slope enables both counts, but only while multiple
		/// points is checked.
		/// </summary>
		private void UpdateUI()
		{
			if (cmbBearingType.SelectedIndex == 0)
			{
				numSlopeChangePosition.Enabled = false;

				lblAftPoints.Text = "Number of reaction points";
				lblAftPoints.Visible = chkMutipleSupportPoints.Checked;
				numReactionPointsAft.Visible = chkMutipleSupportPoints.Checked;
                numReactionPointsAft.Enabled = chkMutipleSupportPoints.Checked;

				lblFwdPoints.Visible = false;
				numReactionPointsFwd.Visible = false;
			}
			else if (cmbBearingType.SelectedIndex == 1)
			{
				numSlopeChangePosition.Enabled = true;
				lblAftPoints.Text = "Number of reaction points (aft part):";

				lblAftPoints.Visible = chkMutipleSupportPoints.Checked;
				numReactionPointsAft.Visible = chkMutipleSupportPoints.Checked;
                numReactionPointsAft.Enabled = chkMutipleSupportPoints.Checked;

				lblFwdPoints.Visible = chkMutipleSupportPoints.Checked;
				numReactionPointsFwd.Visible = chkMutipleSupportPoints.Checked;
                numReactionPointsFwd.Enabled = chkMutipleSupportPoints.Checked;
			}
		}

		/// <summary>
		/// Only double slope is checked. The slope change must round to at least 1 mm and stay
		/// below the total extension. With multiple points, each part's spacing must be at least 1
		/// mm by integer division: a slope change of 3 mm with 5 aft points gives 3 / 4 = 0, which
		/// is rejected.
		/// </summary>
		private bool ValidateInputFields()
		{
			if (cmbBearingType.SelectedIndex != 0)
			{
				var posChange = Convert.ToInt32(this.ConvertToMM(this.numSlopeChangePosition));
				double totalExtension = this.ConvertToMM(this.numTotalExtension);
				if (posChange >= totalExtension)
				{
					MessageBox.Show("Slope change position (rounded integer in [mm]) " +
									"should be smaller than total extension.", "Bearing Slope",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}

				if (posChange <= 0)
				{
					MessageBox.Show("Slope change position (rounded integer in [mm]) " +
					                "should be greater than or equal to 1.", "Bearing Slope",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}

				if (chkMutipleSupportPoints.Checked)
				{
					int n1 = Convert.ToInt32(this.numReactionPointsAft.Value) - 1;
					int n2 = Convert.ToInt32(this.numReactionPointsFwd.Value) - 1;
					int dis1 = Convert.ToInt32(totalExtension - posChange);

					if (n1 <= 0 || n2 <= 0 || posChange / n1 < 1 || (dis1 / n2) < 1)
					{
						MessageBox.Show("The distance between adjacent bearing support points (rounded integer in [mm]) should " +
						                "be greater than or equal to 1.", "Bearing Slope",
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Always uses the "Length (small)" setting, whatever box is passed; both callers pass
		/// boxes set up with that unit.
		/// </summary>
		private double ConvertToMM(TextBoxNumeric textbox)
		{
            Quantity current = UnitSettingMgr.FindUnitSetting("Length (small)").CurrentQuantity;
            double num = textbox.Value;
            Length millimeter = Length.Millimeter;
            return num * current.ConvertTo(millimeter);
        }

		
		/// <summary>
		/// Nothing is stored unless validation passes, and the dialog then stays open.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (!this.ValidateInputFields())
				return;
			IsMultipleSupportPoints = chkMutipleSupportPoints.Checked;
			if (!chkMutipleSupportPoints.Checked)
			{
				// Forcing both counts to 2 happens before the comparison below, so clearing the
				// checkbox after opening with other counts is detected as a change.
				numReactionPointsAft.Value = 2;
				numReactionPointsFwd.Value = 2;
			}

			if (_bearingsAmountInCurrentGroup > 0)
			{
				if (_cmbBearingTypeIndex != cmbBearingType.SelectedIndex
					|| Math.Abs(_positionofSlopeChange - numSlopeChangePosition.Value) > 0.00001
					|| _numReactionPointsAft != numReactionPointsAft.Value
					|| _numReactionPointsFwd != numReactionPointsFwd.Value)
				{
					SlopeSettingChanged = true;
				}
			}
			else
			{
				// With no existing group, any confirmed entry counts as a change.
				SlopeSettingChanged = true;
			}

			// Setting DialogResult on a modal form closes it with OK.
			DialogResult = DialogResult.OK;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Multiplies the displayed number by the current unit quantity's Amount for "Length
		/// (large)".
		/// </summary>
		public double StartPositionValue
		{
			get
			{
                return numStartPosition.Value * UnitSettingMgr.FindUnitSetting("Length (large)").CurrentQuantity.Amount;
            }
		}

		public double TotalExtensionValue
		{
			get
			{
                return numTotalExtension.Value * UnitSettingMgr.FindUnitSetting("Length (small)").CurrentQuantity.Amount;
            }
		}

		public double SlopeChangePositionValue
		{
			get
			{
				// Single slope reports 0, matching the constructor's test for a single slope.
				if (cmbBearingType.SelectedIndex == 0)
					return 0;
                return numSlopeChangePosition.Value * UnitSettingMgr.FindUnitSetting("Length (small)").CurrentQuantity.Amount;
            }
		}

		/// <summary>
		/// After OK without multiple points, this is 2.
		/// </summary>
		public int ReactionPointsValueAft
		{
			get
			{
				return Convert.ToInt32(numReactionPointsAft.Value);
			}
		}

		public int ReactionPointsValueFwd
		{
			get
			{
				// Single slope reports no forward points.
				if (cmbBearingType.SelectedIndex == 0)
					return 0;
				return Convert.ToInt32(numReactionPointsFwd.Value);
			}
		}

		public bool IsJumpToTiltFeature
		{
			get
			{
				return chkJumpTiltFeature.Checked;
			}
		}

		#endregion

		private void numSlopeChangePosition_Leave(object sender, EventArgs e)
		{
			UpdateUI();
		}

		/// <summary>
		/// Changing the type always clears multiple points, so the user must re-enable them for the
		/// new layout.
		/// </summary>
		private void cmbBearingType_SelectedIndexChanged(object sender, EventArgs e)
		{
			chkMutipleSupportPoints.Checked = false;
			UpdateUI();
		}

		public bool SlopeSettingChanged
		{
			get
			{
				return this._slopeSettingChanged;
			}
			set
			{
				this._slopeSettingChanged = value;
			}
		}

		public bool IsMultipleSupportPoints
		{
			get
			{
				return this._isMultipleSupportPoints;
			}
			set
			{
				this._isMultipleSupportPoints = value;
			}
		}
		/// <summary>
		/// Toggling the checkbox shows or hides the count controls through UpdateUI.
		/// </summary>
		private void chkMutipleSupportPoints_CheckStateChanged(object sender, EventArgs e)
		{
			UpdateUI();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposes the designer container, which owns the binding source, then the form's
		/// controls.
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
		/// Both up-downs start at their minimum of 2, the multiple-points checkbox starts checked,
		/// and the combo box items map index 0 to single slope and 1 to double slope.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgSlopeBearing));
			this.btnOK = new Button();
			this.label5 = new Label();
			this.label10 = new Label();
			this.lblAftPoints = new Label();
			this.btnCancel = new Button();
			this.label16 = new Label();
			this.pictureBox1 = new PictureBox();
			this.numStartPosition = new TextBoxNumeric();
			this.numTotalExtension = new TextBoxNumeric();
			this.numSlopeChangePosition = new TextBoxNumeric();
			this.numReactionPointsAft = new NumericUpDown();
			this.lblFwdPoints = new Label();
			this.numReactionPointsFwd = new NumericUpDown();
			this.chkJumpTiltFeature = new CheckBox();
			this.label1 = new Label();
			this.cmbBearingType = new ComboBox();
			this.bearingBindingSource = new BindingSource(this.components);
			this.chkMutipleSupportPoints = new CheckBox();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			((ISupportInitialize)(this.numReactionPointsAft)).BeginInit();
			((ISupportInitialize)(this.numReactionPointsFwd)).BeginInit();
			((ISupportInitialize)(this.bearingBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.Location = new Point(207, 392);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(64, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new Point(12, 48);
			this.label5.Name = "label5";
			this.label5.Size = new Size(98, 13);
			this.label5.TabIndex = 9;
			this.label5.Text = "Total extension (B):";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new Point(12, 15);
			this.label10.Name = "label10";
			this.label10.Size = new Size(87, 13);
			this.label10.TabIndex = 17;
			this.label10.Text = "Start position (A):";
			// 
			// lblAftPoints
			// 
			this.lblAftPoints.AutoSize = true;
			this.lblAftPoints.Location = new Point(12, 166);
			this.lblAftPoints.Name = "lblAftPoints";
			this.lblAftPoints.Size = new Size(173, 13);
			this.lblAftPoints.TabIndex = 21;
			this.lblAftPoints.Text = "Number of reaction points (aft part):";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(286, 392);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(64, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new Point(12, 139);
			this.label16.Name = "label16";
			this.label16.Size = new Size(142, 13);
			this.label16.TabIndex = 51;
			this.label16.Text = "Position of slope change (C):\r\n";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = (Image)(resources.GetObject("pictureBox1.Image"));
			this.pictureBox1.Location = new Point(15, 246);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(309, 135);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 54;
			this.pictureBox1.TabStop = false;
			// 
			// numStartPosition
			// 
			this.numStartPosition.AccessibleDescription = ".AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;";
			this.numStartPosition.BackColor = Color.White;
			this.numStartPosition.Decimals = 0;
			this.numStartPosition.EditWidth = 70;
			this.numStartPosition.Font = new Font("Verdana", 8.25F);
			this.numStartPosition.ForceNumeric = true;
			this.numStartPosition.ForeColor = Color.Black;
			this.numStartPosition.FormatType = "";
			this.numStartPosition.Location = new Point(199, 15);
			this.numStartPosition.LockNumericInput = false;
			this.numStartPosition.Maximum = 0D;
			this.numStartPosition.Minimum = 0D;
			this.numStartPosition.Name = "numStartPosition";
			this.numStartPosition.Physical = "";
			this.numStartPosition.RangeCheck = false;
			this.numStartPosition.RangeCheckWarningText = null;
			this.numStartPosition.ReadOnly = true;
			this.numStartPosition.ScientificFormat = false;
			this.numStartPosition.ShowToolTip = false;
			this.numStartPosition.ShowUnit = true;
			this.numStartPosition.Size = new Size(130, 21);
			this.numStartPosition.StorageUnit = "";
			this.numStartPosition.TabIndex = 5;
			this.numStartPosition.Unit = "";
			this.numStartPosition.UnitAlignment = UnitAlignment.Right;
			this.numStartPosition.UnitOffset = 17;
			this.numStartPosition.Value = 0D;
			this.numStartPosition.ValueDouble = 0D;
			// 
			// numTotalExtension
			// 
			this.numTotalExtension.AccessibleDescription = ".AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;";
			this.numTotalExtension.BackColor = Color.White;
			this.numTotalExtension.Decimals = 0;
			this.numTotalExtension.EditWidth = 70;
			this.numTotalExtension.Font = new Font("Verdana", 8.25F);
			this.numTotalExtension.ForceNumeric = true;
			this.numTotalExtension.ForeColor = Color.Black;
			this.numTotalExtension.FormatType = "";
			this.numTotalExtension.Location = new Point(199, 48);
			this.numTotalExtension.LockNumericInput = false;
			this.numTotalExtension.Maximum = 0D;
			this.numTotalExtension.Minimum = 0D;
			this.numTotalExtension.Name = "numTotalExtension";
			this.numTotalExtension.Physical = "";
			this.numTotalExtension.RangeCheck = false;
			this.numTotalExtension.RangeCheckWarningText = null;
			this.numTotalExtension.ReadOnly = true;
			this.numTotalExtension.ScientificFormat = false;
			this.numTotalExtension.ShowToolTip = false;
			this.numTotalExtension.ShowUnit = true;
			this.numTotalExtension.Size = new Size(130, 21);
			this.numTotalExtension.StorageUnit = "";
			this.numTotalExtension.TabIndex = 0;
			this.numTotalExtension.Unit = "";
			this.numTotalExtension.UnitAlignment = UnitAlignment.Right;
			this.numTotalExtension.UnitOffset = 17;
			this.numTotalExtension.Value = 0D;
			this.numTotalExtension.ValueDouble = 0D;
			// 
			// numSlopeChangePosition
			// 
			this.numSlopeChangePosition.AccessibleDescription = ".AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;";
			this.numSlopeChangePosition.BackColor = Color.White;
			this.numSlopeChangePosition.Decimals = 0;
			this.numSlopeChangePosition.EditWidth = 70;
			this.numSlopeChangePosition.Font = new Font("Verdana", 8.25F);
			this.numSlopeChangePosition.ForceNumeric = true;
			this.numSlopeChangePosition.ForeColor = Color.Black;
			this.numSlopeChangePosition.FormatType = "";
			this.numSlopeChangePosition.Location = new Point(197, 139);
			this.numSlopeChangePosition.LockNumericInput = false;
			this.numSlopeChangePosition.Maximum = 0D;
			this.numSlopeChangePosition.Minimum = 0D;
			this.numSlopeChangePosition.Name = "numSlopeChangePosition";
			this.numSlopeChangePosition.Physical = "";
			this.numSlopeChangePosition.RangeCheck = false;
			this.numSlopeChangePosition.RangeCheckWarningText = null;
			this.numSlopeChangePosition.ReadOnly = false;
			this.numSlopeChangePosition.ScientificFormat = false;
			this.numSlopeChangePosition.ShowToolTip = false;
			this.numSlopeChangePosition.ShowUnit = true;
			this.numSlopeChangePosition.Size = new Size(132, 21);
			this.numSlopeChangePosition.StorageUnit = "";
			this.numSlopeChangePosition.TabIndex = 1;
			this.numSlopeChangePosition.Unit = "";
			this.numSlopeChangePosition.UnitAlignment = UnitAlignment.Right;
			this.numSlopeChangePosition.UnitOffset = 17;
			this.numSlopeChangePosition.Value = 0D;
			this.numSlopeChangePosition.ValueDouble = 0D;
			this.numSlopeChangePosition.Leave += new EventHandler(this.numSlopeChangePosition_Leave);
			// 
			// numReactionPointsAft
			// 
			this.numReactionPointsAft.Location = new Point(197, 166);
			this.numReactionPointsAft.Minimum = 2;
			this.numReactionPointsAft.Name = "numReactionPointsAft";
			this.numReactionPointsAft.RightToLeft = RightToLeft.No;
			this.numReactionPointsAft.Size = new Size(71, 20);
			this.numReactionPointsAft.TabIndex = 2;
			this.numReactionPointsAft.TextAlign = HorizontalAlignment.Right;
			this.numReactionPointsAft.Value = 2;
			// 
			// lblFwdPoints
			// 
			this.lblFwdPoints.AutoSize = true;
			this.lblFwdPoints.Location = new Point(12, 194);
			this.lblFwdPoints.Name = "lblFwdPoints";
			this.lblFwdPoints.Size = new Size(178, 13);
			this.lblFwdPoints.TabIndex = 21;
			this.lblFwdPoints.Text = "Number of reaction points (fwd part):";
			// 
			// numReactionPointsFwd
			// 
			this.numReactionPointsFwd.Location = new Point(197, 192);
			this.numReactionPointsFwd.Minimum = 2;
			this.numReactionPointsFwd.Name = "numReactionPointsFwd";
			this.numReactionPointsFwd.RightToLeft = RightToLeft.No;
			this.numReactionPointsFwd.Size = new Size(71, 20);
			this.numReactionPointsFwd.TabIndex = 2;
			this.numReactionPointsFwd.TextAlign = HorizontalAlignment.Right;
			this.numReactionPointsFwd.Value = 2;
			// 
			// chkJumpTiltFeature
			// 
			this.chkJumpTiltFeature.AutoSize = true;
			this.chkJumpTiltFeature.Location = new Point(15, 223);
			this.chkJumpTiltFeature.Name = "chkJumpTiltFeature";
			this.chkJumpTiltFeature.Size = new Size(324, 17);
			this.chkJumpTiltFeature.TabIndex = 55;
			this.chkJumpTiltFeature.Text = "Always jump to the bearing tilt feature when this dialog is closed";
			this.chkJumpTiltFeature.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 92);
			this.label1.Name = "label1";
			this.label1.Size = new Size(69, 13);
			this.label1.TabIndex = 56;
			this.label1.Text = "Bearing type:";
			// 
			// cmbBearingType
			// 
			this.cmbBearingType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbBearingType.FormattingEnabled = true;
			this.cmbBearingType.Items.AddRange(new object[] {
				"Single slope",
				"Double slope"});
			this.cmbBearingType.Location = new Point(197, 89);
			this.cmbBearingType.Name = "cmbBearingType";
			this.cmbBearingType.Size = new Size(132, 21);
			this.cmbBearingType.TabIndex = 57;
			this.cmbBearingType.SelectedIndexChanged += new EventHandler(this.cmbBearingType_SelectedIndexChanged);
			// 
			// bearingBindingSource
			// 
			this.bearingBindingSource.DataSource = typeof(Bearing);
			// 
			// chkMutipleSupportPoints
			// 
			this.chkMutipleSupportPoints.AutoSize = true;
			this.chkMutipleSupportPoints.Checked = true;
			this.chkMutipleSupportPoints.CheckState = CheckState.Checked;
			this.chkMutipleSupportPoints.Location = new Point(15, 116);
			this.chkMutipleSupportPoints.Name = "chkMutipleSupportPoints";
			this.chkMutipleSupportPoints.Size = new Size(131, 17);
			this.chkMutipleSupportPoints.TabIndex = 58;
			this.chkMutipleSupportPoints.Text = "Multiple support points";
			this.chkMutipleSupportPoints.UseVisualStyleBackColor = true;
			this.chkMutipleSupportPoints.CheckStateChanged += new EventHandler(this.chkMutipleSupportPoints_CheckStateChanged);
			// 
			// DlgSlopeBearing
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(364, 419);
			this.Controls.Add(this.chkMutipleSupportPoints);
			this.Controls.Add(this.cmbBearingType);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.chkJumpTiltFeature);
			this.Controls.Add(this.numReactionPointsFwd);
			this.Controls.Add(this.numReactionPointsAft);
			this.Controls.Add(this.numSlopeChangePosition);
			this.Controls.Add(this.numTotalExtension);
			this.Controls.Add(this.numStartPosition);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label16);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblFwdPoints);
			this.Controls.Add(this.lblAftPoints);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.btnOK);
			this.Name = "DlgSlopeBearing";
			this.Text = "Create single or double slope bearing";
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			((ISupportInitialize)(this.numReactionPointsAft)).EndInit();
			((ISupportInitialize)(this.numReactionPointsFwd)).EndInit();
			((ISupportInitialize)(this.bearingBindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
