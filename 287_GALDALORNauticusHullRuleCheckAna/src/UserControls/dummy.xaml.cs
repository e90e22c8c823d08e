/*
 * Main-view host that shows the edit control the selection handler reports for RuleCheckAnalyses.
 * It subscribes in its constructor and drops the subscription on Dispose.
 */
using System;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Hull.RuleCheckAnalysesPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for dummy.xaml
    /// </summary>
    public partial class dummy : UserControl, IUserControl, IDisposable
    {
        /// <summary>
        /// Nullable, so Dispose unsubscribes only when Attach gave back a token.
        /// </summary>
        private SubscriptionToken? _subscriptionToken;

        public dummy()
        {
            InitializeComponent();

            _subscriptionToken = EditViewSelectionHandler.Attach<RuleCheckAnalyses>(SelectionChanged);
        }

        private bool _disposed;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A repeated Dispose returns here, so the unsubscribe runs at most once.
            if (_disposed)
                return;

            if (disposing)
            {
                if (_subscriptionToken.HasValue)
                {
                    ServiceContainer.Current.Resolve<IEventAggregator>()
                        .Unsubscribe(_subscriptionToken.Value);
                }
            }

            _disposed = true;
        }

        private void SelectionChanged(SelectionChanged selectionChanged, UserControl editControl)
        {
            // With no edit control the host shows an empty placeholder instead of keeping the
            // previous control.
            if (editControl == null)
            {
                Content = StdCtrls.EmptyControl();
                return;
            }

            Content = editControl;
        }

        object IUserControl.Tag => base.Tag;
    }
}
