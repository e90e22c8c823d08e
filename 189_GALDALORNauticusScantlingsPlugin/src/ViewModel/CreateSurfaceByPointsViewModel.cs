/*
 * Builds a plane from exactly three point rows, each giving X, Y and Z expressions. The surface
 * can be applied only when all three rows are complete, and not right after an apply. When a pick
 * fills an expression, the view is told which row it belonged to, so input can move to the next
 * row.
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
    /// <summary>A plane surface through three points given by their X, Y and Z expressions.</summary>
    public class CreateSurfaceByPointsViewModel : CreateSurfaceBaseViewModel
    {
        /// <summary>Raised with the row whose expression a pick has just filled, so the view moves on to the next row.</summary>
        public event EventHandler MoveNextRowRequest;

        /// <summary>
        /// The collection always starts with three rows. CreateInputFromViewModel reads indexes 0
        /// to 2 directly, so the rows must not be removed.
        /// </summary>
        public ObservableCollection<PointWithExpression> Points { get; } =
            new ObservableCollection<PointWithExpression> { new PointWithExpression(), new PointWithExpression(), new PointWithExpression() };

        public CreateSurfaceByPointsViewModel()
        {
            Name = "PLANE";
            UpdatePosCodes();
        }

        protected override void CloseDialogue() => ServiceContainer.Current.Resolve<IDockDialogService>()?.Close(Commands.DIALOG_TITLE_3POINTS_SURFACE);

        protected override Global3DModelSurfaceWizardInput CreateInputFromViewModel()
        {
            var input = new Global3DModel3PointPlaneWizardInput
            {
                Point1 = Points[0].ToPointInput(),
                Point2 = Points[1].ToPointInput(),
                Point3 = Points[2].ToPointInput()
            };
            SetCommonParameters(input);
            return input;
        }

        /// <summary>
        /// All three rows must have X, Y and Z; a single empty field blocks the apply.
        /// </summary>
        protected override bool CanApplyTypeSpecific(object parameter) => !_justApplied && Points.All(p => p.HasXyz);

        internal override void SelectionChangedTypeSpecific(GALDALOR.Commons.Plugin.Messages.SelectionChanged selMessage)
        {
            // The row is found before the base call, so it names the row of the expression that
            // was selected when the pick came in. Rows are matched by reference against X, Y and
            // Z, and A and B are ignored.
            var row = Points.FirstOrDefault(p => p.X == SelectedExpression || p.Y == SelectedExpression || p.Z == SelectedExpression);
            base.SelectionChangedTypeSpecific(selMessage);
            // The sender of the event is the point row, not the view model.
            if (row != null)
                MoveNextRowRequest?.Invoke(row, EventArgs.Empty);
        }
    }
}
