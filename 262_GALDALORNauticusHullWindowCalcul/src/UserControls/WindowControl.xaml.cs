/*
 * Host control that swaps its own content for the edit control published when the selected
 * WindowPart changes. The constructor subscribes to selection events, and Dispose releases that
 * subscription through the event aggregator. Empty selections get a placeholder control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using Microsoft.Win32;


namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for WindowControl.xaml
    /// </summary>
    public partial class WindowControl : UserControl, IUserControl, IDisposable
    {
        public UserControl ActiveControl { get; set; }

        private bool _disposed = false;
        private SubscriptionToken? _subscriptionToken;

        public WindowControl()
        {
            InitializeComponent();

            // Binding to itself lets XAML bindings resolve against this control's own properties,
            // such as ActiveControl.
            DataContext = this;

            Name = "WindowControl";

            // The returned token is kept so Dispose can unsubscribe. Otherwise the aggregator
            // would keep calling SelectionChanged on a discarded control.
            _subscriptionToken = EditViewSelectionHandler.Attach<WindowPart>(SelectionChanged);
        }

        /// <summary>
        /// Releases the selection subscription held by this control
        /// </summary>
        /// <param name="disposing">true when called from Dispose()</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls harmless, so only the first one unsubscribes.
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_subscriptionToken != null)
                        ServiceContainer.Current.Resolve<IEventAggregator>().Unsubscribe(_subscriptionToken.Value);
                }

                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization is standard for the dispose pattern, even though no
            // finalizer is declared here.
            GC.SuppressFinalize(this);
        }

        private void SelectionChanged(SelectionChanged selectionChanged, UserControl editControl)
        {
            if (editControl == null)
            {
                // A null edit control means nothing is editable, so a standard empty control
                // replaces the previous editor.
                Content = StdCtrls.EmptyControl();
                return;
            }

            Content = editControl;
        }

        object IUserControl.Tag
        {
            get { return Tag; }
        }
    }
}
