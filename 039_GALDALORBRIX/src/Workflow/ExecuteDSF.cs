/*
 * Moves workflow activities between the execution states NotStarted, Started, Suspended, Completed
 * and Terminated, and keeps related activities and flows in step. Each public action first runs
 * its matching CheckCan method, which reports a message and an error type, and throws
 * ExecutionException if that check fails. It then cascades the change to children or parents and
 * writes the new state between BeginEdit and EndEdit. It also mirrors the state into the project
 * status for a root activity, writes an audit entry and re-signals the flows. TriggerOutgoingFlow
 * sets each flow's SuccessorCanStart and SuccessorCanFinish flags from the predecessor's state,
 * and CheckOrderDependencies reads them for the successor, so the state must be written before the
 * flows are triggered.
 */
using System;
using System.Collections;
using System.Data;
using System.Security.Principal;
using GALDALOR.BRIX.Basis;
using CActivity = GALDALOR.BRIX.Workflow.DSWorkflow.CActivity;
using AFlow = GALDALOR.BRIX.Workflow.DSWorkflow.AFlow;
using RActivity_child = GALDALOR.BRIX.Workflow.DSWorkflow.RActivity_child;
using CDataItem = GALDALOR.BRIX.Workflow.DSWorkflow.CDataItem;

namespace GALDALOR.BRIX.Workflow
{
  public static class ExecuteDSF
  {
    private static bool IsInRole(IPrincipal principal, string role)
    {
      if (principal != null && !string.IsNullOrEmpty(role) && BasisCommon.UseBrixSecurityAuth)
        return principal.IsInRole(role);
      return true;
    }

    /// <summary>
    /// Copies the activity's new execution state into the project status, but only for a top-level
    /// activity (one with no parent). Call it after mExecutionState has been written, because the
    /// new value is read from the activity itself and oldState is only used for comparison.
    /// </summary>
    private static void UpdateProjectInfoForStateChange(CActivity activity, ExecutionStateEnum oldState)
    {
      if(activity == null)
        return;

      if(ActivityDSF.GetParent(activity) == null)
      {
        // The status is overwritten only when it is empty or still equals the old state's name, so
        // a status set to something else is left untouched. Example: status "Started", old state
        // Started, new state Completed gives "Completed". A move back to NotStarted stores an
        // empty string rather than "NotStarted", so the empty-status branch will accept the next
        // change.
        if(activity.rCProjectInfo.mStatus.Length == 0 ||
          activity.rCProjectInfo.mStatus == oldState.ToString())
        {
          ExecutionStateEnum newState = (ExecutionStateEnum)activity.mExecutionState;
          if(newState != ExecutionStateEnum.NotStarted)
            activity.rCProjectInfo.mStatus = newState.ToString();
          else
            activity.rCProjectInfo.mStatus = String.Empty;
        }
      }
    }

    // Public methods
    public static bool CanStart(CActivity activity, string userId, ISecurityAuth auth, bool checkPreCondition, bool checkDataitems,
      out string errorMessage, out ExecutionErrorTypeEnum errorType)
    {
      // Always asks that the whole parent chain can be started as well. A null auth turns the
      // permission check off inside CheckCanStart.
      return CheckCanStart(activity, userId, true, checkPreCondition, checkDataitems, auth, out errorMessage, out errorType);
    }

    public static void Start(CActivity activity, string userName, string userId, ISecurityAuth auth)
    {
      string errorMessage;
      ExecutionErrorTypeEnum errorType;

      // Passes false for both the parent check and the permission check on this activity.
      // Ancestors are handled by StartParent below, which still checks their permission with auth
      // when auth is not null. The template, state, re-execute, order-dependency, data-binding and
      // pre-condition rules are all enforced here.
      if(!CheckCanStartInternal(activity, userId, false, true, true, false, auth, out errorMessage, out errorType))
        throw new ExecutionException(errorMessage, errorType, activity.C_OID);

      try
      {
        // StartParent calls Start on the parent, which in turn starts its own parent first. State
        // changes therefore run from the top ancestor down, and this activity's parent is already
        // Started when this activity's state is written. A failure anywhere up the chain is
        // rethrown as CannotStartParent, with the original exception kept as the inner exception.
        StartParent(activity, false, userName, userId, auth);
      }
      catch(ExecutionException exception)
      {
        throw new ExecutionException("Cannot start activity " + activity.mName + ", one of its parents cannot be started.", 
          ExecutionErrorTypeEnum.CannotStartParent, activity.C_OID, exception);
      }

      ExecutionStateEnum oldState = (ExecutionStateEnum) activity.mExecutionState;

      if(oldState != ExecutionStateEnum.Started)
      {
        // The state write is bracketed by BeginEdit and EndEdit so the row change is applied as
        // one edit. UpdateProjectInfoForStateChange must follow it, because it reads the new state
        // from the row.
        activity.BeginEdit();
        activity.mExecutionState = (int)ExecutionStateEnum.Started;
        activity.EndEdit();
        UpdateProjectInfoForStateChange(activity, oldState);
        AuditLogEntryDSF.LogEvent(activity, "Start", userName, userId, "");
      }

      // Restarting a Terminated activity also brings back its Terminated children. Each child is
      // either started or re-initiated to NotStarted. A child failure is wrapped as
      // CannotRestartChild.
      if(oldState == ExecutionStateEnum.Terminated)
      {
        try
        {
          StartTerminatedChildActivities(activity, userName, userId);
        }
        catch(ExecutionException exception)
        {
          throw new ExecutionException("Cannot re-start activity " + activity.mName + ", one of its children cannot be started.", 
            ExecutionErrorTypeEnum.CannotRestartChild, activity.C_OID, exception);
        }
      }

      // Runs after the state is Started so that StartToStart and StartToFinish flows leaving this
      // activity open their successors. It also resets any finish-based flags those flows still
      // held from an earlier completion.
      TriggerOutgoingFlows(activity);
    }

    public static void Complete(CActivity activity, string userName, string userId)
    {
      string errorMessage;
      ExecutionErrorTypeEnum errorType;

      // Check if this activity can be completed
      if(!CheckCanComplete(activity, userId, null, out errorMessage, out errorType))
        throw new ExecutionException(errorMessage, errorType, activity.C_OID);

      // Terminate all started children
      TerminateStartedChildActivities(activity, userName, userId);

      // Set the right state for this activity
      ExecutionStateEnum oldState = (ExecutionStateEnum) activity.mExecutionState;
      // CheckCanComplete has already required every mandatory child to be Completed. The
      // termination step above can therefore only hit non-mandatory children that were still
      // Started or Suspended.
      activity.BeginEdit();
      activity.mExecutionState = (int)ExecutionStateEnum.Completed;
      // This completion time is what CheckConsistencyRelatedToSingleFlow compares against each
      // incoming flow's mLastChangedTime.
      activity.mLastCompletedTime = DateTime.Now;
      activity.EndEdit();
      UpdateProjectInfoForStateChange(activity, oldState);
      AuditLogEntryDSF.LogEvent(activity, "Complete", userName, userId, "");
      // Fires the outgoing flows only after the state is Completed, so FinishToStart and
      // FinishToFinish successors become eligible. Data item values are then pushed to users.
      TriggerOutgoingFlows(activity);
      ActivityDSF.PushDataItemValuesToUsers(activity);

      // Runs last because the parent's CheckCanComplete needs this child to be Completed already.
      // If the parent can auto-complete, the call recurses upward through Complete.
      CompleteParent(activity, userName, userId);
    }

