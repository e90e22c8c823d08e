/*
 * Edits a keyway notch on a clone of the given load case. InitialForm fills the form from that
 * clone, and btnCalculate_Click writes the fillet radius and keyway type back into it before
 * passing it to CalculateFactors.
 */
using System;
using System.Drawing;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Win.Properties;

namespace GALDALOR.NMCP.ShaftFatigue.Win {
    public partial class DlgKeyways : DlgBase {
        public DlgKeyways(LoadCase dm) {
            InitializeComponent();
            _tempDm = dm.Clone();

            txtFilletRadius.Leave += SetDefaultValue;

            InitialForm();

            lblMinorDiameter.ShowToolTip = lblFilletRadius.ShowToolTip = true;
            lblMinorDiameter.Tooltip = "Minimum shaft diameter at notch";
            lblFilletRadius.Tooltip = "Notch radius";
        }

        public override void InitialForm() {
            pictureBoxDrawing.Image = Properties.Resources.NotchKeywaySemicircular;

            txtMinorDiameter.Value = _tempDm.Dout;

            cboKeywayType.Items.Clear();
            cboKeywayType.Items.Add("Semicircular end");
            cboKeywayType.Items.Add("Sledrunner end");
            // With no stored type the index is 0. Stored text matching neither item gives -1 from
            // IndexOf.
            var index = _tempDm.NotchTypeInformation == null ? 0 : cboKeywayType.Items.IndexOf(_tempDm.NotchTypeInformation);
            cboKeywayType.SelectedIndex = 0;
            // On -1 the first item stays selected and the stored radius is not loaded.
            if (index != -1) {
                cboKeywayType.SelectedIndex = index;
                txtFilletRadius.Value = _tempDm.R;
            }
        }

        public override void btnCalculate_Click(object sender, EventArgs e) {
            _tempDm.R = txtFilletRadius.Value;
            // The display text is stored, so it must equal an item string for InitialForm to find
            // it later.
            _tempDm.NotchTypeInformation = cboKeywayType.Text;

            CalculateFactors(_tempDm);
        }

        private void cboKeywayType_SelectedIndexChanged(object sender, EventArgs e) {
            // Any text other than "Semicircular end" shows the sledrunner drawing.
            pictureBoxDrawing.Image =
                cboKeywayType.Text == "Semicircular end"
                    ? Properties.Resources.NotchKeywaySemicircular : Properties.Resources.NotchKeywaySledrunner;
        }
    }
}
