namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    partial class GenerateContainersDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.labelContainerHeight = new System.Windows.Forms.Label();
            this.labelContainerLength = new System.Windows.Forms.Label();
            this.labelContainerWeight = new System.Windows.Forms.Label();
            this.labelContainersInStack = new System.Windows.Forms.Label();
            this.labelStacksInWidth = new System.Windows.Forms.Label();
            this.comboContainerLength = new System.Windows.Forms.ComboBox();
            this.comboContainerHeight = new System.Windows.Forms.ComboBox();
            this.textContainerWeight = new System.Windows.Forms.TextBox();
            this.textContainersInStack = new System.Windows.Forms.TextBox();
            this.textStacksInWidth = new System.Windows.Forms.TextBox();
            this.labelContainerWeightUnit = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.check40ftContainerOnTop = new System.Windows.Forms.CheckBox();
            this.labelContainerWeight40ft = new System.Windows.Forms.Label();
            this.labelContainerWeight40ftUnit = new System.Windows.Forms.Label();
            this.textContainerWeight40ft = new System.Windows.Forms.TextBox();
            this.labelNoOf40ftContainers = new System.Windows.Forms.Label();
            this.textNoOf40ftContainers = new System.Windows.Forms.TextBox();
            this.textStackWeight = new System.Windows.Forms.TextBox();
            this.labelStackWeight = new System.Windows.Forms.Label();
            this.labelMinGapBetweenStacks = new System.Windows.Forms.Label();
            this.textMinGapBetweenStacks = new System.Windows.Forms.TextBox();
            this.labelMinGapUnit = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelContainerHeight
            // 
            this.labelContainerHeight.AutoSize = true;
            this.labelContainerHeight.Location = new System.Drawing.Point( 9, 62 );
            this.labelContainerHeight.Name = "labelContainerHeight";
            this.labelContainerHeight.Size = new System.Drawing.Size( 84, 13 );
            this.labelContainerHeight.TabIndex = 1;
            this.labelContainerHeight.Text = "Container height";
            // 
            // labelContainerLength
            // 
            this.labelContainerLength.AutoSize = true;
            this.labelContainerLength.Location = new System.Drawing.Point( 9, 26 );
            this.labelContainerLength.Name = "labelContainerLength";
            this.labelContainerLength.Size = new System.Drawing.Size( 84, 13 );
            this.labelContainerLength.TabIndex = 2;
            this.labelContainerLength.Text = "Container length";
            // 
            // labelContainerWeight
            // 
            this.labelContainerWeight.AutoSize = true;
            this.labelContainerWeight.Location = new System.Drawing.Point( 9, 101 );
            this.labelContainerWeight.Name = "labelContainerWeight";
            this.labelContainerWeight.Size = new System.Drawing.Size( 86, 13 );
            this.labelContainerWeight.TabIndex = 3;
            this.labelContainerWeight.Text = "Container weight";
            // 
            // labelContainersInStack
            // 
            this.labelContainersInStack.AutoSize = true;
            this.labelContainersInStack.Location = new System.Drawing.Point( 9, 134 );
            this.labelContainersInStack.Name = "labelContainersInStack";
            this.labelContainersInStack.Size = new System.Drawing.Size( 125, 13 );
            this.labelContainersInStack.TabIndex = 4;
            this.labelContainersInStack.Text = "No of containers in stack";
            // 
            // labelStacksInWidth
            // 
            this.labelStacksInWidth.AutoSize = true;
            this.labelStacksInWidth.Location = new System.Drawing.Point( 9, 172 );
            this.labelStacksInWidth.Name = "labelStacksInWidth";
            this.labelStacksInWidth.Size = new System.Drawing.Size( 106, 13 );
            this.labelStacksInWidth.TabIndex = 5;
            this.labelStacksInWidth.Text = "No of stacks in width";
            // 
            // comboContainerLength
            // 
            this.comboContainerLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboContainerLength.FormattingEnabled = true;
            this.comboContainerLength.Location = new System.Drawing.Point( 174, 23 );
            this.comboContainerLength.Name = "comboContainerLength";
            this.comboContainerLength.Size = new System.Drawing.Size( 110, 21 );
            this.comboContainerLength.TabIndex = 10;
            this.comboContainerLength.SelectedIndexChanged += new System.EventHandler( this.comboContainerLength_SelectedIndexChanged );
            // 
            // comboContainerHeight
            // 
            this.comboContainerHeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboContainerHeight.FormattingEnabled = true;
            this.comboContainerHeight.Location = new System.Drawing.Point( 174, 59 );
            this.comboContainerHeight.Name = "comboContainerHeight";
            this.comboContainerHeight.Size = new System.Drawing.Size( 110, 21 );
            this.comboContainerHeight.TabIndex = 12;
            // 
            // textContainerWeight
            // 
            this.textContainerWeight.Location = new System.Drawing.Point( 174, 98 );
            this.textContainerWeight.Name = "textContainerWeight";
            this.textContainerWeight.Size = new System.Drawing.Size( 110, 20 );
            this.textContainerWeight.TabIndex = 14;
            // 
            // textContainersInStack
            // 
            this.textContainersInStack.Location = new System.Drawing.Point( 174, 131 );
            this.textContainersInStack.Name = "textContainersInStack";
            this.textContainersInStack.Size = new System.Drawing.Size( 110, 20 );
            this.textContainersInStack.TabIndex = 16;
            // 
            // textStacksInWidth
            // 
            this.textStacksInWidth.Location = new System.Drawing.Point( 174, 169 );
            this.textStacksInWidth.Name = "textStacksInWidth";
            this.textStacksInWidth.Size = new System.Drawing.Size( 110, 20 );
            this.textStacksInWidth.TabIndex = 18;
            // 
            // labelContainerWeightUnit
            // 
            this.labelContainerWeightUnit.AutoSize = true;
            this.labelContainerWeightUnit.Location = new System.Drawing.Point( 290, 101 );
            this.labelContainerWeightUnit.Name = "labelContainerWeightUnit";
            this.labelContainerWeightUnit.Size = new System.Drawing.Size( 16, 13 );
            this.labelContainerWeightUnit.TabIndex = 11;
            this.labelContainerWeightUnit.Text = "[t]";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point( 93, 344 );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size( 75, 23 );
            this.buttonOK.TabIndex = 30;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point( 174, 344 );
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size( 75, 23 );
            this.buttonCancel.TabIndex = 32;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // check40ftContainerOnTop
            // 
            this.check40ftContainerOnTop.AutoSize = true;
            this.check40ftContainerOnTop.Location = new System.Drawing.Point( 12, 243 );
            this.check40ftContainerOnTop.Name = "check40ftContainerOnTop";
            this.check40ftContainerOnTop.Size = new System.Drawing.Size( 125, 17 );
            this.check40ftContainerOnTop.TabIndex = 20;
            this.check40ftContainerOnTop.Text = "40' containers on top";
            this.check40ftContainerOnTop.UseVisualStyleBackColor = true;
            this.check40ftContainerOnTop.CheckedChanged += new System.EventHandler( this.check40ftContainerOnTop_CheckedChanged );
            // 
            // labelContainerWeight40ft
            // 
            this.labelContainerWeight40ft.AutoSize = true;
            this.labelContainerWeight40ft.Location = new System.Drawing.Point( 9, 307 );
            this.labelContainerWeight40ft.Name = "labelContainerWeight40ft";
            this.labelContainerWeight40ft.Size = new System.Drawing.Size( 103, 13 );
            this.labelContainerWeight40ft.TabIndex = 15;
            this.labelContainerWeight40ft.Text = "Container weight 40'";
            // 
            // labelContainerWeight40ftUnit
            // 
            this.labelContainerWeight40ftUnit.AutoSize = true;
            this.labelContainerWeight40ftUnit.Location = new System.Drawing.Point( 287, 307 );
            this.labelContainerWeight40ftUnit.Name = "labelContainerWeight40ftUnit";
            this.labelContainerWeight40ftUnit.Size = new System.Drawing.Size( 16, 13 );
            this.labelContainerWeight40ftUnit.TabIndex = 17;
            this.labelContainerWeight40ftUnit.Text = "[t]";
            // 
            // textContainerWeight40ft
            // 
            this.textContainerWeight40ft.Location = new System.Drawing.Point( 174, 304 );
            this.textContainerWeight40ft.Name = "textContainerWeight40ft";
            this.textContainerWeight40ft.Size = new System.Drawing.Size( 110, 20 );
            this.textContainerWeight40ft.TabIndex = 22;
            // 
            // labelNoOf40ftContainers
            // 
            this.labelNoOf40ftContainers.AutoSize = true;
            this.labelNoOf40ftContainers.Location = new System.Drawing.Point( 9, 276 );
            this.labelNoOf40ftContainers.Name = "labelNoOf40ftContainers";
            this.labelNoOf40ftContainers.Size = new System.Drawing.Size( 135, 13 );
            this.labelNoOf40ftContainers.TabIndex = 33;
            this.labelNoOf40ftContainers.Text = "No of 40' containers on top";
            // 
            // textNoOf40ftContainers
            // 
            this.textNoOf40ftContainers.Location = new System.Drawing.Point( 174, 273 );
            this.textNoOf40ftContainers.Name = "textNoOf40ftContainers";
            this.textNoOf40ftContainers.Size = new System.Drawing.Size( 110, 20 );
            this.textNoOf40ftContainers.TabIndex = 21;
            // 
            // textStackWeight
            // 
            this.textStackWeight.Location = new System.Drawing.Point( 303, 98 );
            this.textStackWeight.Name = "textStackWeight";
            this.textStackWeight.Size = new System.Drawing.Size( 110, 20 );
            this.textStackWeight.TabIndex = 14;
            // 
            // labelStackWeight
            // 
            this.labelStackWeight.AutoSize = true;
            this.labelStackWeight.Location = new System.Drawing.Point( 300, 82 );
            this.labelStackWeight.Name = "labelStackWeight";
            this.labelStackWeight.Size = new System.Drawing.Size( 69, 13 );
            this.labelStackWeight.TabIndex = 34;
            this.labelStackWeight.Text = "Stack weight";
            // 
            // labelMinGapBetweenStacks
            // 
            this.labelMinGapBetweenStacks.AutoSize = true;
            this.labelMinGapBetweenStacks.Location = new System.Drawing.Point( 9, 206 );
            this.labelMinGapBetweenStacks.Name = "labelMinGapBetweenStacks";
            this.labelMinGapBetweenStacks.Size = new System.Drawing.Size( 69, 13 );
            this.labelMinGapBetweenStacks.TabIndex = 34;
            this.labelMinGapBetweenStacks.Text = "Minimum gap between Stacks";
            // 
            // textMinGapBetweenStacks
            // 
            this.textMinGapBetweenStacks.Location = new System.Drawing.Point( 174, 203 );
            this.textMinGapBetweenStacks.Name = "textMinGapBetweenStacks";
            this.textMinGapBetweenStacks.Size = new System.Drawing.Size( 110, 20 );
            this.textMinGapBetweenStacks.TabIndex = 14;
            // 
            // labelMinGapUnit
            // 
            this.labelMinGapUnit.AutoSize = true;
            this.labelMinGapUnit.Location = new System.Drawing.Point( 290, 206 );
            this.labelMinGapUnit.Name = "labelMinGapBetweenStacks";
            this.labelMinGapUnit.Size = new System.Drawing.Size( 69, 13 );
            this.labelMinGapUnit.TabIndex = 34;
            this.labelMinGapUnit.Text = "[mm]";
            // 
            // GenerateContainersDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 348, 379 );
            this.Controls.Add( this.labelStackWeight );
            this.Controls.Add( this.textStackWeight );
            this.Controls.Add( this.textNoOf40ftContainers );
            this.Controls.Add( this.labelNoOf40ftContainers );
            this.Controls.Add( this.labelContainerWeight40ftUnit );
            this.Controls.Add( this.textContainerWeight40ft );
            this.Controls.Add( this.labelContainerWeight40ft );
            this.Controls.Add( this.check40ftContainerOnTop );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.labelContainerWeightUnit );
            this.Controls.Add( this.textStacksInWidth );
            this.Controls.Add( this.textContainersInStack );
            this.Controls.Add( this.textContainerWeight );
            this.Controls.Add( this.comboContainerHeight );
            this.Controls.Add( this.comboContainerLength );
            this.Controls.Add( this.labelStacksInWidth );
            this.Controls.Add( this.labelContainersInStack );
            this.Controls.Add( this.labelContainerWeight );
            this.Controls.Add( this.labelContainerLength );
            this.Controls.Add( this.labelContainerHeight );
            this.Controls.Add( this.labelMinGapBetweenStacks );
            this.Controls.Add( this.textMinGapBetweenStacks );
            this.Controls.Add( this.labelMinGapUnit );
            this.Name = "GenerateContainersDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Generate containers";
            this.ResumeLayout( false );
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label labelContainerHeight;
        private System.Windows.Forms.Label labelContainerLength;
        private System.Windows.Forms.Label labelContainerWeight;
        private System.Windows.Forms.Label labelContainersInStack;
        private System.Windows.Forms.Label labelStacksInWidth;
        private System.Windows.Forms.ComboBox comboContainerLength;
        private System.Windows.Forms.ComboBox comboContainerHeight;
        private System.Windows.Forms.TextBox textContainerWeight;
        private System.Windows.Forms.TextBox textContainersInStack;
        private System.Windows.Forms.TextBox textStacksInWidth;
        private System.Windows.Forms.Label labelContainerWeightUnit;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.CheckBox check40ftContainerOnTop;
        private System.Windows.Forms.Label labelContainerWeight40ft;
        private System.Windows.Forms.Label labelContainerWeight40ftUnit;
        private System.Windows.Forms.TextBox textContainerWeight40ft;
        private System.Windows.Forms.Label labelNoOf40ftContainers;
        private System.Windows.Forms.TextBox textNoOf40ftContainers;
        private System.Windows.Forms.TextBox textStackWeight;
        private System.Windows.Forms.Label labelStackWeight;
        private System.Windows.Forms.Label labelMinGapBetweenStacks;
        private System.Windows.Forms.TextBox textMinGapBetweenStacks;
        private System.Windows.Forms.Label labelMinGapUnit;
    }
}