    /// <summary>
    /// Stops this activity.
    /// </summary>
    /// <exception cref="ExecutionException">
    /// ErrorType values:
    /// * CannotStopChild
    /// </exception>
    public static void Stop(CActivity activity, string userName, string userId)
    {
      string errorMessage;
      ExecutionErrorTypeEnum errorType;

      // Check if this activity can be stopped
      if(!CheckCanStop(activity, userId, null, out errorMessage, out errorType))
        throw new ExecutionException(errorMessage, errorType, activity.C_OID);

      // Unstart all started children to confirm state rules.
      UnstartChildActivities(activity, userName, userId);

      // Set the right state for this activity
      ExecutionStateEnum oldState = (ExecutionStateEnum)activity.mExecutionState;
      // Only children that were Started are stopped, each recursively and without a permission
      // check. Suspended children keep their state. This activity then returns to NotStarted.
      activity.BeginEdit();
      activity.mExecutionState = (int)ExecutionStateEnum.NotStarted;
      activity.EndEdit();
      UpdateProjectInfoForStateChange(activity, oldState);
      AuditLogEntryDSF.LogEvent(activity, "Unstart", userName, userId, "");

      // With the state back at NotStarted, TriggerOutgoingFlow resets every outgoing flow, so
      // successors lose any permission to start or finish that came from this activity.
      TriggerOutgoingFlows(activity);
    }

    public static void Suspend(CActivity activity, string userName, string userId, ISecurityAuth auth)
    {
      string errorMessage;
      ExecutionErrorTypeEnum errorType;

      // Check if this activity can be suspended
      if(!CheckCanSuspend(activity, userId, null, out errorMessage, out errorType))
        throw new ExecutionException(errorMessage, errorType, activity.C_OID);

      try
      {
        // Only Started children are suspended, recursively, and with a null auth so no permission
        // check runs for them. If any child fails, the exception is rethrown as CannotSuspendChild
        // and this activity's state is not changed.
        SuspendChildActivities(activity, userName, userId, auth);
      }
      catch(ExecutionException exception)
      {
        throw new ExecutionException("Cannot suspend activity " + activity.mName + ", one of its children cannot be suspended.", 
          ExecutionErrorTypeEnum.CannotSuspendChild, activity.C_OID, exception);
      }

      ExecutionStateEnum oldState = (ExecutionStateEnum)activity.mExecutionState;
      // No flows are triggered here. TriggerOutgoingFlow treats Suspended exactly like Started, so
      // the flow flags set at start remain valid.
      activity.BeginEdit();
      activity.mExecutionState = (int)ExecutionStateEnum.Suspended;
      activity.EndEdit();
      UpdateProjectInfoForStateChange(activity, oldState);
      AuditLogEntryDSF.LogEvent(activity, "Suspend", userName, userId, "");
    }

    public static void Resume(CActivity activity, string userName, string userId, ISecurityAuth auth)
    {
      string errorMessage;
      ExecutionErrorTypeEnum errorType;

      // Check if this activity can be resumed
      if(!CheckCanResume(activity, userId, null, out errorMessage, out errorType))
        throw new ExecutionException(errorMessage, errorType, activity.C_OID);

      try
      {
        // Suspended children are resumed recursively with a null auth before this activity. A
        // failure is rethrown as CannotResumeChild and leaves this activity Suspended.
        ResumeChildActivities(activity, userName, userId);
      }
      catch(ExecutionException exception)
      {
        throw new ExecutionException("Cannot resume activity " + activity.mName + ", one of its children cannot be resumed.", 
          ExecutionErrorTypeEnum.CannotResumeChild, activity.C_OID, exception);
      }

      ExecutionStateEnum oldState = (ExecutionStateEnum)activity.mExecutionState;
      // Resuming returns the activity to Started. Flows are not re-triggered, because Suspended
      // and Started produce the same flow flags.
      activity.BeginEdit();
      activity.mExecutionState = (int)ExecutionStateEnum.Started;
      activity.EndEdit();
      UpdateProjectInfoForStateChange(activity, oldState);
      AuditLogEntryDSF.LogEvent(activity, "Resume", userName, userId, "");
    }

    /// <summary>
    /// Terminates this activity.
    /// </summary>
    /// <exception cref="ExecutionException">
    /// ErrorType values:
    /// * CannotTerminateChild
    /// </exception>
    public static void Terminate(CActivity activity, string userName, string userId)
    {
      string errorMessage;
      ExecutionErrorTypeEnum errorType;

      // Check if this activity can be terminated
      if(!CheckCanTerminate(activity, userId, null, out errorMessage, out errorType))
        throw new ExecutionException(errorMessage, errorType, activity.C_OID);

      try
      {
        // Every child that is neither Completed nor Terminated is terminated first, recursively.
        // The exception rethrown on failure keeps the child's error as its inner exception.
        TerminateChildActivities(activity, userName, userId);
      }
      catch(ExecutionException exception)
      {
        throw new ExecutionException("Cannot terminate activity " + activity.mName + ", one of its children cannot be terminated.", 
          ExecutionErrorTypeEnum.CannotTerminateChild, activity.C_OID, exception);
      }

      ExecutionStateEnum oldState = (ExecutionStateEnum)activity.mExecutionState;

      // Set the right state for this activity
      activity.BeginEdit();
      // Terminated is one of the states Start accepts again. Start on a Terminated activity also
      // restarts its Terminated children.
      activity.mExecutionState = (int)ExecutionStateEnum.Terminated;
      activity.EndEdit();
      UpdateProjectInfoForStateChange(activity, oldState);
      AuditLogEntryDSF.LogEvent(activity, "Terminate", userName, userId, "");

      // With the state Terminated, TriggerOutgoingFlow resets every outgoing flow, so no successor
      // keeps permission from this activity.
      TriggerOutgoingFlows(activity);
    }

    /// <summary>
    /// The three flags choose which states are restarted. For example, startNotStarted true with
    /// the other two false starts only NotStarted activities and leaves Completed and Terminated
    /// ones alone.
    /// </summary>
    public static void StartHierarchy(CActivity activity, string userName, string userId, ISecurityAuth auth, bool startNotStarted, bool startCompleted, bool startTerminated)
    {
      StartActivityAndChildren(activity, userName, userId, auth, startNotStarted, startCompleted, startTerminated);
    }

