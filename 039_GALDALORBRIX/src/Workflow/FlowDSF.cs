/*
 * Builds, validates and queries flow rows, the directed links from a predecessor activity to a
 * successor activity in a DSWorkflow data set. New gives a detached row a fresh OID. The Create
 * overloads fill its attributes between BeginEdit and EndEdit, set both activity references, then
 * validate the row and add it to AFlowTable. The attribute setters end in
 * ResetOrderDependencyFlags, which derives the internal start and finish flags from the dependency
 * type. FindFlow, IsSuccessor and IsPredecessor scan one activity's flow set for a link to another
 * activity.
 */
using System;
using System.Data;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
   // Data structure factory for Flow.
   public static class FlowDSF
   {
      /// <summary>
      /// Validates a flow row
      /// </summary>
      /// <param name="dr"> flow DataRow. </param>
      public static void Validate(DSWorkflow.AFlow dr)
      {
         BxAssert.Assert(dr != null, "dr == null");
         WFDSFUtility.AssertValidModel(
            !dr.C_OID.Equals(Guid.Empty), dr.C_OID, "Cannot have an empty C_OID");
         // This compares the related activity rows, so a flow whose two ends are the same activity
         // is rejected.
         WFDSFUtility.AssertValidModel(
            (dr.rCPredecessor != dr.rCSuccessor), dr.C_OID, "Cannot have a flow from a activity to itself.");
         // Validate that there is not already a connection between the two activitys
         bool alreadyConnected = false;
         // The data set is reached through dr.Table, so the row needs a table but need not be
         // added yet; Create validates before AddAFlow for exactly this case.
         DSWorkflow ds = dr.Table.DataSet as DSWorkflow;

         foreach (DSWorkflow.AFlow flow in ds.AFlowTable)
         {
            // Skipping dr itself lets a row that is already in the table pass. Only the same
            // direction counts, so A to B and B to A may both exist.
            if (flow != dr && flow.rCPredecessor == dr.rCPredecessor && flow.rCSuccessor == dr.rCSuccessor)
            {
               alreadyConnected = true;
               break;
            }
         }

         WFDSFUtility.AssertValidModel(
            !alreadyConnected, dr.C_OID, "Cannot have multiple flows between two activitys.");
      }

      public static string[] InternalAttributeNames()
      {
         return new string[]
         {
            "mSuccessorCanStart",
            "mSuccessorCanFinish",
            "mLastChangedTime"
         };
      }

      public static void SetInternalAttributesToDefault(DSWorkflow.AFlow dr)
      {
         dr.mSuccessorCanStart = false;
         dr.mSuccessorCanFinish = false;
         // The flags are recomputed from mDependencyType, so the dependency type must be set
         // before this runs; both attribute setters set it first. AlwaysUpdate stamps the time
         // even when the flags come out unchanged.
         ResetOrderDependencyFlags(dr, UpdateTimeStampEnum.AlwaysUpdate);
      }

      public static void SetInternalAttributes(DSWorkflow.AFlow dr)
      {
         SetInternalAttributesToDefault(dr);
      }

      public static void SetInternalAttributes(DSWorkflow.AFlowDataTable dt)
      {
         foreach (DSWorkflow.AFlow dr in dt)
            SetInternalAttributesToDefault(dr);
      }

      /// <summary>
      /// Sets user edittable attributes of flow to default values.
      /// </summary>
      /// <param name="dr"> flow DataRow. </param>
      public static void SetAttributesToDefault(DSWorkflow.AFlow dr)
      {
         dr.mDescription = "";
         dr.mDependencyType = (int) DependencyTypeEnum.None;
         dr.mDefaultSucessor = false;
         SetInternalAttributesToDefault(dr);
      }

      /// <summary>
      /// Sets the user editable attributes of flow.
      /// </summary>
      /// <param name="dr"> flow DataRow. </param>
      public static void SetAttributes(DSWorkflow.AFlow dr, string description, DependencyTypeEnum dependencyType, bool defaultSuccessor)
      {
         dr.mDescription = description;
         dr.mDependencyType = (int) dependencyType;
         dr.mDefaultSucessor = defaultSuccessor;
         SetInternalAttributes(dr);
      }

      /// <summary>
      /// Create a new flow.
      /// </summary>
      /// <param name="ds"> Flow DataSet. </param>
      /// <returns> The new flow DataRow. </returns>
      public static DSWorkflow.AFlow New(DSWorkflow ds)
      {
         DSWorkflow.AFlow dr = ds.AFlowTable.NewAFlow();
         dr.C_OID = Guid.NewGuid();
         dr.C_UID = string.Empty;
         return dr;
      }

      /// <summary>
      /// Validate and create a new flow inside a DataSet.
      /// </summary>
      /// <param name="ds"> Flow DataSet. </param>
      /// <param name="dr"> flow DataRow. </param>
      public static void Create(DSWorkflow ds, DSWorkflow.AFlow dr)
      {
         Validate(dr);
         ds.AFlowTable.AddAFlow(dr);
      }

      /// <summary>
      /// Creates a new flow, sets all attributes to default values and add it to ds.
      /// </summary>
      /// <param name="ds"> Flow DataSet. </param>
      /// <returns> The new flow DataRow. </returns>
      public static DSWorkflow.AFlow Create(DSWorkflow ds, DSWorkflow.CActivity predecessor, DSWorkflow.CActivity successor)
      {
         DSWorkflow.AFlow dr = New(ds);
         dr.BeginEdit();
         SetAttributesToDefault(dr);
         dr.rPredecessor = predecessor.C_OID;
         dr.rSuccessor = successor.C_OID;
         dr.EndEdit();
         // If validation throws, the row has already been edited but is never added to the table.
         Create(ds, dr);
         return dr;
      }

      public static DSWorkflow.AFlow Create(DSWorkflow ds, string description, DependencyTypeEnum dependencyType, bool defaultSuccessor, DSWorkflow.CActivity predecessor, DSWorkflow.CActivity successor)
      {
         DSWorkflow.AFlow dr = New(ds);
         dr.BeginEdit();
         SetAttributes(dr, description, dependencyType, defaultSuccessor);
         dr.rPredecessor = predecessor.C_OID;
         dr.rSuccessor = successor.C_OID;
         dr.EndEdit();
         Create(ds, dr);
         return dr;
      }

      /// <summary>
      /// UpdateOnChange stamps mLastChangedTime only when either flag changes value; AlwaysUpdate
      /// stamps it on every call.
      /// </summary>
      public enum UpdateTimeStampEnum { UpdateOnChange = 1, AlwaysUpdate = 2 }

      public static void ResetOrderDependencyFlags(DSWorkflow.AFlow flow, UpdateTimeStampEnum updateTimeStamp)
      {
         bool oldSuccessorCanStart = flow.mSuccessorCanStart;
         bool oldSuccessorCanFinish = flow.mSuccessorCanFinish;

         DependencyTypeEnum typ = (DependencyTypeEnum) flow.mDependencyType;
         // A start-type dependency blocks the successor's start and a finish-type dependency
         // blocks its finish. For example, FinishToStart gives CanStart false and CanFinish true,
         // StartToFinish gives true and false, and None leaves both flags true.
         flow.mSuccessorCanStart = ((typ != DependencyTypeEnum.StartToStart)
            && (typ != DependencyTypeEnum.FinishToStart));
         flow.mSuccessorCanFinish = ((typ != DependencyTypeEnum.StartToFinish)
            && (typ != DependencyTypeEnum.FinishToFinish));

         if (updateTimeStamp == UpdateTimeStampEnum.AlwaysUpdate ||
            oldSuccessorCanStart != flow.mSuccessorCanStart ||
            oldSuccessorCanFinish != flow.mSuccessorCanFinish)
         {
            // This is local time, not UTC.
            flow.mLastChangedTime = DateTime.Now;
         }
      }

      public static DSWorkflow.AFlow FindFlow(DSWorkflow.CActivity predecessor, DSWorkflow.CActivity successor)
      {
         DSWorkflow.AFlow foundFlow = null;
         // Only flows that leave the predecessor are searched, and the first one pointing at the
         // successor is returned; null means there is no link. Validate allows at most one such
         // flow per direction.
         foreach (DSWorkflow.AFlow flow in predecessor.rAFlow_PredecessorSet())
         {
            if (flow.rSuccessor == successor.C_OID)
            {
               foundFlow = flow;
               break;
            }
         }

         return foundFlow;
      }

      /// <summary>
      /// This does the same search as FindFlow and reports whether a direct flow runs from activity
      /// to successor; indirect paths through other activities do not count.
      /// </summary>
      public static bool IsSuccessor(DSWorkflow.CActivity activity, DSWorkflow.CActivity successor)
      {
         DSWorkflow.AFlow foundFlow = null;
         foreach (DSWorkflow.AFlow flow in activity.rAFlow_PredecessorSet())
         {
            if (flow.rSuccessor == successor.C_OID)
            {
               foundFlow = flow;
               break;
            }
         }

         return foundFlow != null;
      }

      public static bool IsPredecessor(DSWorkflow.CActivity activity, DSWorkflow.CActivity predecessor)
      {
         DSWorkflow.AFlow foundFlow = null;
         // Flows that enter activity are scanned, looking for one whose start is predecessor.
         foreach (DSWorkflow.AFlow flow in activity.rAFlow_SuccessorSet())
         {
            if (flow.rPredecessor == predecessor.C_OID)
            {
               foundFlow = flow;
               break;
            }
         }

         return foundFlow != null;
      }
   }
}
