using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.Toolbox;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
  /// <summary>
  /// Summary description for CustomerSelector.
  /// </summary>
  public class CustomerSelector : Selector
  {
    private bool _resolveSearcherCLRType = true;

    private System.ComponentModel.IContainer components = null;

    public CustomerSelector()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    public override void EnterTool()
    {
      base.EnterTool ();
      InitialiseSearcherCLRType ();
      // Checked on every entry, so the control stays disabled while no searcher type resolves.
      Enabled = SearcherCLRType != null && SearcherCLRType.Length > 0;
    }

    private void InitialiseSearcherCLRType()
    {
      bool useBrixSecurityUsers = BasisCommon.UseBrixSecurityUsers;

      // When resolution is off, SearcherCLRType keeps whatever value was assigned to it, and
      // EnterTool enables the control only if that value is non-empty.
      if (ResolveSearcherCLRType)
        SearcherCLRType = Config.ResolveCustomerSearcherCLRType (ToolContext, useBrixSecurityUsers);
    }
    
    [DefaultValue(true)]
    public bool ResolveSearcherCLRType
    {
      get { return _resolveSearcherCLRType; }
      set { _resolveSearcherCLRType = value; }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose (bool disposing)
    {
      if (disposing && components != null)
        components.Dispose ();
      
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        // 
        // CustomerSelector
        // 
      this.InputFieldsLeftPosition = 120;
      this.LabelID = "Customer ID:";
      this.LabelName = "Customer name:";
      this.Name = "CustomerSelector";
      this.Size = new System.Drawing.Size(408, 64);

    }
    #endregion
  }
}