    /// <summary>
    /// Walks the tree depth-first and handles children before their parent. Starting a child
    /// already starts its parents through StartParent, so when the walk reaches the parent its
    /// state is usually Started and the state test below skips it instead of starting it twice.
    /// </summary>
    private static void StartActivityAndChildren(CActivity activity, string userName, string userId, ISecurityAuth auth, bool startNotStarted, bool startCompleted, bool startTerminated)
    {
      // Get the childs
      SortedList childs = ActivityDSF.GetSortedChilds(activity);

      // Sub activities first, from skema since the workflow
      // relationships are not yet set up.
      foreach(DictionaryEntry entry in childs)
      {
        CActivity child = entry.Value as CActivity;
        // Each child is started through the full Start path. Any ExecutionException stops the
        // whole walk, and activities already started keep their new state.
        StartActivityAndChildren(child, userName, userId, auth, startNotStarted, startCompleted, startTerminated);
      }


      // Activity next
      if((activity.mExecutionState == (int)ExecutionStateEnum.NotStarted && startNotStarted)
        || (activity.mExecutionState == (int)ExecutionStateEnum.Completed && startCompleted)
        || (activity.mExecutionState == (int)ExecutionStateEnum.Terminated && startTerminated))
      {
        // Goes through all of Start's checks. Data-binding and pre-condition failures therefore
        // throw here rather than being skipped.
        Start(activity, userName, userId, auth);
      }
    }

    /// <summary>
    /// Completes every Started activity in the tree through the full Complete path, from the leaves
    /// up.
    /// </summary>
    public static void CompleteHierarchy( CActivity activity, string userName, string userId)
    {
      CompleteActivityAndChildren(activity, userName, userId);
    }

    /// <summary>
    /// Visits children before their parent, so leaf activities complete first. Complete on a child
    /// may auto-complete this activity through CompleteParent, and then the Started test below
    /// finds it Completed and skips it. Any failed completion check throws ExecutionException.
    /// </summary>
    private static void CompleteActivityAndChildren(CActivity activity, string userName, string userId)
    {
      // Get the childs
      SortedList childs = ActivityDSF.GetSortedChilds(activity);

      // Sub activities first, from skema since the workflow
      // relationships are not yet set up.
      foreach(DictionaryEntry entry in childs)
      {
        CActivity child = entry.Value as CActivity;
        CompleteActivityAndChildren(child, userName, userId);
      }


      // Activity next
      if(activity.mExecutionState == (int)ExecutionStateEnum.Started)
        Complete(activity, userName, userId);
    }

    /// <summary>
    /// Unlike the overload without a message, this one runs CheckCanComplete only on the top
    /// activity. On failure it returns false with the check's message instead of throwing.
    /// Descendants are then set to Completed without checks of their own.
    /// </summary>
    public static bool CompleteHierarchy( CActivity activity, string userName, string userId, out string message)
    {
      message = "";
      string errorMessage;
      ExecutionErrorTypeEnum errorType;

      // Check if this activity can be completed
      if (!CheckCanComplete(activity, userId, null,  out errorMessage, out errorType)) 
      {
        message = errorMessage;
        return false;
      }

      // Every Started activity in the tree is marked Completed. Outgoing flows are not triggered,
      // data items are not pushed, children are not terminated and parents are not auto-completed.
      CompleteActivityAndChilds(activity, userName, userId);
      return true;
    }

    /// <summary>
    /// Walks the tree depth-first, children before their parent. For each Started activity it
    /// writes only the Completed state, the completion time, the project status and the audit
    /// entry.
    /// </summary>
    private static void CompleteActivityAndChilds(CActivity activity, string userName, string userId)
    {
      // Get the childs
      SortedList childs = ActivityDSF.GetSortedChilds(activity);

      // Sub activities first, from skema since the workflow
      // relationships are not yet set up.
      foreach(DictionaryEntry entry in childs)
      {
        CActivity child = entry.Value as CActivity;
        CompleteActivityAndChilds(child, userName, userId);
      }

      // Activity next
      if (activity.mExecutionState == (int)ExecutionStateEnum.Started)
      {
        // Set the right state for this activity
        ExecutionStateEnum oldState = (ExecutionStateEnum) activity.mExecutionState;
        // Sets mLastCompletedTime just as Complete does, so the consistency checks still have a
        // timestamp for these activities.
        activity.BeginEdit();
        activity.mExecutionState = (int)ExecutionStateEnum.Completed;
        activity.mLastCompletedTime = DateTime.Now;
        activity.EndEdit();
        UpdateProjectInfoForStateChange(activity, oldState);
        AuditLogEntryDSF.LogEvent(activity, "Complete", userName, userId, "");
      }
    }

    /// <summary>
    /// Re-initiates this activity.
    /// </summary>
    /// <exception cref="ExecutionException">
    /// ErrorType values:
    /// * CannotRestartChild
    /// </exception>
    public static void ReInitiate(CActivity activity, string userName, string userId, ISecurityAuth auth)
    {
      string errorMessage;
      ExecutionErrorTypeEnum errorType;

      // Check if this activity can be Re-Initiated
      if(!CheckCanReInitiate(activity, userId, auth, out errorMessage, out errorType))
        throw new ExecutionException(errorMessage, errorType, activity.C_OID);

      // Moves a Terminated activity back to NotStarted without touching its children. The audit
      // entry is logged under the "Start" event name.
      ExecutionStateEnum oldState = (ExecutionStateEnum)activity.mExecutionState;
      activity.BeginEdit();
      activity.mExecutionState = (int)ExecutionStateEnum.NotStarted;
      activity.EndEdit();
      UpdateProjectInfoForStateChange(activity, oldState);
      AuditLogEntryDSF.LogEvent(activity, "Start", userName, userId, "");

      // NotStarted makes TriggerOutgoingFlow reset each outgoing flow, so successors cannot rely
      // on this activity until it runs again.
      TriggerOutgoingFlows(activity);
    }

    // Check methods
    public static bool CheckCanStart(CActivity activity, string userId, bool checkCanStartParent, bool checkPreCondition, bool checkDataItem, ISecurityAuth auth, out string errorMessage, out ExecutionErrorTypeEnum errorType)
    {
      // A null auth turns the permission check off. Any non-null auth enables it, and the access
      // service is then checked for this activity and, through the parent check, for its
      // ancestors.
      bool checkUserAuth = true;
      if (auth == null)
        checkUserAuth = false;

      return CheckCanStartInternal(activity, userId, checkCanStartParent, checkPreCondition, checkDataItem, checkUserAuth, auth, out errorMessage, out errorType);
    }

