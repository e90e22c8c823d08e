/*
 * Creates new C-type tank calculation parts in the current plugin workspace and offers that action
 * two ways: as a bindable DelegateCommand and as a routed command bound on every Window. Both
 * routes end in NewCTypeTankCalc, which calls AddCTypeTankCalculation and logs failures. They
 * differ only in their enable rules: the DelegateCommand needs an empty selection, and the routed
 * command needs a matching tree node. All handlers share the services resolved in the constructor.
 * The add runs inside one workspace undo scope that is completed only after the part is created,
 * selected and announced.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Hull.CTypeTankCalculationPlugin.Commands
{
    public class CTypeTankCommands : INotifyPropertyChanged
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IWorkspaceService _workspaceService;
        private readonly IUndoRedoService _undoRedoService;
        private readonly IPluginStorageService _pluginStorageService;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Static slot for a shared instance; nothing in this class assigns it, so whoever needs it
        /// must set it.
        /// </summary>
        public static CTypeTankCommands Current { get; set; }

        // CTypeTankCommands class constructor.
        public CTypeTankCommands()
        {
            // All four services come from ServiceContainer.Current, so the container must already
            // hold them when this constructor runs; the instance keeps them for its whole
            // lifetime.
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _pluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();

            // The DelegateCommand asks CanNewCTypeTankCalc for its enabled state and runs
            // NewCTypeTankCalc when executed.
            NewCTypeTankCalcCommand = new DelegateCommand(NewCTypeTankCalc, CanNewCTypeTankCalc);

            // register new CTC command
            CommandManager.RegisterClassCommandBinding(
                typeof(Window),
                new CommandBinding(
                    GlobalCommands.NewCTypeTankCalculation,
                    Command_NewCTypeTankCalculation,
                    Command_CanNewCTypeTankCalculation));
        }

        // Command to define new C-type tank calculation.
        public DelegateCommand NewCTypeTankCalcCommand { get; }
        public void NewCTypeTankCalc()
        {
            // Exceptions that escape the add are logged here instead of rethrown, so executing the
            // command does not throw to its caller.
            try
            {
                AddCTypeTankCalculation();
            }
            catch (Exception e)
            {
                LogService.Error($@"New C-type tank calculation failed: ", e);
            }
        }

        public bool CanNewCTypeTankCalc()
        {
            // Enabled only when a PluginWorkspace is current and nothing is selected in it; a
            // missing workspace or any selection disables it, e.g. with a tree node selected the
            // result is false.
            var workspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            if (workspace == null)
            {
                return false;
            }

            var projectTree = workspace.SelectionContext.Selected;
            if (projectTree == null)
            {
                return true;
            }

            return false;
        }

        // Command handler to define new C-type tank calculation.
        #region "NewCTypeTank"

        private void Command_NewCTypeTankCalculation(object sender, ExecutedRoutedEventArgs e)
        {
            // The routed command runs the same path as the DelegateCommand, but its enable rule is
            // the handler below, not CanNewCTypeTankCalc.
            NewCTypeTankCalc();
        }

        private void Command_CanNewCTypeTankCalculation(object sender, CanExecuteRoutedEventArgs e)
        {
            // Only a TreeViewItem source, inside a PluginWorkspace, whose BrowserNode help context
            // starts with the given prefix enables the command; in every other case the event is
            // left untouched, so CanExecute keeps its default and other bindings may still answer.
            var source = e.OriginalSource as FrameworkElement;
            var treeViewItem = source as System.Windows.Controls.TreeViewItem;
            if (treeViewItem != null && _workspaceService?.CurrentWorkspace is PluginWorkspace)
            {
                if ((source.DataContext as BrowserNode)?.HelpContextStartWith("Xx") ?? false)
                {
                    e.CanExecute = true;
                    // Marking the event handled stops further routing once this binding has
                    // answered.
                    e.Handled = true;
                }
            }
        }

        // Add new ctc calculation.
        private void AddCTypeTankCalculation()
        {
            // Check if workspace is available.
            var currentWorkspace = _workspaceService.CurrentWorkspace as PluginWorkspace;
            // With no PluginWorkspace the method returns quietly and creates nothing.
            if (currentWorkspace == null)
                return;

            try
            {
                // Start undo scope.
                using (var scope = currentWorkspace.BeginUndoScope())
                {
                    // Create new part.
                    var newPart = _workspaceService.CreateConcept<CTypeTankPart>(_workspaceService.CurrentWorkspace as PluginWorkspace, "tbd");
                    newPart.Name = "tbd";
                    newPart.FileName = currentWorkspace.SuggestFileName(newPart.ScriptableName) + ".cttpart";
                    new CTypeTankData(newPart, newPart.Name);

                    // Select new part.
                    newPart.SetObjectAsSelected();

                    // Listeners learn of the added part through a Modified WorkspaceChanged event
                    // published on the shared aggregator.
                    _eventAggregator.Publish<WorkspaceChanged>(new WorkspaceChanged(WorkspaceChangeAction.Modified, currentWorkspace));

                    Console.WriteLine(@"C-type tank part ""{0}"" added successfully.", newPart.Name);

                    // Complete is reached only after every step above succeeded; an exception
                    // skips it and is logged by the catch below with its message only.
                    scope.Complete();
                }
            }
            catch (Exception e)
            {
                LogService.Error(e.Message);
            }
        }

        #endregion "NewCTypeTank"
    }
}
