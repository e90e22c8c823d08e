using System;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    /// <summary>
    /// Load setting of an operating mode: the power setting [% of MCR power] of each powered
    /// element, stored undoably through the operating mode controller.
    /// </summary>
    public class DlgEnginePower : Form
    {
        private readonly ITvcModel _model;
        private readonly OperatingModeController _controller;
        private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        private readonly IPowered[] _powered;

        public DlgEnginePower(OperatingMode operatingMode, ITvcModel model, OperatingModeController controller)
        {
            _model = model;
            _controller = controller;
            _powered = model.GetElements<IPowered>().Cast<IPowered>().ToArray();
            _grid.Columns.Add("Name", "Element");
            _grid.Columns.Add("PowerSetting", "Power setting [%]");
            _grid.Columns[0].ReadOnly = true;
            foreach (var p in _powered)
            {
                _grid.Rows.Add(p.Name, p.PowerSetting * 100);
            }
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += OnOk;
            Controls.Add(_grid);
            Controls.Add(ok);
            AcceptButton = ok;
            Width = 420;
            Height = 320;
        }

        private void OnOk(object sender, EventArgs e)
        {
            var old = _model.Data.Clone();
            for (int i = 0; i < _powered.Length; i++)
            {
                _powered[i].PowerSetting = Convert.ToDouble(_grid.Rows[i].Cells[1].Value) / 100;
            }
            _controller.ChangePowerPercent(old);
            DialogResult = DialogResult.OK;
        }
    }
}
