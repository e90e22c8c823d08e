using System;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Win.Dialogs;
using Xunit;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Tests
{
    public class ShaftWizardTests
    {
        [Fact]
        public void ShaftWizard_LumpsAShaftBetweenTwoMassPointsIntoATwoMassSystem()
        {
            var model = new TvcDataModel();
            TvcDataModel.Current = model;

            using (var dlg = new DlgShaftWizard(model, ""))
            {
                var grid = dlg.Controls.OfType<DataGridView>().Single();
                grid.Rows.Add(100.0, 200.0, 200.0, 0.0, true);
                grid.Rows.Add(1000.0, 200.0, 200.0, 0.0, false);
                grid.Rows.Add(100.0, 200.0, 200.0, 0.0, true);
                dlg.Show();
                dlg.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();

                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                var masses = dlg.WizardModel.GetElements<Inertia>().Cast<Inertia>().ToList();
                var shaft = (Stiffness)dlg.WizardModel.GetElements<Stiffness>().Single();

                // Steel (7850 kg/m3, G = 80.8 GPa), D = 0.2 m: the end pieces belong to the one spring,
                // so k = G pi D^4 / (32 L) over 0.1 + 1 + 0.1 m; each mass is its 0.1 m piece plus
                // half the shaft piece, J = rho pi D^4 L / 32.
                double polar = Math.PI * Math.Pow(0.2, 4) / 32;
                Assert.Equal(8.08e10 * polar / 1.2, shaft.TorsionalStiffness.Amount, 0);
                Assert.Equal(2, masses.Count);
                foreach (var mass in masses)
                {
                    Assert.Equal(7850 * polar * (0.1 + 0.5), mass.MomentOfInertia.ConvertTo(MassMomentOfInertia.KilogramMeterSquared), 3);
                }
                Assert.Contains("3 shaft pieces", dlg.StriptOutput);
            }
        }
    }
}
