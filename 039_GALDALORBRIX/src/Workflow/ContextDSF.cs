using System;
using System.Collections;
using System.Data;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
  /// <summary>Static function performing operations on the runtime context.</summary>
	public static class ContextDSF
	{
		#region Internal methods

    /// <summary>Adds a data item to the given context collection.</summary>
    private static void AddDataItemToContext(DSWorkflow.CDataItem dataItem, ContextPropertyCollection context)
    {
      // Type name stored on the data item is turned into a PropertyType; the display value is
      // copied separately because the constructor only takes name, value and type.
      PropertyType dataType = ContextProperty.GetTypeFromName(dataItem.mType);
      ContextProperty property = new ContextProperty(dataItem.mName, dataItem.mValue, dataType);
      property.DisplayValue = dataItem.mDisplayValue;
      context.Add(property);
    }

    /// <summary>Adds the given activity and all its parent's data items (if visible to children) to the context.</summary>
    private static void AddParentContextToContext(DSWorkflow.CActivity activity, ContextPropertyCollection context)
    {
      // Only the first parent relation is followed, so an activity with several parents gets the
      // data items of the first one only.
      if (activity.rRParentSet().Length == 0) // root activity
        return;

      DSWorkflow.CActivity parent = activity.rRParentSet()[0].rCParent;
      // Recursion runs before this parent's own items are added, so the chain is added root first
      // and nearer ancestors follow their own ancestors.
      AddParentContextToContext(parent, context); // add grandparents

      foreach (DSWorkflow.CDataItem dataItem in parent.rCDataItemSet())
        if (dataItem.mVisibleToChildren)
          AddDataItemToContext(dataItem, context);
    }

		#endregion

		#region Public methods

    /// <summary>
    /// Creates a context collection of the given type.
    /// </summary>
    public static ContextPropertyCollection CreateContext(ContextTypeEnum type, DSWorkflow.CActivity activity)
    {
      // Starts from an empty collection; resourceTool is null, so ResourceToolContext cannot be
      // used through this overload.
      ContextPropertyCollection context = new ContextPropertyCollection();
      return CreateContextInternal(context, type, activity, null);
    }

    /// <summary>
    ///  Create a contect collection combining the given activity and workflow context entries.
    /// </summary>
    public static ContextPropertyCollection CreateContextInternal(ContextPropertyCollection context, ContextTypeEnum type, DSWorkflow.CActivity activity, DSWorkflow.CResourceTool resourceTool)
    {
      // Only the tool and condition types read a config string; behaviour, client behaviour and
      // offline contexts get just the fixed workflow and data item entries.
      switch (type) 
      {
        case ContextTypeEnum.ActivityToolContext:
          context.AddCommaSeparatedContext(activity.mConfig);
          break;
        case ContextTypeEnum.ResourceToolContext:
          // resourceTool must be non-null for this type.
          context.AddCommaSeparatedContext(resourceTool.mConfig);
          break;
        case ContextTypeEnum.PreConditionContext:
          context.AddCommaSeparatedContext(activity.mPreConditionConfig);
          break;
        case ContextTypeEnum.PostConditionContext:
          context.AddCommaSeparatedContext(activity.mPostConditionConfig);
          break;
        case ContextTypeEnum.BehaviourContext:
          break;
        case ContextTypeEnum.ClientBehaviourContext:
          break;
        case ContextTypeEnum.OfflineContext:
          break;
        default:
          // Any enum value not listed here is rejected before the context is touched further.
          throw new InvalidOperationException("Illegal context type '" + type + "'.");
      }

      // Fixed workflow entries go in before the data items, so a data item with the same name
      // comes after them in the collection.
      context.Add(new ContextProperty("WFContextType", type));

      // set project information
      DSWorkflow.CProjectInfo project = activity.rCProjectInfo;  
      // activity.rCProjectInfo must be set; every activity is expected to carry its project info.
      context.Add(new ContextProperty("WFProjectId", project.mId));
      context.Add(new ContextProperty("WFProjectName", project.mName));
      context.Add(new ContextProperty("WFProjectDescription", project.mDescription));
      context.Add(new ContextProperty("WFExternalOID", project.mExternalOID));
      
      // get all of the activity's and ancestor's data items into the context
      AddParentContextToContext(activity, context);
      // The activity's own data items are added last, after all ancestor items.
      foreach (DSWorkflow.CDataItem dataItem in activity.rCDataItemSet())
        AddDataItemToContext(dataItem, context);

      return context;
    }

    /// <summary>
    /// Creates a context of type from a config string and merges it to the context.
    /// The source context is not changed.
    /// </summary>
    public static ContextPropertyCollection CreateContextAndMerge(string config, ContextPropertyCollection context)
    {
      ContextPropertyCollection newContext = new ContextPropertyCollection();
      // Config entries go in first and the given context is added on top, so a key in both ends
      // with the value from the given context when AddRange replaces entries.
      newContext.AddCommaSeparatedContext(config);
      // A null or empty source context leaves just the parsed config.
      if (context != null && context.Count > 0)
        newContext.AddRange(context);
      return newContext;
    }

    /// <summary>
    /// Tries to get the maximal length of the column named <paramref name="colName"/> from its
    /// table <paramref name="tableName"/>.
    /// If the activity or the column does not exist, zero will be returned, for unlimited columns
    /// the value is <code>-1</code>.
    /// </summary>
    private static int GetColumnMaxLength(DataRow activity, string tableName, string colName)
    {
      if (activity == null)
        return 0;
      // tableName and colName must exist in the row's DataSet; only a null row gives the
      // documented zero.
      DataSet          dataSet   = activity.Table.DataSet;
      DataTable        tableInfo = dataSet.Tables[tableName];
      DataColumn       colInfo   = tableInfo.Columns[colName];

      return colInfo.MaxLength;
    }

    /// <summary>
    /// Truncated the given string <paramref name="s"/> to the given maximal length <paramref name="len"/> and
    /// returns the result.
    /// </summary>
    private static string Truncate(string s, int len)
    {
      // -1 means unlimited. A string shorter than len is returned as is; otherwise it is cut, e.g.
      // "abcdef" with len 4 gives "abcd". s must not be null. A len of 0 from a null activity
      // gives an empty string.
      if (len == -1 || s.Length < len)
        return s;
      else
        return s.Substring(0, len);
    }

    /// <summary>
    /// Checks whether the target data items are assiciated with the same type as the context properties.
    /// If a data item is maped it will be stored together with all the activities that are effected
    /// and <c>true</c> is return if at lest one value or value description was changed.
    /// </summary>
    /// <exception cref="System.ApplicationException">
    /// The data types don't match, or any unexpected error.</exception>
    public static bool SaveToolContextChanges(ContextPropertyCollection context, DSWorkflow.CActivity activity, out bool dataItemsChanged, out Guid[] activityOwningDataItem)
    {
      return SaveToolContextChanges(context, null, null, activity, "", "", "", out dataItemsChanged, out activityOwningDataItem);
    }

    /// <summary>
    /// Checks whether the target data items are assiciated with the same type as the context properties.
    /// If a data item is maped it will be stored together with all the activities that are effected
    /// and <c>true</c> is return if at lest one value or value description was changed.
    ///
    /// Furthermore user preferences are changed or removed as well e.g.
    /// <para>
    /// Context-key post-1 = "<code>BxUserPreferences::Preference2:=test</code>" and
    /// userPreferenceKeys = {"post-3","post-2","post-1"} will change the preference
    /// "<code>preference2</code>" there.
    /// </para>
    /// Context-key post-3 = "<code>BxUserPreferences::Preference2:=test</code>" and
    /// context-key static-1 = "<code>BxUserPreferences::Preference2:=default</code>" and
    /// userPreferenceKeys = {"post-3","post-2","post-1","static-1"}
    /// will remove the changes submitted by the user (post-3) so that the default
    /// will be used again.
    /// </summary>
    /// <param name="context">The context, containing the data item values changed by the activity's tool.</param>
    /// <param name="processPreferences">The preferences information of the activity's tool to be changed.</param>
    /// <param name="userPreferenceKeys">
    /// The keys for user changable preferences. Can be <code>null</code> in case the user may changed no preferences.
    /// </param>
    /// <param name="activity">The activity to be used as context for non-existing data item property resolution.</param>
    /// <param name="toolId">The actvity's tool id for preference changes.</param>
    /// <param name="staticConfig">
    /// The activity's configuration before the tool was launched
    /// to decide whether a perference change is necessary or an existing change can be reverted
    /// and the preference can be deleted.
    /// </param>
    /// <param name="C_UID">The current user id as custom attribute for the data item changes.</param>
    /// <param name="dataItemsChanged">Outputs whether any data items were changed.</param>
    /// <param name="activityOwningDataItem">Outputs the IDs of the activities, that own data items that were changed.</param>
    /// <exception cref="System.ApplicationException">
    /// The data types don't match, or any unexpected error.</exception>
    public static bool SaveToolContextChanges(
      ContextPropertyCollection context,
      IPreferences processPreferences,
      string[] userPreferenceKeys,
      DSWorkflow.CActivity activity,
      string toolId,
      string staticConfig,
      string C_UID,
      out bool dataItemsChanged,
      out Guid[] activityOwningDataItem)
    {
      BxAssert.ArgNotNull(context, "context");

      // Set before any work so the out parameter is assigned even if an exception is thrown below.
      activityOwningDataItem = new Guid[0];
      ArrayList changedActivities = new ArrayList();

      // Sorting in place is needed for the BinarySearch below, and it reorders the caller's array.
      if (userPreferenceKeys != null)
        Array.Sort(userPreferenceKeys);

      // get the tool (static context) without user prefereces
      ContextPropertyCollection defaultToolContext = new ContextPropertyCollection();
      // Preferences whose new value equals this static default are deleted instead of stored.
      defaultToolContext.AddCommaSeparatedContext(staticConfig);

      // get the max lengths of all columns
      int maxValueLen        = GetColumnMaxLength(activity, "CDataItem", "mValue");
      int maxDisplayValueLen = GetColumnMaxLength(activity, "CDataItem", "mDisplayValue");

      bool changed   = false;
      dataItemsChanged = false;

      foreach (DictionaryEntry entry in context) {
        bool               modified = false;
        ContextProperty    prop     = (ContextProperty) entry.Value;
        string             key      = prop.Key;

        // find the corresponding dataitem
        // search local activity
        DSWorkflow.CDataItem dataItem = DataItemDSF.FindNamedDataItem(
            activity, key, true)
          ?? DataItemDSF.FindNamedBlackboardDataItem(activity, key, true);


        if (dataItem != null) {
          // A type mismatch throws and stops the loop; items changed earlier in the loop keep
          // their new values.
          if (!DataItemDSF.TypesEqual(dataItem.mType, prop.Type))
            throw new ApplicationException(
                "Value in tool context is of different type than the data item"
                + "\n"
                + "DataItem '"
                + dataItem.mName
                + "' had the type '"
                + prop.TypeName
                + "', but the type '"
                + dataItem.mType
                + "' was expected.");

          // protect value
          string value        = Truncate(prop.ValueAsString, maxValueLen);
          // Truncation happens before the comparison, so a value that differs only beyond the
          // column length counts as unchanged.
          string displayValue = Truncate(prop.DisplayValue,  maxDisplayValueLen);

          bool dataItemChanged = false;
          // update the corresponding data item
          if (value != dataItem.mValue) {
            dataItem.mValue       = value;
            modified     = true;
            dataItemsChanged = true;
            dataItemChanged       = true;
          }
          if (displayValue != dataItem.mDisplayValue) {
            dataItem.mDisplayValue = displayValue;
            modified        = true;
            dataItemsChanged    = true;
            dataItemChanged = true;
          }

          if (dataItemChanged) {
            // Each owning activity is listed once, however many of its items changed.
            if (!changedActivities.Contains(dataItem.rActivity)) {
              changedActivities.Add(dataItem.rActivity);
            }
          }
        } else {
          // is this user or system preference? if user: check if it is defined as user-updateable
          if (processPreferences != null && toolId.Length > 0
              && userPreferenceKeys != null
              && Array.BinarySearch(userPreferenceKeys, key) >= 0) {
            // Setting a preference back to the tool's static value deletes the stored preference,
            // so the default applies again.
            if (defaultToolContext.ContainsKey(key)
                && prop.ValueAsString == defaultToolContext[key].ValueAsString) {
              // the preference was defined and is equal to the tool attribute
              // it can be deleted a the new value is like the defualt, so that
              // the value used is the defualt and no preference must overwrite it
              modified = processPreferences.DeletePreference(toolId, prop.Key);
            }
            else
            {
              // The return value of the preference call decides whether this counts as a change.
              modified = processPreferences.SetPreferenceValue(toolId, prop, 1);
            }
          }
        }

        if (modified) changed = true;
      }

      // changedActivities is filled with rActivity values, which this cast treats as Guids.
      activityOwningDataItem = (Guid[]) changedActivities.ToArray(typeof(Guid));
      return changed;
    }

    /// <summary>
    /// Merges the values in the source context to the target context.
    /// If an attribute the target context is overwritten by the source context,
    /// if the attribute does not exist in the target context it is added to the target context.
    /// <para>
    /// <code>SourceContext =: <- TargetContext</code>
    /// </para>
    /// </summary>
    public static void MergeToolContexts(DSWorkflow.CActivity activity, ContextPropertyCollection sourceContext, ContextPropertyCollection targetContext, bool mergeToolPreferences)
    {
      BxAssert.ArgNotNull(sourceContext, "sourceContext");
      BxAssert.ArgNotNull(targetContext, "targetContext");

      foreach (DictionaryEntry entry in sourceContext) {
        ContextProperty    prop     = (ContextProperty) entry.Value;
        string             key      = prop.Key;

        // find the corresponding dataitem
        DSWorkflow.CDataItem dataItem = DataItemDSF.FindNamedDataItem(activity, key, true);
        if (dataItem == null)
          dataItem = DataItemDSF.FindNamedBlackboardDataItem(activity, key, true);
        // Keys with no matching data item are merged only when tool preferences are merged too.
        if (dataItem != null || mergeToolPreferences) {
          if (targetContext.ContainsKey(key)) {
            ContextProperty targetProp = targetContext[key];

            // overwrite the target value if it differs from the source value
            if (((object) targetProp.Value) != ((object) prop.Value)) {
              targetProp.Value = prop.Value;
              // handle the display value
              if (! prop.HasDisplayValue)
                targetProp.DisplayValue = null;
              else
                targetProp.DisplayValue = prop.DisplayValue;
            }
          } else {
            // A clone is added so later changes to the target do not reach the source property.
            targetContext.Add(prop.Clone());
          }
        }
      }
    }

		#endregion // Public methods
	}
}
