/*
 * Hosts whichever edit control the selection handler supplies for FEAnalyses selections, and swaps
 * its own Content each time the selection changes. The constructor subscribes and keeps the
 * returned token. Dispose hands that token back to the event aggregator, so an instance must be
 * disposed when it leaves the view, or the subscription stays active.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for FEAUserControl.xaml
    /// </summary>
    public partial class FEAUserControl : UserControl, IUserControl, IDisposable
    {
        private bool _disposed;
        private SubscriptionToken? _subscriptionToken;

        public FEAUserControl()
        {
            InitializeComponent();
            // Binding the control to itself lets the XAML bind to the control's own properties,
            // such as ActiveControl.
            DataContext = this;
            _subscriptionToken = EditViewSelectionHandler.Attach<FEAnalyses>(SelectionChanged);
        }

        object IUserControl.Tag => base.Tag;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the unsubscribe runs at most once.
            if (_disposed)
            {
                return;
            }

            if (disposing && _subscriptionToken.HasValue)
            {
                ServiceContainer.Current.Resolve<IEventAggregator>().Unsubscribe(_subscriptionToken.Value);
            }
            _disposed = true;
        }

        public UserControl ActiveControl { get; set; }

        /// <summary>
        /// A null edit control means there is nothing to edit, so a standard empty placeholder is
        /// shown instead of the previous selection's control.
        /// </summary>
        private void SelectionChanged(SelectionChanged selectionChanged, UserControl editControl)
        {
            if (editControl == null)
            {
                Content = StdCtrls.EmptyControl();
                return;
            }
            Content = editControl;
        }
    }
}
