/*
 * Binds the results tree to its view model and registers the global scantlings-update and
 * proposed-stiffener-size command bindings. Each tree selection is written to the view model's
 * SelectedNode, and the node's OpenCommand is then run. Errors from opening a node are logged and
 * shown as a warning that lists the exception chain, instead of propagating. Dispose releases the
 * view model if it is disposable, and unsubscribes the recorded event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.Commands;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.View
{
    public partial class ResultsTreeControl : IUserControl, IDisposable
    {
        private readonly IResultsTreeViewModel _viewModel;
        private object _sender;
        private RoutedPropertyChangedEventArgs<object> _e;
        private readonly IEventAggregator _eventAggregator;
        private readonly List<SubscriptionToken> _subscriptionTokens;

        public ResultsTreeControl(IResultsTreeViewModel viewModel)
        {
            _subscriptionTokens = new List<SubscriptionToken>();
            InitializeComponent();
            DataContext = _viewModel = viewModel;

            Name = viewModel.ContainerName;

            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            // Without an event aggregator, the global command bindings below are not registered.
            if (_eventAggregator == null)
                return;
            //Needed to register Cross section - scantlings demand commands

            ShowUpdateScantlingsDialog.RegisterGlobalCommandBinding(ServiceContainer.Current.Resolve<IEventAggregator>(),
              ServiceContainer.Current.Resolve<IDockDialogService>());

            GetProposedStiffenerSizeCommand.RegisterGlobalCommandBinding();
        }

        private void TreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _sender = sender;
            _e = e;
            try
            {
                // A cleared selection or a non-ITreeNode item gives null, which is still written
                // to SelectedNode but opens nothing.
                var item = e.NewValue as ITreeNode;
                if (_viewModel.ResultsTree != null)
                {
                    _viewModel.ResultsTree.SelectedNode = item;
                }

                if (item != null)
                    item.OpenCommand.Execute(null);
            }
            catch (Exception ex)
            {
                LogService.Error(ex,true,false);
                var sb = new StringBuilder("Selected tree node reported an error.\n" + "Please note that plot and/or result table may be affected.\n\n");

                // Each message in the inner exception chain gets its own " - " line, so an error
                // with one inner cause adds two lines below the header.
                for (; ex != null; ex = ex.InnerException)
                {
                    sb.Append(" - ");
                    sb.AppendLine(ex.Message);
                }

                // BeginInvoke shows the box later through the dispatcher, so this handler returns
                // and marks the event handled first.
                Dispatcher.BeginInvoke((Action)(() =>
                  MessageBox.Show(sb.ToString(), "Results", MessageBoxButton.OK, MessageBoxImage.Warning)
                ));
            }

            // Handled is set even after an error, so the selection change does not bubble further.
            e.Handled = true;
        }

        public void Dispose()
        {
            (_viewModel as IDisposable)?.Dispose();
            foreach (var subscriptionToken in _subscriptionTokens)
            {
                _eventAggregator.Unsubscribe(subscriptionToken);
            }
        }
    }
}
