/*
 * Holds one point row of the surface dialogs as five hull expressions, which do not throw on bad
 * input. Only X, Y and Z decide whether a row is complete and what goes into the wizard's point
 * input.
 */
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>A point row of the surface dialogs: two coordinates in a plane (A, B) or all three (X, Y, Z).</summary>
    public class PointWithExpression : GALDALOR.Commons.Plugin.Model.Observable
    {
        /// <summary>
        /// A and B have no coordinate direction, unlike X, Y and Z.
        /// </summary>
        public HullExpression A { get; } = new HullExpression { ThrowExceptions = false };
        public HullExpression B { get; } = new HullExpression { ThrowExceptions = false };
        public HullExpression X { get; } = new HullExpression { Direction = EnumCoordinate.X, ThrowExceptions = false };
        public HullExpression Y { get; } = new HullExpression { Direction = EnumCoordinate.Y, ThrowExceptions = false };
        public HullExpression Z { get; } = new HullExpression { Direction = EnumCoordinate.Z, ThrowExceptions = false };

        /// <summary>
        /// A and B do not count here, so a row with only A and B filled in is incomplete.
        /// </summary>
        public bool HasXyz => X.HasValue && Y.HasValue && Z.HasValue;

        /// <summary>
        /// The expression texts are passed on, not evaluated values.
        /// </summary>
        public PointInput ToPointInput() => new PointInput(X.Expression, Y.Expression, Z.Expression);
    }
}
