/*
 * Creates an options object and an UpdateScantlingsCommand that share it, exposing both for
 * binding. The command's start and completion events are mirrored into IsCalculating and
 * IsNotCalculating. Both values change together, so each handler raises notifications for both
 * names.
 */
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.Commands;
using GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.ViewModel
{
    public class UpdateScantlingsViewModel : Observable
    {
        private readonly UpdateScantlingsCommand _updateScantlingsCommand; 
        private readonly UpdateScantlingsData _updateScantlingsData;

        /// <summary>
        /// The setter raises no notification; only CalcStarted and CalcCompleted announce changes.
        /// </summary>
        public bool IsCalculating { get; set; }

        public bool IsNotCalculating => !IsCalculating;

        public UpdateScantlingsViewModel(IWorkspaceFacade workspaceFacade)
        {
            _updateScantlingsData = new UpdateScantlingsData();
            // The same data instance is passed to the command, so edits bound through
            // UpdateScantlingsData reach it.
            _updateScantlingsCommand = new UpdateScantlingsCommand(workspaceFacade, _updateScantlingsData);

            _updateScantlingsCommand.CalcCompletedEvent += CalcCompleted;
            _updateScantlingsCommand.CalcStartedEvent += CalcStarted;
        }

        private void CalcCompleted()
        {
            IsCalculating = false;
            RaisePropertyChanged("IsCalculating");
            RaisePropertyChanged("IsNotCalculating");
        }

        private void CalcStarted()
        {
            IsCalculating = true;
            RaisePropertyChanged("IsCalculating");
            RaisePropertyChanged("IsNotCalculating");
        }

        public UpdateScantlingsData UpdateScantlingsData => _updateScantlingsData;

        public ICommand UpdateScantlingsCommand => _updateScantlingsCommand;
    }
}
