/*
 * Holds a 3D point as one hull coordinate expression per axis, plus a reference point concept,
 * with one call that re-evaluates all three.
 */
using System.Runtime.CompilerServices;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class Point3DWithExpression
    {
        internal GALDALOR.Commons.SurfaceConcepts.PointConcept ReferencePoint { get; set; }

        // Coordinate expressions
        public HullExpression X { get; } = new HullExpression { Direction = EnumCoordinate.X, };
        public HullExpression Y { get; } = new HullExpression { Direction = EnumCoordinate.Y, };
        public HullExpression Z { get; } = new HullExpression { Direction = EnumCoordinate.Z, };

        /// <summary>
        /// Re-evaluates the axes in X, Y, Z order and returns nothing.
        /// </summary>
        internal void Validate()
        {
            X.ReEvaluateInput();
            Y.ReEvaluateInput();
            Z.ReEvaluateInput();
        }
    }
}
