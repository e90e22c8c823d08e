/*
 * Opens a dialog for editing the relative displacements of one deflection, identified by the given
 * id, on a cross-section part. Each opening builds a fresh view model over the stored part and id,
 * with CloseDialogAction as its close callback. That callback closes the dialog and then publishes
 * RelativeDisplacementsUpdated, so subscribers can reload the changed data.
 */
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View.Properties;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.RuleInprocService.Messages;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Commands
{
    public class OpenEditRelativeDisplacementsDialog : OpenDialogCommand
    {
        private readonly string _deflectionId;
        private readonly CrossSectionPart _crossSectionPart;
        private readonly IEventAggregator _eventAggregator;

        public OpenEditRelativeDisplacementsDialog(
            string deflectionId,
            CrossSectionPart crossSectionPart,
            IEventAggregator eventAggregator) : base("Edit relative displacements from FEA results file", "EditRelativeDisplacementsFroemFEAResultsFile")
        {
            _deflectionId = deflectionId;
            _crossSectionPart = crossSectionPart;
            _eventAggregator = eventAggregator;
        }

        private void CloseDialogAction()
        {
            // The dialog is closed before the message is published, so handlers run after it is
            // gone.
            CloseDialog();
            _eventAggregator.Publish(new RelativeDisplacementsUpdated());
        }

        protected override UserControl GetDialog()
        {
            return new ImportRelativeDisplacementsView(
                new EditRelativeDisplacementsViewModel(
                    _crossSectionPart,
                    _deflectionId,
                    CloseDialogAction));
        }
    }
}
