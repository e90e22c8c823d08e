/*
 * Keeps an ExplorerDataSet consistent: it validates rows, creates profiles, properties and profile
 * tools with default values, walks and renumbers the profile tool tree, deletes rows, and builds
 * and saves tool contexts. Profile tools form a tree through RProfileTool_child relation rows, and
 * mOrder fixes each tool's place among its siblings. Sort needs these orders to be unique, and
 * FixProfileToolOrder renumbers them 0..n-1 at every level. GetProfile expects at most one profile
 * in the dataset. Tool contexts are layered from static config, tool preferences and profile
 * properties, then written back to IPreferences or merged into another context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Basis;
namespace GALDALOR.BRIX.Explorer {
public static class ExplorerDSF {
	/// <summary>
	/// Passes every row of the five tables to its per-row Validate. Only profile tools and relation
	/// rows get checks beyond the null check.
	/// </summary>
	public static void Validate(ExplorerDataSet ds){
		foreach(ExplorerDataSet.CProfile dr in ds.CProfileTable){
			ProfileDSF.Validate(dr);
		}
		foreach(ExplorerDataSet.CProperty dr in ds.CPropertyTable){
			PropertyDSF.Validate(dr);
		}
		foreach(ExplorerDataSet.CProfileTool dr in ds.CProfileToolTable){
			ProfileToolDSF.Validate(dr);
		}
		foreach(ExplorerDataSet.RProfileTool_child dr in ds.RProfileTool_childTable){
			ProfileToolChildDSF.Validate(dr);
		}
		foreach(ExplorerDataSet.CResourceTool dr in ds.CResourceToolTable){
			ResourceToolDSF.Validate(dr);
		}
	}
}
public static class ProfileDSF {
	public static void Validate(ExplorerDataSet.CProfile dr){
		BxAssert.Assert(dr != null, "dr == null");
	}
	/// <summary>
	/// The new row gets a fresh Guid, empty strings for the optional text fields and mActive false.
	/// It is validated before it is added, so a failed check happens before the row enters the
	/// table.
	/// </summary>
	public static ExplorerDataSet.CProfile CreateProfile(ExplorerDataSet ds, string mName, string mVersion){
		ExplorerDataSet.CProfile dr = ds.CProfileTable.NewCProfile();
		dr.C_OID = Guid.NewGuid();
		dr.C_UID = string.Empty;
		dr.mName = mName;
		dr.mVersion = mVersion;
		dr.mActive = false;
		dr.mGroup = string.Empty;
		dr.mServiceId = string.Empty;
		dr.mHelpUrl = string.Empty;
		Validate(dr);
		ds.CProfileTable.AddCProfile(dr);
		return dr;
	}
	/// <summary>
	/// Zero rows, or a null dataset, gives null. One row is returned. Two or more throw
	/// ApplicationException, so every caller assumes a single loaded profile.
	/// </summary>
	public static ExplorerDataSet.CProfile GetProfile(ExplorerDataSet ds){
		if (ds == null)
			return null;
		ExplorerDataSet.CProfileDataTable table = ds.CProfileTable;
		if (table.Rows.Count == 0)
			return null;
		else if (table.Rows.Count == 1)
			return table[0];
		else
			throw new ApplicationException("Can only have one profile loaded at a time.");
	}
	/// <summary>
	/// Select() returns an array snapshot, so rows can be deleted while the loop runs. Rows that
	/// refer to other rows go first: relation rows, then resource tools, then profile tools, which
	/// point at properties and the profile, then properties, then the profile itself.
	/// </summary>
	public static void DeleteProfile(ExplorerDataSet ds){
		foreach (ExplorerDataSet.RProfileTool_child dr in ds.RProfileTool_childTable.Select()) {
			dr.Delete();
		}
		foreach (ExplorerDataSet.CResourceTool dr in ds.CResourceToolTable.Select()) {
			dr.Delete();
		}
		foreach (ExplorerDataSet.CProfileTool dr in ds.CProfileToolTable.Select()) {
			dr.Delete();
		}
		foreach (ExplorerDataSet.CProperty dr in ds.CPropertyTable.Select()) {
			dr.Delete();
		}
		foreach (ExplorerDataSet.CProfile dr in ds.CProfileTable.Select()) {
			dr.Delete();
		}
	}
}
public static class ProfileToolChildDSF {
	public static void Validate(ExplorerDataSet.RProfileTool_child dr){
		BxAssert.Assert(dr != null, "dr == null");
		// Compares the resolved parent and child rows, so a relation from a tool to itself fails
		// the check.
		BxAssert.Assert(dr.rCParent != dr.rCChild, "A profile tool cannot be its own parent.");
	}
	/// <summary>
	/// Only the two foreign keys are set, taken from the tools' C_OID values. The row is validated
	/// before it is added to the table.
	/// </summary>
	public static ExplorerDataSet.RProfileTool_child Create(ExplorerDataSet ds, ExplorerDataSet.CProfileTool parent, ExplorerDataSet.CProfileTool child){
		ExplorerDataSet.RProfileTool_child dr = ds.RProfileTool_childTable.NewRProfileTool_child();
		dr.rParent = parent.C_OID;
		dr.rChild = child.C_OID;
		Validate(dr);
		ds.RProfileTool_childTable.AddRProfileTool_child(dr);
		return dr;
	}
}
public static class ProfileToolDSF {
	public static void Validate(ExplorerDataSet.CProfileTool dr){
		BxAssert.Assert(dr != null, "dr == null");
		// The check runs only when an associated property is set. The tool and that property must
		// then belong to the same profile row.
		ExplorerDataSet.CProperty associatedProperty = dr.rCAssociatedProperty;
		if (associatedProperty != null)
			BxAssert.Assert(dr.rCProfile == associatedProperty.rCProfile, "A ProfileTool can only reference a Property in the same Profile");
	}
	/// <summary>
	/// Returns a parent only when exactly one parent relation exists. A root with none, or a tool
	/// with several, gives null.
	/// </summary>
	public static ExplorerDataSet.CProfileTool GetParent(ExplorerDataSet.CProfileTool profileTool){
		if (profileTool == null) return null;
		ExplorerDataSet.RProfileTool_child[] parents = profileTool.rRParentSet();
		if (parents.Length == 1)
			return parents[0].rCParent;
		else
			return null;
	}
	/// <summary>
	/// Rewrites the parent key of an existing relation only. A tool with no parent relation is left
	/// as it is; no relation is created. Several relations are reported through BxAssert.Fail.
	/// </summary>
	public static void SetParent(ExplorerDataSet.CProfileTool profileTool, Guid parentOID){
		if (profileTool == null) return;
		ExplorerDataSet.RProfileTool_child[] parents = profileTool.rRParentSet();
		if ((parents.Length == 1) && (parents[0].rParent != parentOID))
			parents[0].rParent = parentOID;
		else if (parents.Length > 1)
			BxAssert.Fail("parents.Length > 1");
	}
	/// <summary>
	/// Fills the defaults shared by both public overloads: empty strings, disabled when offline,
	/// order 0. It adds the row without validating, so each caller validates once its links are
	/// complete.
	/// </summary>
	static ExplorerDataSet.CProfileTool CreateProfileToolInternal(ExplorerDataSet ds, string mName, ExplorerDataSet.CProfile profile, ExplorerDataSet.CProperty associatedProperty){
		ExplorerDataSet.CProfileTool dr = ds.CProfileToolTable.NewCProfileTool();
		dr.C_OID = Guid.NewGuid();
		dr.C_UID = string.Empty;
		dr.mName = mName;
		dr.mIcon = string.Empty;
		dr.mCLRType = string.Empty;
		dr.mConfig = string.Empty;
		dr.mServiceId = string.Empty;
		dr.mHelpUrl = string.Empty;
		dr.mReadOnly = false;
		dr.mDisabledWhenOffline = true;
		dr.mUnavailableWhenOffline = false;
		dr.mOrder = 0;
		dr.rCProfile = profile;
		dr.rCAssociatedProperty = associatedProperty;
		ds.CProfileToolTable.AddCProfileTool(dr);
		return dr;
	}
	public static ExplorerDataSet.CProfileTool CreateProfileTool(ExplorerDataSet ds, string mName, ExplorerDataSet.CProfile profile, ExplorerDataSet.CProperty associatedProperty){
		ExplorerDataSet.CProfileTool dr = CreateProfileToolInternal(ds, mName, profile, associatedProperty);
		Validate(dr);
		return dr;
	}
	public static ExplorerDataSet.CProfileTool CreateProfileTool(ExplorerDataSet ds, string mName, ExplorerDataSet.CProfileTool parentProfileTool, ExplorerDataSet.CProperty associatedProperty){
		ExplorerDataSet.CProfileTool dr = CreateProfileToolInternal(ds, mName, parentProfileTool.rCProfile, associatedProperty);
		ProfileToolChildDSF.Create((ExplorerDataSet)dr.Table.DataSet, parentProfileTool, dr);
		// The new relation is already counted, so the tool goes after the existing children. For
		// example, a parent with children at orders 0 and 1 now has three relations, so the new
		// tool gets 3 - 1 = 2.
		dr.mOrder = parentProfileTool.rRChildSet().Length - 1;
		Validate(dr);
		return dr;
	}
	/// <summary>
	/// A SortedList keyed by mOrder returns the tools in ascending order. For example, orders 2, 0,
	/// 1 come back as 0, 1, 2. An equal order throws InvalidOperationException naming both tools.
	/// Empty input gives an empty array.
	/// </summary>
	public static ExplorerDataSet.CProfileTool[] Sort(ExplorerDataSet.CProfileTool[] unsortedList){
		SortedList list = new SortedList();
		foreach (ExplorerDataSet.CProfileTool profileTool in unsortedList) {
			if (list.ContainsKey(profileTool.mOrder)) {
				ExplorerDataSet.CProfileTool duplicated = (ExplorerDataSet.CProfileTool)list[profileTool.mOrder];
				throw new InvalidOperationException("There are multiple profile tools with order = " + profileTool.mOrder + " (" + profileTool.mName + " {" + profileTool.C_OID + "} and " + duplicated.mName + " {" + duplicated.C_OID + "}).");
			}
			list.Add(profileTool.mOrder, profileTool);
		}
		ExplorerDataSet.CProfileTool[] sortedList = new ExplorerDataSet.CProfileTool[list.Count];
		list.Values.CopyTo(sortedList, 0);
		return sortedList;
	}
	/// <summary>
	/// Starts from the profile's first tool and follows the first parent relation upward until it
	/// reaches a tool with no parent. A profile with no tools gives null.
	/// </summary>
	public static ExplorerDataSet.CProfileTool GetRootProfileTool(ExplorerDataSet.CProfile profile){
		ExplorerDataSet.CProfileTool[] profileTools = profile.rCProfileToolSet();
		if (profileTools.Length == 0) return null;
		ExplorerDataSet.CProfileTool result = profileTools[0];
		while (result.rRParentSet().Length > 0) {
			result = result.rRParentSet()[0].rCParent;
		}
		return result;
	}
	/// <summary>
	/// Collects the child rows of the parent's relations and orders them through Sort. Equal orders
	/// among siblings therefore throw here.
	/// </summary>
	public static ExplorerDataSet.CProfileTool[] GetChildProfileToolsInOrder(ExplorerDataSet.CProfileTool parentProfileTool){
		ExplorerDataSet.RProfileTool_child[] children = parentProfileTool.rRChildSet();
		ExplorerDataSet.CProfileTool[] childProfileTools = new ExplorerDataSet.CProfileTool[children.Length];
		for (int childIndex = 0; childIndex < children.Length; childIndex++) {
			childProfileTools[childIndex] = children[childIndex].rCChild;
		}
		return Sort(childProfileTools);
	}
	/// <summary>
	/// Returns -1 for a null parent or one with no children, so highest + 1 is always the next free
	/// order. For example, children at 0 and 4 give 4.
	/// </summary>
	public static int GetHighestChildOrder(ExplorerDataSet.CProfileTool parentProfileTool){
		if (parentProfileTool == null)
			return -1;
		ExplorerDataSet.RProfileTool_child[] children = parentProfileTool.rRChildSet();
		int highestOrder = -1;
		foreach (ExplorerDataSet.RProfileTool_child relation in children) {
			ExplorerDataSet.CProfileTool cpt = relation.rCChild;
			if (cpt.mOrder > highestOrder)
				highestOrder = cpt.mOrder;
		}
		return highestOrder;
	}
	/// <summary>
	/// When GetParent finds no single parent, as for the root, the tool's own order is returned.
	/// </summary>
	public static int GetHighestSiblingOrder(ExplorerDataSet.CProfileTool siblingProfileTool){
		ExplorerDataSet.CProfileTool parent = GetParent(siblingProfileTool);
		if (parent != null)
			return GetHighestChildOrder(parent);
		else
			return siblingProfileTool.mOrder;
	}
	/// <summary>
	/// Returns the first child with the given order, or null when none has it.
	/// </summary>
	public static ExplorerDataSet.CProfileTool GetChildWithOrder(ExplorerDataSet.CProfileTool parentProfileTool, int order){
		if (parentProfileTool == null)
			return null;
		ExplorerDataSet.RProfileTool_child[] children = parentProfileTool.rRChildSet();
		ExplorerDataSet.CProfileTool result = null;
		foreach (ExplorerDataSet.RProfileTool_child relation in children) {
			ExplorerDataSet.CProfileTool cpt = relation.rCChild;
			if (cpt.mOrder == order) {
				result = cpt;
				break;
			}
		}
		return result;
	}
	public static ExplorerDataSet.CProfileTool GetSiblingWithOrder(ExplorerDataSet.CProfileTool siblingProfileTool, int order){
		ExplorerDataSet.CProfileTool parent = GetParent(siblingProfileTool);
		if (parent != null)
			return GetChildWithOrder(parent, order);
		else
			return null;
	}
	/// <summary>
	/// Renumbers the whole tree from the root down. Nothing happens when there is no profile or no
	/// tool.
	/// </summary>
	public static void FixProfileToolOrder(ExplorerDataSet ds){
		ExplorerDataSet.CProfile profile = ProfileDSF.GetProfile(ds);
		if (profile == null) return;
		ExplorerDataSet.CProfileTool rootProfileTool = GetRootProfileTool(profile);
		if (rootProfileTool == null) return;
		FixProfileToolOrder(rootProfileTool);
	}
	/// <summary>
	/// Renumbers children depth-first in their current sort order. For example, orders 0, 3, 7
	/// become 0, 1, 2, and each child's own children are then renumbered. An order is written only
	/// when it differs. Equal orders make Sort throw, so this cannot repair duplicates.
	/// </summary>
	public static void FixProfileToolOrder(ExplorerDataSet.CProfileTool parentProfileTool){
		if ((parentProfileTool == null) || (parentProfileTool.rRChildSet().Length == 0)) return;
		int expectedOrder = 0;
		ExplorerDataSet.CProfileTool[] childProfileTools = GetChildProfileToolsInOrder(parentProfileTool);
		foreach (ExplorerDataSet.CProfileTool childProfileTool in childProfileTools) {
			if (childProfileTool.mOrder != expectedOrder)
				childProfileTool.mOrder = expectedOrder;
			expectedOrder++;
			FixProfileToolOrder(childProfileTool);
		}
	}
	/// <summary>
	/// Counts the levels below the given tool. A leaf gives 0, a tool whose children are all leaves
	/// gives 1, and one more level of grandchildren gives 2.
	/// </summary>
	public static int GetDepth(ExplorerDataSet.CProfileTool parent){
		int depth = 0;
		GetDepthInternal(parent, ref depth);
		return depth;
	}
	static void GetDepthInternal(ExplorerDataSet.CProfileTool parent, ref int depth){
		ExplorerDataSet.RProfileTool_child[] children = parent.rRChildSet();
		if (children.Length == 0) return;
		// Adds one for this tool's level of children, then the deepest result among the children.
		depth++;
		int childDepth = 0;
		foreach (ExplorerDataSet.RProfileTool_child child in children) {
			int currentChildDepth = 0;
			GetDepthInternal(child.rCChild, ref currentChildDepth);
			if (currentChildDepth > childDepth)
				childDepth = currentChildDepth;
		}
		depth += childDepth;
	}
	/// <summary>
	/// A tool that still has children throws InvalidOperationException. Otherwise its resource
	/// tools are deleted first, then the tool itself.
	/// </summary>
	public static void Delete(ExplorerDataSet.CProfileTool profileTool){
		ExplorerDataSet ds = (ExplorerDataSet)profileTool.Table.DataSet;
		ExplorerDataSet.RProfileTool_child[] childRelations = profileTool.rRChildSet();
		if (childRelations.Length > 0) throw new InvalidOperationException("Cannot delete a profile tool with children");
		ExplorerDataSet.CResourceTool[] resourceTools = profileTool.rCResourceToolSet();
		foreach (ExplorerDataSet.CResourceTool resourceTool in resourceTools) {
			resourceTool.Delete();
		}
		profileTool.Delete();
	}
	/// <summary>
	/// Joins names from the root down with '+', following the first parent relation at each step.
	/// For example, root "A", child "B" and grandchild "C" give "A+B+C".
	/// </summary>
	public static string GetQualifiedName(ExplorerDataSet.CProfileTool profileTool){
		ExplorerDataSet.CProfileTool parentProfileTool = null;
		if (profileTool.rRParentSet().Length > 0)
			parentProfileTool = profileTool.rRParentSet()[0].rCParent;
		if (parentProfileTool != null)
			return GetQualifiedName(parentProfileTool) + '+' + profileTool.mName;
		else
			return profileTool.mName;
	}
	/// <summary>
	/// Returns the first tool in table order whose name String.Compare reports as equal. That
	/// compare is case-sensitive. No match gives null.
	/// </summary>
	public static ExplorerDataSet.CProfileTool FindProfileTool(ExplorerDataSet ds, string toolName){
		BxAssert.ArgNotNull(ds, "ds");
		foreach (ExplorerDataSet.CProfileTool pt in ds.CProfileToolTable) {
			if ( String.Compare(pt.mName, toolName) == 0)
			    return pt;
		}
		return null;
	}
}
public static class PropertyDSF {
	public static void Validate(ExplorerDataSet.CProperty dr){
		BxAssert.Assert(dr != null, "dr == null");
	}
	/// <summary>
	/// The history length defaults to 1. Unlike profiles, the row is added before it is validated.
	/// </summary>
	public static ExplorerDataSet.CProperty CreateProperty(ExplorerDataSet ds, string mKey, string mType, ExplorerDataSet.CProfile profile){
		ExplorerDataSet.CProperty dr = ds.CPropertyTable.NewCProperty();
		dr.C_OID = Guid.NewGuid();
		dr.C_UID = string.Empty;
		dr.mKey = mKey;
		dr.mType = mType;
		dr.mHistoryLength = 1;
		dr.mSearcherCLRType = string.Empty;
		dr.mSearcherConfig = string.Empty;
		dr.rCProfile = profile;
		ds.CPropertyTable.AddCProperty(dr);
		Validate(dr);
		return dr;
	}
	/// <summary>
	/// An empty key returns null without searching. Otherwise this is a linear search with an
	/// exact, case-sensitive match.
	/// </summary>
	public static ExplorerDataSet.CProperty GetProperty(ExplorerDataSet.CProfile profile, string key){
		if (key.Length == 0) return null;
		ExplorerDataSet.CProperty[] properties = profile.rCPropertySet();
		foreach (ExplorerDataSet.CProperty property in properties) {
			if (property.mKey == key)
				return property;
		}
		return null;
	}
	/// <summary>
	/// The declared type name is resolved, or String when it is empty. The result is a fresh
	/// property with only a key and a type.
	/// </summary>
	public static ContextProperty GetDefaultValue(ExplorerDataSet.CProperty property){
		PropertyType propertyType = PropertyType.String;
		if (property.mType.Length > 0)
			propertyType = ContextProperty.GetTypeFromName(property.mType);
		ContextProperty defaultValue = null;
		if (defaultValue == null)
			defaultValue = new ContextProperty(property.mKey, propertyType);
		return defaultValue;
	}
	/// <summary>
	/// Layers come in order: the comma-separated static config, then this tool's saved preferences,
	/// then one entry per profile property.
	/// </summary>
	public static ContextPropertyCollection CreateToolContext(IPreferences profilePreferences, ExplorerDataSet.CProfile profile, string toolId, string staticConfig, string C_UID){
		ContextPropertyCollection context = new ContextPropertyCollection();
		context.AddCommaSeparatedContext(staticConfig);
		ContextPropertyCollection toolPreferences = profilePreferences.GetPreferences(toolId);
		context.AddRange(toolPreferences);
		// The empty tool id selects the profile-level preferences. A saved value is used only when
		// its type equals the property's declared type; otherwise the default from GetDefaultValue
		// is added.
		ContextPropertyCollection profilePreferencesCollection = profilePreferences.GetPreferences(string.Empty);
		foreach (ExplorerDataSet.CProperty property in profile.rCPropertySet()) {
			ContextProperty defaultValue = null;
			if (profilePreferencesCollection.ContainsKey(property.mKey)) {
				PropertyType propertyType = PropertyType.String;
				if (property.mType.Length > 0)
					propertyType = ContextProperty.GetTypeFromName(property.mType);
				if (propertyType == profilePreferencesCollection[property.mKey].Type)
					defaultValue = profilePreferencesCollection[property.mKey];
			}
			if (defaultValue == null)
				defaultValue = GetDefaultValue(property);
			context.Add(defaultValue);
		}
		return context;
	}
	/// <summary>
	/// Returns true when at least one preference write or delete reports a change. Keys that are
	/// neither profile properties nor listed user preference keys are ignored.
	/// </summary>
	public static bool SaveToolContextChanges(ContextPropertyCollection context, IPreferences profilePreferences, string[] userPreferenceKeys, ExplorerDataSet.CProfile profile, bool saveProfileProperties, string toolId, string staticConfig, string C_UID){
		BxAssert.ArgNotNull(context, "context");
		BxAssert.ArgNotNull(profilePreferences, "profilePreferences");
		BxAssert.ArgNotNull(profile, "profile");
		// Array.BinarySearch below needs sorted keys. The caller's array is sorted in place.
		if (userPreferenceKeys != null)
			Array.Sort(userPreferenceKeys);
		ContextPropertyCollection staticConfigByName = new ContextPropertyCollection();
		staticConfigByName.AddCommaSeparatedContext(staticConfig);
		bool contextChanged = false;
		foreach (DictionaryEntry entry in context) {
			bool cp = false;
			ContextProperty prop = (ContextProperty)entry.Value;
			string key = prop.Key;
			ExplorerDataSet.CProperty cProperty = GetProperty(profile, key);
			// Profile property
			if (cProperty != null) {
				if (saveProfileProperties) {
					// Clone the property and distribute it to the various
					// history levels.
					ContextProperty history = prop.Clone();
					// The clone is converted to the declared type and stored at profile level,
					// keeping cProperty.mHistoryLength entries.
					history.ConvertType(cProperty.mType);
					cp = profilePreferences.SetPreferenceValue(string.Empty, history, cProperty.mHistoryLength);
				}
			}
				// User preference
			else if ((toolId.Length > 0) && (userPreferenceKeys != null) && (Array.BinarySearch(userPreferenceKeys, key) >= 0)) {
				// A value equal to the static config value removes the stored preference, so the
				// static value applies again. Any other value is stored for the tool with a
				// history of 1.
				if ((staticConfigByName.ContainsKey(key)) && (prop.ValueAsString == staticConfigByName[key].ValueAsString))
					cp = profilePreferences.DeletePreference(toolId, prop.Key);
				else
					cp = profilePreferences.SetPreferenceValue(toolId, prop, 1);
			}
			if (cp)
				contextChanged = true;
		}
		return contextChanged;
	}
	/// <summary>
	/// Copies entries from the source into the target. Profile-property keys are always copied;
	/// other keys only when mergeToolPreferences is true.
	/// </summary>
	public static void MergeToolContexts(ExplorerDataSet.CProfile profile, ContextPropertyCollection sourceContext, ContextPropertyCollection targetContext, bool mergeToolPreferences){
		BxAssert.ArgNotNull(sourceContext, "sourceContext");
		BxAssert.ArgNotNull(targetContext, "targetContext");
		foreach (DictionaryEntry entry in sourceContext) {
			ContextProperty prop = (ContextProperty)entry.Value;
			string key = prop.Key;
			// Tool-specific preferences are only merged to the toolContext when allowed.
			ExplorerDataSet.CProperty cProperty = GetProperty(profile, key);
			if ((cProperty != null) || (mergeToolPreferences)) {
				if (targetContext.ContainsKey(key)) {
					ContextProperty curProp = targetContext[key];
					// The display value follows the new value. It is cleared when the source has
					// none, so a stale display value is not left beside a changed value.
					if (curProp.Value != prop.Value) {
						curProp.Value = prop.Value;
						if (!prop.HasDisplayValue)
							curProp.DisplayValue = null;
						else
							curProp.DisplayValue = prop.DisplayValue;
					}
				}
				else
					targetContext.Add(prop.Clone());
			}
		}
	}
}
}