    /// <summary>
    /// Runs the checks in a fixed order and returns the first failure, so the error type reports
    /// the earliest rule broken. The order is: template, state, permission, re-execution, order
    /// dependencies, data bindings, parents, pre-condition. The pre-condition runs last because it
    /// instantiates and evaluates user code.
    /// </summary>
    private static bool CheckCanStartInternal(CActivity activity, string userId, bool checkCanStartParent, bool checkPreCondition, bool checkDataItem, bool checkUserAuth, ISecurityAuth auth, out string errorMessage, out ExecutionErrorTypeEnum errorType)
    {
      // Template projects are never executable, whatever state the activity holds.
      if(activity.rCProjectInfo.mIsTemplate)
      {
        errorMessage = "Cannot start activity " + activity.mName + ", it is a part of a template, templates cannot be executed.";
        errorType = ExecutionErrorTypeEnum.CannotExecuteTemplate;
        return false;
      }

      // The activity must be in a state from which it can be started.
      if(activity.mExecutionState != (int)ExecutionStateEnum.NotStarted && activity.mExecutionState != (int)ExecutionStateEnum.Terminated && activity.mExecutionState != (int)ExecutionStateEnum.Completed)
      {
        errorMessage = "Cannot start activity " + activity.mName + ", its state is " + ((ExecutionStateEnum)activity.mExecutionState).ToString()
          + ", legal states are Not Started, Terminated and Completed.";
        errorType = ExecutionErrorTypeEnum.InvalidState;
        return false;
      }

      // The extra null test means that checkUserAuth true with a null auth still skips the
      // permission check.
      if(checkUserAuth)
      {
        if (auth != null) 
        {
          if(!WFBasisCommon.HasAccessToService(activity.mExecuteAccessServiceId, userId, auth))
          {
            errorMessage = "Cannot start the activity, " + userId + " does not have sufficient permissions.";
            errorType = ExecutionErrorTypeEnum.InsufficientPermissions;
            return false;
          }
        }
      }  

      // Only re-executable activites can be started as complete or terminated.
      if (!activity.mCanReExecute && (activity.mExecutionState == (int)ExecutionStateEnum.Terminated || activity.mExecutionState == (int)ExecutionStateEnum.Completed))
      {
        errorMessage = "Cannot start the activity, its state is " + ((ExecutionStateEnum)activity.mExecutionState).ToString() + ", and it is not re-executable.";
        errorType = ExecutionErrorTypeEnum.CannotReExecute;
        return false;
      }

      // All order dependencies shall be satisfied.
      string s1;
      // The start-side flags are used here (checkForFinish false), without consistency checking.
      if(!CheckOrderDependencies(activity, false, false, out s1))
      {
        errorMessage = "Cannot start activity " + activity.mName + ", its order dependencies are not satisfied for predecessors: " + s1 + ".";
        errorType = ExecutionErrorTypeEnum.OrderDependencyNotSatisfied;
        return false;
      }

      // D7 - check data-bindings are satisfied for used data-Items
      // D8 - check data-bindings are satisfied for changed data-Items

      if(checkDataItem)
      {
        string s;
        // For example, an item with mRequiredIn set and usage In but no producing relation fails
        // here, and its name appears in the message.
        if (!CheckDataBinding (activity, out s))
        {
          errorMessage = "Cannot start activity " + activity.mName + ", its data bindings are not satisfied for data items: " + s + ".";
          errorType = ExecutionErrorTypeEnum.DataBindingNotSatisfied;
          return false;
        }
      }

      // The parent activity shall be started as well.
      if (checkCanStartParent)
      {
        string message;
        ExecutionErrorTypeEnum parentErrorType;
        // Passes true for checkCanStart, so parents are checked recursively up to the first
        // Started ancestor or the top of the tree. The parent's own message is embedded in this
        // one.
        if(!CheckCanStartParent(activity, userId, false, true, checkPreCondition, checkDataItem, auth, out message, out parentErrorType))
        {
          errorMessage = "Cannot start activity " + activity.mName + ", one of its parents cannot be started: " + message;
          errorType = ExecutionErrorTypeEnum.CannotStartParent;
          return false;
        }
      }

      // The pre-condition must be satisfied
      if (checkPreCondition)
      {
        string failMessage;
        // The condition runs against a copy of the data set, and CheckCondition throws
        // InvalidOperationException if it changes anything. It can also throw when the condition
        // type cannot be created.
        if(!CheckCondition(true, activity, userId, out failMessage))
        {
          errorMessage = "Cannot start activity " + activity.mName + ", its pre-condition fails: '" + failMessage + "'";
          errorType = ExecutionErrorTypeEnum.PreConditionFailed;
          return false;
        }
      }

      // The success outcome is an empty message together with the error type Unspecified.
      errorMessage = String.Empty;
      errorType = ExecutionErrorTypeEnum.Unspecified;
      return true;
    }

    /// <summary>
    /// Checks run in this order: template, state, permission, order dependencies, mandatory
    /// children, post-condition. The first failure is returned. A null auth skips the permission
    /// check, which is how Complete and CompleteParent call it.
    /// </summary>
    public static bool CheckCanComplete(CActivity activity, string userId, ISecurityAuth auth, out string errorMessage, out ExecutionErrorTypeEnum errorType)
    {

      if(activity.rCProjectInfo.mIsTemplate)
      {
        errorMessage = "Cannot complete activity " + activity.mName + ", it is a part of a template, templates cannot be executed.";
        errorType = ExecutionErrorTypeEnum.CannotExecuteTemplate;
        return false;
      }
      // The activity must be in the state Started
      if(activity.mExecutionState != (int)ExecutionStateEnum.Started)
      {
        errorMessage = "Cannot complete activity " + activity.mName + ", its state is " + ((ExecutionStateEnum)activity.mExecutionState).ToString()
          + ", legal state is Started.";
        errorType = ExecutionErrorTypeEnum.InvalidState;
        return false;
      }

      // Permission is checked against this activity's own execute service, not its parent's.
      if(auth != null)
      {
        if(!WFBasisCommon.HasAccessToService(activity.mExecuteAccessServiceId, userId, auth))
        {
          errorMessage = "Cannot complete the activity, " + userId + " does not have sufficient permissions.";
          errorType = ExecutionErrorTypeEnum.InsufficientPermissions;
          return false;
        }
      }

      // All order dependencies shall be satisfied.
      string s1;
      // Uses the finish-side flags (checkForFinish true). An activity may therefore be startable
      // but not finishable until its FinishToFinish or StartToFinish predecessors have signalled.
      if(!CheckOrderDependencies(activity, true, false, out s1))
      {
        errorMessage = "Cannot complete activity " + activity.mName + ", its order dependencies are not satisfied for predecessors: " + s1 + ".";
        errorType = ExecutionErrorTypeEnum.OrderDependencyNotSatisfied;
        return false;
      }

      // All mandatory children shall be in Completed state.
      string s2;
      // Only mandatory children count. A non-mandatory child that is still Started does not block
      // completion, and Complete terminates it.
      if(!CheckChildrenDependencies(activity, out s2))
      {
        errorMessage = "Cannot complete activity " + activity.mName + ", mandatory children are not complete: " + s2 + ".";
        errorType = ExecutionErrorTypeEnum.ChildrenDependenciesNotSatisfied;
        return false;
      }

      // The post-condition must be satisfied
      string failMessage;
      // A failing post-condition leaves the activity Started. Its message is quoted in the error
      // text.
      if(!CheckCondition(false, activity, userId, out failMessage))
      {
        errorMessage = "Cannot complete activity " + activity.mName + ", its post-condition fails: '" + failMessage + "'";
        errorType = ExecutionErrorTypeEnum.PostConditionFailed;
        return false;
      }

      errorMessage = String.Empty;
      errorType = ExecutionErrorTypeEnum.Unspecified;
      return true;
    }


