/*
 * Holds relation rows that link a producing data item to a using data item, and checks that each
 * link is consistent with the workflow. Create validates a relation before adding it to
 * RDataItem_producingTable. Validate checks that the two types match, that the ends are distinct
 * items in distinct activities and have allowed usage types, and that the activities are
 * connected. Two walks up the activity parent chain and a scan of the flow table decide that
 * connection. DeleteProducerRelation removes the link that is found through its using item.
 */
using System.Data;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
  public static class DataItemProducingDSF
  {
    /// <summary>
    /// Returns true if the using activity is a parent of the producing activity (recursively)
    /// </summary>
    private static bool IsUserParentOfProducer(DSWorkflow.RDataItem_producing dr)
    {
      // Climbs from the producing item's activity through the first parent row of each level, and
      // returns true once it reaches the using item's activity, so it is true when the using
      // activity is an ancestor of the producing one.
      bool foundProducer = false;

      DSWorkflow.CActivity parentUsed = dr.rCProducing.rCActivity;
      while (!foundProducer && parentUsed.rRParentSet().Length > 0)
      {
        parentUsed = parentUsed.rRParentSet()[0].rCParent;
        if (parentUsed == dr.rCUsing.rCActivity)
          foundProducer = true;
      }
      return foundProducer;
    }

    private static bool IsProducerParentOfUser(DSWorkflow.RDataItem_producing dr)
    {
      bool foundProducer = false;

      // The mirror walk starts at the using item's activity and returns true if the producing
      // item's activity is one of its ancestors.
      DSWorkflow.CActivity parentProducing = dr.rCUsing.rCActivity;
      while (!foundProducer && parentProducing.rRParentSet().Length > 0)
      {
        parentProducing = parentProducing.rRParentSet()[0].rCParent;
        if (parentProducing == dr.rCProducing.rCActivity)
          foundProducer = true;
      }
      return foundProducer;
    }

    private static bool HasUserFlowFromProducer(DSWorkflow.RDataItem_producing dr)
    {
      // Checks only for a direct, non-deleted flow from the producing activity to the using
      // activity; a path through intermediate activities does not count.
      DSWorkflow ds = (DSWorkflow)dr.Table.DataSet;
      foreach (DSWorkflow.AFlow aflow in ds.AFlowTable)
        if (aflow.RowState != DataRowState.Deleted && aflow.rCPredecessor == dr.rCProducing.rCActivity && aflow.rCSuccessor == dr.rCUsing.rCActivity)
          return true;
      return false;
    }

    public static void Validate(DSWorkflow.RDataItem_producing dr)
    {
      BxAssert.Assert(dr != null, "dr == null");

      // Check that producing and using data item both are of the same type
      bool value = DataItemDSF.TypesEqual(dr.rCProducing.mType, dr.rCUsing.mType);
      WFDSFUtility.AssertValidModel(value, dr.rCUsing.C_OID, "Value in the using data item is of different type than in the producing data item.  DataItem '" +
        dr.rCUsing.mName + "' had the type '" + dr.rCUsing.mType + "', but the type '" + dr.rCProducing.mType + "' was expected");

      WFDSFUtility.AssertValidModel(dr.rCProducing != dr.rCUsing, dr.rCUsing.C_OID, "Cannot link a data item to itself.");

      // Despite its name, this holds true when the using activity is an ancestor of the producing
      // activity, which is the case where an Internal using item is allowed below.
      bool producerIsUsersParent = IsUserParentOfProducer(dr);
      bool userIsProducersParent = IsProducerParentOfUser(dr);

      WFDSFUtility.AssertValidModel(dr.rCProducing.mUsageType == (int) UsageTypeEnum.Internal ||
                         dr.rCProducing.mUsageType == (int) UsageTypeEnum.External ||
                         dr.rCProducing.mUsageType == (int) UsageTypeEnum.Out ||
                         dr.rCProducing.mUsageType == (int) UsageTypeEnum.InOut, dr.rCUsing.C_OID,
                         "Producing data item is of type '" + ((UsageTypeEnum)dr.rCProducing.mUsageType).ToString() + "', valid values are " +
                         "Internal, External, Out and InOut");
      WFDSFUtility.AssertValidModel(dr.rCUsing.mUsageType == (int)UsageTypeEnum.In ||
        dr.rCUsing.mUsageType == (int)UsageTypeEnum.InOut || (producerIsUsersParent && dr.rCUsing.mUsageType == (int)UsageTypeEnum.Internal)
        , dr.rCUsing.C_OID, "Using data item is of type '" + ((UsageTypeEnum)dr.rCUsing.mUsageType).ToString() + "', valid values are " +
                         "In and InOut, and Internal if the producing activity is a child of the using activity.");

      WFDSFUtility.AssertValidModel(dr.rCProducing.rCActivity != dr.rCUsing.rCActivity, dr.rCUsing.C_OID, "Cannot link to another data item of this' activity.");

      // Make sure there is a flow from the producing to the using activity - unless the using activity is a
      // child or parent to the producing activity.
      // Search through the parents of using to see if any is the predecessor of producing
      // OR if search through the parents of producing to see if there is a flow. 

      bool hasUserFlow = (producerIsUsersParent || userIsProducersParent) || HasUserFlowFromProducer(dr);
      WFDSFUtility.AssertValidModel(hasUserFlow, dr.rCUsing.C_OID, "Must have a flow from activity of producing " +
        "data item to activity of using data item, unless the using activity is a parent or child of the producing activity.");
    }

    #region Factory methods

    public static DSWorkflow.RDataItem_producing New(DSWorkflow ds)
    {
      DSWorkflow.RDataItem_producing dr = ds.RDataItem_producingTable.NewRDataItem_producing();
      return dr;
    }

    public static void Create(DSWorkflow ds, DSWorkflow.RDataItem_producing dr)
    {
      // Validation runs on the detached row before it is added to the relation table.
      Validate(dr);
      ds.RDataItem_producingTable.AddRDataItem_producing(dr);
    }

    public static DSWorkflow.RDataItem_producing Create(DSWorkflow ds, DSWorkflow.CDataItem producingDataItem, DSWorkflow.CDataItem usingDataItem)
    {
      DSWorkflow.RDataItem_producing newRDataItem_producing = New(ds);
      newRDataItem_producing.BeginEdit();
      // Only the two OIDs are stored, and the row's producing and using items are reached through
      // them when Validate runs.
      newRDataItem_producing.rProducing = producingDataItem.C_OID;
      newRDataItem_producing.rUsing = usingDataItem.C_OID;
      newRDataItem_producing.EndEdit();
      DataItemProducingDSF.Create(ds, newRDataItem_producing);
      return newRDataItem_producing;
    }

    #endregion

    #region Useful methods

    public static void DeleteProducerRelation(DSWorkflow.CDataItem usingDataItem)
    {
      DSWorkflow ds = (DSWorkflow) usingDataItem.Table.DataSet;
      // The lookup is keyed on the using item's C_OID, so it finds a single relation or none, and
      // nothing happens when there is none.
      DSWorkflow.RDataItem_producing dataitem_producing = ds.RDataItem_producingTable.FindByrUsing(usingDataItem.C_OID);
      if (dataitem_producing != null)
        dataitem_producing.Delete();
    }

    #endregion
  }
}
