using System;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
   /// <summary>
   /// Data structure factory for RelatedProcess.
   /// </summary>
   public static class RelatedProcessDSF
   {
      /// <summary>
      /// Validates a relatedProcess row
      /// </summary>
      /// <param name="dr"> relatedProcess DataRow. </param>
      public static void Validate(DSWorkflow.ARelatedProcess dr)
      {
         // Same row checks as for flows, but no duplicate check, so several relations between the
         // same two activities are allowed.
         BxAssert.Assert(dr != null, "dr == null");
         WFDSFUtility.AssertValidModel(
            !dr.C_OID.Equals(Guid.Empty), dr.C_OID, "Cannot have an empty C_OID");
         // Rejects a relation from an activity to itself.
         WFDSFUtility.AssertValidModel(
            (dr.rCRelatedParent != dr.rCRelatedChild), dr.C_OID, "Cannot have a relation from an activity to itself.");
      }

      /// <summary>
      /// Sets user edittable attributes of RelatedProcess to default values.
      /// </summary>
      /// <param name="dr"> RelatedProcess DataRow. </param>
      public static void SetAttributesToDefault(DSWorkflow.ARelatedProcess dr)
      {
         dr.mCreatedByName = string.Empty;
         dr.mCreatedById = string.Empty;
         dr.mType = string.Empty;
      }

      /// <summary>
      /// Sets the user editable attributes of RelatedProcess.
      /// </summary>
      /// <param name="dr"> RelatedProcess DataRow. </param>
      public static void SetAttributes(DSWorkflow.ARelatedProcess dr, string createdByName, string createdById, string type)
      {
         dr.mCreatedByName = createdByName;
         dr.mCreatedById = createdById;
         dr.mType = type;
      }

      /// <summary>
      /// Create a new RelatedProcess.
      /// </summary>
      /// <param name="ds"> RelatedProcess DataSet. </param>
      /// <returns> The new RelatedProcess DataRow. </returns>
      public static DSWorkflow.ARelatedProcess New(DSWorkflow ds)
      {
         DSWorkflow.ARelatedProcess dr = ds.ARelatedProcessTable.NewARelatedProcess();
         dr.C_OID = Guid.NewGuid();
         dr.C_UID = string.Empty;
         // The creation time is set when the row object is built, before it is validated or added
         // to the table.
         dr.mCreatedTime = DateTime.Now;
         return dr;
      }

      /// <summary>
      /// Validate and create a new RelatedProcess inside a DataSet.
      /// </summary>
      /// <param name="ds"> RelatedProcess DataSet. </param>
      /// <param name="dr"> relatedProcess DataRow. </param>
      public static void Create(DSWorkflow ds, DSWorkflow.ARelatedProcess dr)
      {
         // Validate runs before AddARelatedProcess so a self relation never enters the table.
         Validate(dr);
         ds.ARelatedProcessTable.AddARelatedProcess(dr);
      }

      /// <summary>
      /// Creates a new RelatedProcess, sets all attributes to default values and add it to ds.
      /// </summary>
      /// <param name="ds"> RelatedProcess DataSet. </param>
      /// <returns> The new RelatedProcess DataRow. </returns>
      public static DSWorkflow.ARelatedProcess Create(DSWorkflow ds, DSWorkflow.CActivity relatedParent, DSWorkflow.CActivity relatedChild)
      {
         DSWorkflow.ARelatedProcess dr = New(ds);
         // BeginEdit/EndEdit apply the defaults and both references as one row change before
         // validation.
         dr.BeginEdit();
         SetAttributesToDefault(dr);
         dr.rRelatedChild = relatedChild.C_OID;
         dr.rRelatedParent = relatedParent.C_OID;
         dr.EndEdit();
         Create(ds, dr);
         return dr;
      }

      public static DSWorkflow.ARelatedProcess Create(DSWorkflow ds, string createdByName, string createdById, string type, DSWorkflow.CActivity relatedParent, DSWorkflow.CActivity relatedChild)
      {
         DSWorkflow.ARelatedProcess dr = New(ds);
         dr.BeginEdit();
         // Creator and type are taken as given; no check is made that they are non empty.
         SetAttributes(dr, createdByName, createdById, type);
         dr.rRelatedChild = relatedChild.C_OID;
         dr.rRelatedParent = relatedParent.C_OID;
         dr.EndEdit();
         Create(ds, dr);
         return dr;
      }
   }
}
