/*
 * Opens the dialog for importing relative displacements from an FEA results file into a
 * cross-section part. Each opening builds a new view model over the stored part, passing
 * CloseDialog as its close callback and the caller's okAction as a separate action. The view model
 * decides when to invoke each of them.
 */
using System;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View.Properties;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Commands
{
    public class OpenNewRelativeDisplacementsDialog : OpenDialogCommand
    {
        private readonly CrossSectionPart _crossSectionPart;
        private readonly Action _okAction;

        public OpenNewRelativeDisplacementsDialog(CrossSectionPart crossSectionPart, Action okAction) : base("Import relative displacements from FEA results file", "ImportRelativeDisplacementsFromFEAResultsFile")
        {
            _crossSectionPart = crossSectionPart;
            _okAction = okAction;
        }
        protected override UserControl GetDialog()
        {
            return new ImportRelativeDisplacementsView(
                new NewRelativeDisplacementsViewModel(
                    _crossSectionPart,
                    CloseDialog,
                    _okAction));
        }
    }
}
