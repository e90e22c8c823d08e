using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// View model for the activity monitor.
    /// </summary>
    /// <seealso cref="GALDALOR.Sesam.Commons.PresentationCore.ToolViewModel" />
    public class ActivityMonitorViewModel : ToolViewModel
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IWorkspaceService workspaceService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityMonitorViewModel"/> class.
        /// </summary>
        /// <param name="localizationService">Localization service.</param>
        /// <param name="workspaceService">Workspace service.</param>
        /// <param name="taskExecutionService">Task execution service.</param>
        /// <param name="eventAggregator">Event aggregator.</param>
        public ActivityMonitorViewModel(
            ILocalizationService localizationService,
            IWorkspaceService workspaceService,
            ITaskExecutionService taskExecutionService,
            IEventAggregator eventAggregator)
            : base(localizationService)
        {
            this.workspaceService = workspaceService;
            this.eventAggregator = eventAggregator;

            Title = this.GetLocalizedString(LocalizationKeys.Title);

            // Activities loaded from the task execution service are inserted one by one at index
            // 0, so the last one returned ends up at the top of the list.
            Activities = new ObservableCollection<ActivityViewModel>();
            foreach (var activity in taskExecutionService.GetActivities())
                AddActivity(activity);

            // The event aggregator may be null; without it the list never receives new activities
            // and is never cleared on a workspace change.
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<ActivityAddedMessage>(HandleActivityAdded);
                eventAggregator.Subscribe<WorkspaceChangedMessage>(HandleWorkspaceChanged);
            }

            // Each command shares its execute and can-execute methods with the matching context
            // menu item, so the keyboard shortcuts and the menu behave alike.
            GoToActivityCommand = new DelegateCommand(GoToConcept, CanGoToConcept);
            RemoveActivityCommand = new DelegateCommand(RemoveActivity, CanRemoveActivity);
            RemoveCompletedActivitiesCommand = new DelegateCommand(RemoveCompletedActivities, CanRemoveCompletedActivities);
            AbortActivityCommand = new DelegateCommand(AbortActivity, CanAbortActivity);
            SuspendActivityCommand = new DelegateCommand(SuspendActivity, CanSuspendActivity);
            ResumeActivityCommand = new DelegateCommand(ResumeActivity, CanResumeActivity);
        }

        #region Activities

        /// <summary>
        /// Gets a collection of the activities.
        /// </summary>
        public ObservableCollection<ActivityViewModel> Activities { get; private set; }
        
        /// <summary>
        /// Adds the specified activity.
        /// </summary>
        /// <param name="activity">The activity.</param>
        private void AddActivity(IActivity activity)
        {
            var viewModel = new ActivityViewModel(activity, eventAggregator);
            // The context menu is rebuilt whenever an activity's status or selection changes, so
            // the enabled state of its items follows the list.
            viewModel.PropertyChanged += delegate(object s, PropertyChangedEventArgs e)
                                     {
                                         if (e.PropertyName == "Status" || e.PropertyName == "IsSelected")
                                         {
                                             RaisePropertyChanged(() => ListContextMenuItems);
                                         }
                                     };
            // Inserting at index 0 keeps the newest activity at the top of the list.
            Activities.Insert(0, viewModel);
        }

        /// <summary>
        /// Check whether any selected activity satisfies the given criteria.
        /// </summary>
        /// <param name="predicate">The given condition.</param>
        /// <returns>True when at least one selected activity satisfies the given criteria; otherwise false.</returns>
        private bool AnySelected(Func<ActivityViewModel, bool> predicate)
        {
            // Returns false when nothing is selected, whatever the predicate, so every command
            // guarded by this check is disabled on an empty selection.
            return Activities.Where(a => a.IsSelected).Any(predicate);
        }

        /// <summary>
        /// For each selected activity, invoke the given action.
        /// </summary>
        /// <param name="invoke">The action.</param>
        private void ForEachSelectedActivity(Action<IActivity> invoke)
        {
            // The action receives the underlying activity, not its view model.
            foreach (var a in Activities.Where(a => a.IsSelected))
                invoke(a.Activity);
        }

        /// <summary>
        /// Handles the activity added.
        /// </summary>
        /// <param name="message">The message.</param>
        private void HandleActivityAdded(ActivityAddedMessage message)
        {
            AddActivity(message.Activity);
        }

        /// <summary>
        /// Remove all activities that satisfy the specified condition.
        /// </summary>
        /// <param name="predicate">The condition.</param>
        private void RemoveActivitiesWhere(Func<ActivityViewModel, bool> predicate)
        {
            // The matches are copied into a list before anything is unqueued or removed, so the
            // collection is not changed while the query is still reading it.
            var activitiesToRemove = Activities.Where(predicate).ToList();
            // Each activity is unqueued before its view model leaves the list.
            foreach (var a in activitiesToRemove)
                a.Unqueue();
            Activities.Remove(activitiesToRemove);
        }
        #endregion

        #region Context menu

        /// <summary>
        /// Gets the items of the context menu of the activity list.
        /// </summary>
        public IList<MenuItemViewModel> ListContextMenuItems
        {
            // A new set of menu items is built on every read; the change notification raised in
            // AddActivity makes the view read it again.
            get { return CreateContextMenuViewModel(); }
        }

        /// <summary>
        /// Creates the items of the context menu of the activity list.
        /// </summary>
        /// <returns>The menu items.</returns>
        protected IList<MenuItemViewModel> CreateContextMenuViewModel()
        {
            var menu = new MenuItemViewModel(this, this, null);
            // Each item takes a localization key, the execute and can-execute methods and a
            // shortcut; for example, Ctrl+Delete removes all completed activities whatever the
            // selection.
            menu.Add(LocalizationKeys.GoToConcept, GoToConcept, CanGoToConcept, Key.Return, ModifierKeys.None, true, true, false, null);
            menu.Add(LocalizationKeys.RemoveCompletedActivities, RemoveCompletedActivities, CanRemoveCompletedActivities, Key.Delete, ModifierKeys.Control, true, false, false, null);
            menu.Add(LocalizationKeys.RemoveActivity, RemoveActivity, CanRemoveActivity, Key.Delete, ModifierKeys.None, true, true, false, null);
            menu.AddSeparator();
            menu.Add(LocalizationKeys.AbortActivity, AbortActivity, CanAbortActivity, Key.C, ModifierKeys.Control, true, true, false, null);
            menu.Add(LocalizationKeys.SuspendActivity, SuspendActivity, CanSuspendActivity, Key.Pause, ModifierKeys.None, true, true, false, null);
            menu.Add(LocalizationKeys.ResumeActivity, ResumeActivity, CanResumeActivity, Key.Space, ModifierKeys.None, true, true, false, null);
            return menu.Items;
        }
        #endregion

        #region Commands                

        /// <summary>
        /// Gets a command to abort the selected activity.
        /// </summary>
        public ICommand AbortActivityCommand { get; private set; }

        /// <summary>
        /// Gets a command to go to the concept to which the selected activity belongs.
        /// </summary>
        public ICommand GoToActivityCommand { get; private set; }

        /// <summary>
        /// Gets a command to remove the selected activities.
        /// </summary>
        public ICommand RemoveActivityCommand { get; private set; }

        /// <summary>
        /// Gets a command to remove the completed activities.
        /// </summary>
        public ICommand RemoveCompletedActivitiesCommand { get; private set; }

        /// <summary>
        /// Gets a command to resume the selected activity.
        /// </summary>
        public ICommand ResumeActivityCommand { get; private set; }

        /// <summary>
        /// Gets a command to suspend the selected activity.
        /// </summary>
        public ICommand SuspendActivityCommand { get; private set; }

        /// <summary>
        /// Aborts the selected activity.
        /// </summary>
        private void AbortActivity()
        {
            ForEachSelectedActivity(a => a.Abort());
        }

        /// <summary>
        /// Check if the selected activity can be aborted.
        /// </summary>
        /// <returns>True when the selected activity can be aborted, otherwise false.</returns>
        private bool CanAbortActivity()
        {
            return AnySelected(a => a.CanAbort());
        }

        /// <summary>
        /// Check if the current activity can be navigated to.
        /// </summary>
        /// <returns>True when the selected activity can be navigated to, otherwise false.</returns>
        private bool CanGoToConcept()
        {
            // Any selection enables this command, even when no selected activity has an owner;
            // GoToConcept then passes an empty sequence.
            return Activities.Any(a => a.IsSelected);
        }

        /// <summary>
        /// Check if the selected activities can be removed.
        /// </summary>
        /// <returns>True when the selected activities can be removed, otherwise false.</returns>
        private bool CanRemoveActivity()
        {
            // Only completed or queued activities may be removed; a running or suspended one must
            // be aborted first.
            return AnySelected(a => a.IsCompleted || a.Status == ActivityStatus.Queued);
        }

        /// <summary>
        /// Check if the completed activities can be removed.
        /// </summary>
        /// <returns>True when one or more activities are completed, otherwise false.</returns>
        private bool CanRemoveCompletedActivities()
        {
            return Activities.Any(a => a.IsCompleted);
        }

        /// <summary>
        /// Check if the selected activity can be resumed.
        /// </summary>
        /// <returns>True when the selected activity can be resumed, otherwise false.</returns>
        private bool CanResumeActivity()
        {
            return AnySelected(a => a.CanResume());
        }

        /// <summary>
        /// Check if the selected activity can be suspended.
        /// </summary>
        /// <returns>True when the selected activity can be suspended, otherwise false.</returns>
        private bool CanSuspendActivity()
        {
            return AnySelected(a => a.CanSuspend());
        }

        /// <summary>
        /// Go to the concept to which the selected activity belongs.
        /// </summary>
        private void GoToConcept()
        {
            // Activities without an owner are skipped, so selecting only those passes an empty
            // sequence to the workspace service.
            workspaceService.SetSelectedConcepts(this, Activities.Where(a => a.IsSelected && a.Owner != null).Select(a => a.Owner));
        }

        /// <summary>
        /// Remove the selected activities.
        /// </summary>
        private void RemoveActivity()
        {
            RemoveActivitiesWhere(a => a.IsSelected);
        }

        /// <summary>
        /// Remove all completed activities.
        /// </summary>
        private void RemoveCompletedActivities()
        {
            RemoveActivitiesWhere(a => a.IsCompleted);
        }

        /// <summary>
        /// Resumes the selected activity.
        /// </summary>
        private void ResumeActivity()
        {
            ForEachSelectedActivity(a => a.Resume());
        }

        /// <summary>
        /// Suspends the selected activity.
        /// </summary>
        private void SuspendActivity()
        {
            ForEachSelectedActivity(a => a.Suspend());
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Handles the workspace changed message, and aborts all activities in progress before clearing the collection of activities.
        /// </summary>
        /// <param name="msg">The message.</param>
        private void HandleWorkspaceChanged(WorkspaceChangedMessage msg)
        {
            if (msg.Action == WorkspaceChangeAction.Closed)
            {
                // A snapshot is taken before aborting, in case aborting changes an activity's
                // status or the collection.
                var activities = Activities.Where(a => a.Status == ActivityStatus.InProgress).ToArray();
                foreach (var a in activities)
                    a.Abort();
                // Every activity is cleaned up before the list is cleared, including those that
                // were not in progress.
                Activities.ForEach(x => x.Cleanup());
                Activities.Clear();
            }
        }
        #endregion

        #region LocalizationKeys enum

        /// <summary>
        /// The enum containing the list of localization keys used to localize the data in the Activity Monitor.
        /// </summary>
        private enum LocalizationKeys
        {
            AbortActivity,
            GoToConcept,
            RemoveActivity,
            RemoveCompletedActivities,
            ResumeActivity,
            SuspendActivity,
            Title
        }
        #endregion
    }
}
