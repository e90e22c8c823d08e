using System;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win.Dialogs
{
    /// <summary>
    /// The dialog gives the face load distribution factor user input according to ISO10300 method C.
    /// </summary>
    public partial class dlgCalKhbISO10300 : Form
    {
        #region Private Member

        private LoadData _load;

        /// <summary>
        /// Get a reference of the gear data.
        /// </summary>
        private readonly Data _data;

        /// <summary>
        /// Get a backup of Data. </summary>
        private CommonClassNoteData _cmClassNoteDataBackup;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new dlgCalKhbISO10300.
        /// </summary>
        public dlgCalKhbISO10300(LoadData loadData, Data data)
        {
            InitializeComponent();

            CellStyles.FormatDialog(this, true, true);

            // Setting the backcolor to white to match with the background color of other dialogs.
            BackColor = System.Drawing.Color.White;

            // Initialize variables
            _load = loadData;
            // Edits go to this clone so that Cancel leaves the load case untouched; only OK puts
            // it back.
            _cmClassNoteDataBackup = (CommonClassNoteData)_load.CommonClassNoteData.Clone();


            // Assign before InitialComboboxes, because setting the combo selections raises their
            // change handlers, and those compute Kf0 from _data.
            _data = data;

            // Initialize the values of the combo boxes.
            InitialComboboxes();

            // Update the controls from the backup data.
            UpdateFromData();

            // Update control UI
            UpdateUi();
        }
        #endregion

        #region Form Events
        /// <summary>
        /// Initialize the combo boxes.
        /// </summary>
        private void InitialComboboxes()
        {
            cboVerificationPattern.Items.Clear();
            cboVerificationPattern.Items.Add("Each gear set under full load");
            cboVerificationPattern.Items.Add("Each gear set under light test load");
            cboVerificationPattern.Items.Add("Sample gear set and estimated for full load");
            // The stored text must equal one of the items exactly. A match fires the change
            // handler, which writes the value back and refreshes KHbetaBe.
            cboVerificationPattern.SelectedItem = _cmClassNoteDataBackup.ContactPatternCheck;

            cboMountingCondition.Items.Clear();
            cboMountingCondition.Items.Add("Neither memeber cantilever mounted");
            cboMountingCondition.Items.Add("One memeber cantilever mounted");
            cboMountingCondition.Items.Add("Both memebers cantilever mounted");
            cboMountingCondition.SelectedItem = _cmClassNoteDataBackup.MountingCondition;

            cboKF0.Items.Clear();
            cboKF0.Items.Add("Straight and Zerol gears or spiral bevel gear with larger cutter radii (rc0 > Rm2)");
            cboKF0.Items.Add("Other spiral bevel and hypoid gears");
            // UpdateUi reads cboKF0.SelectedItem, so this box needs a selection before UpdateUi
            // runs.
            cboKF0.SelectedItem = _cmClassNoteDataBackup.LengthwiseCurvatureFactorCase;
        }

        /// <summary>
        /// Update UI according to the data.
        /// </summary>
        private void UpdateFromData()
        {
            txtKhBetaBe.Value = _cmClassNoteDataBackup.KHbetaBe;
            txtKF0.Value = _cmClassNoteDataBackup.Kf0;
            radioFaceMilling.Checked = _cmClassNoteDataBackup.IsFaceMilledGear;
            radFaceHobbing.Checked = !_cmClassNoteDataBackup.IsFaceMilledGear;

            // Rm2 always comes from the gear data, replacing any stored value, and the box is
            // never editable.
            txtRm2.Value = _cmClassNoteDataBackup.Rm2 = _data.WMeanConeDistance;
            // This text must stay identical to the item added in InitialComboboxes and checked in
            // UpdateUi.
            if (_cmClassNoteDataBackup.LengthwiseCurvatureFactorCase ==
                 "Other spiral bevel and hypoid gears")
            {
                txtRc0.Value = _cmClassNoteDataBackup.Rc0;
                // Z0 applies only to face hobbing.
                if (_cmClassNoteDataBackup.IsFaceMilledGear == false)
                    txtZ0.Value = _cmClassNoteDataBackup.Z0;
            }

        }

        /// <summary>
        /// Control the visibility of the optional user inputs.
        /// </summary>
        private void UpdateUi()
        {
            if (cboKF0.SelectedItem.ToString() == "Other spiral bevel and hypoid gears")
            {
                groupBoxKf0.Enabled = true;
                txtZ0.Enabled = !radioFaceMilling.Checked;

            }
            else
            {
                groupBoxKf0.Enabled = false;

            }
            txtRm2.Enabled = false;
        }
        #endregion

        #region UI Event
        /// <summary>
        /// reassign the values the controls and return the OK DialogResult.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Replaces the load case's data with the edited clone rather than copying values into
            // the old object.
            _load.CommonClassNoteData = _cmClassNoteDataBackup;
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        /// <summary>
        /// The UI changes by changing of the lengthwise factor case.
        /// </summary>
        private void cboKF0_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateUi();
            // Store the case before CalculateKf0, which reads it from the backup.
            _cmClassNoteDataBackup.LengthwiseCurvatureFactorCase = cboKF0.SelectedItem.ToString();
            CalculateKf0();

        }
        /// <summary>
        /// The contact pattern changes by changing the value.
        /// </summary>
        private void cboVerificationPattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            _cmClassNoteDataBackup.ContactPatternCheck = cboVerificationPattern.SelectedItem.ToString();
            // Read back from the backup after the change so the display follows it.
            txtKhBetaBe.Value = _cmClassNoteDataBackup.KHbetaBe;
        }

        /// <summary>
        /// The mounting condition changes by changing the value.
        /// </summary>
        private void cboMountingCondition_SelectedIndexChanged(object sender, EventArgs e)
        {
            _cmClassNoteDataBackup.MountingCondition = cboMountingCondition.SelectedItem.ToString();
            txtKhBetaBe.Value = _cmClassNoteDataBackup.KHbetaBe;
        }

        private void CalculateKf0()
        {
            ClassNote_41_2 classNoteKF0 = new ClassNote_41_2(_data);
            txtKF0.Value = _cmClassNoteDataBackup.Kf0 = classNoteKF0.CalKf0(_cmClassNoteDataBackup);
        }

        private void txtRc0_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _cmClassNoteDataBackup.Rc0 = txtRc0.Value;
            CalculateKf0();
        }

        private void txtRm2_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            _cmClassNoteDataBackup.Rm2 = txtRm2.Value;
            CalculateKf0();
        }

        private void txtZ0_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // The cast drops the fraction, so 12.7 becomes 12.
            _cmClassNoteDataBackup.Z0 = (int)txtZ0.Value;
            CalculateKf0();
        }

        /// <summary>
        /// Only this radio has a handler. Checking face hobbing unchecks face milling, which also
        /// raises this event.
        /// </summary>
        private void radioFaceMilling_CheckedChanged(object sender, EventArgs e)
        {
            _cmClassNoteDataBackup.IsFaceMilledGear = radioFaceMilling.Checked;
            UpdateUi();
            CalculateKf0();
        }

        #endregion

    }
}
