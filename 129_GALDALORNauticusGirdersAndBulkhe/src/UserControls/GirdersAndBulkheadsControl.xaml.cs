/*
 * Shows the edit control for the selected GirdersAndBulkheads item, and falls back to an empty
 * control when nothing is selected or a workspace is created or opened. The constructor makes two
 * subscriptions: one for selection changes and one for workspace events. Dispose releases them
 * through the event aggregator. Call Dispose when the control is no longer in use, or the handlers
 * stay registered.
 */
using System;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using SelectionChanged = GALDALOR.Commons.Plugin.Messages.SelectionChanged;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for GirdersAndBulkheadsControl.xaml
    /// </summary>
    public partial class GirdersAndBulkheadsControl : UserControl, IUserControl, IDisposable
    {
        private SubscriptionToken? _subscriptionToken;
        private SubscriptionToken? _workspaceSubscriptionToken;
        private bool _disposed;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GirdersAndBulkheadsControl()
        {
            InitializeComponent();

            // Selection changes for the GirdersAndBulkheads model are sent to SelectionChanged
            // below, along with the edit control built for them.
            _subscriptionToken = EditViewSelectionHandler.Attach<Model.GirdersAndBulkheads>(SelectionChanged);

            var eventBus = ServiceContainer.Current.Resolve<IEventAggregator>();
            // If no event aggregator is resolved, the token stays null and Dispose skips
            // unsubscribing it.
            _workspaceSubscriptionToken = eventBus?.Subscribe<WorkspaceChanged>(WorkspaceChanged);
        }

        public void Dispose()
        {
            Dispose(true);
            
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing.
            if (_disposed)
                return;

            if (disposing)
            {
                var eventBus = ServiceContainer.Current.Resolve<IEventAggregator>();
                if (_subscriptionToken != null)
                    eventBus.Unsubscribe((SubscriptionToken)_subscriptionToken);

                if (_workspaceSubscriptionToken != null)
                    eventBus.Unsubscribe((SubscriptionToken)_workspaceSubscriptionToken);
            }

            _disposed = true;
        }

        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            // A new or opened workspace makes the current editor stale, so it is replaced with the
            // empty control.
            if ((workspaceChanged.Action == WorkspaceChangeAction.New) || (workspaceChanged.Action == WorkspaceChangeAction.Open))
                Content = StdCtrls.EmptyControl();
        }

        private void SelectionChanged(SelectionChanged selectionChanged, UserControl editControl)
        {
            // A null edit control means there is nothing to edit for the selection.
            if (editControl == null)
            {
                Content = StdCtrls.EmptyControl();
                return;
            }

            Content = editControl;
        }

        /// <summary>
        /// Replaces the content with a centered, bold message in place of an editor.
        /// </summary>
        private void SetContentNull()
        {
            var control = new TextBlock { Text = "No properties to edit!", FontSize = 14, FontWeight = System.Windows.FontWeights.Bold, HorizontalAlignment = System.Windows.HorizontalAlignment.Center, VerticalAlignment = System.Windows.VerticalAlignment.Center };
            Content = control;
        }

        #region IUserControl Members

        /// <summary>
        /// The interface member is implemented explicitly and returns the FrameworkElement Tag.
        /// </summary>
        object IUserControl.Tag
        {
            get { return Tag; }
        }

        #endregion
    }
}
