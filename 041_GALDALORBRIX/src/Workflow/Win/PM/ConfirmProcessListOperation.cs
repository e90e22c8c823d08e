/*
 * Shows a grid of activities and asks the user to confirm completing or terminating the selected
 * processes. The host sets Operation and the label and button texts. EnterTool maps the Ok and
 * Cancel buttons onto a modal parent form. Clicking the update button runs PerformOperation, which
 * passes the controller's selected activities to the matching controller method, sets Changed,
 * disables the button and relabels Cancel as Close. Any failure is shown in a message box, and the
 * grid is refreshed either way.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
  public class ConfirmProcessListOperation : CtrlToolBase
  {
    private PMActivityListController _ctrl;
    /// <summary>
    /// These are separate from updateButton and cancelButton. They are reached only through the
    /// UpdateButton and CancelButton properties and CloseForm, and this class never assigns them.
    /// </summary>
    private                          Button _updateButton, 
                                            _cancelButton;
    private ActivityListTool        activityListTool;
    private System.Windows.Forms.Label    questionLabel;
    private System.Windows.Forms.Label    directionsLabel;
    private System.Windows.Forms.Button    updateButton;
    private System.Windows.Forms.Button    cancelButton;
    private OperationEnum _operation = OperationEnum.UnknownOperation;
    private bool _changed = false;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public ConfirmProcessListOperation()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Replaces the designer's "tableStyleWorklist" with the same style name that
      // PerformOperation passes to UpdateGrid.
      activityListTool.TableStyleName = "tableStyleReassign";
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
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
      this.activityListTool = new ActivityListTool();
      this.questionLabel = new System.Windows.Forms.Label();
      this.directionsLabel = new System.Windows.Forms.Label();
      this.cancelButton = new System.Windows.Forms.Button();
      this.updateButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // activityListTool
      // 
      this.activityListTool.ActivityRowFilter = ActivityListTool.ActivityFilterEnum.AllActivities;
      this.activityListTool.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right));
      this.activityListTool.BackColor = System.Drawing.Color.White;
      this.activityListTool.Font = new System.Drawing.Font("Verdana", 8.25F);
      this.activityListTool.ForeColor = System.Drawing.Color.Black;
      this.activityListTool.Location = new System.Drawing.Point(8, 56);
      this.activityListTool.Name = "activityListTool";
      this.activityListTool.Size = new System.Drawing.Size(736, 136);
      this.activityListTool.SpecifiedActivityId = new System.Guid("00000000-0000-0000-0000-000000000000");
      this.activityListTool.TabIndex = 2;
      this.activityListTool.TableStyleName = "tableStyleWorklist";
      // 
      // questionLabel
      // 
      this.questionLabel.Location = new System.Drawing.Point(8, 8);
      this.questionLabel.Name = "questionLabel";
      this.questionLabel.Size = new System.Drawing.Size(400, 23);
      this.questionLabel.TabIndex = 0;
      this.questionLabel.Text = "XXX the following processes?";
      // 
      // directionsLabel
      // 
      this.directionsLabel.Location = new System.Drawing.Point(8, 32);
      this.directionsLabel.Name = "directionsLabel";
      this.directionsLabel.Size = new System.Drawing.Size(376, 23);
      this.directionsLabel.TabIndex = 1;
      this.directionsLabel.Text = "Press Ok to XXX them, otherwise press Cancel.";
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.Location = new System.Drawing.Point(664, 200);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.TabIndex = 4;
      this.cancelButton.Text = "&Cancel";
      this.cancelButton.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // updateButton
      // 
      this.updateButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.updateButton.Location = new System.Drawing.Point(8, 200);
      this.updateButton.Name = "updateButton";
      this.updateButton.TabIndex = 3;
      this.updateButton.Text = "&XXX";
      this.updateButton.Click += new System.EventHandler(this.buttonUpdate_Click);
      // 
      // ConfirmProcessListOperation
      // 
      this.Controls.Add(this.updateButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.directionsLabel);
      this.Controls.Add(this.questionLabel);
      this.Controls.Add(this.activityListTool);
      this.Name = "ConfirmProcessListOperation";
      this.Size = new System.Drawing.Size(752, 224);
      this.ResumeLayout(false);

    }
    #endregion
  
    public override GALDALOR.BRIX.Win.PLA.IController Controller
    {
      get 
      {
        // Creates the controller lazily. The setter keeps only a PMActivityListController, so any
        // other value leaves _ctrl null until the next get. BeforeLeave and PerformOperation read
        // _ctrl directly, not through this getter.
        if (_ctrl == null) _ctrl = new PMActivityListController();
        return _ctrl;
      }
      set { _ctrl = value as PMActivityListController; }
    }
  
    public override void EnterTool()
    {
      base.EnterTool();
      ConfigureTool();
    }

    public override bool BeforeLeave()
    {
      // Clears the controller's failure messages before the base leave check runs.
      _ctrl.ClearFailedMsg();
      return base.BeforeLeave();
    }

    [DefaultValue(ActivityListTool.ActivitySetEnum.AllActivities)]
    public ActivityListTool.ActivitySetEnum ActivitySet
    {
      get { return activityListTool.ActivitySet; }
      set { activityListTool.ActivitySet = value; }
    }

    [DefaultValue("00000000-0000-0000-0000-000000000000")]
    public Guid SpecifiedActivityId
    {
      get { return activityListTool.SpecifiedActivityId; }
      set { activityListTool.SpecifiedActivityId = value; }
    }

    public string QuestionLabelText
    {
      get { return questionLabel.Text; }
      set { questionLabel.Text = value; }
    }

    public string DirectionsLabelText
    {
      get { return directionsLabel.Text; }
      set { directionsLabel.Text = value; }
    }

    public string UpdateButtonText
    {
      get { return updateButton.Text; }
      set { updateButton.Text = value; }
    }

    public OperationEnum Operation
    {
      get
      {
        return _operation;
      }
      set
      {
        _operation = value;
      }
    }

    public bool Changed
    {
      get { return _changed; }
      set { _changed = value; }
    }

    public Button CancelButton
    {
      get { return _cancelButton; }
      set { _cancelButton = value; }
    }

    public Button UpdateButton
    {
      get { return _updateButton; }
      set { _updateButton = value; }
    }

    private void ConfigureTool()
    {
      // Enter and Escape are mapped to these buttons only in a modal host. Setting the Cancel
      // DialogResult lets that button close the dialog.
      if (ParentForm.Modal)
      {
        ParentForm.AcceptButton = this.updateButton;
        ParentForm.CancelButton = this.cancelButton;
        cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      }
    }
    
    private void PerformOperation()
    {
      try {
        switch (Operation)
        {
          case OperationEnum.CompleteOperation:
            _ctrl.CompleteProcesses(_ctrl.SelectedActivities);
            break;
          case OperationEnum.TerminateOperation:
            _ctrl.TerminateProcesses(_ctrl.SelectedActivities);
            break;
          default:
            // With the default UnknownOperation, this throws into the catch below. The user then
            // sees "Operation failed. Invalid operation 'UnknownOperation'."
            throw new ApplicationException(String.Format("Invalid operation '{0}'.", Operation));
        }
        // Reached only if the controller call returned without throwing. Disabling the button
        // stops the same selection from being processed twice.
        _changed = true;
        updateButton.Enabled = false;
        cancelButton.Text = "&Close";
      }
      catch(Exception exc) 
      {
        MessageBox.Show(
          String.Format("Operation failed. {0}", exc.Message), 
          "Failed operation", 
          MessageBoxButtons.OK, 
          MessageBoxIcon.Error
        );
      }
      // Runs after both success and failure, so the grid shows the processes' current state.
      activityListTool.UpdateGrid("tableStyleReassign");
    }

    private void CloseForm()
    {
      // Acts only when the parent form has a CancelButton and a button was supplied through
      // CancelButton. That button is made visible and clicked.
      if (ParentForm != null && ParentForm.CancelButton != null && _cancelButton != null)
      {
        _cancelButton.Visible = true;
        _cancelButton.PerformClick();
      }
    }
    
    private void buttonUpdate_Click(object sender, System.EventArgs e)
    {
      PerformOperation();
    }

    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
      CloseForm();
    }
    
    [XmlRoot("ConfirmProcessListOperationEnum")]
    public enum OperationEnum
    {
      /// <summary>
      /// OperationEnum's default value makes PerformOperation refuse to act until a real operation
      /// is chosen.
      /// </summary>
      UnknownOperation = 0,
      CompleteOperation = 1,
      TerminateOperation = 2
    }
  }
}
