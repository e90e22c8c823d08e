/*
 * Shows one editable row per diesel engine of the current data model, holding the load case's
 * maximum and compression pressures in bar, and on OK rebuilds the parameter list from those rows.
 * Each row's Tag carries its engine, linking display to write-back, and Apply passes every other
 * load case field back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    /// <summary>
    /// Generator set settings of a load case: the maximum and compression pressure of each diesel engine
    /// (the rows that LoadCase.GetGetSetData writes). OK stores them through the load case controller.
    /// </summary>
    public class DlgGensetSettings : Form
    {
        private readonly LoadCaseController _loadCaseController;
        private readonly OperatingMode _om;
        private readonly LoadCase _lc;
        private readonly DataGridView _grid = new DataGridView();

        public DlgGensetSettings(LoadCaseController loadCaseController, OperatingMode om, LoadCase lc)
        {
            _loadCaseController = loadCaseController;
            _om = om;
            _lc = lc;
            Text = "Generator set settings";
            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.Columns.Add("Engine", "Diesel engine");
            _grid.Columns.Add("MaxPressure", "Max pressure [bar]");
            _grid.Columns.Add("ComPressure", "Compression pressure [bar]");
            // The engine column is read-only, so a row's label always matches the engine stored in
            // its Tag.
            _grid.Columns[0].ReadOnly = true;
            foreach (DieselEngine diesel in TvcDataModel.Current.GetElements<DieselEngine>())
            {
                // Parameters are matched by engine reference. A null list or no match shows 0.0 in
                // both pressure columns.
                var p = lc.ListDieselEngineParameters?.FirstOrDefault(x => x.Diesel == diesel);
                _grid.Rows.Add(diesel.Index, p?.MaxPressure.ConvertTo(Pressure.Bar) ?? 0.0, p?.ComPressure.ConvertTo(Pressure.Bar) ?? 0.0);
                // Apply reads the engine back from this Tag, so every row needs one.
                _grid.Rows[_grid.Rows.Count - 1].Tag = diesel;
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // Apply runs on the click, and the button's DialogResult then closes the dialog with
            // OK.
            ok.Click += (s, e) => Apply();
            Controls.Add(_grid);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        /// <summary>Writes the rows back as the load case's diesel engine parameters.</summary>
        public void Apply()
        {
            var list = new List<DieselEngineParameters>();
            foreach (DataGridViewRow row in _grid.Rows)
            {
                var diesel = (DieselEngine)row.Tag;
                // Max pressure first: compression pressure is kept at or below it.
                var p = new DieselEngineParameters { Diesel = diesel, OID = diesel.Oid };
                p.MaxPressure = Convert.ToDouble(row.Cells[1].Value) * Pressure.Bar;
                p.ComPressure = Convert.ToDouble(row.Cells[2].Value) * Pressure.Bar;
                list.Add(p);
            }
            // The list holds exactly one entry per grid row.
            _loadCaseController.Edit(_om, _lc, _lc.Name, _lc.MinSpeed, _lc.MaxSpeed, _lc.StepSpeed, _lc.Type, _lc.FindWorstMisfiring, _lc.Enable,
                _lc.MinPercent, _lc.MaxPercent, _lc.StepValue, _lc.ConstSpeed, list);
        }
    }
}
