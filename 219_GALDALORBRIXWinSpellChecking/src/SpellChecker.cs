/*
 * A small user control, filled by one button, that spell checks a chosen TextBox. Each click
 * builds a new RichTextSpell for Target and runs its check, which reads the selection or the whole
 * text and writes corrections back into the box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.SpellChecking
{
	public class SpellChecker  : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.TextBox targetTextBox;
        private System.Windows.Forms.Button button1;
        public int iFrmsCount = 0;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SpellChecker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Properties
        /// <summary>
        /// Gets and sets the control to use spellchecking on. This works with System.Windows.Forms.TextBox controls.
        /// </summary>
        public System.Windows.Forms.TextBox Target
        {
            get { return targetTextBox; }
            set {targetTextBox = value; }
        }
        #endregion

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SpellChecker));
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Location = new System.Drawing.Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(22, 22);
            this.button1.TabIndex = 0;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // SpellChecker
            // 
            this.Controls.Add(this.button1);
            this.Name = "SpellChecker";
            this.Size = new System.Drawing.Size(22, 22);
            this.ResumeLayout(false);
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Any exception, including one from a null Target, is swallowed here, so a failed
            // check shows nothing from this control.
            try
            {
                RichTextSpell rts = new RichTextSpell();
                rts.Target = targetTextBox;
                // Processes pending window messages before the modal spell check starts.
                System.Windows.Forms.Application.DoEvents();
                // Passing true makes StartSpellCheck clear the ignore and replace lists before
                // checking.
                rts.CheckSpelling(true);
            }
            catch
            {
            }
        }
	}
}
