/*
 * Edits an on-hold flag and note, where either value can be marked as differing so that it shows a
 * mixed state. The caller sets OnHold, OnHoldNote and the two Differs flags, then calls EnterTool,
 * which copies them into a checkbox and a text box. Event handlers write the user's edits back
 * into the fields. The getters return null while a mixed marker is still showing, which stands for
 * "no value".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    public class EditOnHoldTool : GALDALOR.BRIX.Win.PLA.SimpleToolBase
    {
        /// <summary>
        /// Placeholder shown in the note box when OnHoldNoteDiffers is set. Because the OnHoldNote
        /// getter compares against this text, a note typed with exactly this text also reads as
        /// null.
        /// </summary>
        private const string OnHoldNoteDiffersText = "<Note varies>";
        #region Private member variables
        private bool _onHold = false;
        private string _onHoldNote = String.Empty;

        private bool _onHoldDiffers = false;
        private bool _onHoldNoteDiffers = false;

        private System.Windows.Forms.CheckBox checkBoxOnHold;
        private System.Windows.Forms.TextBox textBoxNote;
        private Panel panel1;
        private Label label1;
        private Label label3;
        private Label label2;
        private Label label4;
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Constructor etc.
        public EditOnHoldTool()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        public bool? OnHold
        {
            get
            {
                // Null only while the user has left the checkbox indeterminate. Once it is clicked
                // to checked or unchecked, the getter returns _onHold.
                if (_onHoldDiffers && checkBoxOnHold.CheckState == CheckState.Indeterminate)
                    return null; //return null to indicate no value
                else
                    return _onHold;
            }
            set
            {
                // value.Value throws InvalidOperationException for null, so only a non-null value
                // can be assigned.
                _onHold = value.Value;
            }
        }

        public string OnHoldNote
        {
            get
            {
                if(_onHoldNoteDiffers && textBoxNote.Text == OnHoldNoteDiffersText)
                    return null; //return null to indicate no value

                return _onHoldNote;
            }
            set
            {
                _onHoldNote = value;
            }
        }

        public bool OnHoldDiffers
        {
            get
            {
                return _onHoldDiffers;
            }
            set
            {
                _onHoldDiffers = value;
            }
        }

        public bool OnHoldNoteDiffers
        {
            get
            {
                return _onHoldNoteDiffers;
            }
            set
            {
                _onHoldNoteDiffers = value;
            }
        }
        #endregion
        #region Public methods
        public override void EnterTool()
        {
            base.EnterTool();

            // Three states are allowed only for a mixed value, so the user can cycle back to
            // indeterminate. Otherwise the checkbox has two states.
            checkBoxOnHold.ThreeState = _onHoldDiffers;
            if (_onHoldDiffers)
                checkBoxOnHold.CheckState = CheckState.Indeterminate;
            else
                checkBoxOnHold.Checked = _onHold;

            if (_onHoldNoteDiffers)
            {
                textBoxNote.Text = OnHoldNoteDiffersText;
                // The grey colour marks the placeholder. textBoxNote_Enter turns it back to black.
                textBoxNote.ForeColor = Color.LightGray;
            }
            else
            {
                textBoxNote.Text = _onHoldNote;
            }

            UpdateUIState();
        }
        #endregion

        private void UpdateUIState()
        {
            // The note box is disabled both when unchecked and when indeterminate.
            textBoxNote.Enabled = checkBoxOnHold.CheckState == CheckState.Checked;
        }

        private void checkBoxOnHold_CheckedChanged(object sender, EventArgs e)
        {
            // Indeterminate maps to false here. The OnHold getter still reports null for that
            // state when _onHoldDiffers is set.
            _onHold = checkBoxOnHold.CheckState == CheckState.Checked;
            
            UpdateUIState();
        }

        private void textBoxNote_TextChanged(object sender, EventArgs e)
        {
            // Setting Text in EnterTool also fires this, so _onHoldNote can hold the placeholder.
            // The OnHoldNote getter's check turns that back into null.
            _onHoldNote = textBoxNote.Text;
        }

        private void textBoxNote_Enter(object sender, EventArgs e)
        {
            // Clears the placeholder on focus so typing starts in an empty box.
            if (textBoxNote.Text == OnHoldNoteDiffersText)
            {
                textBoxNote.Text = String.Empty;
                textBoxNote.ForeColor = Color.Black;
            }
        }

        private void textBoxNote_Leave(object sender, EventArgs e)
        {
            // Leaving a mixed note empty restores the placeholder, so OnHoldNote reads as null
            // rather than an empty string.
            if (textBoxNote.Text == String.Empty && _onHoldNoteDiffers)
            {
                textBoxNote.Text = OnHoldNoteDiffersText;
                textBoxNote.ForeColor = Color.LightGray;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            checkBoxOnHold = new System.Windows.Forms.CheckBox();
            textBoxNote = new System.Windows.Forms.TextBox();
            panel1 = new Panel();
            label3 = new Label();
            label2 = new Label();
            label1 = new Label();
            label4 = new Label();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // checkBoxOnHold
            // 
            checkBoxOnHold.AutoSize        = true;
            checkBoxOnHold.Location        = new System.Drawing.Point(3, 3);
            checkBoxOnHold.Name            = "checkBoxOnHold";
            checkBoxOnHold.Padding         = new Padding(0, 0, 0, 8);
            checkBoxOnHold.Size            = new System.Drawing.Size(91, 25);
            checkBoxOnHold.TabIndex        = 0;
            checkBoxOnHold.Text            = "Job is on hold";
            checkBoxOnHold.UseVisualStyleBackColor = true;
            checkBoxOnHold.CheckedChanged += new System.EventHandler(this.checkBoxOnHold_CheckedChanged);
            // 
            // textBoxNote
            // 
            textBoxNote.AcceptsReturn  = true;
            textBoxNote.Dock           = DockStyle.Fill;
            textBoxNote.Location       = new System.Drawing.Point(16, 75);
            textBoxNote.Multiline      = true;
            textBoxNote.Name           = "textBoxNote";
            textBoxNote.Size           = new System.Drawing.Size(489, 256);
            textBoxNote.TabIndex       = 1;
            textBoxNote.TextChanged   += new System.EventHandler(this.textBoxNote_TextChanged);
            textBoxNote.Leave         += new System.EventHandler(this.textBoxNote_Leave);
            textBoxNote.Enter         += new System.EventHandler(this.textBoxNote_Enter);
            // 
            // panel1
            // 
            panel1.Controls.Add(label4);
            panel1.Controls.Add(label3);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(checkBoxOnHold);
            panel1.Controls.Add(label1);
            panel1.Dock     = DockStyle.Top;
            panel1.Location = new Point(16, 16);
            panel1.Name     = "panel1";
            panel1.Size     = new Size(489, 59);
            panel1.TabIndex = 3;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(124, 20);
            label3.Name     = "label3";
            label3.Size     = new Size(276, 13);
            label3.TabIndex = 2;
            label3.Text     = "can be used to sort the worklist.  It has no other effect on";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(124, 3);
            label2.Name     = "label2";
            label2.Size     = new Size(277, 13);
            label2.TabIndex = 1;
            label2.Text     = "On Hold is just a flag indicating that the job is on hold that";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(0, 38);
            label1.Name     = "label1";
            label1.Size     = new Size(75, 13);
            label1.TabIndex = 0;
            label1.Text     = "On Hold Note:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(124, 38);
            label4.Name     = "label4";
            label4.Size     = new Size(297, 13);
            label4.TabIndex = 3;
            label4.Text     = "e.g. documents (documents in the job are not set to On Hold).";
            // 
            // EditOnHoldTool
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(textBoxNote);
            Controls.Add(panel1);
            Name = "EditOnHoldTool";
            Padding = new Padding(16);
            Size    = new System.Drawing.Size(521, 347);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}
