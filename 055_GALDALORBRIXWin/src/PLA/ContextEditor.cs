using System;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.Toolbox;

namespace GALDALOR.BRIX.Win.PLA
{
	/// <summary>
	/// Edits a copy of a context: one row per property, key and value; values are typed in as text.
	/// ItemValueChanged is raised with the property added, removed or changed as sender.
	/// </summary>
	public class ContextEditor : UserControl
	{
		private ContextPropertyCollection _context = new ContextPropertyCollection();
		private bool _enableEditing = true;
		private bool _loading;
		private DataGridView grid;
		private Button importButton;

		public event EventHandler ItemValueChanged;
		public event EventHandler ItemRangeAdded;

		public ContextEditor()
		{
			grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			grid.RowHeadersVisible = false;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			grid.Columns.Add("Key", "Key");
			grid.Columns.Add("Value", "Value");
			grid.Columns[0].ReadOnly = true;
			grid.CellValueChanged += new DataGridViewCellEventHandler(grid_CellValueChanged);
			importButton = new Button();
			importButton.Text = "Import PMA...";
			importButton.Dock = DockStyle.Bottom;
			importButton.Visible = false;
			importButton.Click += new EventHandler(importButton_Click);
			Controls.Add(grid);
			Controls.Add(importButton);
		}

		public bool EnableEditing
		{
			get { return _enableEditing; }
			set { _enableEditing = value; grid.ReadOnly = !value; grid.Columns[0].ReadOnly = true; }
		}

		/// <summary>
		/// Shows the button that imports PMA attributes as context items.
		/// </summary>
		public bool EnablePMAImport
		{
			get { return importButton.Visible; }
			set { importButton.Visible = value; }
		}

		public ContextPropertyCollection ToolContext
		{
			get { return GetInternalContext(); }
			set { UpdateInternalContext(value); }
		}

		public ContextPropertyCollection GetInternalContext()
		{
			return _context.Copy();
		}

		public void UpdateInternalContext(ContextPropertyCollection context)
		{
			_context = context == null ? new ContextPropertyCollection() : context.Copy();
			_loading = true;
			grid.Rows.Clear();
			foreach (ContextProperty prop in _context.Values)
				grid.Rows.Add(prop.Key, prop.ValueAsString);
			_loading = false;
		}

		/// <summary>
		/// Asks for a key and adds it as an empty string property; an existing key is left as it is.
		/// </summary>
		public void AddContextItem()
		{
			if (!_enableEditing) return;
			ContextProperty prop;
			using (AddItemForm frm = new AddItemForm())
			{
				if (frm.ShowDialog(this.ParentForm) != DialogResult.OK || frm.ItemText.Length == 0 || _context.ContainsKey(frm.ItemText))
					return;
				prop = new ContextProperty(frm.ItemText, string.Empty);
				_context.Add(prop);
			}
			UpdateInternalContext(_context);
			OnItemValueChanged(prop);
		}

		public void RemoveContextItem()
		{
			if (!_enableEditing || grid.CurrentRow == null) return;
			ContextProperty prop = _context[(string)grid.CurrentRow.Cells[0].Value];
			_context.Remove(prop.Key);
			UpdateInternalContext(_context);
			OnItemValueChanged(prop);
		}

		private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (_loading || e.RowIndex < 0 || e.ColumnIndex != 1) return;
			string key = (string)grid.Rows[e.RowIndex].Cells[0].Value;
			object text = grid.Rows[e.RowIndex].Cells[1].Value;
			_context[key].Value = text == null ? string.Empty : text.ToString();
			OnItemValueChanged(_context[key]);
		}

		private void importButton_Click(object sender, EventArgs e)
		{
			using (PMAImportForm frm = new PMAImportForm())
			{
				if (frm.ShowDialog(this.ParentForm) != DialogResult.OK)
					return;
				_context.MergeFrom(frm.PMAProperties);
			}
			UpdateInternalContext(_context);
			if (ItemRangeAdded != null) ItemRangeAdded(this, EventArgs.Empty);
		}

		private void OnItemValueChanged(ContextProperty prop)
		{
			if (ItemValueChanged != null) ItemValueChanged(prop, EventArgs.Empty);
		}
	}

	/// <summary>
	/// The generic configure dialog: edits a context in a ContextEditor. ContextPropertyCollection.ShowConfigureForm
	/// finds it by name.
	/// </summary>
	public class ContextEditorForm : Form
	{
		private ContextEditor editor = new ContextEditor();

		public ContextEditorForm()
		{
			Text = "Configure";
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			editor.Dock = DockStyle.Fill;
			Controls.Add(editor);
			Controls.Add(ok);
			AcceptButton = ok;
		}

		/// <summary>
		/// On OK the edited items replace the context's items; on cancel the context stays as it was.
		/// </summary>
		public static bool ShowConfigureForm(ContextPropertyCollection context)
		{
			using (ContextEditorForm frm = new ContextEditorForm())
			{
				frm.editor.UpdateInternalContext(context);
				if (frm.ShowDialog() != DialogResult.OK)
					return false;
				context.Clear();
				context.AddRange(frm.editor.GetInternalContext().Values);
				return true;
			}
		}
	}
}
