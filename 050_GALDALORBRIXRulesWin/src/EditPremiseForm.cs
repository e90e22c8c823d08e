/*
 * Modal dialog for editing a premise. The text box and image tool edit its cell range's text and
 * picture, and the embedded premise tool is given the same premise object. The constructor saves
 * the predicate and its comment so Cancel can restore them. OK writes the text and picture only
 * when a predicate is set, stores the image path relative to the table file's folder, rechecks the
 * parent table and closes; otherwise it logs the error and leaves the dialog open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Win
{
    public class EditPremiseForm : Form
    {
        private Premise _premise;
        private Registry _registry;
        /// <summary>
        /// Predicate at open time; Cancel puts it back because the premise tool works on the live
        /// premise.
        /// </summary>
        private IPredicate _originalPredicate;
        /// <summary>
        /// Saved separately because the comment lives on the predicate object, which can be changed
        /// in place.
        /// </summary>
        private string _originalPredicateComment;
        private IContainer components;
        private TextBox textBoxText;
        private Button buttonOk;
        private Button buttonCancel;
        private Label textlabel;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel2;
        private PremiseTool premiseTool1;
        private EditCellImageTool editCellImageTool1;

        public EditPremiseForm(Premise premise)
        {
            InitializeComponent();
            _registry = Registry.GetInstance();
            _premise = premise;
            if (_premise != null)
            {
                _originalPredicate = _premise.Predicate;
                if (_originalPredicate != null)
                    _originalPredicateComment = _originalPredicate.Comment;
            }
            textBoxText.Text = _premise.CellRange.Text;
            editCellImageTool1.ImageFile = _premise.CellRange.PictureFile;
            editCellImageTool1.CurrentTableItem = premise;
            if (_premise != null)
            {
                premiseTool1.Premise = _premise;
                premiseTool1.UpdateView();
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            string message;
            // On failure DialogResult stays unset and the OK button has none of its own, so the
            // dialog stays open for correction.
            var validationSuccess = ValidateInput(out message);
            if (validationSuccess)
            {
                _premise.CellRange.Text = textBoxText.Text;
                if (string.IsNullOrEmpty(editCellImageTool1.ImageFile))
                {
                    _premise.CellRange.PictureFile = string.Empty;
                    _premise.CellRange.Picture = null;
                }
                else
                {
                    // The picture path is stored relative to the folder holding the parent table's
                    // file.
                    string dir = Path.GetDirectoryName(_premise.CellRange.ParentTable.Path);
                    string relativePath = RuleProjectManager.RelativePath(dir, editCellImageTool1.ImageFile);
                    _premise.CellRange.PictureFile = relativePath;
                    _premise.CellRange.Picture = (Bitmap)editCellImageTool1.Image;
                }
                // The whole table is rechecked after the edit; setting DialogResult then closes
                // the modal form.
                RuleTableValidator.ValidateRuleTable(_premise.ParentTable);
                DialogResult = DialogResult.OK;
            }
            else
            {
                string errorText = string.Format("Invalid premise: {0}", message);
                LogUtility.Error(errorText, _premise.ParentTable, Runtime.LogEventTypes.OtherEvent);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Undoes predicate edits made through the premise tool; the button's Cancel
            // DialogResult then closes the form.
            _premise.Predicate = _originalPredicate;
            if (_premise.Predicate != null)
                _premise.Predicate.Comment = _originalPredicateComment;            
        }

        private bool ValidateInput(out string message)
        {
            var success = true;
            message = string.Empty;
            if (_premise.Predicate == null)
            {
                success = false;
                // Messages are appended one per line, so more checks can add to the same text.
                message += "The premise expression cannot be empty" + Environment.NewLine;
            }
            return success;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: a fixed 33-pixel text row sits above the premise tool and image tool, which
        /// split the remaining height 60 to 40; OK and Cancel stay anchored bottom right.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(EditPremiseForm));
            textBoxText = new TextBox();
            buttonOk = new Button();
            buttonCancel = new Button();
            textlabel = new Label();
            premiseTool1 = new PremiseTool();
            tableLayoutPanel1 = new TableLayoutPanel();
            panel2 = new Panel();
            editCellImageTool1 = new EditCellImageTool();
            tableLayoutPanel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // textBoxText
            textBoxText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxText.Location = new Point(59, 2);
            textBoxText.Name = "textBoxText";
            textBoxText.Size = new Size(611, 20);
            textBoxText.TabIndex = 9;
            // buttonOk
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.Location = new Point(535, 696);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(72, 24);
            buttonOk.TabIndex = 13;
            buttonOk.Text = "&OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // buttonCancel
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.CausesValidation = false;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(613, 696);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(72, 24);
            buttonCancel.TabIndex = 14;
            buttonCancel.Text = "&Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // textlabel
            textlabel.AutoSize = true;
            textlabel.Location = new Point(0, 5);
            textlabel.Name = "textlabel";
            textlabel.Size = new Size(31, 13);
            textlabel.TabIndex = 7;
            textlabel.Text = "Text:";
            // premiseTool1
            premiseTool1.Dock = DockStyle.Fill;
            premiseTool1.Location = new Point(3, 36);
            premiseTool1.Name = "premiseTool1";
            premiseTool1.Premise = null;
            premiseTool1.Rule = null;
            premiseTool1.Rulebase = null;
            premiseTool1.Size = new Size(671, 375);
            premiseTool1.TabIndex = 19;
            // tableLayoutPanel1
            tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(panel2, 0, 0);
            tableLayoutPanel1.Controls.Add(premiseTool1, 0, 1);
            tableLayoutPanel1.Controls.Add(editCellImageTool1, 0, 2);
            tableLayoutPanel1.Location = new Point(12, 12);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 60F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            tableLayoutPanel1.Size = new Size(677, 668);
            tableLayoutPanel1.TabIndex = 20;
            // panel2
            panel2.Controls.Add(textBoxText);
            panel2.Controls.Add(textlabel);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(3, 3);
            panel2.Name = "panel2";
            panel2.Size = new Size(671, 27);
            panel2.TabIndex = 0;
            // editCellImageTool1
            editCellImageTool1.Dock = DockStyle.Fill;
            editCellImageTool1.ImageFile = "";
            editCellImageTool1.Location = new Point(3, 417);
            editCellImageTool1.Name = "editCellImageTool1";
            editCellImageTool1.Size = new Size(671, 248);
            editCellImageTool1.TabIndex = 20;
            // EditPremiseForm
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(701, 732);
            Controls.Add(tableLayoutPanel1);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "EditPremiseForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Edit Premise";
            tableLayoutPanel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