    /// <summary>
    /// Allows stopping only from Started. Permission is checked against the activity's own execute
    /// service when auth is given.
    /// </summary>
    public static bool CheckCanStop(CActivity activity, string userId, ISecurityAuth auth, out string errorMessage, out ExecutionErrorTypeEnum errorType)
    {
      if(activity.rCProjectInfo.mIsTemplate)
      {
        errorMessage = "Cannot stop activity " + activity.mName + ", it is a part of a template, templates cannot be executed.";
        errorType = ExecutionErrorTypeEnum.CannotExecuteTemplate;
        return false;
      }
      // The activity must be in the state Started
      if(activity.mExecutionState != (int)ExecutionStateEnum.Started)
      {
        errorMessage = "Cannot stop activity " + activity.mName + ", its state is " + ((ExecutionStateEnum)activity.mExecutionState).ToString()
          + ", legal state is Started.";
        errorType = ExecutionErrorTypeEnum.InvalidState;
        return false;
      }

      if(auth != null)
      {
        if(!WFBasisCommon.HasAccessToService(activity.mExecuteAccessServiceId, userId, auth))
        {
          errorMessage = "Cannot stop activity " + activity.mName + ", " + userId + " does not have sufficient permissions.";
          errorType = ExecutionErrorTypeEnum.InsufficientPermissions;
          return false;
        }
      }

      errorMessage = String.Empty;
      errorType = ExecutionErrorTypeEnum.Unspecified;
      return true;
    }

    public static bool CheckCanSuspend(CActivity activity, string userId, ISecurityAuth auth, out string errorMessage, out ExecutionErrorTypeEnum errorType)
    {
      if(activity.rCProjectInfo.mIsTemplate)
      {
        errorMessage = "Cannot suspend activity " + activity.mName + ", it is a part of a template, templates cannot be executed.";
        errorType = ExecutionErrorTypeEnum.CannotExecuteTemplate;
        return false;
      }
      // The activity must be in the state Started
      if(activity.mExecutionState != (int)ExecutionStateEnum.Started)
      {
        errorMessage = "Cannot suspend activity " + activity.mName + ", its state is " + ((ExecutionStateEnum)activity.mExecutionState).ToString()
          + ", legal state is Started.";
        errorType = ExecutionErrorTypeEnum.InvalidState;
        return false;
      }

      if(auth != null)
      {
        // Suspend permission is taken from the direct parent's execute service. A top-level
        // activity (root OID null) uses its own service instead.
        CActivity parent = null;
        if(activity.IsmRootOIDNull())
          parent = activity;
        else
          parent = ActivityDSF.GetParent(activity);
        if(!WFBasisCommon.HasAccessToService(parent.mExecuteAccessServiceId, userId, auth))
        {
          errorMessage = "Cannot suspend activity " + activity.mName + ", " + userId + " does not have sufficient permissions.";
          errorType = ExecutionErrorTypeEnum.InsufficientPermissions;
          return false;
        }
      }

      errorMessage = String.Empty;
      errorType = ExecutionErrorTypeEnum.Unspecified;
      return true;
    }

    public static bool CheckCanResume(CActivity activity, string userId, ISecurityAuth auth, out string errorMessage, out ExecutionErrorTypeEnum errorType)
    {
      if(activity.rCProjectInfo.mIsTemplate)
      {
        errorMessage = "Cannot resume activity " + activity.mName + ", it is a part of a template, templates cannot be executed.";
        errorType = ExecutionErrorTypeEnum.CannotExecuteTemplate;
        return false;
      }
      // The activity must be in the state Suspended
      if(activity.mExecutionState != (int)ExecutionStateEnum.Suspended)
      {
        errorMessage = "Cannot resume activity " + activity.mName + ", its state is " + ((ExecutionStateEnum)activity.mExecutionState).ToString()
          + ", legal state is Suspended.";
        errorType = ExecutionErrorTypeEnum.InvalidState;
        return false;
      }

      // Uses the same parent-or-self service choice as CheckCanSuspend, and only a Suspended
      // activity passes the state check.
      if(auth != null)
      {
        CActivity parent = null;
        if(activity.IsmRootOIDNull())
          parent = activity;
        else
          parent = ActivityDSF.GetParent(activity);
        if(!WFBasisCommon.HasAccessToService(parent.mExecuteAccessServiceId, userId, auth))
        {
          errorMessage = "Cannot resume activity " + activity.mName + ", " + userId + " does not have sufficient permissions.";
          errorType = ExecutionErrorTypeEnum.InsufficientPermissions;
          return false;
        }
      }

      errorMessage = String.Empty;
      errorType = ExecutionErrorTypeEnum.Unspecified;
      return true;
    }

    public static bool CheckCanTerminate(CActivity activity, string userId, ISecurityAuth auth, out string errorMessage, out ExecutionErrorTypeEnum errorType)
    {
      if(activity.rCProjectInfo.mIsTemplate)
      {
        errorMessage = "Cannot terminate activity " + activity.mName + ", it is a part of a template, templates cannot be executed.";
        errorType = ExecutionErrorTypeEnum.CannotExecuteTemplate;
        return false;
      }

      // The activity must be in one of the following states
      if(activity.mExecutionState != (int)ExecutionStateEnum.NotStarted 
        && activity.mExecutionState != (int)ExecutionStateEnum.Suspended 
        && activity.mExecutionState != (int)ExecutionStateEnum.Started)
      {
        errorMessage = "Cannot terminate activity " + activity.mName + ", its state is " + ((ExecutionStateEnum)activity.mExecutionState).ToString()
          + ", legal states are Not Started, Suspended and Started.";
        errorType = ExecutionErrorTypeEnum.InvalidState;
        return false;
      }

      // Terminating accepts NotStarted, Suspended and Started. Permission comes from the parent's
      // service, or from the activity's own service when it is top-level.
      if(auth != null)
      {
        CActivity parent = null;
        if(activity.IsmRootOIDNull())
          parent = activity;
        else
          parent = ActivityDSF.GetParent(activity);
        if(!WFBasisCommon.HasAccessToService(parent.mExecuteAccessServiceId, userId, auth))
        {
          errorMessage = "Cannot terminate activity " + activity.mName + ", " + userId + " does not have sufficient permissions.";
          errorType = ExecutionErrorTypeEnum.InsufficientPermissions;
          return false;
        }
      }

      errorMessage = String.Empty;
      errorType = ExecutionErrorTypeEnum.Unspecified;
      return true;
    }

    public static bool CheckCanReInitiate(CActivity activity, string userId, ISecurityAuth auth, out string errorMessage, out ExecutionErrorTypeEnum errorType)
    {
      if(activity.rCProjectInfo.mIsTemplate)
      {
        errorMessage = "Cannot re-initiate activity " + activity.mName + ", it is a part of a template, templates cannot be executed.";
        errorType = ExecutionErrorTypeEnum.CannotExecuteTemplate;
        return false;
      }
      // The activity must be in the state Terminated
      if(activity.mExecutionState != (int)ExecutionStateEnum.Terminated)
      {
        errorMessage = "Cannot re-initiate activity " + activity.mName + ", its state is " + ((ExecutionStateEnum)activity.mExecutionState).ToString()
          + ", legal state is Terminated.";
        errorType = ExecutionErrorTypeEnum.InvalidState;
        return false;
      }

      if(auth != null)
      {
        // Either permission is enough: this activity's execute service or the project's template
        // service. Example: a user with only the template service still passes.
        bool HasAccess = WFBasisCommon.HasAccessToService(activity.mExecuteAccessServiceId, userId, auth);
        bool IsAdmin = WFBasisCommon.HasAccessToService(activity.rCProjectInfo.mTemplateServiceId, userId, auth);

        if (!(HasAccess || IsAdmin))
        {
          errorMessage = "Cannot re-initiate activity " + activity.mName + ", " + userId + " does not have sufficient permissions.";
          errorType = ExecutionErrorTypeEnum.InsufficientPermissions;
          return false;

        }
      }

      errorMessage = String.Empty;
      errorType = ExecutionErrorTypeEnum.Unspecified;
      return true;
    }


