/*
 * Drives the dialog that imports a new relative-displacement set for a cross section, adding a
 * bulkhead preselection and an OK handler to the import view model. Construction looks for a
 * bulkhead within 100 mm of the cross section's start or end and preselects aft or forward. On OK,
 * a worker thread gathers the selected load case per row for each loading condition, plus the
 * frame distances. It passes them to the CSIS results facade for writing, then disposes and runs
 * the OK callback. The dialog is closed whether or not the write succeeded.
 */
namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel.Properties
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using global::GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Model.Properties;
    using global::GALDALOR.Commons.Plugin.Service;
    using global::GALDALOR.Nauticus.CrossSection.Plugin.Model;
    using global::GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;

    public class NewRelativeDisplacementsViewModel : ImportRelativeDisplacementsViewModel
    {
        /// <summary>
        /// Kept here as well as passed to the base so the finally block in OnOk can close the
        /// dialog after success or failure.
        /// </summary>
        private readonly Action _closeDialogAction;
        /// <summary>
        /// Invoked only after the displacements were written and this instance disposed.
        /// </summary>
        private readonly Action _okAction;

        public NewRelativeDisplacementsViewModel(
            CrossSectionPart crossSectionPart,
            Action closeDialogAction,
            Action okAction)
            : base(crossSectionPart, closeDialogAction)
        {
            _closeDialogAction = closeDialogAction;
            _okAction = okAction;
            TrySetTransverseBulkhead();
        }

        private void TrySetTransverseBulkhead()
        {
            // Single throws unless the workspace holds exactly one GirdersAndBulkheads child.
            var bulkheadLocations =
                Workspace
                    .Children.OfType<GirdersAndBulkheads>()
                    .Single()
                    .GirderPositions
                    .Locations
                    .Where(a => a.HasBulkhead)
                    .Select(a => a.Parameter.ValueInMillimeter)
                    .ToArray();

            // Aft is checked first and wins a tie. For example, with XStart 5000, XEnd 8000 and
            // bulkheads at 5050 and 7990, the result is Aft. If no bulkhead is strictly closer
            // than 100 mm to either end, the selection is left as it was.
            if (bulkheadLocations.Any(a => Math.Abs(a - CrossSection.XStart.ValueInMillimeter) < 100))
            {
                SelectedTransverseBulkhead = SelectedTransverseBulkheadEnum.Aft;
            }
            else if (bulkheadLocations.Any(a => Math.Abs(a - CrossSection.XEnd.ValueInMillimeter) < 100))
            {
                SelectedTransverseBulkhead = SelectedTransverseBulkheadEnum.Forward;
            }
        }

        /// <summary>
        /// Failures from UpdateModel are logged rather than rethrown. In that case Dispose and the
        /// OK callback are skipped, but IsUpdating is reset and the dialog closed.
        /// </summary>
        protected override async void OnOk()
        {
            IsUpdating = true;

            try
            {
                await Task.Run(() => UpdateModel());
                Dispose();
                _okAction();
            }
            catch (Exception exception)
            {
                LogService.Error("Relative displacements import failed.", exception);
            }
            finally
            {
                IsUpdating = false;
                _closeDialogAction();
            }

        }

        private void UpdateModel()
        {
            // One entry per loading condition, holding the chosen load case of every row in
            // LoadCaseRows order; a repeated loading condition would make ToDictionary throw.
            var loadingCaseSelection = LoadingConditions.ToDictionary(
                loadingCondition => loadingCondition,
                loadingCondition => LoadCaseRows.Select(loadCase => loadCase[loadingCondition].SelectedLoadCase).ToArray());
            GetFrameDistancesInMillimeters(out var distanceFromAftBulkhead, out var distanceFromFrameOneToTwo, out var distanceBetweenFrames);
            CsisFileResultsFacade.WriteDisplacements(
                CrossSection,
                Name,
                FileFullName,
                SelectedUnit,
                ToleranceInMillimeters,
                distanceFromAftBulkhead,
                distanceFromFrameOneToTwo,
                distanceBetweenFrames,
                loadingCaseSelection);
        }
    }
}
