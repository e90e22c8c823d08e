/*
 * Tests that the load cases dialog turns its input string into grid rows with editable factor
 * cells, and that it rebuilds the string from the ticks.
 */
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO277.Tests
{
    public class HSR_LoadCasesDlgTests
    {
        [Fact]
        public void LoadCasesDialogShowsTheTickedCasesWithTheirFactorsAndGreysOutFactorsOfUntickedCases()
        {
            // The cases string gives the ticks as name, hog and sag flags. The next argument gives
            // the bending moment factors, one per case and separated by ";".
            using (var dlg = new HSR_LoadCasesDlg(false, false, false, "HSM-1,True,False;BSR-1P,False,True",
                       "0.5;0.8", "", "", "", "LP1"))
            {
                dlg.Show();
                Assert.Equal("HSM-1,True,False;BSR-1P,False,True", dlg.GetLoadCases());
                // The two given factors come first, followed by 1 for a row that had no factor
                // given.
                Assert.StartsWith("0.5;0.8;1", dlg.GetFactorsBM(HSRHogSagEnum.Hog));

                DataGridView grid = dlg.Controls.Find("dataGridViewLC", true).OfType<DataGridView>().Single();
                DataGridViewRow hsm1 = grid.Rows[0];
                Assert.Equal("HSM-1", hsm1.Cells["colName"].Value);
                // a ticked hog box leaves its fractions editable, an unticked sag box greys out the sag fractions
                Assert.False(hsm1.Cells["colFractionBMHog"].ReadOnly);
                Assert.True(hsm1.Cells["colFractionBMSag"].ReadOnly);
                // The case names are fixed. Only the ticks and the fractions can be edited.
                Assert.True(hsm1.Cells["colName"].ReadOnly);

                // with cases ticked, Select unticks them all
                dlg.Controls.Find("buttonSelect", true).OfType<Button>().Single().PerformClick();
                // With nothing ticked, the rebuilt string is empty, and the hog fractions of HSM-1
                // become read-only.
                Assert.Equal("", dlg.GetLoadCases());
                Assert.True(hsm1.Cells["colFractionBMHog"].ReadOnly);
            }
        }
    }
}
