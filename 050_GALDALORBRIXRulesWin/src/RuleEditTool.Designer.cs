namespace GALDALOR.BRIX.Rules.Win
{
    partial class RuleEditTool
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControlEditRule = new System.Windows.Forms.TabControl();
            this.tabPagePremise = new System.Windows.Forms.TabPage();
            this.premiseTool1 = new GALDALOR.BRIX.Rules.Win.PremiseTool();
            this.tabPageVariables = new System.Windows.Forms.TabPage();
            this.variableDeclarationTool1 = new GALDALOR.BRIX.Rules.Win.VariableDeclarationTool();
            this.tabPageActions = new System.Windows.Forms.TabPage();
            this.ruleActionsCtrl1 = new GALDALOR.BRIX.Rules.Win.RuleActionsCtrl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonShowInDiagram = new System.Windows.Forms.Button();
            this.ruleOverviewCtrl1 = new GALDALOR.BRIX.Rules.Win.RuleOverviewCtrl();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.tabControlEditRule.SuspendLayout();
            this.tabPagePremise.SuspendLayout();
            this.tabPageVariables.SuspendLayout();
            this.tabPageActions.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tabControlEditRule);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.ruleOverviewCtrl1);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(621, 453);
            this.panel1.TabIndex = 0;
            // 
            // tabControlEditRule
            // 
            this.tabControlEditRule.Controls.Add(this.tabPagePremise);
            this.tabControlEditRule.Controls.Add(this.tabPageVariables);
            this.tabControlEditRule.Controls.Add(this.tabPageActions);
            this.tabControlEditRule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlEditRule.Location = new System.Drawing.Point(0, 169);
            this.tabControlEditRule.Name = "tabControlEditRule";
            this.tabControlEditRule.Padding = new System.Drawing.Point(3, 3);
            this.tabControlEditRule.SelectedIndex = 0;
            this.tabControlEditRule.ShowToolTips = true;
            this.tabControlEditRule.Size = new System.Drawing.Size(621, 284);
            this.tabControlEditRule.TabIndex = 4;
            // 
            // tabPagePremise
            // 
            this.tabPagePremise.BackColor = System.Drawing.Color.White;
            this.tabPagePremise.Controls.Add(this.premiseTool1);
            this.tabPagePremise.Location = new System.Drawing.Point(4, 22);
            this.tabPagePremise.Name = "tabPagePremise";
            this.tabPagePremise.Size = new System.Drawing.Size(613, 258);
            this.tabPagePremise.TabIndex = 3;
            this.tabPagePremise.Text = "Premise";
            // 
            // premiseTool1
            // 
            this.premiseTool1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.premiseTool1.Location = new System.Drawing.Point(0, 0);
            this.premiseTool1.Name = "premiseTool1";
            this.premiseTool1.Rule = null;
            this.premiseTool1.Rulebase = null;
            this.premiseTool1.Size = new System.Drawing.Size(613, 258);
            this.premiseTool1.TabIndex = 0;
            // 
            // tabPageVariables
            // 
            this.tabPageVariables.BackColor = System.Drawing.Color.White;
            this.tabPageVariables.Controls.Add(this.variableDeclarationTool1);
            this.tabPageVariables.Location = new System.Drawing.Point(4, 22);
            this.tabPageVariables.Name = "tabPageVariables";
            this.tabPageVariables.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageVariables.Size = new System.Drawing.Size(613, 258);
            this.tabPageVariables.TabIndex = 1;
            this.tabPageVariables.Text = "Variables";
            // 
            // variableDeclarationTool1
            // 
            this.variableDeclarationTool1.DisplayRulebaseVariables = false;
            this.variableDeclarationTool1.DisplayTableVariables = false;
            this.variableDeclarationTool1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.variableDeclarationTool1.Location = new System.Drawing.Point(3, 3);
            this.variableDeclarationTool1.Name = "variableDeclarationTool1";
            this.variableDeclarationTool1.Rule = null;
            this.variableDeclarationTool1.Rulebase = null;
            this.variableDeclarationTool1.Size = new System.Drawing.Size(607, 252);
            this.variableDeclarationTool1.TabIndex = 0;
            this.variableDeclarationTool1.Table = null;
            // 
            // tabPageActions
            // 
            this.tabPageActions.BackColor = System.Drawing.Color.White;
            this.tabPageActions.Controls.Add(this.ruleActionsCtrl1);
            this.tabPageActions.Location = new System.Drawing.Point(4, 22);
            this.tabPageActions.Name = "tabPageActions";
            this.tabPageActions.Size = new System.Drawing.Size(613, 258);
            this.tabPageActions.TabIndex = 2;
            this.tabPageActions.Text = "Actions";
            // 
            // ruleActionsCtrl1
            // 
            this.ruleActionsCtrl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ruleActionsCtrl1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ruleActionsCtrl1.ForeColor = System.Drawing.Color.Black;
            this.ruleActionsCtrl1.Location = new System.Drawing.Point(0, 0);
            this.ruleActionsCtrl1.Name = "ruleActionsCtrl1";
            this.ruleActionsCtrl1.Rule = null;
            this.ruleActionsCtrl1.Rulebase = null;
            this.ruleActionsCtrl1.Size = new System.Drawing.Size(613, 258);
            this.ruleActionsCtrl1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.buttonShowInDiagram);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 141);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(621, 28);
            this.panel2.TabIndex = 5;
            // 
            // buttonShowInDiagram
            // 
            this.buttonShowInDiagram.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonShowInDiagram.Location = new System.Drawing.Point(516, 0);
            this.buttonShowInDiagram.Name = "buttonShowInDiagram";
            this.buttonShowInDiagram.Size = new System.Drawing.Size(105, 23);
            this.buttonShowInDiagram.TabIndex = 0;
            this.buttonShowInDiagram.Text = "&Show in Diagram";
            this.buttonShowInDiagram.UseVisualStyleBackColor = true;
            this.buttonShowInDiagram.Click += new System.EventHandler(this.buttonShowInDiagram_Click);
            // 
            // ruleOverviewCtrl1
            // 
            this.ruleOverviewCtrl1.BackColor = System.Drawing.Color.White;
            this.ruleOverviewCtrl1.Consequents = null;
            this.ruleOverviewCtrl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ruleOverviewCtrl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.ruleOverviewCtrl1.ForeColor = System.Drawing.Color.Black;
            this.ruleOverviewCtrl1.Location = new System.Drawing.Point(0, 0);
            this.ruleOverviewCtrl1.Name = "ruleOverviewCtrl1";
            this.ruleOverviewCtrl1.Rule = null;
            this.ruleOverviewCtrl1.Size = new System.Drawing.Size(621, 141);
            this.ruleOverviewCtrl1.TabIndex = 3;
            this.ruleOverviewCtrl1.TabStop = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(330, 257);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(104, 159);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(352, 20);
            this.textBox1.TabIndex = 0;
            // 
            // RuleEditTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.panel1);
            this.Name = "RuleEditTool";
            this.Size = new System.Drawing.Size(621, 453);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabControlEditRule.ResumeLayout(false);
            this.tabPagePremise.ResumeLayout(false);
            this.tabPageVariables.ResumeLayout(false);
            this.tabPageActions.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TabControl tabControlEditRule;
        private System.Windows.Forms.TabPage tabPagePremise;
        private System.Windows.Forms.TabPage tabPageVariables;
        private System.Windows.Forms.TabPage tabPageActions;
        private RuleOverviewCtrl ruleOverviewCtrl1;
        private PremiseTool premiseTool1;
        private RuleActionsCtrl ruleActionsCtrl1;
        private VariableDeclarationTool variableDeclarationTool1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonShowInDiagram;
    }
}
