/*
 * Builds a polygon surface from an editable list of point rows that starts empty. Only rows with
 * X, Y and Z all filled in reach the wizard input. The surface can be applied once at least three
 * such rows exist, and not right after an apply.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>A plane surface limited by its corner points (a polygon), each given by X, Y and Z expressions.</summary>
    public class CreateSurfaceByLimitsViewModel : CreateSurfaceBaseViewModel
    {
        public ObservableCollection<PointWithExpression> Points { get; } = new ObservableCollection<PointWithExpression>();

        public CreateSurfaceByLimitsViewModel()
        {
            Name = "POLYGON";
            UpdatePosCodes();
        }

        protected override void CloseDialogue() => ServiceContainer.Current.Resolve<IDockDialogService>()?.Close(Commands.DIALOG_TITLE_LIMITED_SURFACE);

        protected override Global3DModelSurfaceWizardInput CreateInputFromViewModel()
        {
            // Incomplete rows are skipped without error, so a half-filled row between full rows
            // does not block the input.
            var input = new Global3DModelPolygonWizardInput { Points = Points.Where(p => p.HasXyz).Select(p => p.ToPointInput()).ToList() };
            SetCommonParameters(input);
            return input;
        }

        /// <summary>
        /// For example, four rows with one missing Z give three complete points, which is enough to
        /// apply.
        /// </summary>
        protected override bool CanApplyTypeSpecific(object parameter) => !_justApplied && Points.Count(p => p.HasXyz) >= 3;
    }
}
