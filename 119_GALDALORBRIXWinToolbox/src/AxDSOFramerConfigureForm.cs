/*
 * Dialog for choosing a tool's document file. The text box holds the name, and the browse button
 * fills it from a file dialog. OK and Cancel close the dialog with the matching DialogResult.
 * Assigning ToolContext copies its "FileName" entry into the box, and later text edits write back
 * into that collection, so ToolContext must be set before the text is edited.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;


namespace GALDALOR.BRIX.Win.Toolbox
{
  internal class AxDSOFramerConfigureForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Collection shared with the caller; it is read when assigned and written on every text
    /// change.
    /// </summary>
    private GALDALOR.BRIX.Basis.ContextPropertyCollection _toolContext;



    private System.Windows.Forms.Label labelToolId;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;

    private System.Windows.Forms.TextBox txtFileName;
    private System.Windows.Forms.Button btnOpen;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public AxDSOFramerConfigureForm()
    {
      InitializeComponent();
      FileName = "";
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.labelToolId = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtFileName
            // 
            this.txtFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFileName.Location = new System.Drawing.Point(128, 16);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(488, 20);
            this.txtFileName.TabIndex = 1;
            this.txtFileName.Text = "";
            this.txtFileName.TextChanged += new System.EventHandler(this.txtFileName_TextChanged);
            // 
            // labelToolId
            // 
            this.labelToolId.Location = new System.Drawing.Point(8, 18);
            this.labelToolId.Name = "labelToolId";
            this.labelToolId.Size = new System.Drawing.Size(100, 16);
            this.labelToolId.TabIndex = 0;
            this.labelToolId.Text = "File Name:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(576, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "&Cancel";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(488, 64);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "&OK";
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.Location = new System.Drawing.Point(624, 16);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(24, 23);
            this.btnOpen.TabIndex = 14;
            this.btnOpen.Text = "...";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // AxDSOFramerConfigureForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(672, 110);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtFileName);
            this.Controls.Add(this.labelToolId);
            this.Name = "AxDSOFramerConfigureForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "OLE Document Configuration";
            this.ResumeLayout(false);

        }



    #region Properties
    /// <summary>
    /// Goes straight to the text box, so setting a different value raises TextChanged and updates
    /// the tool context.
    /// </summary>
    public string FileName
    {
      get
      {
        return txtFileName.Text;
      }
      set
      {
        txtFileName.Text = value;
      }
    }
   
    public GALDALOR.BRIX.Basis.ContextPropertyCollection ToolContext
    {
      get
      {
        return _toolContext;
      }
      set
      {
        _toolContext = value;
        UpdateExplicitAttributes();
      }
    }
    void UpdateExplicitAttributes()
    {
      UpdateExplicitAttribute(_toolContext["FileName"]);
    }

    /// <summary>
    /// A null property is ignored, and only the key "FileName" is applied; any other key falls
    /// through the switch with no effect.
    /// </summary>
    void UpdateExplicitAttribute(GALDALOR.BRIX.Basis.ContextProperty prop)
    {
      if (prop == null) return;
      switch (prop.Key)
      {
        
        case "FileName" :
          FileName = prop.ValueAsString;
          break;
       
      }
    }
    #endregion Properties


    private void contextEditor1_ItemValueChanged(object sender, System.EventArgs e)
    {
      GALDALOR.BRIX.Basis.ContextProperty prop = (GALDALOR.BRIX.Basis.ContextProperty) sender;
      UpdateExplicitAttribute(prop);
    }




    /// <summary>
    /// Replaces the "FileName" entry with a new ContextProperty holding the current text, rather
    /// than editing the old one.
    /// </summary>
    private void txtFileName_TextChanged(object sender, System.EventArgs e)
    {
      _toolContext["FileName"] = new ContextProperty("FileName", txtFileName.Text);
    }

    /// <summary>
    /// The dialog starts at the current name and accepts only existing files. On Cancel the name
    /// stays as it was. On OK the new name reaches the tool context through TextChanged.
    /// </summary>
    private void btnOpen_Click(object sender, System.EventArgs e)
    {
      System.Windows.Forms.OpenFileDialog openFileDialog = new OpenFileDialog();
      openFileDialog.CheckFileExists = true;
      openFileDialog.FileName = FileName;
      openFileDialog.Filter = "All files (*.*)|*.*";
      openFileDialog.FilterIndex = 1;
      System.Windows.Forms.DialogResult result = openFileDialog.ShowDialog();
      if (result == DialogResult.OK) 
      {
        FileName = openFileDialog.FileName;
      }
    }
    
    
    
    
  }
}
