using System;
using System.Collections;
using System.Data;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow {
	///<summary>
	///ActivityDSF is a singleton class containing methods that operate on typed instances of <see cref="DSWorkflow.CActivity"/>.
	///This DSF class uses the <see cref="WFDSFUtility"/> class.
	///</summary>
	public static class ActivityDSF {
		///<summary>
		///Validates an instance of <see cref="DSWorkflow.CActivity"/>.
		///</summary>
		///<param name="dr">The instance to validate.</param>
		///<param name="validateExternalRelations">Indicates whether external relations should be validated.</param>
		///<exception cref="InvalidModelException">Thrown when the validation fails.</exception>
		public static void Validate(DSWorkflow.CActivity dr, bool validateExternalRelations) {
			BxAssert.Assert(dr != null, "dr == null");
			WFDSFUtility.AssertValidModel(!dr.C_OID.Equals(Guid.Empty), dr.C_OID, "Cannot have an empty C_OID");
			if (validateExternalRelations) {
				// Only the first parent link is examined. Create passes false before the parent
				// link exists and true after SetParent, so this check runs once the activity is in
				// the tree.
				if (dr.rRParentSet().Length > 0) {
					DSWorkflow.CActivity dr2 = dr.rRParentSet()[0].rCParent;
					WFDSFUtility.AssertValidModel(dr.rCProjectInfo == dr2.rCProjectInfo, dr.C_OID,
						"An activity must have the same project info as its parent.");
				}
			}
		}
		/// <summary>
		/// Returns a string array of internal attribute names for the CActivity. An internal attribute is not exposed in end user property views.
		/// </summary>
		/// <seealso cref="SetInternalAttributesToDefault"/>
		/// <seealso cref="SetInternalAttributes"/>
		public static string[] InternalAttributeNames() {
			// These columns are kept out of user property views. SetInternalAttributesToDefault
			// resets them, and it also clears the last completed time.
			return new String[] { "mOrder", "mRootOID",
        "mOfflineId", 
          "mExecutionState" };
		}
		///<summary>
		///Set the default values of the internal attributes for an instance of <see cref="DSWorkflow.CActivity"/>.
		///</summary>
		///<param name="dr">The instance which attributes should be set to default.</param>
		///<seealso cref="InternalAttributeNames"/>
		///<seealso cref="SetInternalAttributes"/>
		public static void SetInternalAttributesToDefault(DSWorkflow.CActivity dr) {
			dr.mOrder = 0;
			dr.SetmRootOIDNull();
			dr.SetmOfflineIdNull();
			// New activities start in execution state 1. When the activity becomes a project's
			// root, SetProjectInfo copies this value to the project info.
			dr.mExecutionState = 1;
			dr.SetmLastCompletedTimeNull();
		}
		///<summary>
		///Set the default values of the internal attributes for all instances of <see cref="DSWorkflow.CActivity"/> in a <see cref="DSWorkflow.CActivityDataTable"/>.
		///</summary>
		///<param name="dt">The instances which attributes should be set to default.</param>
		///<seealso cref="InternalAttributeNames"/>
		///<seealso cref="SetInternalAttributesToDefault"/>
		public static void SetInternalAttributes(DSWorkflow.CActivityDataTable dt) {
			foreach (DSWorkflow.CActivity dr in dt) {
				SetInternalAttributesToDefault(dr);
			}
		}
		///<summary>
		///Set the default values of the attributes for an instance of <see cref="DSWorkflow.CActivity"/>.
		///</summary>
		///<param name="dr">The instance which attributes should be set to default.</param>
		///<seealso cref="SetAttributes"/>
		public static void SetAttributesToDefault(DSWorkflow.CActivity dr) {
			// This resets the internal attributes too, so calling it on an activity already in a
			// tree clears its order and root OID.
			SetInternalAttributesToDefault(dr);
			dr.mAlias = "";
			dr.mName = "";
			dr.mLongName = "";
			dr.mComment = "";
			dr.mStatus = "";
			dr.mIcon = "";
			dr.mIsMandatory = false;
			dr.mCanReExecute = false;
			dr.mCanAutoComplete = false;
			// Activities can have a work item by default. UpdateResponsibleOnChildActivities stops
			// descending at any activity where this stays true.
			dr.mCanHaveWorkItem = true;
			dr.mEnforceExclExec = false;
			dr.mUnavNoAccess = false;
			dr.mUnavOffline = false;
			dr.mCLRType = "";
			dr.mConfig = "";
			dr.mHelpCLRType = "";
			dr.mWebTool = "";
			dr.mWebConfig = "";
			dr.mWebHelpTool = "";
			dr.mPreConditionCLRType = "";
			dr.mPreConditionConfig = "";
			dr.mPostConditionCLRType = "";
			dr.mPostConditionConfig = "";
			dr.mInTransitionType = 1;
			dr.mOutTransitionType = 1;
			dr.mOutTransitionRule = 1;
			dr.mExecuteAccessServiceId = "";
			dr.mResponsibleName = "";
			dr.mResponsibleId = "";
			dr.mResponsibleUnitName = "";
			dr.mResponsibleUnitId = "";
			dr.SetmDueDateNull();
		}
		/// <summary>
		/// Sets the attributes of a <see cref="DSWorkflow.CActivity"/> instance.
		/// </summary>
		/// <remarks>
		/// All non-null columns must be set, i.e. the attributes "alias", "name", "comment", "icon", "isMandatory", "canReExecute", "canAutoComplete", "CLRType", "config", "helpCLRType", "responsibleName", "responsibleId".
		/// </remarks>
		/// <param name="dr">The instance for which attributes to set.</param>
		/// <param name="alias">The value to set the alias attribute to. It must match the regular expression <see cref="CActivity.MALIAS_REGEXP"/>.</param>
		/// <param name="name">The value to set the name attribute to.</param>
		/// <param name="comment">The value to set the comment attribute to.</param>
		/// <param name="icon">The value to set the icon attribute to.</param>
		/// <param name="isMandatory">The value to set the isMandatory attribute to.</param>
		/// <param name="canReExecute">The value to set the canReExecute attribute to.</param>
		/// <param name="canAutoComplete">The value to set the canAutoComplete attribute to.</param>
		/// <param name="CLRType">The value to set the CLRType attribute to.</param>
		/// <param name="config">The value to set the config attribute to.</param>
		/// <param name="helpCLRType">The value to set the helpCLRType attribute to.</param>
		/// <param name="responsibleName">The value to set the responsibleName attribute to.</param>
		/// <param name="responsibleId">The value to set the responsibleId attribute to.</param>
		/// <seealso cref="SetAttributesToDefault"/>
		public static void SetAttributes(DSWorkflow.CActivity dr, string alias, string name, string comment, string icon, bool isMandatory, bool canReExecute, bool canAutoComplete, string CLRType, string config, string helpCLRType, string responsibleName, string responsibleId, System.DateTime dueDate) {
			// Everything is reset first. Attributes not passed here (long name, status, web and
			// condition settings, transitions, responsible unit) return to defaults, and the order
			// and root OID are cleared.
			SetAttributesToDefault(dr);
			dr.mName = name;
			dr.mAlias = alias;
			dr.mComment = comment;
			dr.mIcon = icon;
			dr.mIsMandatory = isMandatory;
			dr.mCanReExecute = canReExecute;
			dr.mCanAutoComplete = canAutoComplete;
			dr.mCLRType = CLRType;
			dr.mConfig = config;
			dr.mHelpCLRType = helpCLRType;
			dr.mResponsibleName = responsibleName;
			dr.mResponsibleId = responsibleId;

			// DateTime.MinValue, or anything not after it, means there is no due date, and the
			// column is stored as null.
			if (dueDate <= DateTime.MinValue) {
				dr.SetmDueDateNull();
			}
			else {
				dr.mDueDate = dueDate;
			}
		}
		///<summary>
		///Sets the project info relation for an instance of <see cref="DSWorkflow.CActivity"/>.
		///</summary>
		///<remarks>An instance of <see cref="DSWorkflow.CActivity"/> is required to have a parent activity or a project info.
		///</remarks>
		///<param name="dr">The instance for which to set the project info.</param>
		///<param name="parentActivity">The parent activity instance.</param>
		///<param name="projectInfo">The project info instance to relate to.</param>
		public static void SetProjectInfo(DSWorkflow.CActivity dr, DSWorkflow.CActivity parentActivity, DSWorkflow.CProjectInfo projectInfo) {
			// Exactly one of the two must be given. Either the activity takes its project info
			// from its parent, or it becomes the root of the given project.
			BxAssert.Assert(parentActivity == null ^ projectInfo == null, "Either the parent activity or project info must be non-null.");
			if (parentActivity != null) {
				// Because the child inherits the parent's project info, Validate(dr, true) passes
				// once SetParent has linked the two.
				dr.rProjectInfo = parentActivity.rProjectInfo;
			}
			else if (projectInfo != null) {
				dr.rProjectInfo = projectInfo.C_OID;
				// The project info records this activity as its root and mirrors its execution
				// state. In Create that state is still the default 1.
				projectInfo.mRootActivityOID = dr.C_OID;
				projectInfo.mExecutionState = dr.mExecutionState;
			}
		}
    	///<summary>
		///Sets the parent relation for an instance of <see cref="DSWorkflow.CActivity"/>.
		///</summary>
		///<remarks>An instance of <see cref="DSWorkflow.CActivity"/> must have either a parent activity or a project info relation.
		///</remarks>
		///<param name="dr">The instance for which to set the parent.</param>
		///<param name="parent">The desired parent instance of <see cref="DSWorkflow.CActivity"/>.</param>
		///<seealso cref="SetProjectInfo"/>
		public static void SetParent(DSWorkflow.CActivity dr, DSWorkflow.CActivity parent) {
			if (parent != null) {
				// The link must exist before the order is computed. Length then counts the new
				// child, so a parent with three existing children gives order 3 and the new child
				// comes last.
				ActivityChildDSF.Create((DSWorkflow)dr.Table.DataSet, parent, dr);
				dr.mOrder = parent.rRChildSet().Length - 1;
				// This runs after linking, so the search climbs past dr to the top of the tree
				// instead of stopping at dr.
				DSWorkflow.CActivity root = ActivityDSF.FindRoot(dr);
				dr.mRootOID = root.C_OID;
			} else {
				// An activity without a parent is a root, and roots keep a null root OID. The
				// audit filters and LogEvent rely on this.
				dr.SetmRootOIDNull();
			}
		}
		///<summary>
		///Gets the parent instance of an instance of <see cref="DSWorkflow.CActivity"/>.
		///</summary>
		///<param name="activity">The instance for which the parent should be returned.</param>
		///<returns>Parent instance of <see cref="DSWorkflow.CActivity"/>.</returns>
		///<exception cref="BxBase.BxAssertException">
		///Thrown when it does not have exactly one parent.
		///</exception>
		public static DSWorkflow.CActivity GetParent(DSWorkflow.CActivity activity) {
			// Returns null for a null activity and for a root. More than one parent link is
			// treated as a broken model.
			if (activity != null) {
				DSWorkflow.RActivity_child[] parents = activity.rRParentSet();
				if (parents.Length == 1) {
					return parents[0].rCParent;
				} else if (parents.Length > 1) {
					BxAssert.Fail("parents.Length > 1");
				}
			}
			return null;
		}
		public static void SetParent(DSWorkflow.CActivity activity, Guid parentOID) {
			// This only retargets an existing parent link. With no link, nothing is created, and
			// mOrder and mRootOID are left as they were.
			if (activity != null) {
				DSWorkflow.RActivity_child[] parents = activity.rRParentSet();
				if (parents.Length == 1) {
					if (parents[0].rParent != parentOID) {
						parents[0].rParent = parentOID;
					}
				}
				else if (parents.Length > 1) {
					BxAssert.Fail("parents.Length > 1");
				}
			}
		}
		///<summary>
		///Creates a new instance of <see cref="DSWorkflow.CActivity"/>.
		///</summary>
		///<param name="ds">The <see cref="DSWorkflow"/> to which the new instance should belong to.</param>
		///<returns>The new instance.</returns>
		///<seealso cref="Create(DSWorkflow,CActivity,CProjectInfo)"/>
		///<seealso cref="Create(DSWorkflow,CActivity)"/>
		///<seealso cref="Create(DSWorkflow,String,String,String,String,Boolean,Boolean,Boolean,String,String,String,String,String,System.DateTime,CActivity,CProjectInfo)"/>
		public static DSWorkflow.CActivity New(DSWorkflow ds) {
			// The row is created detached and joins the table only through Create(ds, dr).
			DSWorkflow.CActivity dr = ds.CActivityTable.NewCActivity();
			dr.C_OID = Guid.NewGuid();
			dr.C_UID = string.Empty;
			// set non-nullable, non-autoincrement internal attributes, etc.
			dr.mOrder = 0;
			return dr;
		}
		///<summary>
		///Creates a new instance of <see cref="DSWorkflow.CActivity"/>.
		///</summary>
		///<param name="ds">The <see cref="DSWorkflow"/> to which the new instance should belong to.</param>
		///<param name="dr">The new instance.</param>
		///<seealso cref="Create(DSWorkflow,CActivity,CProjectInfo)"/>
		///<seealso cref="Create(DSWorkflow,String,String,String,String,Boolean,Boolean,Boolean,String,String,String,String,String,System.DateTime,CActivity,CProjectInfo)"/>
		public static void Create(DSWorkflow ds, DSWorkflow.CActivity dr) {
			// External relations are not checked here because the parent link is made only later,
			// in SetParent.
			ActivityDSF.Validate(dr, false);
			ds.CActivityTable.AddCActivity(dr);
		}
		///<summary>
		///Creates a new instance of <see cref="DSWorkflow.CActivity"/>.
		///</summary>
		///<remarks>An instance of <see cref="DSWorkflow.CActivity"/> is required to have a parent activity or a project info.
		///</remarks>
		///<param name="ds">The <see cref="DSWorkflow"/> to which the new instance should belong to.</param>
		///<param name="parentActivity">The new instance's parent activity.  If the parent activity is <code>null</code>, there should be a project info parameter.</param>
		///<param name="projectInfo">The new instance's project info. If the project info parameter is <code>null</code>, there should be a parent activity parameter.</param>
		///<returns>The new instance.</returns>
		///<seealso cref="New"/>
		///<seealso cref="Create(DSWorkflow,CActivity)"/>
		///<seealso cref="Create(DSWorkflow,String,String,String,String,Boolean,Boolean,Boolean,String,String,String,String,String,System.DateTime,CActivity,CProjectInfo)"/>
		public static DSWorkflow.CActivity Create(DSWorkflow ds, DSWorkflow.CActivity parentActivity, DSWorkflow.CProjectInfo projectInfo) {
			DSWorkflow.CActivity newActivity = ActivityDSF.New(ds);
			// Attributes and project info are set inside one edit, so the row is complete before
			// it is added to the table.
			newActivity.BeginEdit();
			ActivityDSF.SetAttributesToDefault(newActivity);
			ActivityDSF.SetProjectInfo(newActivity, parentActivity, projectInfo);
			newActivity.EndEdit();
			// Order matters here. The row is added first, then linked to its parent (which sets
			// order and root OID), then validated against that parent.
			ActivityDSF.Create(ds, newActivity);
			ActivityDSF.SetParent(newActivity, parentActivity);
			ActivityDSF.Validate(newActivity, true);
			return newActivity;
		}
		/// <summary>
		/// Creates a new instance of <see cref="DSWorkflow.CActivity"/>.
		/// </summary>
		/// <remarks>
		/// An instance of <see cref="DSWorkflow.CActivity"/> is required to have either a <paramref name="parentActivity"/> or a <paramref name="projectInfo"/>.
		/// All non-null columns must be set, i.e. the <paramref name="alias"/>, <paramref name="name"/>, <paramref name="comment"/>, <paramref name="icon"/>, <paramref name="isMandatory"/>, <paramref name="canReExecute"/>, <paramref name="canAutoComplete"/>, <paramref name="CLRType"/>, <paramref name="config"/>, <paramref name="helpCLRType"/>, <paramref name="responsibleName"/> and <paramref name="responsibleId"/>.
		/// </remarks>
		/// <param name="ds">The <see cref="DSWorkflow"/> to which the new instance should belong to.</param>
		/// <param name="alias">The value to set the alias attribute to. It must match the regular expression <see cref="CActivity.MALIAS_REGEXP"/>.</param>
		/// <param name="name">The value to set the name attribute to.</param>
		/// <param name="comment">The value to set the comment attribute to.</param>
		/// <param name="icon">The value to set the icon attribute to.</param>
		/// <param name="isMandatory">The value to set the isMandatory attribute to.</param>
		/// <param name="canReExecute">The value to set the canReExecute attribute to.</param>
		/// <param name="canAutoComplete">The value to set the canAutoComplete attribute to.</param>
		/// <param name="CLRType">The value to set the CLRType attribute to.</param>
		/// <param name="config">The value to set the config attribute to.</param>
		/// <param name="helpCLRType">The value to set the helpCLRType attribute to.</param>
		/// <param name="responsibleName">The value to set the responsibleName attribute to.</param>
		/// <param name="responsibleId">The value to set the responsibleId attribute to.</param>
		/// <param name="parentActivity">The new instance's parent activity.  If the parent activity is <code>null</code>, there should be a project info parameter.</param>
		/// <param name="projectInfo">The new instance's project info. If the project info parameter is <code>null</code>, there should be a parent activity parameter.</param>
		/// <returns>The new instance.</returns>
		/// <seealso cref="New"/>
		/// <seealso cref="Create(DSWorkflow,CActivity)"/>
		/// <seealso cref="Create(DSWorkflow,CActivity,CProjectInfo)"/>
		public static DSWorkflow.CActivity Create(DSWorkflow ds, string alias, string name, string comment, string icon, bool isMandatory, bool canReExecute, bool canAutoComplete, string CLRType, string config, string helpCLRType, string responsibleName, string responsibleId, DateTime dueDate, DSWorkflow.CActivity parentActivity, DSWorkflow.CProjectInfo projectInfo) {
			DSWorkflow.CActivity newActivity = ActivityDSF.New(ds);
			newActivity.BeginEdit();
			// The sequence is the same as in the other Create. The parent link and root OID come
			// after SetAttributes because SetAttributes would otherwise clear them.
			ActivityDSF.SetAttributes(newActivity, alias, name, comment, icon, isMandatory, canReExecute, canAutoComplete, CLRType, config, helpCLRType, responsibleName, responsibleId, dueDate);
			ActivityDSF.SetProjectInfo(newActivity, parentActivity, projectInfo);
			newActivity.EndEdit();
			ActivityDSF.Create(ds, newActivity);
			ActivityDSF.SetParent(newActivity, parentActivity);
			ActivityDSF.Validate(newActivity, true);
			return newActivity;
		}
		/// <summary>
		/// Follows the parent relation up the tree until there is no parent, i.e. it's a root activity.
		/// </summary>
		/// <param name="activity">An activity which parent relation should be followed up the tree.</param>
		public static DSWorkflow.CActivity FindRoot(DSWorkflow.CActivity activity) {
			// Only the first parent link is followed. A null activity returns null, and an
			// activity without a parent returns itself. The parent chain must not form a cycle, or
			// this never ends.
			DSWorkflow.CActivity parentActivity = activity;
			DSWorkflow.CActivity rootActivity = null;
			while (parentActivity != null) {
				rootActivity = parentActivity;
				DSWorkflow.RActivity_child[] parents = rootActivity.rRParentSet();
				if (parents.Length > 0)
					parentActivity = parents[0].rCParent;
				else
					parentActivity = null; // we don't want to throw an Exception if there is no parent as this is a search
			}
			return rootActivity;
		}
		/// <summary>
		/// Find the root activity in a DSWorkflow dataset.
		/// </summary>
		public static DSWorkflow.CActivity FindRoot(DSWorkflow ds) {
			DSWorkflow.CActivity someActivity = null;
			// Deleted rows are skipped because their current values cannot be read. The search
			// starts from the first remaining row, so with several trees in one dataset the result
			// depends on row order.
			foreach (DSWorkflow.CActivity activity in ds.CActivityTable.Rows) {
				if (activity.RowState != DataRowState.Deleted) {
					someActivity = activity;
					break;
				}
			}
			if (someActivity != null)
				return FindRoot(someActivity);
			else
				return null;
		}
		/// <summary>
		/// Find the root activity belonging to a project info.
		/// </summary>
		public static DSWorkflow.CActivity FindRoot(DSWorkflow.CProjectInfo projectInfo) {
			DSWorkflow.CActivity someActivity = null;
			// Any non-deleted activity of the project will do, since climbing from it reaches the
			// project's root.
			foreach (DSWorkflow.CActivity activity in ((DSWorkflow)projectInfo.Table.DataSet).CActivityTable.Rows) {
				if (activity.RowState != DataRowState.Deleted && activity.rProjectInfo == projectInfo.C_OID) {
					someActivity = activity;
					break;
				}
			}
			if (someActivity != null)
				return FindRoot(someActivity);
			else
				return null;
		}
		/// <summary>
		/// Find an activity, provided that there is ONLY one - otherwise return null.
		/// If there are more than one, you have to specify which using for example
		/// FindRoot(workflow row).
		/// </summary>
		public static DSWorkflow.CActivity FindNamedActivity(DSWorkflow ds, string name) {
			// Returns null when no row matches or when several do. DataTable.Select ignores
			// deleted rows.
			DataRow[] rows = ds.CActivityTable.Select("mName='" + EscapeFilterValue(name) + "'");
			if (rows.Length == 1)
				return (DSWorkflow.CActivity)rows[0];
			else
				return null;
		}
		/// <summary>
		/// Find an activity based on it's alias
		/// </summary>
		public static DSWorkflow.CActivity FindActivityByAlias(DSWorkflow ds, string alias) {
			DataRow[] rows = ds.CActivityTable.Select("mAlias='" + EscapeFilterValue(alias) + "'");
			if (rows.Length == 1)
				return (DSWorkflow.CActivity)rows[0];
			else
				return null;
		}
		/// <summary>
		/// Doubles single quotes for a filter literal. For example, O'Neil becomes O''Neil, giving
		/// mName='O''Neil'.
		/// </summary>
		private static string EscapeFilterValue(string value) {
			if (value == null)
				return null;
			return value.Replace("'", "''");
		}
		/// <summary>
		/// Calculates the depth of the activity hierarchy below the given activity.
		/// </summary>
		public static int GetProcessDepth(DSWorkflow.CActivity parentElement) {
			// A leaf gives 0. The chain root -> A -> B gives 2: one level for root's children plus
			// one for A's.
			int depth = 0;
			GetProcessDepthInternal(parentElement, ref depth);
			return depth;
		}
		private static void GetProcessDepthInternal(DSWorkflow.CActivity parentElement, ref int depth) {
			DSWorkflow.RActivity_child[] children = parentElement.rRChildSet();
			if (children.Length == 0)
				return;
			// Increase the depth as the current parent will be drawn with some amount of space
			depth++;
			int deepestChildDepth = 0;
			DSWorkflow.CActivity child;
			foreach (DSWorkflow.RActivity_child rActivityChild in children) {
				int childDepth = 0;
				child = rActivityChild.rCChild;
				GetProcessDepthInternal(child, ref childDepth);
				if (childDepth > deepestChildDepth)
					deepestChildDepth = childDepth;
			}
			depth += deepestChildDepth;
		}
		/// <summary>
		/// Put the Childs into a sorted list that sorts the CActivities on order. If several children
		/// have the same order, each following one is placed at the next free order.
		/// </summary>
		/// <param name="parentElement">The parent item</param>
		/// <returns>A sorted list containing Key: order Value: the activity</returns>
		public static SortedList GetSortedChilds(DSWorkflow.CActivity parentElement) {
			DSWorkflow.RActivity_child[] children = parentElement.rRChildSet();
			// A key collision moves the later child up. Orders 0, 1, 1, 2 become keys 0, 1, 2, 3,
			// with ties kept in relation order. The list is a snapshot that later deletes do not
			// change.
			SortedList sortedChilds = new SortedList(children.Length);
			DSWorkflow.CActivity child;
			int order;
			foreach (DSWorkflow.RActivity_child activityChildRef in children) {
				child = activityChildRef.rCChild;
				order = child.mOrder;
				// If the order already exist, we increase it with one...
				while (sortedChilds.ContainsKey(order)) {
					order++;
				}
				sortedChilds.Add(order, child);
			}
			return sortedChilds;
		}
		/// <summary>
		/// Gets the child activity with the highest order.
		/// If there are no children, returns -1.
		/// </summary>
		/// <param name="parentActivity">the parent activity.</param>
		/// <returns>The highest order.</returns>
		public static int GetHighestChildOrder(DSWorkflow.CActivity parentActivity) {
			if (parentActivity == null)
				return -1;
			DSWorkflow.RActivity_child[] children = parentActivity.rRChildSet();
			int highestOrder = -1;
			DSWorkflow.CActivity child;
			foreach (DSWorkflow.RActivity_child rarChild in children) {
				child = rarChild.rCChild;
				if (child.mOrder > highestOrder) {
					highestOrder = child.mOrder;
				}
			}
			return highestOrder;
		}
		/// <summary>
		/// Gets the sibling activity with the highest order.
		/// If there are no siblings, returns -1.
		/// </summary>
		/// <param name="siblingActivity">the sibling activity.</param>
		/// <returns>The highest order.</returns>
		public static int GetHighestSiblingOrder(DSWorkflow.CActivity siblingActivity) {
			return ActivityDSF.GetHighestChildOrder(ActivityDSF.GetParent(siblingActivity));
		}
		/// <summary>
		/// Sequentially iterates the CActivities of the children of the parent activity and checks
		/// if it has an order equal to the specified order. If such an activity is found it stops iterating and returns the activity.
		/// Note that if there are several siblings with the same order, 'the first found' will NOT be returned.
		/// </summary>
		/// <param name="parentActivity">The activity which children will be checked for the specified order.</param>
		/// <param name="order">Activity order that should be found.</param>
		/// <returns>The first sibling with the specified order (a better description would be; 'a sibling' with specific order)
		/// or null if it cannot be found.</returns>
		public static DSWorkflow.CActivity GetChildWithOrder(DSWorkflow.CActivity parentActivity, int order) {
			if (parentActivity == null)
				return null;
			DSWorkflow.RActivity_child[] children = parentActivity.rRChildSet();
			DSWorkflow.CActivity child;
			DSWorkflow.CActivity returnValue = null;
			foreach (DSWorkflow.RActivity_child rarChild in children) {
				child = rarChild.rCChild;
				if (child.mOrder == order) {
					returnValue = child;
					break;
				}
			}
			return returnValue;
		}
		/// <summary>
		/// Sequentially iterates the CActivities that are siblings to the specified activity and checks
		/// if it has an order equal to the specified order. If such an activity is found it stops iterating and returns the activity.
		/// Note that if there are several siblings with the same order, 'the first found' will NOT be returned.
		/// </summary>
		/// <param name="siblingActivity">The activity which siblings (of the same parent) will be checked for the specified order.</param>
		/// <param name="order">Activity order that should be found.</param>
		/// <returns>The first sibling with the specified order (a better description would be; 'a sibling' with specific order)
		/// or null if it cannot be found.</returns>
		public static DSWorkflow.CActivity GetSiblingWithOrder(DSWorkflow.CActivity siblingActivity, int order) {
			return ActivityDSF.GetChildWithOrder(ActivityDSF.GetParent(siblingActivity), order);
		}
		/// <summary>
		/// Find a relative sibling to the activity and swaps that siblings order with the activity order.
		/// </summary>
		/// <param name="act">the activity that should change order.</param>
		/// <param name="delta">the direction the activity should be moved, -1 for up -- 1 for down</param>
		/// <returns>true if an order was swapped, otherwise false</returns>
		public static bool FindRelativeSiblingAndSwapOrder(DSWorkflow.CActivity act, int delta) {
			DSWorkflow.CActivity neighbour = GetRelativeSibling(act, delta);
			if (neighbour == null)
				return false;
			// Swap orders
			int temp = act.mOrder;
			// Only the two orders are exchanged. Gaps and duplicates elsewhere are kept.
			act.mOrder = neighbour.mOrder;
			neighbour.mOrder = temp;
			return true;
		}
		/// <summary>
		/// Gets a relative sibling to the activity.
		/// </summary>
		/// <param name="act">the activity whose relative it should be.</param>
		/// <param name="delta">the direction the activity should be moved, -1 for up -- 1 for down</param>
		/// <returns>The sibling or null if it could not be found.</returns>
		public static DSWorkflow.CActivity GetRelativeSibling(DSWorkflow.CActivity act, int delta) {
			// For an activity without a parent this is -1, so the loop does not run and null is
			// returned.
			int highestOrder = ActivityDSF.GetHighestSiblingOrder(act);
			DSWorkflow.CActivity neighbour = null;
			// Gaps are skipped. With sibling orders 0, 2 and 5, moving down (delta 1) from 2 tries
			// 3 and 4 before finding 5. The search stops below 0 or past the highest order.
			int neighbourOrder = act.mOrder + delta;
			while (neighbour == null
				&& neighbourOrder >= 0
				&& neighbourOrder <= highestOrder) {
				neighbour = ActivityDSF.GetSiblingWithOrder(act, neighbourOrder);
				neighbourOrder += delta;
			}
			return neighbour;
		}
		/// <summary>
		/// Fixes the mOrder of all parentActivity's children to make sure the activity
		/// always starts with mOrder = 0 and progresses sequentially by 1
		/// </summary>
		public static void FixProcessOrder(DSWorkflow ds) {
			DSWorkflow.CActivity root = ActivityDSF.FindRoot(ds);
			if (root == null)
				return;
			ActivityDSF.FixProcessOrder(root);
		}
		/// <summary>
		/// Fixes the mOrder of all parentActivity's children to make sure the activity
		/// always starts with mOrder = 0 and progresses sequentially by 1
		/// </summary>
		public static void FixProcessOrder(DSWorkflow.CActivity parentActivity) {
			// Each level is renumbered from 0 in sorted order, then the method recurses into the
			// children. Child orders 3, 3, 7 become 0, 1, 2.
			if (parentActivity == null || parentActivity.rRChildSet().Length == 0)
				return;
			DSWorkflow.CActivity child;
			int counter = 0;
			SortedList childSet = ActivityDSF.GetSortedChilds(parentActivity);
			foreach (DictionaryEntry childEntry in childSet) {
				child = childEntry.Value as DSWorkflow.CActivity;
				BxAssert.ArgNotNull(child, "An child activity to " + parentActivity.mName + " was null!!");
				// Rows already at the right order are not written to.
				if (child.mOrder != counter)
					child.mOrder = counter;
				counter++;
				ActivityDSF.FixProcessOrder(child);
			}
		}
		/// <summary>
		/// Update the attributes on an activity that is related to its responsible.
		/// </summary>
		public static void UpdateResponsible(DSWorkflow.CActivity activity, string responsibleName, string responsibleId, string comment, string userName, string userId, string ouName, string ouAlias) {
			// The comparison is case-insensitive. Reassigning to the same responsible changes
			// nothing, adds no comment and writes no audit entry.
			if (String.Compare(activity.mResponsibleId, responsibleId, true) == 0)
				return;
			// This check comes before any change, so an offline activity is left untouched when it
			// throws.
			if (ActivityDSF.IsCheckedOut(activity))
				throw new WorkflowException(
					"Cannot reassign an activity that is offline", activity.C_OID);
			activity.mResponsibleName = responsibleName;
			activity.mResponsibleId = responsibleId;
			activity.mResponsibleUnitName = ouName;
			activity.mResponsibleUnitId = ouAlias;
			ActivityDSF.UpdateComment(activity, comment);
			// For responsibleId u1 and comment late, the audit description is "Responsible: u1.
			// late".
			String description = "Responsible: " + responsibleId + ". " + comment;
			AuditLogEntryDSF.LogEvent(activity, "Reassign", userName, userId, description);
		}
		/// <summary>
		/// Update the attributes on an activity and it's children that is related to its responsible.
		/// Does not update the child, if the child have it's own workitem.
		/// </summary>
		public static void UpdateResponsibleOnChildActivities(DSWorkflow.CActivity activity, string responsibleName, string responsibleId, string comment, string userName, string userId, string ouName, string ouAlias) {
			// Each updated activity gets its own comment and audit entry. An early return here for
			// an unchanged responsible does not stop the descent into children.
			UpdateResponsible(activity, responsibleName, responsibleId, comment, userName, userId,
				ouName, ouAlias);

			DSWorkflow.RActivity_child rarChild;
			DSWorkflow.CActivity child;
			DSWorkflow.RActivity_child[] children = activity.rRChildSet();
			// If a descendant is checked out, the exception leaves earlier activities already
			// changed.
			for (int i = 0; i < children.Length; i++) {
				rarChild = children[i];
				child = rarChild.rCChild;
				// A child that can have a work item keeps its responsible, and so does its whole
				// subtree.
				if (!child.mCanHaveWorkItem)
					ActivityDSF.UpdateResponsibleOnChildActivities(child, responsibleName,
						responsibleId, comment, userName, userId, ouName, ouAlias);
			}
		}
		/// <summary>
		/// Note: you cannot delete a complex activity
		/// </summary>
		public static void Delete(DSWorkflow.CActivity activity) {
			DSWorkflow ds = (DSWorkflow)activity.Table.DataSet;
			// Only leaves can be deleted. DeleteHierarchy removes a whole subtree bottom-up.
			DSWorkflow.RActivity_child[] children = activity.rRChildSet();
			if (children.Length > 0)
				throw new System.InvalidOperationException("Cannot delete a complex activity (i.e. an activity with children)");
			// Dependent rows go before the activity row: the work item, data items with their
			// producer links, flows in both directions, resource tools, and then the parent link.
			WorkItemDSF.DeleteWorkItem(activity);

			// Each set is read into an array first, so deleting rows does not disturb the loop.
			DSWorkflow.CDataItem[] dataItems = activity.rCDataItemSet();
			DSWorkflow.CDataItem dataItem;
			foreach (DSWorkflow.CDataItem cdiDataItem in dataItems) {
				dataItem = cdiDataItem;
				DataItemProducingDSF.DeleteProducerRelation(dataItem);
				dataItem.Delete();
			}
			DSWorkflow.AFlow[] successorConns = activity.rAFlow_SuccessorSet();
			DSWorkflow.AFlow inConn;
			foreach (DSWorkflow.AFlow aflSuccessorSet in successorConns) {
				inConn = aflSuccessorSet;
				inConn.Delete();
			}
			DSWorkflow.AFlow[] predecessorConns = activity.rAFlow_PredecessorSet();
			DSWorkflow.AFlow outConn;
			foreach (DSWorkflow.AFlow aflPredecessorSet in predecessorConns) {
				outConn = aflPredecessorSet;
				outConn.Delete();
			}
			DSWorkflow.CResourceTool[] resourceTools = activity.rCResourceToolSet();
			DSWorkflow.CResourceTool resourceTool;
			foreach (DSWorkflow.CResourceTool crtResourceToolSet in resourceTools) {
				resourceTool = crtResourceToolSet;
				resourceTool.Delete();
			}
			// Remaining siblings keep their orders, which leaves a gap. FixProcessOrder closes it.
			DSWorkflow.RActivity_child[] parentChildRef = activity.rRParentSet();
			if (parentChildRef.Length > 0)
				parentChildRef[0].Delete();
			activity.Delete();
		}
		/// <summary>
		/// Deletes an activity together with all its descendants.
		/// </summary>
		public static void DeleteHierarchy(DSWorkflow.CActivity activity) {
			// Create a snapshot of the sorted children so we are able to iterate it
			// when the RActivity_childRow objects have been deleted.
			SortedList childrenSorted = GetSortedChilds(activity);
			// Children are deleted first so that every Delete call sees a leaf.
			for (int i = 0; i < childrenSorted.Count; i++) {
				DSWorkflow.CActivity child = (DSWorkflow.CActivity)childrenSorted.GetByIndex(i);
				DeleteHierarchy(child);
			}
			Delete(activity);
		}
		public static void SetActivityAsNewRoot(DSWorkflow.CActivity activity) {
			// The activity must have a parent link, which FindByrChild looks up by child OID. The
			// activity's project info and order are not changed.
			activity.SetmRootOIDNull();
			DSWorkflow ds = (DSWorkflow)activity.Table.DataSet;
			DSWorkflow.RActivity_child rarChild = ds.RActivity_childTable.FindByrChild(activity.C_OID);
			rarChild.Delete();
			// Passing false keeps this activity's own root OID null, as for any root. All its
			// descendants get its OID.
			ActivityDSF.SetRootOID(activity, activity.C_OID, false);
		}
		private static void SetRootOID(DSWorkflow.CActivity activity, Guid rootOID, bool setRootForThis) {
			if (setRootForThis)
				activity.mRootOID = rootOID;

			// Create a snapshot of the sorted children so we are able to iterate it
			// when deep-hierarchy calls change the DataSet.
			SortedList childrenSorted = ActivityDSF.GetSortedChilds(activity);
			for (int i = 0; i < childrenSorted.Count; i++) {
				DSWorkflow.CActivity child = (DSWorkflow.CActivity)childrenSorted.GetByIndex(i);
				SetRootOID(child, rootOID, true);
			}
		}
		public static void UpdateDataItems(DSWorkflow ds, DSWorkflow.CActivity activity, DSWorkflow.CDataItem[] dataItems) {
			DSWorkflow.CDataItemDataTable dataItemTable = ds.CDataItemTable;
			DSWorkflow.CDataItem dataItem, updatedDataItem;
			// Only usage types 4, 5 and 1 are copied into the row with the same OID in ds, and
			// other items are ignored. Each item must belong to the activity, and its OID must
			// exist in ds.
			foreach (DSWorkflow.CDataItem di in dataItems) {
				updatedDataItem = di;
				BxAssert.Assert(updatedDataItem.rActivity.Equals(activity.C_OID), "Data item does not belong to activity.");
				if (updatedDataItem.mUsageType == 4
					|| updatedDataItem.mUsageType == 5
					|| updatedDataItem.mUsageType == 1) {
					dataItem = dataItemTable.FindByC_OID(updatedDataItem.C_OID);
					// Values are written only when they differ.
					if (dataItem.mValue != updatedDataItem.mValue)
						dataItem.mValue = updatedDataItem.mValue;
					if (dataItem.mDisplayValue != updatedDataItem.mDisplayValue)
						dataItem.mDisplayValue = updatedDataItem.mDisplayValue;
				}
			}
		}
		private static void UpdateUsingDataItem(DSWorkflow.CDataItem producingDataItem, DSWorkflow.CDataItem usingDataItem) {
			// The types must match according to DataItemDSF.TypesEqual. Otherwise the exception
			// names the using item and both types.
			if (!DataItemDSF.TypesEqual(producingDataItem.mType, usingDataItem.mType)) {
				throw new InvalidModelException("Value in the using data item is of different type than in the producing data item.  DataItem '" +
					usingDataItem.mName + "' had the type '" + usingDataItem.mType + "', but the type '" + producingDataItem.mType + "' was expected",
					usingDataItem.C_OID);
			}
			//Update the value if it has changed
			if (usingDataItem.mValue != producingDataItem.mValue)
				usingDataItem.mValue = producingDataItem.mValue;
			if (usingDataItem.mDisplayValue != producingDataItem.mDisplayValue)
				usingDataItem.mDisplayValue = producingDataItem.mDisplayValue;
		}
		/// <summary>
		/// Push data item values to all using data items. Only continue pushing along the chain if mUsageType is "Bounded".
		/// </summary>
		private static void PushDataItemValueToUsers(DSWorkflow.CDataItem producingDataItem, bool firstLevel) {
			// The first level always pushes. Beyond it, the chain continues only through using
			// items with usage type 1. Such items must not loop back to each other, or the
			// recursion never ends.
			if (!firstLevel && producingDataItem.mUsageType != 1) {
				return;
			}
			DSWorkflow.CDataItem usingDataItem;
			DSWorkflow.RDataItem_producing producingDataItemRelation;
			DSWorkflow.RDataItem_producing[] usingDataItemRelations = producingDataItem.rRUsingSet();
			for (int i = 0; i < usingDataItemRelations.Length; i++) {
				producingDataItemRelation = usingDataItemRelations[i];
				usingDataItem = producingDataItemRelation.rCUsing;
				// A using item is updated before its own users, so each level passes on the value
				// it just received.
				UpdateUsingDataItem(producingDataItem, usingDataItem);
				PushDataItemValueToUsers(usingDataItem, false);
			}
		}
		/// <summary>
		/// Every data item of the activity is pushed, whatever its usage type.
		/// </summary>
		public static void PushDataItemValuesToUsers(DSWorkflow.CActivity activity) {
			DSWorkflow.CDataItem producingDataItem;
			DSWorkflow.CDataItem[] producingDataItems = activity.rCDataItemSet();
			for (int i = 0; i < producingDataItems.Length; i++) {
				producingDataItem = producingDataItems[i];
				PushDataItemValueToUsers(producingDataItem, true);
			}
		}
		public static void PullDataItemValuesFromProducers(DSWorkflow.CActivity activity) {
			DSWorkflow.CDataItem usingDataItem;
			DSWorkflow.RDataItem_producing producingDataItemRelation;
			DSWorkflow.CDataItem[] dataItems = activity.rCDataItemSet();
			for (int i = 0; i < dataItems.Length; i++) {
				usingDataItem = dataItems[i];
				// Items with usage type 2 or 4 never pull. With several producers, the last one in
				// relation order wins. Pulling reaches only one level, unlike pushing.
				if (usingDataItem.mUsageType != 2 && usingDataItem.mUsageType != 4) {
					DSWorkflow.RDataItem_producing[] producingDataItemRelations = usingDataItem.rRProducingSet();
					for (int j = 0; j < producingDataItemRelations.Length; j++) {
						producingDataItemRelation = producingDataItemRelations[j];
						UpdateUsingDataItem(producingDataItemRelation.rCProducing, usingDataItem);
					}
				}
			}
		}
		///<summary>
		/// Updates the name, long name, comment and status attriubutes of one <see cref="DSWorkflow.CActivity"/>
		/// instance with the values from another instance.
		///</summary>
		///<remarks>
		/// If there are any CanBeChangedByUser or CanBeChangedByResponsible attributes, this should be moved to the template instead
		/// of user instance and not put in this function.
		///</remarks>
		public static void UpdateUserEditableAttributes(DSWorkflow.CActivity activityTarget, DSWorkflow.CActivity activitySource) {
			ActivityDSF.UpdateUserEditableAttributes(activityTarget, activitySource.mName, activitySource.mLongName, activitySource.mComment, activitySource.mStatus);
		}
		///<summary>
		/// Specialized version of <see cref="UpdateUserEditableAttributes(DSWorkflow.CActivity,DSWorkflow.CActivity)"/>.
		///</summary>
		public static void UpdateUserEditableAttributes(DSWorkflow.CActivity activity, string name, string longName, string comment, string status) {
			// One edit wraps all four changes, so the row change is raised once, at EndEdit.
			activity.BeginEdit();
			activity.mComment = comment;
			activity.mName = name;
			activity.mLongName = longName;
			activity.mStatus = status;
			activity.EndEdit();
		}
		public static Guid[] GetActivityIds(DSWorkflow.CActivity[] activities) {
			// An empty input gives an empty array. A null array throws.
			Guid[] activityIds = new Guid[activities.Length];
			if (activityIds.Length == 0)
				return activityIds;
			for (int i = 0; i < activities.Length; i++) {
				activityIds[i] = activities[i].C_OID;
			}
			return activityIds;
		}
		/// <summary>
		/// Finds all role map activities in the data set linked to the role given
		/// </summary>
		/// <param name="ds">the data set to find the activities in</param>
		/// <param name="role">the role, which activities to find</param>
		public static Guid[] FindActivitiesUsingRole(DSWorkflow ds, DSWorkflow.CRole role, bool addReassignedActivities) {
			ArrayList arr = new ArrayList();
			// Matches activities whose default role is this role. With addReassignedActivities
			// false, only those still held by the role's responsible, or with no responsible, are
			// returned.
			foreach (DSWorkflow.CActivity activity in ds.CActivityTable) {
				if (activity.RowState == DataRowState.Deleted)
					continue;
				if ((!activity.IsrDefaultRoleNull()) && (activity.rCDefaultRole.C_OID == role.C_OID)) {
					if (addReassignedActivities || (activity.mResponsibleId == role.mResponsibleId) ||
						(activity.mResponsibleId.Length == 0)) {
						arr.Add(activity.C_OID);
					}
				}
			}
			return (Guid[])arr.ToArray(typeof(Guid));
		}
		/// <summary>
		/// Update the responsible user of all activities using a role map based
		/// </summary>
		/// <param name="role">the role</param>
		public static void SetResponsibleUsingRoleMap(DSWorkflow ds, DSWorkflow.CRole role) {
			// This overwrites every activity of the role, reassigned or not. Only the name and id
			// change. The responsible unit fields stay as they are, no audit entry is written, and
			// checked-out activities are not excluded.
			Guid[] ids = FindActivitiesUsingRole(ds, role, true);
			DSWorkflow.CActivity activity;
			foreach (Guid id in ids) {
				activity = ds.CActivityTable.FindByC_OID(id);
				activity.mResponsibleName = role.mResponsibleName;
				activity.mResponsibleId = role.mResponsibleId;
			}
		}
		public static void UpdateComment(DSWorkflow.CActivity activity, string comment) {
			// A null or empty comment leaves the existing comment as it is.
			if (string.IsNullOrEmpty(comment)) {
				return;
			}
			// When there is no earlier comment, the new one is stored exactly as given, trailing
			// line breaks included.
			if (string.IsNullOrEmpty(activity.mComment)) {
				activity.mComment = comment;
			}
			else {
				// The newest comment goes first. Its trailing line breaks are removed so exactly
				// one separates it from older text: "new" + NewLine + NewLine before "old" gives
				// "new" + NewLine + "old".
				while (comment.EndsWith(Environment.NewLine)) {
					comment = comment.Substring(0, comment.Length - Environment.NewLine.Length);
				}
				activity.mComment = comment + Environment.NewLine + activity.mComment;
			}
		}
		/// <summary>
		/// Checks to see if an activity is the root activity in a hierarchy
		/// </summary>
		public static bool IsRoot(DSWorkflow.CActivity activity) {
			if (activity == null)
				return false;
			DSWorkflow ds = activity.Table.DataSet as DSWorkflow;
			// The activity is compared with FindRoot(ds), so with several trees in one dataset
			// only one root is recognised.
			DSWorkflow.CActivity root = ActivityDSF.FindRoot(ds);
			if (root == null)
				return false;
			return root.C_OID == activity.C_OID;
		}
		/// <summary>
		/// Find activites in workflow dataset whose initial responsible user has been re-assigned
		/// </summary>
		/// <param name="ds">the dataset whose activities are to be searched</param>
		/// <returns>An array of ids of all activities with re-assigned responsibility</returns>
		public static Guid[] GetReassignedRoleBasedActivities(DSWorkflow ds) {
			ArrayList changedItemIds = new ArrayList();
			foreach (DSWorkflow.CActivity activity in ds.CActivityTable.Rows) {
				if (activity.RowState != DataRowState.Deleted && activity.rCDefaultRole != null) {
					if (activity.mResponsibleId != activity.rCDefaultRole.mResponsibleId) changedItemIds.Add(activity.C_OID);
				}
			}
			return (Guid[])changedItemIds.ToArray(typeof(Guid));
		}
		/// <summary>
		/// Builds the name of an activity qualified with the names of all its ancestors, separated by '+'.
		/// </summary>
		/// <param name="activity">the activity whose qualified name is wanted</param>
		/// <returns>The qualified name of the activity</returns>
		public static string GetQualifiedName(DSWorkflow.CActivity activity) {
			DSWorkflow.CActivity parent = null;
			// Ancestor names come first. A root Main with child Design and grandchild Review gives
			// "Main+Design+Review".
			if (activity.rRParentSet().Length > 0) parent = activity.rRParentSet()[0].rCParent;
			if (parent != null) return GetQualifiedName(parent) + "+" + activity.mName;
			return activity.mName;
		}

		/// <summary>
		/// Checks if this activity has been checked out
		/// </summary>
		/// <param name="activity">
		/// the activity to check if it has been checked out
		/// </param>
		/// <returns>
		/// True if the activity's execution state is OfflineCheckout
		/// </returns>
		public static bool IsCheckedOut(DSWorkflow.CActivity activity) {
			if (activity.mExecutionState == (int)ExecutionStateEnum.CheckedOut)
				return true;

			return false;
		}
	}
}
