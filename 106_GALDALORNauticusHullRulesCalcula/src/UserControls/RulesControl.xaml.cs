/*
 * Hosts whichever edit control arrives with a RulesPart selection change, and shows an empty
 * placeholder control when none is supplied. The constructor subscribes through
 * EditViewSelectionHandler and keeps the returned token. Dispose later hands that token to the
 * event aggregator resolved from ServiceContainer to unsubscribe.
 */
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Container.UserControls;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for RulesControl.xaml
    /// </summary>
    public partial class RulesControl : UserControl, IUserControl, IDisposable
    {
        private bool _disposed;
        /// <summary>
        /// Holds the token only when subscribing produced one; Dispose unsubscribes only if it has
        /// a value.
        /// </summary>
        private SubscriptionToken? _subscriptionToken;

        public RulesControl()
        {
            InitializeComponent();

            // The control is its own DataContext, so XAML bindings resolve against members such as
            // ActiveControl.
            DataContext = this;
            Name = "RulesControl";

            // Subscribe to changes to the selection so we can update the content
            _subscriptionToken = EditViewSelectionHandler.Attach<RulesPart>(SelectionChanged);
        }

        public UserControl ActiveControl { get; set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing, so the unsubscribe runs at most
            // once.
            if (!_disposed)
            {
                // Unsubscribing happens only on an explicit Dispose, not on a call with disposing
                // set to false.
                if (disposing)
                {
                    if (_subscriptionToken.HasValue)
                    {
                        ServiceContainer.Current.Resolve<IEventAggregator>().Unsubscribe(_subscriptionToken.Value);
                    }
                }

                _disposed = true;
            }
        }

        private void SelectionChanged(SelectionChanged selectionChanged, UserControl editControl)
        {
            if (editControl == null)
            {
                 Content = StdCtrls.EmptyControl();
                return;
            }
           
            Content = editControl;
        }

        object IUserControl.Tag { get { return Tag; } }
    }
}
