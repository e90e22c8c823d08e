/*
 * Shows one rule interface class for editing. Four text boxes are data-bound straight to the
 * class's name, namespace, description and base class. Its properties are copied into a DataTable
 * that feeds the grid. UpdateView must run first: it stores the class, rebuilds and accepts the
 * table, and only then hooks RowChanged and RowDeleted, so filling the table makes no model calls.
 * After that, each grid add, edit or delete is pushed back into the class by those handlers, which
 * accept the row on success so its Original values name what the model now holds.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Win
{
    public class ClassDetailsTool : UserControl
    {
        /// <summary>
        /// These strings are both the DataTable column names and the grid columns'
        /// DataPropertyName, so the two must match. ColumnHeaderPropDescription is also used in
        /// UpdateView as the bound property name on the class itself.
        /// </summary>
        private const string ColumnHeaderPropName = "Name";
        private const string ColumnHeaderPropType = "Type";
        private const string ColumnHeaderPropDescription = "Description";
        private const string ColumnHeaderPropComputedBy = "ComputedBy";
        private const string ColumnHeaderPropReadOnly = "ReadOnly";

        private DataSet _properties = null;

        /// <summary>
        /// The class that grid edits are written back to. It is null until UpdateView runs, and the
        /// row handlers dereference it.
        /// </summary>
        private RuleInterfaceClass _ruleInterfaceClass = null;

        private IContainer components = null;
        private Label label2;
        private Panel panel1;
        private DataGridView dataGridViewProperties;
        private Label label5;
        private Label label4;
        private Label label3;
        private TextBox textBoxDescription;
        private TextBox textBoxBaseClass;
        private TextBox textBoxName;
        private Panel panel2;
        private Panel panel3;
        private TextBox textBoxNamespace;
        private Label label1;
        private DataGridViewTextBoxColumn ColumnPropName;
        private DataGridViewTextBoxColumn ColumnPropType;
        private DataGridViewTextBoxColumn ColumnPropDescription;
        private DataGridViewTextBoxColumn ColumnPropComputedBy;
        private DataGridViewCheckBoxColumn ColumnPropReadOnly;


        public ClassDetailsTool()
        {
            InitializeComponent();

            // Turning off auto-generation keeps the grid to the five designer columns, each bound
            // by name to the matching column of the table built in UpdateView.
            dataGridViewProperties.AutoGenerateColumns = false;
            ColumnPropName.DataPropertyName = ColumnHeaderPropName;
            ColumnPropType.DataPropertyName = ColumnHeaderPropType;
            ColumnPropDescription.DataPropertyName = ColumnHeaderPropDescription;
            ColumnPropComputedBy.DataPropertyName = ColumnHeaderPropComputedBy;
            ColumnPropReadOnly.DataPropertyName = ColumnHeaderPropReadOnly;
        }

        /// <summary>
        /// Bindings are cleared before each Add because binding the same control property twice
        /// throws, which would happen on the second call for another class.
        /// </summary>
        public void UpdateView(RuleInterfaceClass interfaceClass)
        {
            _ruleInterfaceClass = interfaceClass;
            
            textBoxName.DataBindings.Clear();
            textBoxName.DataBindings.Add("Text", interfaceClass, "TypeName");
            textBoxNamespace.DataBindings.Clear();
            textBoxNamespace.DataBindings.Add("Text", interfaceClass, "Namespace");
            textBoxDescription.DataBindings.Clear();
            textBoxDescription.DataBindings.Add("Text", interfaceClass, ColumnHeaderPropDescription);
            textBoxBaseClass.DataBindings.Clear();
            textBoxBaseClass.DataBindings.Add("Text", interfaceClass, "BaseClass");

            // A fresh DataSet on each call, so rows of a previously shown class are dropped along
            // with the old table and its handlers.
            _properties = new DataSet();

            DataTable dtProp = _properties.Tables.Add("Attributes");
            dtProp.Columns.Add(ColumnHeaderPropName);
            dtProp.Columns.Add(ColumnHeaderPropType);
            dtProp.Columns.Add(ColumnHeaderPropDescription);
            dtProp.Columns.Add(ColumnHeaderPropComputedBy);
            // Only ReadOnly is typed bool, for the checkbox column; the other columns default to
            // string, which is what the handlers cast to.
            dtProp.Columns.Add(ColumnHeaderPropReadOnly, typeof(bool));

            foreach(KeyValuePair<string, RuleInterfaceClass.Property> p in interfaceClass.Properties)
            {
                DataRow dr = dtProp.NewRow();
                Vardec prop = p.Value;
                dr[ColumnHeaderPropName] = prop.VarName;
                dr[ColumnHeaderPropType] = prop.VarTypeName;
                dr[ColumnHeaderPropDescription] = prop.Comment;
                dr[ColumnHeaderPropReadOnly] = prop.IsReadOnly;
                dr[ColumnHeaderPropComputedBy] = prop.ComputedBy;
                dtProp.Rows.Add(dr);
            }
            // Marks the copied rows Unchanged before the handlers are attached, so loading does
            // not call AddProperty for properties the class already has.
            dtProp.AcceptChanges();
            dataGridViewProperties.DataSource = dtProp;
            dtProp.RowChanged += new DataRowChangeEventHandler(dtProp_RowChanged);
            dtProp.RowDeleted += new DataRowChangeEventHandler(dtProp_RowDeleted);
        }

        /// <summary>
        /// Removes the property named by the row's Original name, since a deleted row's current
        /// values can't be read. A row deleted while still Added, as the catch in dtProp_RowChanged
        /// does, ends up Detached rather than Deleted, so the state check skips it and the model is
        /// left alone.
        /// </summary>
        void dtProp_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Delete && e.Row.RowState == DataRowState.Deleted)
            {
                string name = (string)e.Row[ColumnHeaderPropName, DataRowVersion.Original];
                
                _ruleInterfaceClass.RemoveProperty(name);

                // Accept the changes to the Data Row
                e.Row.AcceptChanges();
            }
        }

        /// <summary>
        /// Adds a model property for a new row, or, for an edited row, either renames the property
        /// or updates its fields in place. It then accepts the row so its Original values match the
        /// model for the next edit or delete.
        /// </summary>
        void dtProp_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add)
            {
                // Empty cells come back as DBNull, so each optional field falls back to an empty
                // string or false before the model is touched.
                string type = !e.Row.IsNull(ColumnHeaderPropType) ? (string)e.Row[ColumnHeaderPropType] : "";
                string description = !e.Row.IsNull(ColumnHeaderPropDescription) ? (string)e.Row[ColumnHeaderPropDescription] : "";
                string computedBy = !e.Row.IsNull(ColumnHeaderPropComputedBy) ? (string)e.Row[ColumnHeaderPropComputedBy] : "";
                bool readOnly = !e.Row.IsNull(ColumnHeaderPropReadOnly) ? (bool)e.Row[ColumnHeaderPropReadOnly] : false;

                try
                {
                    // A blank name cell is DBNull and this string cast throws; that, or any
                    // failure in AddProperty, ends in the catch.
                    string name = (string)e.Row[ColumnHeaderPropName];
                    Vardec prop = _ruleInterfaceClass.AddProperty(name, type);
                    prop.Comment = description;
                    prop.IsReadOnly = readOnly;
                    prop.ComputedBy = computedBy;

                    // Accept the changes to the Data Row
                    e.Row.AcceptChanges();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Could not add property: " + ex.Message, "Add Property", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Deleting the still-Added row takes it out of the table without touching the
                    // model.
                    e.Row.Delete();                   
                }
            }
            else if (e.Action == DataRowAction.Change)
            {
                // The name before this edit is the key into Properties; it matches the model only
                // because each successful sync ends with AcceptChanges.
                string originalName = (string)e.Row[ColumnHeaderPropName, DataRowVersion.Original];
                Vardec prop = _ruleInterfaceClass.Properties[originalName];

                if (e.Row.IsNull(ColumnHeaderPropName))
                {
                    MessageBox.Show("A property name is required.", "Edit Property", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // RejectChanges puts the row back to its Original values, so the grid again
                    // shows what the model holds.
                    e.Row.RejectChanges();
                    return;
                }
                string name = (string)e.Row[ColumnHeaderPropName];
                string type = !e.Row.IsNull(ColumnHeaderPropType) ? (string)e.Row[ColumnHeaderPropType] : "";
                string description = !e.Row.IsNull(ColumnHeaderPropDescription) ? (string)e.Row[ColumnHeaderPropDescription] : "";
                string computedBy = !e.Row.IsNull(ColumnHeaderPropComputedBy) ? (string)e.Row[ColumnHeaderPropComputedBy] : "";
                bool readOnly = !e.Row.IsNull(ColumnHeaderPropReadOnly) ? (bool)e.Row[ColumnHeaderPropReadOnly] : false;

                // A rename removes the old entry and adds a new one with every field reapplied; a
                // name already used by another property is refused first, leaving the model as it was.
                // The AcceptChanges below then makes the new name the Original for the next edit.
                if (originalName != name)
                {
                    if (_ruleInterfaceClass.Properties.ContainsKey(name))
                    {
                        MessageBox.Show("Could not rename property: " + name + " already exists.", "Edit Property", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Row.RejectChanges();
                        return;
                    }
                    _ruleInterfaceClass.RemoveProperty(originalName);
                    prop = _ruleInterfaceClass.AddProperty(name, type);
                    prop.Comment = description;
                    prop.IsReadOnly = readOnly;
                    prop.ComputedBy = computedBy;
                }
                else
                {
                    // The name is unchanged, so the other four fields are written onto the
                    // existing entry in one call.
                    _ruleInterfaceClass.UpdateProperty(name, type, description, computedBy, readOnly);
                }

                // Accept the changes to the Data Row
                e.Row.AcceptChanges();
            }
        }

        /// <summary>
        /// components is never assigned in InitializeComponent, so it stays null here and only the
        /// base disposal runs.
        /// </summary>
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
        /// Builds the layout with panel2 docked at the top for the labelled text boxes and panel3
        /// filling the rest with the properties grid. Layout is suspended while children are added
        /// and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new Label();
            this.panel1 = new Panel();
            this.panel3 = new Panel();
            this.dataGridViewProperties = new DataGridView();
            this.panel2 = new Panel();
            this.label1 = new Label();
            this.textBoxNamespace = new TextBox();
            this.label5 = new Label();
            this.textBoxDescription = new TextBox();
            this.label3 = new Label();
            this.textBoxBaseClass = new TextBox();
            this.label4 = new Label();
            this.textBoxName = new TextBox();
            this.ColumnPropName = new DataGridViewTextBoxColumn();
            this.ColumnPropType = new DataGridViewTextBoxColumn();
            this.ColumnPropDescription = new DataGridViewTextBoxColumn();
            this.ColumnPropComputedBy = new DataGridViewTextBoxColumn();
            this.ColumnPropReadOnly = new DataGridViewCheckBoxColumn();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((ISupportInitialize)(this.dataGridViewProperties)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(3, 4);
            this.label2.Name = "label2";
            this.label2.Size = new Size(57, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Properties:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new Padding(8);
            this.panel1.Size = new Size(606, 420);
            this.panel1.TabIndex = 2;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.dataGridViewProperties);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(8, 142);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(590, 270);
            this.panel3.TabIndex = 11;
            // 
            // dataGridViewProperties
            // 
            this.dataGridViewProperties.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewProperties.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewProperties.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewProperties.Columns.AddRange(new DataGridViewColumn[] {
                this.ColumnPropName,
                this.ColumnPropType,
                this.ColumnPropDescription,
                this.ColumnPropComputedBy,
                this.ColumnPropReadOnly});
            this.dataGridViewProperties.Location = new Point(72, 4);
            this.dataGridViewProperties.Name = "dataGridViewProperties";
            this.dataGridViewProperties.Size = new Size(515, 263);
            this.dataGridViewProperties.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.textBoxNamespace);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.textBoxDescription);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.textBoxBaseClass);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.textBoxName);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new Point(8, 8);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(590, 134);
            this.panel2.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 53);
            this.label1.Name = "label1";
            this.label1.Size = new Size(67, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Namespace:";
            // 
            // textBoxNamespace
            // 
            this.textBoxNamespace.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxNamespace.Location = new Point(72, 53);
            this.textBoxNamespace.Name = "textBoxNamespace";
            this.textBoxNamespace.Size = new Size(515, 20);
            this.textBoxNamespace.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(3, 6);
            this.label5.Name = "label5";
            this.label5.Size = new Size(38, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Name:";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxDescription.Location = new Point(72, 77);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new Size(515, 52);
            this.textBoxDescription.TabIndex = 9;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 77);
            this.label3.Name = "label3";
            this.label3.Size = new Size(63, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Description:";
            // 
            // textBoxBaseClass
            // 
            this.textBoxBaseClass.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxBaseClass.Location = new Point(72, 29);
            this.textBoxBaseClass.Name = "textBoxBaseClass";
            this.textBoxBaseClass.Size = new Size(515, 20);
            this.textBoxBaseClass.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(3, 32);
            this.label4.Name = "label4";
            this.label4.Size = new Size(59, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "BaseClass:";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxName.Location = new Point(72, 3);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new Size(515, 20);
            this.textBoxName.TabIndex = 7;
            // 
            // ColumnPropName
            // 
            this.ColumnPropName.HeaderText = ColumnHeaderPropName;
            this.ColumnPropName.Name = "ColumnPropName";
            // 
            // ColumnPropType
            // 
            this.ColumnPropType.HeaderText = ColumnHeaderPropType;
            this.ColumnPropType.Name = "ColumnPropType";
            // 
            // ColumnPropDescription
            // 
            this.ColumnPropDescription.HeaderText = ColumnHeaderPropDescription;
            this.ColumnPropDescription.Name = "ColumnPropDescription";
            // 
            // ColumnPropComputedBy
            // 
            this.ColumnPropComputedBy.HeaderText = "Computed by";
            this.ColumnPropComputedBy.Name = "ColumnPropComputedBy";
            this.ColumnPropComputedBy.ToolTipText = "Rule consequent that computes this property";
            // 
            // ColumnPropReadOnly
            // 
            this.ColumnPropReadOnly.HeaderText = "Read Only";
            this.ColumnPropReadOnly.Name = "ColumnPropReadOnly";
            // 
            // ClassDetailsTool
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.Controls.Add(this.panel1);
            this.Name = "ClassDetailsTool";
            this.Size = new Size(606, 420);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((ISupportInitialize)(this.dataGridViewProperties)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
