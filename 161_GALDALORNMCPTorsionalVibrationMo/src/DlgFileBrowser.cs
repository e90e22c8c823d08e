/*
 * A Windows Forms dialog that lets the user pick a text file, shows its text in an editable box,
 * and hands back the path and the text through FileName and Content. Every path change goes
 * through Apply: the constructor argument, Browse, Clear, leaving the path box, and Load sample.
 * Apply loads the file if it exists, or else falls back to the last loaded path in _oldValue, and
 * then refreshes the path tooltip. The OK button closes the dialog with DialogResult.OK, and the
 * caller reads both properties afterwards.
 */
using System;
using System.Windows.Forms;

using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.TorsionalVibration.Model.Properties;
using System.IO;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    public class DlgFileBrowser : Form
    {
        /// <summary>
        /// Last path that loaded successfully. Apply restores it when a new path is empty or
        /// missing, and Clear empties it.
        /// </summary>
        private string _oldValue;
        /// <summary>
        /// Paths loaded while this dialog is open; Apply adds each one once.
        /// </summary>
        private readonly AutoCompleteStringCollection _source;
        /// <summary>
        /// Together with _isMotor, picks which embedded sample Load sample writes out.
        /// </summary>
        private bool _isPrimeMover;
        private bool _isMotor;

        private System.ComponentModel.IContainer components;
        private Label label1;
        private Button btnBrowse;
        private TextBox txtCurrentFilePath;
        private Button btnClear;
        private Button btnOk;
        private TextBox txtContent;
        private Label label2;
        public SuperToolTip superToolTip1;
        public SuperToolTipInfoWrapper superToolTipInfoWrapper1;
        public SuperToolTipInfo superToolTipInfo1;
        private Button btnLoadSample;

        public DlgFileBrowser(string fileName, bool isMotor = false, bool isPrimeMover = false)
        {
            this.InitializeComponent();
            CellStyles.FormatDialog(this, true, true);

            _source = new AutoCompleteStringCollection();

            // Replaces the designer's file-system autocomplete, so the path box suggests only
            // files already loaded in this dialog.
            this.txtCurrentFilePath.AutoCompleteCustomSource = _source;
            this.txtCurrentFilePath.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.txtCurrentFilePath.AutoCompleteSource = AutoCompleteSource.CustomSource;

            Text = isPrimeMover ? "Relative torque curve at overload condition" : "Browse custom acceptance criteria";
            Apply(fileName);
            _isPrimeMover = isPrimeMover;
            _isMotor = isMotor;
        }

        public override sealed string Text { get => base.Text; set => base.Text = value; }

        /// <summary>
        /// Example: the user types a missing path and tabs away. The first branch fails, so the
        /// second branch puts _oldValue back in the box and reloads it. If _oldValue is also empty
        /// or missing, the typed text and the current content stay as they are.
        /// </summary>
        private void Apply(string newValue)
        {
            if (!string.IsNullOrEmpty(newValue) && File.Exists(newValue))
            { 
                _oldValue = this.txtCurrentFilePath.Text = newValue;
                txtContent.Text = File.ReadAllText(newValue);
                AppendAutoComplete(newValue);
            }
            else if (!string.IsNullOrEmpty(_oldValue) && File.Exists(_oldValue))
            { 
                this.txtCurrentFilePath.Text = _oldValue;
                txtContent.Text = File.ReadAllText(_oldValue);
                AppendAutoComplete(_oldValue);
            }

            // The tooltip header is rebuilt from whatever text is left in the box, including an
            // unloaded path.
            superToolTipInfo1.HeaderText = "no file is selected";
            if (!string.IsNullOrEmpty(txtCurrentFilePath.Text))
            {
                superToolTipInfo1.HeaderText = "The file full path is " + txtCurrentFilePath.Text;
            }
            superToolTip1.SetSuperStuff(txtCurrentFilePath, superToolTipInfoWrapper1);
        }

        private void AppendAutoComplete(string newValue)
        {
            if (!_source.Contains(newValue))
            {
                _source.Add(newValue);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog {Multiselect = false};
            ofd.Filter = "txt-files (*.txt)|*.txt|All Files|*.*";
            ofd.RestoreDirectory = true;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                Common.Win.Util.UnlockOpenFileDialog(ofd);
                Apply(ofd.FileName);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            // _oldValue must be cleared first; otherwise Apply, given an empty path, would reload
            // the previous file.
            _oldValue = this.txtCurrentFilePath.Text = string.Empty;
            this.txtContent.Text = string.Empty;
            Apply(this.txtCurrentFilePath.Text);
        }


        public string FileName
        {
            get
            {
                return this.txtCurrentFilePath.Text;
            }
        }
        public string Content
        {
            get
            {
                return this.txtContent.Text;
            }
        }

        private void txtCurrentFilePath_Leave(object sender, EventArgs e)
        {
            // Trimming keeps stray spaces from making File.Exists fail and reverting the box.
            txtCurrentFilePath.Text = txtCurrentFilePath.Text.Trim();
            Apply(this.txtCurrentFilePath.Text);
        }

        /// <summary>
        /// Writes the chosen sample to the temp folder and selects it like a browsed file. The
        /// general example is used unless _isPrimeMover is set, in which case _isMotor picks
        /// between the motor and the relative torque curve examples.
        /// </summary>
        private void btnLoadSample_Click(object sender, EventArgs e)
        {
            string str = Resources.RobustFormatExample; 
            string filename = System.IO.Path.Combine(Path.GetTempPath(), "RobustFormatExample.txt");
            if (_isPrimeMover)
            {
                if (_isMotor)
                {
                    str = Resources.Nauticus_ElectricMotorTorqueCurveExample;
                    filename = System.IO.Path.Combine(Path.GetTempPath(), "Nauticus_ElectricMotorTorqueCurveExample.txt");
                }
                else
                {
                    str = Resources.Nauticus_RelativeTorqueCurveExample;
                    filename = System.IO.Path.Combine(Path.GetTempPath(), "Nauticus_RelativeTorqueCurveExample.txt");
                }
            }

            if (System.IO.File.Exists(filename))
            {
                FileVisitor.MakeFileWritable(filename);
                System.IO.File.Delete(filename);
            }

            using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.Default))
            {
                sw.Write(str);
            }
             
            this.txtCurrentFilePath.Text = filename;
            Apply(filename);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Its autocomplete settings for the path box are overridden in the
        /// constructor, and the Leave handler here ties typed paths to Apply.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.superToolTipInfoWrapper1 = new SuperToolTipInfoWrapper();
            this.superToolTipInfo1 = new SuperToolTipInfo();
            this.label1 = new Label();
            this.btnBrowse = new Button();
            this.txtCurrentFilePath = new TextBox();
            this.btnClear = new Button();
            this.btnOk = new Button();
            this.txtContent = new TextBox();
            this.label2 = new Label();
            this.superToolTip1 = new SuperToolTip(this.components);
            this.btnLoadSample = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please select a file:";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(133, 4);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // txtCurrentFilePath
            // 
            this.txtCurrentFilePath.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.txtCurrentFilePath.AutoCompleteSource = AutoCompleteSource.FileSystem;
            this.txtCurrentFilePath.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.txtCurrentFilePath.Location = new System.Drawing.Point(8, 36);
            this.txtCurrentFilePath.Name = "txtCurrentFilePath";
            this.txtCurrentFilePath.Size = new System.Drawing.Size(494, 20);
            this.superToolTipInfo1.BackgroundGradientBegin = System.Drawing.Color.FromArgb(255, 255, 192);
            this.superToolTipInfo1.BackgroundGradientEnd = System.Drawing.Color.FromArgb(255, 255, 192);
            this.superToolTipInfo1.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(255, 255, 192);
            this.superToolTipInfo1.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.superToolTipInfo1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.superToolTipInfo1.ShowHeader = true;
            this.superToolTipInfoWrapper1.SuperToolTipInfo = this.superToolTipInfo1;
            this.superToolTipInfoWrapper1.UseSuperToolTip = true;
            this.superToolTip1.SetSuperStuff(this.txtCurrentFilePath, this.superToolTipInfoWrapper1);
            this.txtCurrentFilePath.TabIndex = 1;
            this.txtCurrentFilePath.Leave += new EventHandler(this.txtCurrentFilePath_Leave);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(223, 4);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 30;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new EventHandler(this.btnClear_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(427, 314);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 29;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // txtContent
            // 
            this.txtContent.Location = new System.Drawing.Point(8, 80);
            this.txtContent.Multiline = true;
            this.txtContent.Name = "txtContent";
            this.txtContent.ScrollBars = ScrollBars.Both;
            this.txtContent.Size = new System.Drawing.Size(494, 227);
            this.txtContent.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 13);
            this.label2.TabIndex = 31;
            this.label2.Text = "File content:";
            // 
            // btnLoadSample
            // 
            this.btnLoadSample.Location = new System.Drawing.Point(422, 4);
            this.btnLoadSample.Name = "btnLoadSample";
            this.btnLoadSample.Size = new System.Drawing.Size(80, 23);
            this.btnLoadSample.TabIndex = 32;
            this.btnLoadSample.Text = "Load sample";
            this.btnLoadSample.UseVisualStyleBackColor = true;
            this.btnLoadSample.Click += new EventHandler(this.btnLoadSample_Click);
            // 
            // DlgFileBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 348);
            this.Controls.Add(this.btnLoadSample);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.txtContent);
            this.Controls.Add(this.txtCurrentFilePath);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.label1);
            this.Name = "dlgFileBrowser";
            this.Text = "Browse custom acceptance criteria";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
