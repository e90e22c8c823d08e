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
    /// A surface extruded from a base curve: the curve's points (A, B) lie in a plane normal to Plane at the start position,
    /// and the surface runs from the start to the end position along that normal.
    /// </summary>
    public class ExtrudeSurfaceViewModel : CreateSurfaceBaseViewModel
    {
        public EnumCoordinate Plane { get; set; } = EnumCoordinate.X;

        public HullExpression Start { get; } = new HullExpression { ThrowExceptions = false };

        public HullExpression End { get; } = new HullExpression { ThrowExceptions = false };

        public ObservableCollection<PointWithExpression> Points { get; } = new ObservableCollection<PointWithExpression>();

        public bool ExtendBaseCurveAtStart { get; set; }

        public bool ExtendBaseCurveAtEnd { get; set; }

        public ExtrudeSurfaceViewModel()
        {
            Name = "EXTRUDED";
            UpdatePosCodes();
        }

        protected override void CloseDialogue() => ServiceContainer.Current.Resolve<IDockDialogService>()?.Close(Commands.DIALOG_TITLE_EXTRUDE_SURFACE);

        protected override Global3DModelSurfaceWizardInput CreateInputFromViewModel()
        {
            var input = new Global3DModelExtrudedSurfaceWizardInput
            {
                BaseCurveLocationPlane = Plane,
                StartPosition = Start.Expression,
                EndPosition = End.Expression,
                InputPoints = Points.Where(p => p.A.HasValue && p.B.HasValue).Select(ToPointInput).ToList(),
                ExtendBaseCurveAtStart = ExtendBaseCurveAtStart,
                ExtendBaseCurveAtEnd = ExtendBaseCurveAtEnd
            };
            SetCommonParameters(input);
            return input;
        }

        /// <summary>The in-plane coordinates (A, B) follow the axis order with the plane's own axis left out.</summary>
        private PointInput ToPointInput(PointWithExpression p)
        {
            switch (Plane)
            {
                case EnumCoordinate.X:
                    return new PointInput(Start.Expression, p.A.Expression, p.B.Expression);
                case EnumCoordinate.Y:
                    return new PointInput(p.A.Expression, Start.Expression, p.B.Expression);
                default:
                    return new PointInput(p.A.Expression, p.B.Expression, Start.Expression);
            }
        }

        protected override bool CanApplyTypeSpecific(object parameter) =>
            !_justApplied && Start.HasValue && End.HasValue && Points.Count(p => p.A.HasValue && p.B.HasValue) >= 2;
    }
}
