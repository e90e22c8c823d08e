/*
 * Lets the user edit the pinion and wheel root and inner diameters and the gear system type, then
 * recomputes the reduced gear mass and from it the resonance speed. The constructor picks the
 * class-note object, clones it and the Data, and fills the controls through UpdateFromData.
 * Leaving a diameter box or changing the system type runs CalculateMred and then
 * CalculateResonaceSpeed. Those edits are written into the live objects at once, not only on OK,
 * which is why Cancel has to restore them from the clones.
 */
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.GearRating.Win.Dialogs
{
    public partial class DlgRelativeMass : Form
    {
        private LoadData _loaddata;
        private Data _data;
        private CommonClassNoteData _commonClassNoteData;
        private CommonClassNoteData _commonClassNoteDataBackUp;
        private Data _dataBackUp;

        public DlgRelativeMass(LoadData loaddata,Data data)
        {
            this.InitializeComponent();

            _loaddata = loaddata;
            _data = data;
            // The ice-class extension decides which owner's class-note object is edited; every
            // later read and write goes through this reference, so the changes land in that object
            // in place.
            _commonClassNoteData = _data.IsIceClassExtension ? _data.IceClassData.CommonClassNoteData : _loaddata.CommonClassNoteData;
            // The clones are taken before any edit, so Cancel can put back the class-note values
            // and the diameters as they were when the dialog opened.
            _commonClassNoteDataBackUp = _data.IsIceClassExtension ? (CommonClassNoteData)_data.IceClassData.CommonClassNoteData.Clone() : (CommonClassNoteData)_loaddata.CommonClassNoteData.Clone();
            _dataBackUp = (Data)_data.Clone();


            CellStyles.FormatDialog(this, true, true);
           

            BackColor = Color.White;

            cboSystemInfo.AddEnumString("1. Normal gear pair with external teeth", MassInfoIso.NormalGearPairWithExternalTeeth);
            cboSystemInfo.AddEnumString("2. Planet gear with rigid ring gear", MassInfoIso.PlanetRigidRingGear);
            cboSystemInfo.AddEnumString("3. planet gear with rotating ring gear", MassInfoIso.PlanetRotatingRingGear);

            // Filling the combo here can raise SelectedIndexChanged, but the form is not yet
            // visible, so the handler skips recalculation while the stored values are loaded.
            UpdateFromData();
        }



        public sealed override Color BackColor { get => base.BackColor; set => base.BackColor = value; }

        private void UpdateFromData()
        {
            // The enum's integer value is passed to Select, so it has to line up with the three
            // entries added in the constructor.
            cboSystemInfo.Select((int)_commonClassNoteData.MassInforIso);
            // Base and tip diameters are shown only; no method in this class writes them back to
            // _data.
            txtPdb.Value = _data.PBaseDiameter;
            txtWdb.Value = _data.WBaseDiameter;
            txtPda.Value = _data.PTipDiameter;
            txtWda.Value = _data.WTipDiameter;
            txtPdf.Value = _data.PRootDiameter;
            txtWdf.Value = _data.WRootDiameter;
            txtPdi.Value = _data.PInsideDiameterForMred;
            txtWdi.Value = _data.WInsideDiameterForMred;
            txtResonaceSpeed.Value = _commonClassNoteData.ResonanceSpeed;
            txtMred.Value = _commonClassNoteData.ReducedGearMass;

            UpdateUi();
        }

        private void UpdateUi()
        {
            // Only the normal external gear pair uses root and inner diameters; for either planet
            // case these four boxes are disabled, though their values are still written back.
            if(_commonClassNoteData.MassInforIso != MassInfoIso.NormalGearPairWithExternalTeeth)
            {
                txtPdi.Enabled = txtWdi.Enabled = txtWdf.Enabled = txtPdf.Enabled = false;
            }
            else
            {
                txtPdi.Enabled = txtWdi.Enabled = txtWdf.Enabled = txtPdf.Enabled = true;
            }
        }

        /// <summary>
        /// Runs only on OK. Mass and speed are taken as the boxes show them, so a mass typed by
        /// hand is stored even if it differs from the calculated one.
        /// </summary>
        private void UpdateTodata()
        {
            UpdateInputFiledToData();
            _commonClassNoteData.ResonanceSpeed = txtResonaceSpeed.Value;
            _commonClassNoteData.ReducedGearMass = txtMred.Value; 
        }

        /// <summary>
        /// Writes straight into the shared _data and class-note object, so these edits exist before
        /// OK is pressed.
        /// </summary>
        private void UpdateInputFiledToData()
        {
            _data.PRootDiameter = txtPdf.Value;
            _data.WRootDiameter = txtWdf.Value;
            _data.PInsideDiameterForMred = txtPdi.Value;
            _data.WInsideDiameterForMred = txtWdi.Value;
            _commonClassNoteData.MassInforIso = (MassInfoIso)cboSystemInfo.GetSelectedValue();
        }


        private void CalculateMred()
        {
            // The inputs must be flushed first, because the mass is calculated from _data rather
            // than from the boxes.
            UpdateInputFiledToData();
            var classnote = new ClassNote_41_2(_data);
            txtMred.Value = classnote.CalReducedMassISO6336(_data, _commonClassNoteData.MassInforIso);
        }

        private void txtPdf_Leave(object sender, EventArgs e)
        {
            CalculateMred();
            CalculateResonaceSpeed();
        }

        private void txtWdf_Leave(object sender, EventArgs e)
        {
            CalculateMred();
            CalculateResonaceSpeed();
        }

        private void txtPdi_Leave(object sender, EventArgs e)
        {
            CalculateMred();
            CalculateResonaceSpeed();
        }

        private void txtWdi_Leave(object sender, EventArgs e)
        {
            CalculateMred();
            CalculateResonaceSpeed();
        }

        private void txtMred_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            CalculateResonaceSpeed();
        }

        private void CalculateResonaceSpeed()
        {
            var classnote = new ClassNote_41_2(_data);
            // Uses the mass in the box, not the stored one, together with the mean mesh stiffness
            // from the class-note data.
            var mred = txtMred.Value;
            txtResonaceSpeed.Value = classnote.CalResonanceSpeed(mred, _commonClassNoteData.MeanMeshStiffness);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            UpdateTodata();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The four diameters are copied back field by field, while the class-note object is
            // swapped for its clone on whichever owner it came from. The designer sets this
            // button's DialogResult to Cancel.
            _data.PRootDiameter = _dataBackUp.PRootDiameter;
            _data.WRootDiameter = _dataBackUp.WRootDiameter;
            _data.PInsideDiameterForMred = _dataBackUp.PInsideDiameterForMred;
            _data.WInsideDiameterForMred = _dataBackUp.WInsideDiameterForMred;
            if (_data.IsIceClassExtension)
            {
                _data.IceClassData.CommonClassNoteData = _commonClassNoteDataBackUp;
            }
            else
            {
                _loaddata.CommonClassNoteData = _commonClassNoteDataBackUp;
            }
        }

        private void cboSystemInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            _commonClassNoteData.MassInforIso = (MassInfoIso)cboSystemInfo.GetSelectedValue();
            UpdateUi();
            // Visible is false while the constructor runs, which keeps loading from overwriting
            // the stored mass and speed with recalculated ones.
            if (Visible)
            {
                CalculateMred();
                CalculateResonaceSpeed();
            }
        }




    }
}
