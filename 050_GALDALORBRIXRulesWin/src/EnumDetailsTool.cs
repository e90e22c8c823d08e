/*
 * Shows one rule interface enum for editing: its name and description are bound to text boxes, and
 * its key, value and description entries are copied into a DataTable behind the grid. UpdateView
 * must run first; it stores the enum, fills and accepts the table, then hooks RowChanged and
 * RowDeleted so later grid adds, edits and deletes are written back to the enum. When the user
 * leaves a grid row, RowValidating checks its cells and reports problems through the
 * ErrorProvider, and RowValidated clears the indicator once the row passes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Win
{
    public class EnumDetailsTool : UserControl
    {
        private const string ColumnHeaderKey = "Key";
        private const string ColumnHeaderValue = "Value";
        private const string ColumnHeaderDescription = "Description";

        private DataSet _values = null;
        private RuleInterfaceEnum _type = null;

        private IContainer components = null;
        private Panel panel1;
        private DataGridView dataGridView1;
        private Label label3;
        private TextBox textBoxDescription;
        private TextBox textBoxName;
        private Label label2;
        private Label label1;
        private DataGridViewTextBoxColumn ColumnKey;
        private DataGridViewTextBoxColumn ColumnValue;
        private DataGridViewTextBoxColumn ColumnDescription;
        private ErrorProvider errorProvider1;

        public EnumDetailsTool()
        {
            InitializeComponent();
            dataGridView1.AutoGenerateColumns = false;
            ColumnKey.DataPropertyName = ColumnHeaderKey;
            ColumnValue.DataPropertyName = ColumnHeaderValue;
            ColumnDescription.DataPropertyName = ColumnHeaderDescription;
            // Without a DataError handler the grid shows its own error dialog when a typed value
            // can't be converted, such as text in the int Value column.
            dataGridView1.DataError += new DataGridViewDataErrorEventHandler(dataGridView1_DataError);
        }

        /// <summary>
        /// Each binding is cleared before it is re-added, since binding Text twice on the same
        /// control throws. The table is rebuilt from EnumValues on every call.
        /// </summary>
        public void UpdateView(RuleInterfaceEnum interfaceEnum)
        {
            _type = interfaceEnum;

            textBoxName.DataBindings.Clear();
            textBoxName.DataBindings.Add("Text", interfaceEnum, "TypeName");
            textBoxDescription.DataBindings.Clear();
            textBoxDescription.DataBindings.Add("Text", interfaceEnum, ColumnHeaderDescription);

            _values = new DataSet();

            DataTable dt = _values.Tables.Add("Values");
            dt.Columns.Add(ColumnHeaderKey, typeof(string));
            // Value is typed int, so typed text must convert to an integer or the grid raises
            // DataError.
            dt.Columns.Add(ColumnHeaderValue, typeof(int));
            dt.Columns.Add(ColumnHeaderDescription, typeof(string));

            foreach(KeyValuePair<string, int> p in interfaceEnum.EnumValues)
            {
                DataRow dr = dt.NewRow();
                dr[ColumnHeaderKey] = p.Key;
                dr[ColumnHeaderValue] = p.Value;
                // Descriptions are read from a second collection keyed by the same entry key.
                dr[ColumnHeaderDescription] = interfaceEnum.EnumDescriptions[p.Key];
                dt.Rows.Add(dr);
            }
            // Rows are accepted and the handlers attached only after the fill, so loading does not
            // call AddValue for entries the enum already has.
            dt.AcceptChanges();
            dataGridView1.DataSource = dt;

            dt.RowChanged += new DataRowChangeEventHandler(dt_RowChanged);
            dt.RowDeleted += new DataRowChangeEventHandler(dt_RowDeleted);
        }
        /// <summary>
        /// Removes the entry named by the row's Original key, the only version a deleted row still
        /// has, then AcceptChanges removes the row from the table.
        /// </summary>
        void dt_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Delete)
            {
                string key = (string)e.Row[ColumnHeaderKey, DataRowVersion.Original];

                _type.RemoveValue(key);

                // Accept the changes to the Data Row
                e.Row.AcceptChanges();
            }
        }

        /// <summary>
        /// The direct casts of key and value rely on RowValidating having refused rows that carry a
        /// value without a key, or a key without a valid integer.
        /// </summary>
        void dt_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add)
            {
                string key = (string)e.Row[ColumnHeaderKey];
                int value = (int)e.Row[ColumnHeaderValue];
                string description = (e.Row[ColumnHeaderDescription] != DBNull.Value) ? (string)e.Row[ColumnHeaderDescription] : string.Empty;

                _type.AddValue(key, value, description);

                // Accept the changes to the Data Row
                e.Row.AcceptChanges();
            }
            else if (e.Action == DataRowAction.Change)
            {
                // The key before this edit comes from the Original version set by the last
                // AcceptChanges, and comparing it with the current key tells a rename from an
                // in-place update.
                string originalKey = (string)e.Row[ColumnHeaderKey, DataRowVersion.Original];
                string key = (string)e.Row[ColumnHeaderKey];
                int value = (int)e.Row[ColumnHeaderValue];
                string description = (e.Row[ColumnHeaderDescription] != DBNull.Value) ? (string)e.Row[ColumnHeaderDescription] : string.Empty;

                if (originalKey != key)
                {
                    // A rename is a remove, then an add under the new key. The uniqueness scan in
                    // RowValidating is what stops the new key from clashing with another row.
                    _type.RemoveValue(originalKey);
                    _type.AddValue(key, value, description);
                }
                else
                {
                    _type.Updatevalue(key, value, description);
                }

                // Accept the changes to the Data Row
                e.Row.AcceptChanges();
            }

        }
        /// <summary>
        /// Only the Value column gets a message; a DataError from any other column shows nothing,
        /// because having a handler replaces the grid's default dialog.
        /// </summary>
        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (dataGridView1.Columns[e.ColumnIndex] == ColumnValue)
            {
                MessageBox.Show("Invalid format, value must be an integer", "Invalid Format", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Reads the three cells of the row being left, treating null or DBNull as absent, and
        /// Value as present only if int.TryParse accepts it. A fully blank row passes, so the user
        /// can leave the new row untouched.
        /// </summary>
        private void dataGridView1_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewCell keyCell = dataGridView1[ColumnKey.Index, e.RowIndex];
            string key = null;
            if (keyCell.Value != null && keyCell.Value != DBNull.Value)
            {
                key = keyCell.Value.ToString();
            }

            DataGridViewCell valueCell = dataGridView1[ColumnValue.Index, e.RowIndex];
            int? value = null;
            int iVal;
            if (valueCell.Value != null 
                && valueCell.Value != DBNull.Value 
                && int.TryParse(valueCell.Value.ToString(), out iVal))
            {
                value = iVal;
            }

            DataGridViewCell descriptionCell = dataGridView1[ColumnDescription.Index, e.RowIndex];
            string description = null;
            if (descriptionCell.Value != null && descriptionCell.Value != DBNull.Value)
            {
                description = descriptionCell.Value.ToString();
            }
            // Each failed check sets its error on the Values label and cancels, and a later check
            // overwrites the message. For key A with value x where A is already used, the first
            // message is replaced by "Name must be unique".
            if ((key != null && !value.HasValue) || (description != null && !value.HasValue))
            {
                errorProvider1.SetError(label3, "Value must be an integer");
                e.Cancel = true;
            }
            if (key == null)
            {
                if (value.HasValue || description != null)
                {
                    errorProvider1.SetError(label3, "Name cannot be empty");
                    e.Cancel = true;
                }
            }
            else
            {
                foreach (DataGridViewRow row in dataGridView1.Rows)
                {
                    // Other rows are compared with ordinal string equality, and the new-row
                    // placeholder is skipped. Convert.ToString turns a null or DBNull key into an
                    // empty string.
                    if (row.Index != e.RowIndex && !row.IsNewRow
                        && key == Convert.ToString(row.Cells[ColumnKey.Index].Value))
                    {
                        errorProvider1.SetError(label3, "Name must be unique");
                        e.Cancel = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// RowValidated is raised only when validation was not cancelled, so the error indicator
        /// stays until the row is fixed.
        /// </summary>
        private void dataGridView1_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            errorProvider1.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// components is created here because the ErrorProvider is registered in it, so Dispose
        /// also disposes the ErrorProvider.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.panel1 = new Panel();
            this.dataGridView1 = new DataGridView();
            this.ColumnKey = new DataGridViewTextBoxColumn();
            this.ColumnValue = new DataGridViewTextBoxColumn();
            this.ColumnDescription = new DataGridViewTextBoxColumn();
            this.label3 = new Label();
            this.textBoxDescription = new TextBox();
            this.textBoxName = new TextBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.errorProvider1 = new ErrorProvider(this.components);
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dataGridView1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.textBoxDescription);
            this.panel1.Controls.Add(this.textBoxName);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(406, 370);
            this.panel1.TabIndex = 0;
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
                this.ColumnKey,
                this.ColumnValue,
                this.ColumnDescription});
            this.dataGridView1.Location = new Point(86, 118);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new Size(304, 236);
            this.dataGridView1.TabIndex = 5;
            this.dataGridView1.RowValidating += new DataGridViewCellCancelEventHandler(this.dataGridView1_RowValidating);
            this.dataGridView1.RowValidated += new DataGridViewCellEventHandler(this.dataGridView1_RowValidated);
            // 
            // ColumnKey
            // 
            this.ColumnKey.HeaderText = ColumnHeaderKey;
            this.ColumnKey.Name = "ColumnKey";
            // 
            // ColumnValue
            // 
            this.ColumnValue.HeaderText = ColumnHeaderValue;
            this.ColumnValue.Name = "ColumnValue";
            // 
            // ColumnDescription
            // 
            this.ColumnDescription.HeaderText = ColumnHeaderDescription;
            this.ColumnDescription.Name = "ColumnDescription";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(13, 118);
            this.label3.Name = "label3";
            this.label3.Size = new Size(42, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Values:";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxDescription.Location = new Point(86, 41);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new Size(304, 71);
            this.textBoxDescription.TabIndex = 3;
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxName.Location = new Point(86, 15);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new Size(304, 20);
            this.textBoxName.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(13, 44);
            this.label2.Name = "label2";
            this.label2.Size = new Size(63, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Description:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // EnumDetailsTool
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.Controls.Add(this.panel1);
            this.Name = "EnumDetailsTool";
            this.Size = new Size(406, 370);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
