using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
  /// <summary>
  /// Static helpers for RActivity_child rows, which link a parent activity to a child activity.
  /// </summary>
  public static class ActivityChildDSF
  {
    public static void Validate(DSWorkflow.RActivity_child dr)
    {
      BxAssert.Assert(dr != null, "dr == null");
      WFDSFUtility.AssertValidModel(dr.rCParent != dr.rCChild, dr.rChild, "Cannot make an activity a child of itself.");
    }

    public static DSWorkflow.RActivity_child Create(DSWorkflow ds, DSWorkflow.CActivity parent, DSWorkflow.CActivity child)
    {
      DSWorkflow.RActivity_child dr = ds.RActivity_childTable.NewRActivity_child();
      dr.rParent = parent.C_OID;
      dr.rChild = child.C_OID;
      Validate(dr);
      ds.RActivity_childTable.AddRActivity_child(dr);
      return dr;
    }
  }
}
