/*
 * Shows a grid where the user edits longitudinal positions, optionally each with a target value,
 * and converts between the grid and a ';'/','-joined string. setValue fills the grid from a
 * string, getValue rebuilds the string from the rows, and CheckFormat validates such a string
 * against the configured field count. OnFormClosing passes getValue through CheckFormat, so OK
 * with bad rows keeps the dialog open. IsValid applies the positions-only rules, with an empty
 * list allowed, to any string without showing the dialog.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public enum TargetConfigurationEnum
	{
		Positions,
		PosAndTargets
	}

	/// <summary>
	/// Edits a list of longitudinal positions (m), or of positions with a target value each, one row a position.
	/// The value is the rows joined by ';', a row's position and target by ','.
	/// </summary>
	public class MomentTargetsDlg : LinkDlg
	{
		private readonly TargetConfigurationEnum _configuration;
		private readonly bool _allowEmpty;
		private readonly DataGridView _grid = new DataGridView();

		public MomentTargetsDlg(EditCompartmentController ctrl, TargetConfigurationEnum configuration, string caption, string targetHeader, bool allowEmpty)
		{
			_configuration = configuration;
			_allowEmpty = allowEmpty;
			Text = caption;
			_grid.Dock = DockStyle.Fill;
			_grid.Columns.Add("colPosition", "Position\n(m)");
			// The number of columns added here must match the field count CheckFormat demands: one
			// for Positions, two for PosAndTargets.
			if (configuration == TargetConfigurationEnum.PosAndTargets)
				_grid.Columns.Add("colTarget", targetHeader);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
			Controls.Add(_grid);
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public override void setValue(string var)
		{
			_grid.Rows.Clear();
			// Empty entries are dropped, so a null, empty or ";;" value leaves an empty grid. Each
			// part of a row fills the columns from the left, e.g. "12.5,100" puts 12.5 under the
			// position and 100 under the target.
			foreach (string row in (var ?? "").Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
				_grid.Rows.Add(row.Split(','));
		}

		public override string getValue()
		{
			List<string> rows = new List<string>();
			foreach (DataGridViewRow row in _grid.Rows)
			{
				// The grid's blank new-row line at the bottom is skipped, so it never adds an
				// empty row to the value.
				if (row.IsNewRow)
					continue;
				List<string> cells = new List<string>();
				foreach (DataGridViewCell cell in row.Cells)
					cells.Add(cell.Value == null ? "" : cell.Value.ToString().Trim());
				rows.Add(string.Join(",", cells.ToArray()));
			}
			// Two position-and-target rows give "12.5,100;30,200"; with positions only, "12.5;30".
			return string.Join(";", rows.ToArray());
		}

		public override bool CheckFormat(string var)
		{
			// Null and "" both mean an empty list, which passes only when the dialog was built
			// with allowEmpty.
			if (string.IsNullOrEmpty(var))
				return _allowEmpty;
			int fields = _configuration == TargetConfigurationEnum.PosAndTargets ? 2 : 1;
			// Unlike setValue, this split keeps empty entries: "12;" yields a second row "" that
			// has the right field count for Positions but fails TryParse, so the whole value is
			// rejected.
			foreach (string row in var.Split(';'))
			{
				string[] values = row.Split(',');
				if (values.Length != fields)
					return false;
				foreach (string v in values)
				{
					double d;
					// Invariant culture means '.' is the decimal point, and NumberStyles.Float
					// also accepts signs and exponents such as "1e3".
					if (!double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
						return false;
				}
			}
			return true;
		}

		/// <summary>Whether var is a valid list of positions (none allowed).</summary>
		public static bool IsValid(string var)
		{
			return new MomentTargetsDlg(null, TargetConfigurationEnum.Positions, "", "", true).CheckFormat(var);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// DialogResult is OK only when the OK button closed the form. Cancelling the event
			// keeps the form open for correction, while Cancel or closing the window with another
			// result is never blocked.
			if (DialogResult == DialogResult.OK && !CheckFormat(getValue()))
				e.Cancel = true;
			base.OnFormClosing(e);
		}
	}
}
