/*
 * Shell view model that owns the undo and redo commands, the script console's CommandViewModel,
 * and a console output writer. Undo and redo availability is re-checked after every finished data
 * flow update and before and after each undo or redo. A busy flag disables both commands while one
 * is running. It also cycles the viewer background through three flat colours and publishes a
 * PreferencesChangedMessage.
 */
using OBBEBEX.One.Graphics;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using Observable = GALDALOR.Commons.ModelCore.Observable;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Windows;
using System.Windows.Threading;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    public class MainViewModel : Observable
    {
        private readonly IUndoRedoService undoRedoService;
        private readonly IEventAggregator eventAggregator;
        private readonly IWorkspaceService workspaceService;
        private readonly IDispatcherService dispatcherService;
        private bool isUndoingOrRedoing;
        private bool _showProgress;

        public MainViewModel(IUndoRedoService undoRedoService)
        {
            this.undoRedoService = undoRedoService;
            
            this.UndoCommand = new DelegateCommand(this.Undo, this.CanUndo);
            this.RedoCommand = new DelegateCommand(this.Redo, this.CanRedo);
            
            DataFlowService.Service.DataFlowUpdateFinished -= OnDataFlowUpdateFinished;
            // Subscribes to the shared DataFlowService.Service, so Undo and Redo are re-checked
            // after any data flow update.
            DataFlowService.Service.DataFlowUpdateFinished += OnDataFlowUpdateFinished;

            eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            dispatcherService = ServiceContainer.Current.Resolve<IDispatcherService>();

            CommandViewModel = new CommandViewModel(
                ServiceContainer.Current.Resolve<IJournalService>(),
                ServiceContainer.Current.Resolve<IScriptingService>(),
                eventAggregator,
                ServiceContainer.Current.Resolve<IUndoRedoService>());

            Output = new OutputWriter();
            // Redirects Console output for the whole process into Output, so Console writes from
            // any code appear in its FlowDocument.
            Console.SetOut(Output);
        }

        public CommandViewModel CommandViewModel { get; private set; }
        
        public OutputWriter Output { get; }

        public DelegateCommand UndoCommand { get; private set; }
        public DelegateCommand RedoCommand { get; private set; }
        
        public DelegateCommand UpdateModelCommand { get; private set; }
      
        private void OnDataFlowUpdateFinished(object sender, EventArgs eventArgs)
        {
            this.RaiseCanExecuteUndoAndRedoCommandsChanged();
        }

        private void RaiseCanExecuteUndoAndRedoCommandsChanged()
        {
            // Both notifications are routed through the dispatcher service, whichever thread
            // reported the update.
            this.dispatcherService.Invoke(this.UndoCommand.RaiseCanExecuteChanged);
            this.dispatcherService.Invoke(this.RedoCommand.RaiseCanExecuteChanged);
        }

        public void Undo()
        {
            // The flag is set and announced first, so CanUndo and CanRedo return false and both
            // buttons disable while the operation runs. It is cleared and announced again
            // afterwards.
            this.isUndoingOrRedoing = true;
            this.RaiseCanExecuteUndoAndRedoCommandsChanged();
            UndoRedoHelper.Undo(this.workspaceService, this.eventAggregator, this.undoRedoService);
            this.isUndoingOrRedoing = false;
            this.RaiseCanExecuteUndoAndRedoCommandsChanged();
        }
        
        public bool CanUndo()
        {
            return !this.isUndoingOrRedoing && UndoRedoHelper.CanUndo(this.workspaceService, this.undoRedoService);
        }

        public void Redo()
        {
            this.isUndoingOrRedoing = true;
            this.RaiseCanExecuteUndoAndRedoCommandsChanged();
            UndoRedoHelper.Redo(this.workspaceService, this.eventAggregator, this.undoRedoService);
            this.isUndoingOrRedoing = false;
            this.RaiseCanExecuteUndoAndRedoCommandsChanged();
        }
        
        public bool CanRedo()
        {
            return !this.isUndoingOrRedoing && UndoRedoHelper.CanRedo(this.workspaceService, this.undoRedoService);
        }
        
        /// <summary>
        /// True only when the resolved plugin service is the concrete PluginService and its current
        /// category is one of the four listed.
        /// </summary>
        public bool CanSwitchBackground()
        {
            bool canSwitch = false;
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            if (pluginService != null)
            {
                PluginCategory pluginCategory = pluginService.CurrentCategory;
                canSwitch = pluginCategory.Category == "Geometry" ||
                          pluginCategory.Category == "Scantlings" ||
                          pluginCategory.Category == "CrossSections" ||
                          pluginCategory.Category == "BDFAnalyses";
            }
            return canSwitch;
        }

        
        /// <summary>
        /// The current top colour picks the next background. Light blue (240,248,255) has G 248 and
        /// becomes dark grey (63,63,63). Dark grey has B 63 and becomes white. White (G 255, B 255)
        /// and any other colour become light blue, so the cycle runs white, light blue, dark grey.
        /// Top and bottom are set equal and the gradient is turned off.
        /// </summary>
        public void SwitchBackground()
        {
            // Toggle type 1 white, type2 sesam blue, type3 custom color
            if (DisplayOptions.ViewerTopColor.G == 248)
            {
                var custom = Color.FromRgb(63,63,63);
                DisplayOptions.ViewerBottomColor = custom;
                DisplayOptions.ViewerTopColor    = custom;
                DisplayOptions.GradientBackground = false;
            }
            else if (DisplayOptions.ViewerTopColor.B <= 63)
            {
                DisplayOptions.ViewerTopColor    = Colors.White;
                DisplayOptions.ViewerBottomColor = Colors.White;
                DisplayOptions.GradientBackground = false;
            }
            else
            {
                var sesamblue = Color.FromRgb(240,248,255);
                DisplayOptions.ViewerBottomColor = sesamblue;
                DisplayOptions.ViewerTopColor    = sesamblue;
                DisplayOptions.GradientBackground = false;
            }

            PluginWorkspace workspace = this.workspaceService.CurrentWorkspace as PluginWorkspace;
            // The message is published only while a PluginWorkspace is current; the colour change
            // happens either way.
            if (this.eventAggregator != null && workspace != null)
            {
                this.eventAggregator.Publish(new PreferencesChangedMessage());
            }
        }

        public bool ShowProgress
        {
            get
            {
                return _showProgress;
            }
            set
            {
                // Raises a notification on every set, even when the value is unchanged.
                _showProgress = value;
                this.RaisePropertyChanged("ShowProgress");
            }
        }
    }
}
