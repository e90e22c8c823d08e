namespace GALDALOR.BRIX.Rules.Win.Testing
{
    partial class InteractiveTestingTool
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.outputTextbox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.expressionComboBox = new System.Windows.Forms.ComboBox();
            this.runButton = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.removeNamespaceBtn = new System.Windows.Forms.Button();
            this.addNamespaceBtn = new System.Windows.Forms.Button();
            this.namespaceTxt = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.usingNamespacesListbox = new System.Windows.Forms.ListBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.outputTextbox);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.expressionComboBox);
            this.panel1.Controls.Add(this.runButton);
            this.panel1.Location = new System.Drawing.Point(6, 103);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(572, 292);
            this.panel1.TabIndex = 1;
            // 
            // outputTextbox
            // 
            this.outputTextbox.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.outputTextbox.Location = new System.Drawing.Point(9, 3);
            this.outputTextbox.Multiline = true;
            this.outputTextbox.Name = "outputTextbox";
            this.outputTextbox.ReadOnly = true;
            this.outputTextbox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.outputTextbox.Size = new System.Drawing.Size(543, 234);
            this.outputTextbox.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 242);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Expression:";
            // 
            // expressionComboBox
            // 
            this.expressionComboBox.FormattingEnabled = true;
            this.expressionComboBox.Location = new System.Drawing.Point(9, 259);
            this.expressionComboBox.Name = "expressionComboBox";
            this.expressionComboBox.Size = new System.Drawing.Size(463, 21);
            this.expressionComboBox.TabIndex = 1;
            this.toolTip1.SetToolTip(this.expressionComboBox, "Enter expression to evaluate.  Press <ENTER> to start a new line, <SHIFT>+<ENTER>" +
        " to evaluate the expression");
            this.expressionComboBox.Leave += new System.EventHandler(this.expressionComboBox_Leave);
            this.expressionComboBox.Enter += new System.EventHandler(this.expressionComboBox_Enter);
            this.expressionComboBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.expressionComboBox_KeyUp);
            this.expressionComboBox.Validated += new System.EventHandler(this.expressionComboBox_Validated);
            this.expressionComboBox.TextChanged += new System.EventHandler(this.expressionComboBox_TextChanged);
            // 
            // runButton
            // 
            this.runButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.runButton.Location = new System.Drawing.Point(478, 257);
            this.runButton.Name = "runButton";
            this.runButton.Size = new System.Drawing.Size(75, 23);
            this.runButton.TabIndex = 0;
            this.runButton.Text = "Run";
            this.toolTip1.SetToolTip(this.runButton, "Evaluate expression");
            this.runButton.UseVisualStyleBackColor = true;
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.removeNamespaceBtn);
            this.panel2.Controls.Add(this.addNamespaceBtn);
            this.panel2.Controls.Add(this.namespaceTxt);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.usingNamespacesListbox);
            this.panel2.Location = new System.Drawing.Point(9, 10);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(568, 93);
            this.panel2.TabIndex = 2;
            // 
            // removeNamespaceBtn
            // 
            this.removeNamespaceBtn.Location = new System.Drawing.Point(265, 57);
            this.removeNamespaceBtn.Name = "removeNamespaceBtn";
            this.removeNamespaceBtn.Size = new System.Drawing.Size(38, 22);
            this.removeNamespaceBtn.TabIndex = 4;
            this.removeNamespaceBtn.Text = "<<";
            this.toolTip1.SetToolTip(this.removeNamespaceBtn, "Remove selected namespace from list");
            this.removeNamespaceBtn.UseVisualStyleBackColor = true;
            this.removeNamespaceBtn.Click += new System.EventHandler(this.removeNamespaceBtn_Click);
            // 
            // addNamespaceBtn
            // 
            this.addNamespaceBtn.Location = new System.Drawing.Point(264, 23);
            this.addNamespaceBtn.Name = "addNamespaceBtn";
            this.addNamespaceBtn.Size = new System.Drawing.Size(40, 23);
            this.addNamespaceBtn.TabIndex = 3;
            this.addNamespaceBtn.Text = ">>";
            this.toolTip1.SetToolTip(this.addNamespaceBtn, "Add namespace to list");
            this.addNamespaceBtn.UseVisualStyleBackColor = true;
            this.addNamespaceBtn.Click += new System.EventHandler(this.addNamespaceBtn_Click);
            // 
            // namespaceTxt
            // 
            this.namespaceTxt.Location = new System.Drawing.Point(6, 37);
            this.namespaceTxt.Name = "namespaceTxt";
            this.namespaceTxt.Size = new System.Drawing.Size(247, 20);
            this.namespaceTxt.TabIndex = 2;
            this.toolTip1.SetToolTip(this.namespaceTxt, "Enter namespace to search for types");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Namespace:";
            // 
            // usingNamespacesListbox
            // 
            this.usingNamespacesListbox.FormattingEnabled = true;
            this.usingNamespacesListbox.Items.AddRange(new object[] {
            "System",
            "System.Collections.Generic"});
            this.usingNamespacesListbox.Location = new System.Drawing.Point(318, 11);
            this.usingNamespacesListbox.Name = "usingNamespacesListbox";
            this.usingNamespacesListbox.Size = new System.Drawing.Size(225, 69);
            this.usingNamespacesListbox.TabIndex = 0;
            // 
            // InteractiveTestingTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "InteractiveTestingTool";
            this.Size = new System.Drawing.Size(581, 516);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button runButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox expressionComboBox;
        private System.Windows.Forms.TextBox outputTextbox;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ListBox usingNamespacesListbox;
        private System.Windows.Forms.Button removeNamespaceBtn;
        private System.Windows.Forms.Button addNamespaceBtn;
        private System.Windows.Forms.TextBox namespaceTxt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip1;

    }
}
