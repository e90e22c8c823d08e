/*
 * Command that reloads one set of relative displacements for a cross-section part. It publishes
 * events around the reload so listeners drop the current selection first and refresh afterwards.
 */
using System;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.RuleInprocService.Messages;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;

namespace GALDALOR.Nauticus.RuleInprocService.Commands.RelativeDisplacements
{
    public class ReloadRelativeDisplacementsCommand : ICommand
    {
        private readonly string _reletiveDisplacementsId;
        private readonly CrossSectionPart _crossSectionPart;
        private readonly IEventAggregator _eventAggregator;

        public event EventHandler CanExecuteChanged = delegate
        {
        };

        public ReloadRelativeDisplacementsCommand(string reletiveDisplacementsId, CrossSectionPart crossSectionPart,
            IEventAggregator eventAggregator)
        {
            _reletiveDisplacementsId = reletiveDisplacementsId;
            _crossSectionPart = crossSectionPart;
            _eventAggregator = eventAggregator;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // Publishing null clears the selected relative displacement before its data is
            // replaced.
            _eventAggregator.Publish(new SelectedRelativeDisplacementChanged(null));
            try
            {
                LogService.ClearMessageCategory("RelDef");

                // The facade instance is disposed whether the reload finishes or throws.
                using (var relativeDisplacementsManager = CsisFileResultsFacade.GetInstance())
                    relativeDisplacementsManager.ReloadDisplacements(_reletiveDisplacementsId, _crossSectionPart);
            }
            catch (Exception ex)
            {
                // Failures are logged under RelDef, the category just cleared, and are not
                // rethrown.
                LogService.ErrorMessage("RelDef", "Fail to reload relative displacements. " + ex.Message, ex);
            }

            // Published whether or not the reload succeeded.
            _eventAggregator.Publish(new RelativeDisplacementsUpdated());
        }
    }
}
