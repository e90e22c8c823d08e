/*
 * Dialog for a square-groove (circlip) notch that edits the groove's dimensions on a clone of a
 * load case and computes its factors. The constructor clones the case, then InitialForm fills the
 * fields from that clone and rearranges the output area. On Calculate, the field values go back
 * into the clone, which is passed to CalculateFactors.
 */
using System;
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftFatigue.Data;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class DlgSquaregroove : DlgBase
    {
        public DlgSquaregroove(LoadCase dm)
        {
            InitializeComponent();
            // All later reads and writes use _tempDm, not dm.
            _tempDm = dm.Clone();
            // The minor diameter box gets no handler because it is read-only.
            txtGreaterDiameter.Leave += SetDefaultValue;
            txtNotchRadius.Leave += SetDefaultValue;
            txtSquareGroove.Leave += SetDefaultValue;

            // Must follow the clone, since InitialForm reads _tempDm.
            InitialForm();
           
            lbGreaterDiameter.ShowToolTip = lblMinorDiameter.ShowToolTip = lblNotchRadius.ShowToolTip = lblSquareGroove.ShowToolTip = true;
            lbGreaterDiameter.Tooltip = "Bigger diameter in way of notch";
            lblMinorDiameter.Tooltip = "Minimum shaft diameter at notch";
            lblNotchRadius.Tooltip = "Notch radius";
            lblSquareGroove.Tooltip = "Width of square groove (circlip)";
        }

        public override void InitialForm()
        {
            this.pictureBoxDrawing.Image = Properties.Resources.NotchSquareGroove;

            // Stored dimensions apply only when the case already has this notch type; otherwise
            // the fields keep their designer value of 0. The minor diameter is always the case's.
            if (_tempDm.NotchType == ("Square Groove (Circlip)"))
            {
                txtGreaterDiameter.Value = _tempDm.Df;
                txtNotchRadius.Value = _tempDm.R;
                txtSquareGroove.Value = _tempDm.B;
            }
            txtMinorDiameter.Value = _tempDm.Dout;

            lblSCFt.Visible = lblSCFb.Visible = unitSCFt.Visible = unitSCFb.Visible = txtSCFt.Visible = txtSCFb.Visible = false;
            // Order matters: CIFl's old row is copied to CIFhb before CIFl itself moves. The three
            // CIF rows shift into the slots freed by the hidden SCF rows: hb takes l's row, ht
            // takes SCFb's, and l takes SCFt's.
            lblCIFhb.Location = lblCIFl.Location;
            unitCIFhb.Location = unitCIFl.Location;
            txtCIFhb.Location = txtCIFl.Location;
            lblCIFht.Location = lblSCFb.Location;
            unitCIFht.Location = unitSCFb.Location;
            txtCIFht.Location = txtSCFb.Location;
            lblCIFl.Location = lblSCFt.Location;
            unitCIFl.Location = unitSCFt.Location;
            txtCIFl.Location = txtSCFt.Location;

            AdjustSize();
        }

        public override void btnCalculate_Click(object sender, EventArgs e)
        {
            _tempDm.Df = txtGreaterDiameter.Value;
            // The minor diameter box is read-only, so this writes back the loaded Dout.
            _tempDm.Dout = txtMinorDiameter.Value;
            _tempDm.R = txtNotchRadius.Value;
            _tempDm.B = txtSquareGroove.Value;

            CalculateFactors(_tempDm);
        }
    }
}
