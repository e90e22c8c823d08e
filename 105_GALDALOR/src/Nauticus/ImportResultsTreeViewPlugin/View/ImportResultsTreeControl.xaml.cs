/*
 * Hosts the import results tree and passes each tree selection on: the selected node becomes the
 * tree's SelectedNode and its open command runs. A failure during selection is logged and shown in
 * a warning box that lists the message of the exception and of each inner exception. Dispose
 * disposes the view model if it is disposable and releases the event-aggregator subscriptions held
 * in the token list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.View
{
    public partial class ImportResultsTreeControl : UserControl, IUserControl, IDisposable
    {
        private readonly IImportResultsTreeViewModel _viewModel;
        private object _sender;
        private RoutedPropertyChangedEventArgs<object> _e;
        private readonly IEventAggregator _eventAggregator;
        private readonly List<SubscriptionToken> _subscriptionTokens = new List<SubscriptionToken>();
       
        public ImportResultsTreeControl(IImportResultsTreeViewModel viewModel)
        {
            InitializeComponent();

            DataContext = _viewModel = viewModel;
            Name = viewModel.ContainerName;

            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        }

        private void ImportTreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            _sender = sender;
            _e = e;
            try
            {
                // Clearing the selection, or selecting an item that is not a tree node, gives
                // null: SelectedNode is then cleared and no command runs.
                var node = e.NewValue as IImportTreeNode;

                if (_viewModel.ImportResultsTree != null)
                    _viewModel.ImportResultsTree.SelectedNode = node;

                node?.OpenCommand.Execute(null);
            }
            catch (Exception ex)
            {

                LogService.Error(ex,true,false);

                var sb = new StringBuilder("Selected tree node reported an error.\nPlease note that plot and/or result table may be affected.\n\n");
                // Walks the inner-exception chain; for example, an error that wraps one inner
                // exception adds two " - " lines.
                while (ex != null)
                {
                    sb.Append(" - ");
                    sb.AppendLine(ex.Message);
                    ex = ex.InnerException;
                }

                MessageBox.Show(sb.ToString(), "Results", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // The event is marked handled even after an error, so it does not bubble up to parent
            // elements.
            e.Handled = true;
        }
       
        public void Dispose()
        {
            (_viewModel as IDisposable)?.Dispose();

            foreach (var token in _subscriptionTokens)
            {
                _eventAggregator.Unsubscribe(token);
            }
        }

        private void ImportTreeView_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            
        }

        object IUserControl.Tag => base.Tag;
    }
}
