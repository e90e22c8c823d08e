/*
 * Deletes one stored set of relative displacements by id as a UI command. It clears the current
 * selection before the delete and announces the change afterwards through the event aggregator.
 */
using System;
using System.Windows.Input;
using GALDALOR.Nauticus.RuleInprocService.Messages;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.RuleInprocService.Commands.RelativeDisplacements
{
	public class DeleteRelativeDisplacementsCommand : ICommand
	{
        private readonly string _reletiveDisplacementsId;
        private readonly IEventAggregator _eventAggregator;
        public event EventHandler CanExecuteChanged = (a, e) => {};

		public DeleteRelativeDisplacementsCommand(string reletiveDisplacementsId, IEventAggregator eventAggregator)
		{
            _reletiveDisplacementsId = reletiveDisplacementsId;
            _eventAggregator = eventAggregator;
		}

		public bool CanExecute(object parameter)
		{
			return true;
        }

		public void Execute(object parameter)
		{
            // The selection is cleared first so listeners drop the entry being removed. If the
            // delete throws, the update message below is not published.
            _eventAggregator.Publish(new SelectedRelativeDisplacementChanged(null));
			using (var relDispResultsFile = CsisFileResultsFacade.GetInstance()) {
				relDispResultsFile.DeleteDisplacements(_reletiveDisplacementsId);
			}
			_eventAggregator.Publish(new RelativeDisplacementsUpdated());
        }
	}
}