    /// <summary>
    /// Lists the mandatory children that are not Completed, separated by commas. isFirstDependency
    /// stays true only when no such child exists, so it doubles as the result. With no children the
    /// result is true and the names are empty.
    /// </summary>
    private static bool CheckChildrenDependencies(CActivity activity, out string names)
    {
      bool isFirstDependency = true;
      System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
      foreach(RActivity_child rChild in activity.rRChildSet())
      {
        CActivity child = rChild.rCChild;
        if(child.mIsMandatory && child.mExecutionState != (int)ExecutionStateEnum.Completed)
        {
          // Depenency not satisfied for this one.
          AddToCommaSeparatedList(isFirstDependency, nameBuilder, child.mName);
          isFirstDependency = false;
        }
      }
      names = nameBuilder.ToString();
      return isFirstDependency;
    }

    /// <summary>
    /// If the activity's start-side order dependencies are not met, the activity counts as
    /// consistent and no comparison is made. Otherwise the check is repeated with consistency rules
    /// on every flow that is satisfied.
    /// </summary>
    public static bool CheckConsistentState(CActivity activity, out string description)
    {
      description = "";
      string descriptionSub;
      // The test is the same as for complete except that we must be in completed or terminated state for the outcome to become true.
      if (!CheckOrderDependencies(activity, false, false, out descriptionSub))
        return true;

      // Under the And rule, a satisfied flow fails consistency when the activity is Completed or
      // Terminated and either has no completion time or the flow changed later than the
      // completion. Example: flow changed at 10:05, activity completed at 10:00, so the result is
      // inconsistent.
      bool isConsistent = CheckOrderDependencies(activity, false, true, out descriptionSub);

      if (!isConsistent)
        description = "Activity is inconsistent with: " + descriptionSub;

      return isConsistent;
    }






    /// <summary>
    /// Returns true if this activity or any ancestor is Completed or Terminated, walking up one
    /// parent per call. At the top-level activity the answer is that activity's own state.
    /// </summary>
    public static bool IsParentCompleteOrTerminated(CActivity activity)
    {
      // Check if parent exists
      if (activity.IsmRootOIDNull())
        return (activity.mExecutionState == (int)ExecutionStateEnum.Completed || activity.mExecutionState == (int)ExecutionStateEnum.Terminated);

      // Check if we are complete or terminated
      if (activity.mExecutionState == (int)ExecutionStateEnum.Completed || activity.mExecutionState == (int)ExecutionStateEnum.Terminated)
        return true;

      // If not complet or terminated we must check the next parent...
      CActivity parent = ActivityDSF.GetParent(activity);
      return IsParentCompleteOrTerminated(parent);
    }

    /// <summary>
    /// Decides whether the incoming flows allow this activity to start (checkForFinish false) or to
    /// finish (true). The flag read from each flow is chosen to match. With checkConsistency set, a
    /// flow that is otherwise satisfied must also pass CheckConsistencyRelatedToSingleFlow.
    /// </summary>
    private static bool CheckOrderDependencies(CActivity activity, bool checkForFinish, bool checkConsistency, out string names)
    {
      bool result = false;
      System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
      // And rule: every incoming flow must be satisfied, and the names of the blocking
      // predecessors are collected. An activity with no incoming flows passes.
      if(activity.mInTransitionType == (int)TransitionTypeEnum.And)
      {
        // All flows must be satisfied
        result = true;
        foreach(AFlow fl in activity.rAFlow_SuccessorSet())
        {
          // The first failing flow sets result to false, and every later name is then appended
          // after a comma. Example: predecessors A and B both unsatisfied give "A, B".
          if((!checkForFinish && !fl.mSuccessorCanStart) || (checkForFinish && !fl.mSuccessorCanFinish))
          {
            // Not satisfied for this one
            AddToCommaSeparatedList(result, nameBuilder, fl.rCPredecessor.mName);
            result = false;
          }
          else if(checkConsistency)
          {
            // For consistency, additional requirements are set on the flows
            if(!CheckConsistencyRelatedToSingleFlow(activity, fl))
            {
              AddToCommaSeparatedList(result, nameBuilder, fl.rCPredecessor.mName);
              result = false;
            }
          }
        }
      }
      else if(activity.mInTransitionType == (int)TransitionTypeEnum.Or)
      {
        // Only one flow must be satisfied
        result = (activity.rAFlow_SuccessorSet().Length == 0);
        // Or rule: the result starts true only when there are no incoming flows, and any one
        // satisfied flow makes it true. Here names collects the predecessors whose flows were
        // satisfied, not the ones that blocked.
        foreach(AFlow fl in activity.rAFlow_SuccessorSet())
        {
          if((!checkForFinish && fl.mSuccessorCanStart) || (checkForFinish && fl.mSuccessorCanFinish))
          {
            // Satisfied for this one
            AddToCommaSeparatedList(!result, nameBuilder, fl.rCPredecessor.mName);
            // For consistency, additional requirements are set on the flows
            if(checkConsistency)
            {
              if(CheckConsistencyRelatedToSingleFlow(activity, fl))
                result = true;
            }
            else
              result = true;
          }
        }
      }
      else 
      {
        // Any other transition type fails the assertion, and the result stays false.
        BxAssert.Fail("Illegal InTransitionType, must be And or Or");
      }
      names = nameBuilder.ToString();
      return result;
    }

    /// <summary>
    /// The flow's timing counts only when the activity is Completed or Terminated. In every other
    /// state the flow counts as consistent.
    /// </summary>
    private static bool CheckConsistencyRelatedToSingleFlow(CActivity activity, AFlow flow)
    {
      bool result = true;

      // If in state Completed or Terminated, timestamps shall be set and the flow shall not have changed more recently
      if(activity.mExecutionState == (int) ExecutionStateEnum.Completed || activity.mExecutionState == (int) ExecutionStateEnum.Terminated)
      {
        // Without a completion time nothing can be compared, so the flow is treated as
        // inconsistent.
        if(activity.IsmLastCompletedTimeNull())
          result = false;
        else if(flow.mLastChangedTime > activity.mLastCompletedTime)
          result = false;
      }
      return result;
    }
  

    /// <summary>
    /// Checks that each required data item is connected. A required input (usage In or InOut) needs
    /// at least one producing relation, and a required output (usage Out or InOut) needs at least
    /// one using relation. An InOut item missing both is listed twice.
    /// </summary>
    private static bool CheckDataBinding(CActivity activity, out string names)
    {
      bool result = true;
      System.Text.StringBuilder nameBuilder = new System.Text.StringBuilder();
      foreach(CDataItem dataItem in activity.rCDataItemSet())
      {
        if (dataItem.mRequiredIn 
          && (dataItem.mUsageType==(int)UsageTypeEnum.In || dataItem.mUsageType==(int)UsageTypeEnum.InOut))
        {
          // The count of producing relations is all that matters; their values are not examined.
          if (dataItem.rRProducingSet().Length==0)
          {
            AddToCommaSeparatedList(result, nameBuilder, dataItem.mName);
            result = false;
          }
        }
        if (dataItem.mRequiredOut 
          && (dataItem.mUsageType==(int)UsageTypeEnum.Out || dataItem.mUsageType==(int)UsageTypeEnum.InOut))
        {
          // The result turns false on the first failure, which controls whether the next name is
          // preceded by a comma.
          if (dataItem.rRUsingSet().Length==0)
          {
            AddToCommaSeparatedList(result, nameBuilder, dataItem.mName);
            result = false;
          }
        }
      }
      names = nameBuilder.ToString();
      return result;
    }

