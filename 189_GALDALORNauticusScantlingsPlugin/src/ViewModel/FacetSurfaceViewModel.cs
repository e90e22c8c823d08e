/*
 * Builds a faceted surface from a flat list of point rows that is read as a table, row by row,
 * with ColumnCount points in each row. The surface can be applied only when the points fill at
 * least two full rows of at least two columns and every point is complete.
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
    /// <summary>
    /// A faceted surface through a table of points: Points holds the table row by row, ColumnCount points to a row.
    /// </summary>
    public class FacetSurfaceViewModel : CreateSurfaceBaseViewModel
    {
        public int ColumnCount { get; set; } = 2;

        public ObservableCollection<PointWithExpression> Points { get; } = new ObservableCollection<PointWithExpression>();

        public FacetSurfaceViewModel()
        {
            Name = "FACET";
            UpdatePosCodes();
        }

        protected override void CloseDialogue() => ServiceContainer.Current.Resolve<IDockDialogService>()?.Close(Commands.DIALOG_TITLE_FACET_SURFACE);

        protected override Global3DModelSurfaceWizardInput CreateInputFromViewModel()
        {
            // Integer division gives the number of full table rows. For example, 6 points with
            // ColumnCount 3 give 2 rows, and point i = 4 goes to table[1, 1].
            var rows = Points.Count / ColumnCount;
            var table = new PointInput[rows, ColumnCount];
            for (var i = 0; i < rows * ColumnCount; i++)
                table[i / ColumnCount, i % ColumnCount] = Points[i].ToPointInput();
            var input = new Global3DModelFacetedSurfaceWizardInput { PointTable = table };
            SetCommonParameters(input);
            return input;
        }

        /// <summary>
        /// Points.Count % ColumnCount == 0 means there is no partly filled last row. With
        /// ColumnCount 2, four points give a 2 by 2 table, while five points block the apply.
        /// </summary>
        protected override bool CanApplyTypeSpecific(object parameter) =>
            !_justApplied && ColumnCount >= 2 && Points.Count >= 2 * ColumnCount && Points.Count % ColumnCount == 0 && Points.All(p => p.HasXyz);
    }
}
