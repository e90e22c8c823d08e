/*
 * Runs the shaft fatigue tool inside a real form against a saved model, and checks that its
 * drawing dialog survives being closed. The first test writes a serialized DataModel to the
 * per-user application data folder under the calculation's OID and points the tool at it through
 * an XML Calculation element. It then enters the tool, reads the torque box and the cases grid,
 * and removes the file afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftFatigue.Data;
using Xunit;

namespace GALDALOR.NMCP.ShaftFatigue.Win.Tests
{
    /// <summary>Runs where WPF runs: the tool's report panes hold WPF flow documents, which Mono lacks.</summary>
    public sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            // Sets Skip when the Mono.Runtime type is present, so these tests are reported as
            // skipped there instead of failing.
            if (Type.GetType("Mono.Runtime") != null)
                Skip = "The shaft fatigue tool's report panes are WPF flow documents; Mono has no PresentationFramework.";
        }
    }

    public class ShaftFatigueToolTests
    {
        [WpfFact]
        public void OpeningACalculation_ShowsItsMcrTorqueAndCases()
        {
            var oid = Guid.NewGuid();
            var model = DataModel.CreateInstance();
            model.CommonData.Power = 5000;
            model.CommonData.Speed = 100;
            model.AddLoadCase(new LoadCase(1, Guid.NewGuid()) { Description = "Propeller shaft aft" });
            // The OID in the file name is what ties this file to the calculation element built
            // below.
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELVENIX\\Machinery\\" + oid + ".bin");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var stream = ObjectXMLSerializer<DataModel>.Save(model))
            using (var output = File.Create(file))
                stream.CopyTo(output);
            var calculation = new XmlDocument().CreateElement("Calculation");
            calculation.SetAttribute("OID", oid.ToString());
            try
            {
                using (var form = new Form { Size = new System.Drawing.Size(1500, 1000) })
                using (var tool = new ShaftFatigueTool { XmlCalculation = calculation, Dock = DockStyle.Fill })
                {
                    form.Controls.Add(tool);
                    form.Show();
                    // EnterTool loads the calculation named by XmlCalculation, and the asserts
                    // read its results through the controls found by name.
                    tool.EnterTool();

                    // T = 60/(2 pi) * P / n = 9.5493 * 5000 / 100 kNm
                    var torque = (TextBoxNumeric)tool.Controls.Find("txtTorque", true).Single();
                    Assert.Equal(477.46, torque.Value, 2);
                    var cases = (DataGridView)tool.Controls.Find("dgvCases", true).Single();
                    // The one load case saved above must appear as the grid's single row.
                    Assert.Equal("Propeller shaft aft", cases.Rows.Cast<DataGridViewRow>().Single().Cells["descriptionColumn"].Value);
                }
            }
            finally
            {
                // Deleted even when an assertion fails, so no stale model file is left in the
                // user's profile.
                File.Delete(file);
            }
        }

        [Fact]
        public void DrawingWindow_ClosedByTheUser_IsOnlyHiddenSoTheToolCanShowItAgain()
        {
            using (var drawing = new DrawingHotSpot())
            using (var dialog = new DrawingHotspotDialog(drawing))
            {
                dialog.Show();
                // Close must hide the dialog instead of disposing it, so that Show can bring it
                // back.
                dialog.Close();

                Assert.False(dialog.IsDisposed);
                Assert.False(dialog.Visible);
                dialog.Show();
                Assert.True(dialog.Visible);
            }
        }
    }
}