    /// <summary>
    /// Only the first parent relation is examined. The walk stops at the first Started ancestor, so
    /// parents above it are not checked again. With checkCanStart false the method always succeeds.
    /// </summary>
    private static bool CheckCanStartParent(CActivity activity, string userId, bool reExecute, bool checkCanStart,
      bool checkPreCondition, bool checkDataItem, ISecurityAuth auth, out string errorMessage, out ExecutionErrorTypeEnum errorType)
    {
      errorMessage = string.Empty;
      errorType = ExecutionErrorTypeEnum.Unspecified;

      // If no parent then don't check the parent
      if(activity.rRParentSet().Length == 0)
        return true;

      // Takes the first entry of the parent set as the parent; any further entries are ignored.
      CActivity parent = activity.rRParentSet()[0].rCParent;

      // If the parent is started then don't check the parent or parents further up (if there are any).
      if(parent.mExecutionState== (int)ExecutionStateEnum.Started)
        return true;

      // CheckCanStart on the parent again asks for its parent chain, so the recursion continues
      // until a Started ancestor or the top-level activity is reached.
      if (checkCanStart)
        return CheckCanStart(parent, userId, true, checkPreCondition, checkDataItem, auth, out errorMessage, out errorType);

      return true;
    }

    /// <summary>
    /// Starts the first parent unless it is already Started. The parent chain is checked before
    /// anything changes, so a failure throws with the parent's OID before any state is written.
    /// </summary>
    private static void StartParent(CActivity activity, bool reExecute, string userName, string userId, ISecurityAuth auth)
    {
      // If no parent then don't check the parent
      if(activity.rRParentSet().Length == 0)
        return;

      CActivity parent = activity.rRParentSet()[0].rCParent; // pick by from List

      // If the parent is started then don't check the parent or parents further up (if there are any).
      if(parent.mExecutionState == (int)ExecutionStateEnum.Started)
        return;

      string errorMessage; ExecutionErrorTypeEnum errorType;
      // Check if parent can be started
      if(!CheckCanStartParent(activity, userId, reExecute, true, true, true, auth, out errorMessage, out errorType))
        throw new ExecutionException(errorMessage, errorType, parent.C_OID);
      // Start on the parent repeats this process for the grandparent first. Ancestors therefore
      // become Started from the top down before the original activity.
      Start(parent, userName, userId, auth);
    }

    /// <summary>
    /// Completes the first parent automatically when its mCanAutoComplete flag is set and its state
    /// is neither Completed, Terminated nor Suspended. A failing completion check is ignored rather
    /// than thrown, so the child's completion still stands.
    /// </summary>
    private static void CompleteParent(CActivity activity, string userName, string userId)
    {
      // If no parent then don't check the parent
      if(activity.rRParentSet().Length == 0)
        return;

      CActivity parent = activity.rRParentSet()[0].rCParent; // take by item from List

      // Parents without auto-completion must be completed explicitly.
      if (!parent.mCanAutoComplete)
        return;

      if (parent.mExecutionState== (int)ExecutionStateEnum.Completed || parent.mExecutionState== (int)ExecutionStateEnum.Terminated ||
        parent.mExecutionState== (int)ExecutionStateEnum.Suspended)
        return;

      // The check runs with a null auth, so auto-completion never depends on the user's
      // permission.
      string errorMessage; ExecutionErrorTypeEnum errorType;
      // Check if it can be completed
      if(CheckCanComplete(parent, userId, null, out errorMessage, out errorType))
        Complete(parent, userName, userId);
    }


    /// <summary>
    /// An empty CLR type name means there is no condition, and the check passes. Otherwise the
    /// named type is instantiated as ICondition and evaluated with a context built for pre- or
    /// post-condition use.
    /// </summary>
    private static bool CheckCondition(bool isPreCondition, CActivity activity, string userId, out string failMessage)
    {
      failMessage = "";
      string clrType;
      ContextTypeEnum contextType;

      if (isPreCondition)
      {
        clrType = activity.mPreConditionCLRType;
        contextType = ContextTypeEnum.PreConditionContext;
      }
      else
      {
        clrType = activity.mPostConditionCLRType;
        contextType = ContextTypeEnum.PostConditionContext;
      }

      if(clrType == "")
        return true;
      // If the type cannot be created or does not implement ICondition, the cast yields null and
      // InvalidOperationException is thrown.
      ICondition condition = (GALDALOR.BRIX.Basis.BasisCommon.CreateObjectFromType(clrType, false) as ICondition);
      if(condition == null)
      {
        string preOrPost = isPreCondition?"pre":"post";
        throw new InvalidOperationException("The " + preOrPost + "-condition class instance cannot be created, CLR type = '" + clrType + "'.");
      }

      // Create context
      ContextPropertyCollection context = ContextDSF.CreateContext(contextType, activity);
      // Call condition to see if it succeeds. The copy is used to make sure we have no side effects.
      DSWorkflow tempDS = (DSWorkflow)activity.Table.DataSet.Copy();
      // AcceptChanges clears the pending-change markers on the copy. Any change the condition
      // makes will then show up in GetChanges, which returns null when nothing has changed.
      tempDS.AcceptChanges();
      CActivity activityCopy = tempDS.CActivityTable.FindByC_OID(activity.C_OID);
      bool result = condition.Evaluate(context, activityCopy, out failMessage);
      // The condition receives the copied row, not the live one, so even a condition that changes
      // data cannot affect the real workflow. It still fails loudly here.
      if (activityCopy.Table.DataSet.GetChanges() != null)
        throw new System.InvalidOperationException("Condition evaluation must not change the workflow data set.");

      return result;
    }

