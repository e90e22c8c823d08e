/*
 * Shows a surface's geometry intersection as light-gray filled faces that turn dim gray on hover.
 * The constructor sets the colours before it calls PrepareShape and PrepareLabel, because
 * PrepareShape builds its style from DefaultColor.
 */
using System.Collections.Generic;
using System.Windows.Media;

using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;


namespace GALDALOR.Nauticus.HullGeometry.Figures {
    // Represents a SurfaceGeometry in the GraphicalDrawing.
    public class GrTrvSurfaceGeometry : GrTrvSurface {
        #region Constructors

        public GrTrvSurfaceGeometry(DynamicGeometry.Drawing draw, TrvSurfaceGeometry2DIntersect trvSurface,
            Projection2D projection2D)
            : base(draw, trvSurface, projection2D) {
            TrvSurfaceGeometry = trvSurface;
            // Must come before PrepareShape, because the child style is built from DefaultColor.
            DefaultColor = Colors.LightGray;
            _restoreHoverColor = DefaultColor;
            PrepareShape();
            PrepareLabel();
        }

        #endregion

        #region Public Members

        protected override Color HoverColor => Colors.DimGray;

        public TrvSurfaceGeometry2DIntersect TrvSurfaceGeometry {
            get;
            private set;
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// The base call comes first, so the load time and name are recorded before the shapes
        /// exist. The single intersection face is then projected and appended to Children using the
        /// default-colour style.
        /// </summary>
        protected override void PrepareShape() {
            // first call base then this
            base.PrepareShape();

            TrvShapeStyle style = GetStyle(DefaultColor);

            PrepareShapeForFaces(new List<Face> {TrvSurface.Face},
                TrvSurface.Projection2D, style, drawing, Children);
        }

        #endregion
    }
}
