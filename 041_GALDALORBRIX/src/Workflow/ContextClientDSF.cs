using System;
using System.Collections;
using System.Data;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow
{
	/// <summary>
	/// Provides helper functions for <see cref="ContextPropertyCollection"/> of calls in the client libraries.
	/// </summary>
	public static class ContextClientDSF
	{
		/// <summary>
		/// Proxy function which just calls <see cref="CreateContext(ContextTypeEnum, DSWorkflow.CActivity, DSWorkflow.CResourceTool, IPreferences, string)"/>,
		/// with some default or tool based values if parameters are null references.
		/// </summary>
		/// <param name="type">The type of invoking that is going on, see <see cref="ContextTypeEnum"/>.</param>
		/// <param name="activity">The activity which is being worked with or retrieved.</param>
		/// <returns>A new collection of context properties.</returns>
		public static ContextPropertyCollection CreateContext(ContextTypeEnum type, DSWorkflow.CActivity activity)
		{
			// Passing no tool and no preferences skips both preference lookups; type must not be
			// Tools here, because that branch reads resourceTool.
			return CreateContext(type, activity, null, null, String.Empty);
		}

        /// <summary>
        /// Creates a ContextCollection used when invoking the client components.
        /// Also builds the ContextCollection from
        /// the parameters needed when invoking the client components.
        /// This function uses ResourceTool and ProcessPreferences, combining these results,
        /// but ordering them between eachother (tool has highest priority), to that the
        /// ordering between context parameters is kept. Also aids with the process context
        /// selection process.
        /// </summary>	
        /// <param name="type">Type of context. ParameterSetId and ResourceToolId may or may not be used.</param>
        /// <param name="activity">Used to get some of the static variables. This is an 
        ///     DSWorkflow struct. Must not be null.</param>
        /// <param name="resourceTool">ResourceTool may differ when invoking the same resourcetool, depending on ParameterSet
        ///     considered. Optional parameter. If null, no action is performed.</param>
        /// <param name="processPreferences">Process preferences will contain information about
        ///     which preferences are valid for this process preference and is related to the task step.
        ///     Optional parameter. If null, no action is performed.</param>
        /// <param name="sessionId">Which session is currently executing.</param>
        public static ContextPropertyCollection CreateContext(ContextTypeEnum type,
            DSWorkflow.CActivity activity, DSWorkflow.CResourceTool resourceTool, IPreferences processPreferences,
            string sessionId)
        {
            // The order of Add calls sets priority when the context is finished: tool id first,
            // then preferences, then the activity values.
            ContextPropertyCollection userConfiguredContext = new ContextPropertyCollection();

            // For the Tools type, resourceTool must not be null, or this throws.
            if (type == ContextTypeEnum.ResourceToolContext)
                // static parameters are always appended.
                userConfiguredContext.Add(
                    new ContextProperty("PLAResourceToolId", resourceTool.C_OID));

            string contextKey;
            // Preferences are keyed by the tool's qualified name when a tool is given, otherwise
            // by the activity's, so each tool keeps its own preferences.
            if (processPreferences != null)
            {
                // allow to enter tool based events. Commands from within a tool are considered.
                if (resourceTool != null)
                    contextKey = ResourceToolDSF.GetQualifiedName(resourceTool);
                else
                    contextKey = ActivityDSF.GetQualifiedName(activity);

                ContextPropertyCollection preferenceKeys = processPreferences.GetPreferences(contextKey);
                userConfiguredContext.AddRange(preferenceKeys);
            }

            // appending rest of parameters from active activity.            
            Guid rootId = ActivityDSF.FindRoot(activity).C_OID;
            // The root id is what PMRelatedProcessController falls back to as its current
            // activity.
            userConfiguredContext.Add(new ContextProperty("PLARootItemId", rootId));
            userConfiguredContext.Add(new ContextProperty("PLAItemId", activity.C_OID));
            userConfiguredContext.Add(new ContextProperty("PLAItemName", activity.mName));
            userConfiguredContext.Add(new ContextProperty("PLAItemDescription", activity.mComment));
            // sessionId is stored as given, so an empty string passes through unchanged.
            userConfiguredContext.Add(new ContextProperty("OfflineSessionId", sessionId));

            // The collected properties are handed on with the type, activity and tool to build the
            // final context.
            return ContextDSF.CreateContextInternal(userConfiguredContext, type, activity, resourceTool);
        }

        /// <summary>
        /// Creates a ContextCollection used when invoking the client components.
        /// Also builds the ContextCollection from
        /// the parameters needed when invoking the client components.
        /// This function merges two contexts, which is especially usefull
        /// when merging the 4 precedance levels.
        /// </summary>	
        /// <param name="config">The configured "context" from the database. This is 
        /// first since it is defined to be default values in a given context.</param>
        /// <param name="context">User defined values. Combined with the context so that
        /// default context will be overwritten.</param>
        public static ContextPropertyCollection CreateContextAndMerge(string config, ContextPropertyCollection context)
        {
            // Config defaults go in first and the caller's values are added after them, so they
            // take precedence.
            ContextPropertyCollection userConfiguredContext = new ContextPropertyCollection();
            userConfiguredContext.AddCommaSeparatedContext(config);
            // A null or empty context leaves only the parsed config values.
            if (context != null && context.Count > 0)
                userConfiguredContext.AddRange(context);

            return userConfiguredContext;
        }
        

		/// <summary>
		/// Goes through the keys in the ToolContext collection
		/// and searches for a data item with the same name.
		/// If found they any differing values are written back to the data item.
		/// </summary>
		/// <param name="context">The context to search.</param>
		/// <param name="activity">The activity which must contain the data items.</param>
        /// <param name="dataItemsChanged">Set to true if a dataitem have been 
        /// changed</param>
		/// <param name="activityOwningDataItem">Will contain the id's of the activity owning
		/// data items that were changed. Array may be 0 length, but it will never be null.</param>
		/// <returns>True if any of the context properties were saved to dataitems, if so
		/// the view should be reloaded to reflect this.</returns>
		public static bool SaveToolContextChanges(ContextPropertyCollection context,
			DSWorkflow.CActivity activity,
            out bool dataItemsChanged, out Guid[] activityOwningDataItem)
		{
			// Without preferences or a tool id, only data items can be updated; the other keys are
			// ignored.
			return SaveToolContextChanges(context,
				null, // processPreferences
				null, // userPreferenceKeys
				activity,
				String.Empty, //toolId
				String.Empty, //static config
                String.Empty, //C_UID
                out dataItemsChanged,
                out activityOwningDataItem);
		}

        /// <summary>
        /// Goes through the keys in the ToolContext collection
        /// and searches for a data item with the same name.
        /// If found they any differing values are written back to the data item.
        /// For the keys that does not have any matching data item, and the user preference list
        /// is not null, the value in the toolcontext is review against the userPreferenceKeys,
        /// if a match is found the preference is saved for storage for future use.
        /// </summary>
        /// <param name="context">The context to search.</param>
        /// <param name="processPreferences">Process preferences for the tool.</param>
        /// <param name="userPreferenceKeys">Keys for a given process.</param>
        /// <param name="activity">The activity which must contain the data items.</param>
        /// <param name="toolId">Id of the tool that yielded the preferences</param>
        /// <param name="staticConfig">The configured default values for the preferences.</param>
        /// <param name="C_UID">context user</param>
        /// <param name="dataItemsChanged">Set to true if a dataitem have been 
        /// changed</param>
        /// <param name="activityOwningDataItem">Will contain the id's of the activity owning
        /// data items that were changed. Array may be 0 length, but it will never be null.</param>
        /// <returns>True if any of the context properties were saved to dataitems/preferences, if so
        /// the view should be reloaded to reflect this.</returns>
        public static bool SaveToolContextChanges(ContextPropertyCollection context,
			IPreferences processPreferences, string[] userPreferenceKeys,
            DSWorkflow.CActivity activity, string toolId, string staticConfig, string C_UID, 
            out bool dataItemsChanged, out Guid[] activityOwningDataItem)
		{
			// The output array is set before any work, so it is never null even if an exception is
			// thrown later.
			BxAssert.ArgNotNull(context, "context");
			activityOwningDataItem = new Guid[0];
			ArrayList activities = new ArrayList();

			// these must be sorted for the code to work.
			if (userPreferenceKeys != null)
				Array.Sort(userPreferenceKeys);

			// The static config holds the default preference values; a preference that is set back
			// to its default is deleted instead of stored.
			ContextPropertyCollection staticPreferences = new ContextPropertyCollection();
			staticPreferences.AddCommaSeparatedContext(staticConfig);
			// find out column restrictions, if none exists (activity == null), don't test.
			int dataItemValueMaxLength = GetColumnMaxLength(activity, "CDataItem", "mValue");
            // With a null activity both lengths are 0, which makes Truncate cut every value to an
            // empty string.
            int dataItemDisplayValueMaxLength = GetColumnMaxLength(activity, "CDataItem", "mDisplayValue");

			// Determine whether any context properties were updated and saved as preferences.
			bool anyChanges = false;
            dataItemsChanged = false;

			// Ordinary data items are searched before blackboard ones, so an ordinary item wins
			// when both share a name.
			foreach (DictionaryEntry entry in context)
			{
				bool updatedContext = false;
				ContextProperty contextItem = (ContextProperty)entry.Value;
				string dataItemName = contextItem.Key;

                // first searching only for ordinary data items
				DSWorkflow.CDataItem  dataItem = DataItemDSF.FindNamedDataItem(activity, dataItemName, true);

                // then try for blackboard data items
                if (dataItem == null)
                    dataItem = DataItemDSF.FindNamedBlackboardDataItem(activity, dataItemName, true);
				
				// A type mismatch throws, and any changes already written in earlier loop passes
				// stay in place.
				if (dataItem != null)
				{
					// retrieving short name or short display name, to see if these are
					// not longer than the database column can accept.
					if (!DataItemDSF.TypesEqual(dataItem.mType, contextItem.Type))
						throw new ApplicationException("Value in tool context is of different type than the data item\n"
							+ "DataItem '" + dataItem.mName + "' had the type '" + contextItem.TypeName
							+ "', but the type '" + dataItem.mType + "' was expected.");

					// column checks on current activity (where activity will be null for 
					// preferences and preferences cannot be written to the database.)
					string contextItemValueAsString = Truncate(contextItem.ValueAsString, dataItemValueMaxLength);
                    // Values are cut to the column's MaxLength, so the comparison below is against
                    // what the database can hold; -1 means no limit.
                    string contextItemDisplayValue = Truncate(contextItem.DisplayValue, dataItemDisplayValueMaxLength);

                    // indicates dataitem change is to be set in activity that owns the
                    // dataitem
                    bool changed = false;

					// the corresponding dataItem value has been changed
					if (contextItemValueAsString != dataItem.mValue)
					{
						// Value and display value are checked separately, so a change to either
						// one marks the owning activity.
						dataItem.mValue = contextItemValueAsString;
						updatedContext = true;
						dataItemsChanged = true;
                        changed = true;
                    }

                    // the corresponding dataItem displayvalue has been changed
                    if(contextItemDisplayValue != dataItem.mDisplayValue)
                    {
                        dataItem.mDisplayValue = contextItemDisplayValue;
                        updatedContext = true;
                        dataItemsChanged = true;
                        changed = true;
                    }

                    // if changed, add activity to list of changed activities
                    if (changed)
                    {
                        // add activity only once
                        if (!activities.Contains(dataItem.rActivity))
                            activities.Add(dataItem.rActivity);
                    }
				}
				else if (processPreferences != null && toolId.Length > 0
					&& userPreferenceKeys != null && Array.BinarySearch<string>(userPreferenceKeys, dataItemName) >= 0)
				{
                    // delete preference if already exists in database and contextitem value=default-preference-value
                    if (staticPreferences.ContainsKey(dataItemName) && contextItem.ValueAsString == staticPreferences[dataItemName].ValueAsString)
                        updatedContext = processPreferences.DeletePreference(toolId, contextItem.Key);
                    else
					    updatedContext = processPreferences.SetPreferenceValue(toolId, contextItem, 1); 
				}

				// Preference results count as changes too, so anyChanges can be true while
				// dataItemsChanged stays false.
				if (updatedContext)
					anyChanges = true;
			}

            // ToArray with typeof(Guid) expects Guid elements in the list.
            activityOwningDataItem = (Guid[])activities.ToArray(typeof(Guid));

			return anyChanges;
		}	

		#region context column --> dataitem column restriction
	

		/// <summary>
		/// Get the max length of a column in a table contained in a dataset's
		/// schema. Returns 0 if no activity is given.
		/// </summary>
		private static int GetColumnMaxLength(DataRow activity, string tableName, string colName)
		{
			// Reads MaxLength from the schema of the data set holding the activity row; the table
			// and column must exist, or this throws.
			if (activity != null)
			{
				DataSet ds = activity.Table.DataSet;
				DataTable dt = ds.Tables[tableName];
				DataColumn dc = dt.Columns[colName];
				return dc.MaxLength;
			}
			else
				return 0;
		}

		private static string Truncate(string s, int len)
		{
			// A length of 0 yields an empty string for any non-empty s; s must not be null.
			if (len == -1 || s.Length < len)
				return s;
			else
				return s.Substring(0, len);
		}
		#endregion context column column restriction

		/// <summary>
		/// Merges the <paramref name="sourceContext"/> into the <paramref name="targetContext"/>
		/// in the background, without any dialog interaction.
		/// Only the context attributes that are data items are merged.
		/// </summary>
		/// <param name="activity">The source and target activities for the context parameters.</param>
		/// <param name="sourceContext">The context whose data items are to be copied into the target context.</param>
		/// <param name="targetContext">The context to update.</param>
		/// <param name="mergeToolPreferences">Merge also tool preferences</param>
		public static void MergeToolContexts(DSWorkflow.CActivity activity,
			ContextPropertyCollection sourceContext, ContextPropertyCollection targetContext,
			bool mergeToolPreferences)
		{
			// Only names that match a data item or blackboard item are merged, unless
			// mergeToolPreferences lets every property through.
			BxAssert.ArgNotNull(sourceContext, "sourceContext");
			BxAssert.ArgNotNull(targetContext, "targetContext");

			foreach (DictionaryEntry sourceItem in sourceContext)
			{
				ContextProperty cp = (ContextProperty)sourceItem.Value;
				String paramName = cp.Key;

				// Only update if it is a data item.
				DSWorkflow.CDataItem dataItem = DataItemDSF.FindNamedDataItem(activity, paramName, true);
                if (dataItem == null)
                    dataItem = DataItemDSF.FindNamedBlackboardDataItem(activity, paramName, true);

				if (dataItem != null || mergeToolPreferences)
				{
					// Existing target properties are updated in place, so other holders of the
					// same property object see the new value.
					if (targetContext.ContainsKey(paramName))
					{
						ContextProperty targetContextProperty = targetContext[paramName];
						// avoid "updating" from empty to empty.
						if (targetContextProperty.Value != cp.Value)
						{
							// When the source has no display value, the target's is cleared so a
							// stale display text is not shown next to the new value.
							targetContextProperty.Value = cp.Value;
							if (!cp.HasDisplayValue)
								targetContextProperty.DisplayValue = null;
							else
								targetContextProperty.DisplayValue = cp.DisplayValue;
						}
					}
					else
					{
						// A clone is added so later changes to the source do not alter the target.
						targetContext.Add(cp.Clone());
					}
				}
			}
		}
	}
}