    /// <summary>
    /// Sets one flow's successor flags from the predecessor activity's current state. Under the Or
    /// out-transition only the default successor flow is ever opened; every other flow is reset.
    /// </summary>
    private static void TriggerOutgoingFlow(CActivity activity, AFlow flow)
    {
      // Under the Or out-transition only the Default trigger rule is accepted. Any other rule
      // throws before any flow is touched.
      if (activity.mOutTransitionType == (int)TransitionTypeEnum.Or
        && activity.mOutTransitionRule != (int)TriggerRuleEnum.Default)
        throw new ExecutionException("Only Default trigger rule is supported", ExecutionErrorTypeEnum.Unspecified, activity.C_OID);

      // Under the Or rule every flow except the default successor is reset on each trigger,
      // whatever the activity's state.
      if (activity.mOutTransitionType == (int)TransitionTypeEnum.Or
        && !flow.mDefaultSucessor)
        FlowDSF.ResetOrderDependencyFlags(flow, FlowDSF.UpdateTimeStampEnum.UpdateOnChange);
      else
      {
        // Entering Started or Suspended first resets both flags and then sets only the start-based
        // ones. Example: a FinishToStart flow opened by an earlier completion is closed again when
        // the predecessor restarts, while a StartToStart flow gets SuccessorCanStart true and a
        // fresh change time.
        if(activity.mExecutionState == (int)ExecutionStateEnum.Started || activity.mExecutionState == (int)ExecutionStateEnum.Suspended)
        {
          // Suspended to support nested activities. Suspended is treated the same as started.
          FlowDSF.ResetOrderDependencyFlags(flow, FlowDSF.UpdateTimeStampEnum.UpdateOnChange);
          if (flow.mDependencyType == (int)DependencyTypeEnum.StartToStart)
          {
            flow.mSuccessorCanStart = true;
            flow.mLastChangedTime = DateTime.Now;
          }
          if (flow.mDependencyType == (int)DependencyTypeEnum.StartToFinish)
          {
            flow.mSuccessorCanFinish = true;
            flow.mLastChangedTime = DateTime.Now;
          }
        }
        // Completed does not reset the flags first, so start-based flags set earlier stay open
        // alongside the newly set finish-based ones.
        if(activity.mExecutionState == (int)ExecutionStateEnum.Completed)
        {
          if (flow.mDependencyType == (int)DependencyTypeEnum.FinishToStart)
          {
            flow.mSuccessorCanStart = true;
            flow.mLastChangedTime = DateTime.Now;
          }
          if (flow.mDependencyType == (int)DependencyTypeEnum.FinishToFinish)
          {
            flow.mSuccessorCanFinish = true;
            flow.mLastChangedTime = DateTime.Now;
          }
        }
        // NotStarted and Terminated close every flow, so successors must wait for this predecessor
        // to run again.
        if (activity.mExecutionState == (int)ExecutionStateEnum.NotStarted
          || activity.mExecutionState == (int)ExecutionStateEnum.Terminated)
          FlowDSF.ResetOrderDependencyFlags(flow, FlowDSF.UpdateTimeStampEnum.UpdateOnChange);
      }
    }

    /// <summary>
    /// Triggers every flow that leaves this activity, that is, every flow where it is the
    /// predecessor.
    /// </summary>
    private static void TriggerOutgoingFlows(CActivity activity)
    {
      foreach(AFlow flow in activity.rAFlow_PredecessorSet())
      {
        TriggerOutgoingFlow(activity, flow);
      }
    }

    /// <summary>
    /// Re-triggers each incoming flow from its predecessor's current state. This brings the
    /// activity's order-dependency flags up to date without changing any activity state.
    /// </summary>
    public static void TriggerIncomingFlows(CActivity activity)
    {
      foreach(AFlow flow in activity.rAFlow_SuccessorSet())
      {
        TriggerOutgoingFlow(flow.rCPredecessor, flow);
      }
    }

    /// <summary>
    /// Appends s, with ", " before it unless isFirst is true. Example: "A" with "B" and isFirst
    /// false gives "A, B".
    /// </summary>
    private static void AddToCommaSeparatedList(bool isFirst, System.Text.StringBuilder sb, string s)
    {
      if(isFirst)
        sb.Append(s);
      else
      {
        sb.Append(", ");
        sb.Append(s);
      }
    }

    /// <summary>
    /// Terminates only children that are Started or Suspended. Children in other states are left as
    /// they are, and a failing child throws ExecutionException out of Complete.
    /// </summary>
    private static void TerminateStartedChildActivities(CActivity activity, string userName, string userId)
    {
      foreach(RActivity_child rChild in activity.rRChildSet())
      {
        CActivity child = rChild.rCChild;
        ExecutionStateEnum childState = (ExecutionStateEnum)child.mExecutionState;
        if(childState == ExecutionStateEnum.Started || childState == ExecutionStateEnum.Suspended)
        {
          // Child needs to be terminated
          Terminate(child, userName, userId);
        }
      }
    }

    /// <summary>
    /// Each child not Completed or Terminated goes through the full Terminate, which recursively
    /// terminates that child's own children first.
    /// </summary>
    private static void TerminateChildActivities(CActivity activity, string userName, string userId)
    {
      foreach(RActivity_child rChild in activity.rRChildSet())
      {
        CActivity child = rChild.rCChild;
        ExecutionStateEnum childState = (ExecutionStateEnum)child.mExecutionState;
        if(childState == ExecutionStateEnum.Completed || childState == ExecutionStateEnum.Terminated)
        {
          // Child does not need to be terminated
        }
        else
          Terminate(child, userName, userId);
      }
    }

    /// <summary>
    /// Suspends only Started children, passing a null auth so no permission check is made for them.
    /// Other states are skipped.
    /// </summary>
    private static void SuspendChildActivities(CActivity activity, string userName, string userId, ISecurityAuth auth)
    {
      foreach(RActivity_child rChild in activity.rRChildSet())
      {
        CActivity child = rChild.rCChild;
        if(child.mExecutionState != (int)ExecutionStateEnum.Started)
        {
          // Child does not need to be suspended
          continue;
        }
        else
        {
          // Suspend the child
          Suspend(child, userName, userId, null);
        }
      }
    }

    /// <summary>
    /// Resumes only Suspended children, recursively through Resume, with a null auth so no
    /// permission check is made.
    /// </summary>
    private static void ResumeChildActivities(CActivity activity, string userName, string userId)
    {
      foreach(RActivity_child rChild in activity.rRChildSet())
      {
        CActivity child = rChild.rCChild;
        if(child.mExecutionState != (int)ExecutionStateEnum.Suspended)
        {
          // Child does not need to be resumed
          continue;
        }
        else
        {
          // Resume the child
          Resume(child, userName, userId, null);
        }
      }
    }

    /// <summary>
    /// Stops only Started children, recursively through Stop, returning each to NotStarted.
    /// Suspended children keep their state.
    /// </summary>
    private static void UnstartChildActivities(CActivity activity, string userName, string userId)
    {
      foreach(RActivity_child rChild in activity.rRChildSet())
      {
        CActivity child = rChild.rCChild;
        if(child.mExecutionState != (int)ExecutionStateEnum.Started)
        {
          // Child does not need to be stopped
          continue;
        }
        else
        {
          // Stop the child
          Stop(child, userName, userId);
        }
      }
    }

    /// <summary>
    /// Restores each Terminated child. The child is started if it may be, and re-initiated to
    /// NotStarted otherwise. Children in any other state are not touched.
    /// </summary>
    private static void StartTerminatedChildActivities(CActivity activity, string userName, string userId)
    {
      string reason;
      ExecutionErrorTypeEnum errorType;

      foreach(RActivity_child rChild in activity.rRChildSet())
      {
        CActivity child = rChild.rCChild;
        if(child.mExecutionState != (int)ExecutionStateEnum.Terminated)
        {
          // Child does not need to be restarted
          continue;
        }

        // CanStart with a null auth skips the permission check but still checks re-execution,
        // order dependencies, data bindings, the pre-condition and the parent chain. A child that
        // fails any of these is re-initiated instead, and is not started.
        if(CanStart(child, userId, null, true, true, out reason, out errorType))
        {
          // Child needs starting
          Start(child, userName, userId, null);
        }
        else
        {
          // Child needs re-initating
          ReInitiate(child, userName, userId, null);
        }
      }
    }
  }
}
