/*
 * Builds, looks up and compares data-item rows of a workflow dataset, each row belonging to an
 * activity. New gives a detached row with a fresh C_OID, the Create overloads fill it, then
 * validate it and add it to CDataItemTable, and one overload also links it to a producing item
 * through DataItemProducingDSF. The lookups search one activity's items, climb the parent chain
 * for items visible to children, or scan the whole table. The remaining helpers compare type
 * strings, collect OIDs for all or only changed rows, and follow producing-to-using relations
 * between activities.
 */
using System;
using System.Collections;
using System.Data;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
  public static class DataItemDSF
  {
    public static void Validate(DSWorkflow.CDataItem dr, bool validateExternalRelations)
		{
			BxAssert.Assert(dr != null, "dr == null");
			WFDSFUtility.AssertValidModel(!dr.C_OID.Equals(System.Guid.Empty), dr.C_OID, "Cannot have an empty C_OID");
		}
		
		public static void SetAttributesToDefault(DSWorkflow.CDataItem dr)
    {
      // Defaults give an Internal item that is hidden from children, not required in either
      // direction, of type "s", and has empty text fields.
      dr.mName = "";
      dr.mDescription = "";
      dr.mUsageType = (int)UsageTypeEnum.Internal;
      dr.mVisibleToChildren = false;
      dr.mRequiredIn = false;
      dr.mRequiredOut = false;
      dr.mType = "s";
      dr.mValue = "";
      dr.mDisplayValue = "";
    }

    public static void SetAttributes(DSWorkflow.CDataItem dr, string name, string description, UsageTypeEnum usageType, bool visibleToChildren, bool requiredIn, bool requiredOut, string type, string value, string displayValue)
    {
      dr.mName = name;
      dr.mDescription = description;
      dr.mUsageType = (int) usageType;
      dr.mVisibleToChildren = visibleToChildren;
      dr.mRequiredIn = requiredIn;
      dr.mRequiredOut = requiredOut;
      dr.mType = type;
      dr.mValue = value;
      dr.mDisplayValue = displayValue;
    }

		public static DSWorkflow.CDataItem New(DSWorkflow ds)
		{
			// The row is created from the table's schema but not yet added, so the caller must
			// pass it to Create before it counts as part of the model.
			DSWorkflow.CDataItem dr = ds.CDataItemTable.NewCDataItem();
      dr.C_OID = System.Guid.NewGuid();
			// C_UID is set to an empty string rather than left unset.
			dr.C_UID = string.Empty;

			return dr;
		}
		
    public static DSWorkflow.CDataItem Create(DSWorkflow ds, DSWorkflow.CDataItem dr)
		{
            // Validation runs before the row is added to CDataItemTable.
            Validate(dr, false);
			ds.CDataItemTable.AddCDataItem(dr);
			return dr;
		}

		public static DSWorkflow.CDataItem Create(DSWorkflow ds, DSWorkflow.CActivity activity)
		{
			DSWorkflow.CDataItem newDataItem = New(ds);
			// BeginEdit and EndEdit group the default values and the activity reference into one
			// edit of the row before it is added.
			newDataItem.BeginEdit();
			SetAttributesToDefault(newDataItem);
			newDataItem.rActivity = activity.C_OID;
			newDataItem.EndEdit();
			DataItemDSF.Create(ds, newDataItem);
			return newDataItem;
		}

    public static DSWorkflow.CDataItem Create(DSWorkflow ds, string name, string description, UsageTypeEnum usageType, bool requiredIn, bool requiredOut, bool visibleToChildren, string type, string value, string displayValue, DSWorkflow.CActivity activity, DSWorkflow.CDataItem producingDataItem)
    {
      DSWorkflow.CDataItem newDataItem = New(ds);
      newDataItem.BeginEdit();
      SetAttributes(newDataItem, name, description, usageType, visibleToChildren, requiredIn, requiredOut, type, value, displayValue);
      newDataItem.rActivity = activity.C_OID;
      newDataItem.EndEdit();
      // The new item is added to the table before the relation is built, so the relation, which
      // holds only the item's C_OID, can reach it while it is validated.
      DataItemDSF.Create(ds, newDataItem);
      if (producingDataItem != null)
        DataItemProducingDSF.Create(ds, producingDataItem, newDataItem);
      Validate(newDataItem, true);
      return newDataItem;
    }

    /// <summary>
    /// Return whether the usageType allows the underlying value to be written.
    /// </summary>
    public static bool IsWritable(UsageTypeEnum usageType)
    {
      // In and External return false, because only Out, InOut and Internal are listed.
      return usageType == UsageTypeEnum.Out || usageType == UsageTypeEnum.InOut ||
             usageType == UsageTypeEnum.Internal;
    }

    public static DSWorkflow.CDataItem FindNamedDataItem(DSWorkflow ds, Guid activityOID, string name)
    {
      return FindNamedDataItem(ds, activityOID, name, false);
    }

    public static DSWorkflow.CDataItem FindNamedDataItem(DSWorkflow ds, Guid activityOID, string name, bool onlyWritable)
    {
      DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityOID);
      if (activity == null)
        return null;
      return FindNamedDataItem(activity, name, onlyWritable);
    }

    public static DSWorkflow.CDataItem FindNamedDataItem(DSWorkflow.CActivity activity, string name)
    {
      return FindNamedDataItem(activity, name, false);
    }

    /// <summary>
    /// Search through activity and its using data items to see if there is a data item named
    /// 'name' defined.
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="name"></param>
    /// <param name="onlyWritable">If true, search will only return producing data items.</param>
    /// <returns></returns>
    public static DSWorkflow.CDataItem FindNamedDataItem(DSWorkflow.CActivity activity, string name, bool onlyWritable)
    {
      if (activity == null)
        return null;
      // Names are compared with string ==, which is exact and case-sensitive, and the first match
      // in the activity's set wins.
      foreach (DSWorkflow.CDataItem dataItem in activity.rCDataItemSet())
      {
        if (dataItem.mName == name)
          if (!onlyWritable || IsWritable((UsageTypeEnum) dataItem.mUsageType))
            return dataItem;
      }

      return null;
    }

    public static DSWorkflow.CDataItem FindNamedBlackboardDataItem(DSWorkflow ds, Guid activityOID, string name)
    {
      return FindNamedBlackboardDataItem(ds, activityOID, name, false);
    }

    public static DSWorkflow.CDataItem FindNamedBlackboardDataItem(DSWorkflow ds, Guid activityOID, string name, bool onlyWritable)
    {
      DSWorkflow.CActivity activity = ds.CActivityTable.FindByC_OID(activityOID);
      if (activity == null)
        return null;
      return FindNamedBlackboardDataItem(activity, name, onlyWritable);
    }

    /// <summary>
    /// Recursively search from activity towards the parent activity, to see if there is a data item
    /// named 'name' defined.
    /// </summary>
    /// <param name="activity"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static DSWorkflow.CDataItem FindNamedBlackboardDataItem(DSWorkflow.CActivity activity, string name)
    {
      return FindNamedBlackboardDataItem(activity, name, false);
    }

    public static DSWorkflow.CDataItem FindNamedBlackboardDataItem(DSWorkflow.CActivity activity, string name, bool onlyWritable)
    { 
      if (activity == null)
        return null;
      // Only items flagged as visible to children count, even on the starting activity, so a
      // hidden item on the start activity is passed over in favour of a visible one higher up.
      foreach (DSWorkflow.CDataItem dataItem in activity.rCDataItemSet())
      {
        if (dataItem.mName == name && dataItem.mVisibleToChildren)
          if (!onlyWritable || IsWritable((UsageTypeEnum)dataItem.mUsageType))
            return dataItem;
      }

      DSWorkflow.CActivity parent = ActivityDSF.GetParent(activity);
      // The recursion ends when GetParent yields null, which the null check at the top turns into
      // a null result; for example, with A a child of B and "x" visible only on B, a search from A
      // finds B's item.
      return FindNamedBlackboardDataItem(parent, name, onlyWritable);
    }

    public static DSWorkflow.CDataItem FindNamedProducingDataItem(DSWorkflow ds, string name)
    {
      DSWorkflow.CDataItem foundDataItem = null;
      // Scans every row of the table in table order, not one activity, and only Out items match,
      // so InOut or Internal items with the name are passed over; null means no match.
      foreach (DSWorkflow.CDataItem dataItem in ds.CDataItemTable)
      {
        if (dataItem.mName == name && dataItem.mUsageType == (int)UsageTypeEnum.Out)
        {
          foundDataItem = dataItem;
          break;
        }
      }
      return foundDataItem;     
    }

    public static bool TypesEqual(string type1, string type2)
    {
      // First, make them equal if they are the same
      if (type1 == type2)
        return true;

      // If the activity type is empty, default to 's'
      if (type1.Length == 0 && type2 == "s")
        return true;

      // If the call to activity has empty type, default to 's'
      if (type2.Length == 0 && type1 == "s")
        return true;

      return false;
    }

    public static bool TypesEqual(string type1, PropertyType type2)
    {
      // The name is resolved through ContextProperty and compared with the given enum value, so
      // ("s", t) is true only when "s" maps to t.
      PropertyType found = ContextProperty.GetTypeFromName(type1);

      if (found == type2)
        return true;
      else
        return false;
    }

    public static Guid[] GetDataItemIds(DSWorkflow.CDataItem[] dataItems)
    {
      // An empty input gives an empty array, never null; otherwise the output keeps the input
      // order.
      if (dataItems.Length == 0)
        return new Guid[0];

      ArrayList returnAL = new ArrayList();
      for (int i = 0; i < dataItems.Length; i++)
      {
        returnAL.Add(dataItems[i].C_OID);
      }

      Guid[] returnValue = (Guid[])returnAL.ToArray(typeof(Guid));
      return returnValue;
    }

    public static Guid[] GetChangedDataItemIds(DSWorkflow.CDataItem[] dataItems)
    {
      if (dataItems.Length == 0)
        return new Guid[0];

      ArrayList returnAL = new ArrayList();
      for (int i = 0; i < dataItems.Length; i++)
      {
        // A deleted row no longer has a current version, so its C_OID is read from the Original
        // version.
        if (dataItems[i].RowState == DataRowState.Deleted)
          returnAL.Add((Guid)dataItems[i]["C_OID", DataRowVersion.Original]);
        else if (dataItems[i].RowState != DataRowState.Unchanged)
          returnAL.Add(dataItems[i].C_OID);
      }

      Guid[] returnValue = (Guid[])returnAL.ToArray(typeof(Guid));
      return returnValue;
    }
	
    /// <summary>
    /// Get all the data items within producingActivity that's used by the usingActivity.
    /// </summary>
    /// <returns>If none found, returns null.</returns>
    public static DSWorkflow.CDataItem[] GetDataItemsUsingProducing(DSWorkflow ds, DSWorkflow.CActivity producingActivity,
      DSWorkflow.CActivity usingActivity)
    {
      ArrayList returnAL = new ArrayList();
      foreach (DSWorkflow.CDataItem dataItem in producingActivity.rCDataItemSet())
      {
        DSWorkflow.CDataItem[] usingDataItems = DataItemDSF.GetUsing(dataItem);
        foreach (DSWorkflow.CDataItem usingDataItem in usingDataItems)
        {
          // Activities are compared as row references, so only using items whose own activity is
          // usingActivity are collected.
          if (usingDataItem.rCActivity == usingActivity)
            returnAL.Add(usingDataItem);
        }
      }
      // Returns null rather than an empty array when nothing matches, unlike the OID helpers
      // above.
      if (returnAL.Count == 0)
        return null;

      DSWorkflow.CDataItem[] returnValue = (DSWorkflow.CDataItem[])returnAL.ToArray(typeof (DSWorkflow.CDataItem));
      return returnValue;
    }

    public static DSWorkflow.CDataItem[] GetUsing(DSWorkflow.CDataItem dataitem)
    {
      // The array is sized from the relation set, and each relation row is then mapped to its
      // using item in the same order.
      DSWorkflow.CDataItem[] returnValue = new DSWorkflow.CDataItem[dataitem.rRUsingSet().Length];
      int i = 0;
      foreach (DSWorkflow.RDataItem_producing dr in dataitem.rRUsingSet())
      {
        returnValue[i] = dr.rCUsing;
        i++;
      }
      return returnValue;
    }
  }
}
