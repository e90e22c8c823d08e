/*
 * Edits the shaft pieces of the model's wizard in a grid, showing lengths in millimetres. On OK it
 * writes the rows back to that wizard, which lumps them into a new TvcDataModel. The constructor
 * copies the wizard shafts into the grid, and the Material button edits the same wizard in a sub
 * dialog. OnOk rebuilds the shaft list from the grid before lumping. The caller passes in the
 * script output text and, after an OK result, reads it back one line longer, together with
 * WizardModel.
 */
using System;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    /// <summary>
    /// Shaft wizard: the shaft pieces (length and diameters [mm], mass point flag) of the model's
    /// wizard; OK lumps them into masses and shafts (WizardModel.PrepareMassAndStiffness), which
    /// WizardModel then holds for the controller to add.
    /// </summary>
    public class DlgShaftWizard : Form
    {
        private readonly ITvcModel _model;
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill };

        public ITvcModel WizardModel { get; private set; }

        public string Script { get; private set; } = string.Empty;

        public string StriptOutput { get; private set; }

        public DlgShaftWizard(ITvcModel model, string scriptOutput)
        {
            _model = model;
            StriptOutput = scriptOutput;
            // The column order is also the cell index that OnOk reads back: 0 is length, 1 and 2
            // are the outer diameters aft and fwd, 3 is the inner diameter and 4 is the mass
            // point.
            _grid.Columns.Add("Length", "Length [mm]");
            _grid.Columns.Add("OuterAft", "Outer diameter aft [mm]");
            _grid.Columns.Add("OuterFwd", "Outer diameter fwd [mm]");
            _grid.Columns.Add("Inner", "Inner diameter [mm]");
            _grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "MassPoint", HeaderText = "Mass point" });
            foreach (var shaft in model.Data.WizardModel.Shafts)
            {
                // Dividing each Length by Length.Millimeter shows the value as a number of
                // millimetres, and the values are added in the column order above.
                _grid.Rows.Add(shaft.Length / Length.Millimeter, shaft.DiameterOuterAft / Length.Millimeter,
                    shaft.DiameterOuterFwd / Length.Millimeter, shaft.InnerDiameter / Length.Millimeter, shaft.IsMassPointSelected);
            }
            var settings = new Button { Text = "Material...", Dock = DockStyle.Bottom };
            // The material dialog edits the same wizard model that OnOk later fills and lumps.
            settings.Click += (s, e) => new DlgShaftWizardSetting(_model.Data.WizardModel).ShowDialog();
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += OnOk;
            Controls.Add(_grid);
            Controls.Add(settings);
            Controls.Add(ok);
            Text = "Shaft wizard";
            Width = 640;
            Height = 400;
        }

        private static double Mm(DataGridViewRow row, int column)
        {
            // Turns a millimetre cell into the number passed to new Length, so 250 gives 0.25. An
            // empty cell reads as 0.
            return Convert.ToDouble(row.Cells[column].Value) / 1000;
        }

        private void OnOk(object sender, EventArgs e)
        {
            var wizard = _model.Data.WizardModel;
            // Clearing first makes the grid the whole shaft list. This happens even when the
            // lumping below returns null.
            wizard.Clear();
            foreach (DataGridViewRow row in _grid.Rows)
            {
                // Skips the grid's blank entry row at the bottom.
                if (row.IsNewRow)
                {
                    continue;
                }
                // An unchecked or empty mass point cell reads as false.
                wizard.AddShaft(new WizardShaft
                {
                    Length = new Length(Mm(row, 0)),
                    DiameterOuterAft = new Length(Mm(row, 1)),
                    DiameterOuterFwd = new Length(Mm(row, 2)),
                    InnerDiameter = new Length(Mm(row, 3)),
                    IsMassPointSelected = Convert.ToBoolean(row.Cells[4].Value)
                });
            }
            var wizardTvcModel = new TvcDataModel();
            // The lumped masses and shafts go into a fresh model. A null result keeps the dialog
            // open and leaves WizardModel unchanged.
            if (wizard.PrepareMassAndStiffness(wizardTvcModel) == null)
            {
                return;
            }
            WizardModel = wizardTvcModel;
            // Example: three rows append "Shaft wizard: 3 shaft pieces lumped." and a line break.
            StriptOutput += "Shaft wizard: " + wizard.Shafts.Count + " shaft pieces lumped." + Environment.NewLine;
            DialogResult = DialogResult.OK;
        }
    }
}
