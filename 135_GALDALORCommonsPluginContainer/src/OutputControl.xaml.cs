/*
 * Displays the FlowDocument of an OutputWriter bound as DataContext and keeps the view scrolled to
 * the end. The writer is picked up each time DataContext changes, and any other context shows a
 * fresh empty document. Opening a workspace or clicking Clear empties the writer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Container.ViewModels;
using GALDALOR.Commons.Plugin.Messages;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.Plugin.Container
{
    public partial class OutputControl : UserControl
    {
        /// <summary>
        /// Set only in OnDataContextChanged, so it stays null until a DataContext is assigned.
        /// </summary>
        private OutputWriter _outputWriter;

        public OutputControl()
        {
            InitializeComponent();
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
            IEventAggregator service = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (service == null)
            { // should not be
                // The aggregator is required; the control refuses to initialize without it.
                throw new NullReferenceException("EventAggregator not found!");
            }

            service.Subscribe<WorkspaceChanged>(WorkspaceChanged);

            // Hooked in Initialized, so a DataContext that was already set before this point
            // raises no change here.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            _outputWriter = DataContext as OutputWriter;

            // A non-OutputWriter DataContext gets a new empty document instead of keeping the
            // previous writer's content.
            this.output.Document = _outputWriter != null ? _outputWriter.Document : new System.Windows.Documents.FlowDocument();
        }

        private void Output_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            output.ScrollToEnd();
        }

        private void WorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            if (workspaceChanged.Action == WorkspaceChangeAction.Opened)
            {
                // Only Opened clears the output; closing a workspace leaves it in place.
                _outputWriter?.Clear();
            }
        }

        private void ClearItem_Click(object sender, RoutedEventArgs e)
        {
            _outputWriter?.Clear();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            output.ScrollToEnd();
        }
    }
}
