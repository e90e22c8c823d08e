/*
 * Pairs a plate seam with the projection it is drawn in, its panel, its 2D graphic, and its label
 * and tooltip; the panel is read directly from the seam at construction.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Model;
using Projection2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Projection2D;

namespace GALDALOR.Commons.StructuralModel
{
    public class TrvPlateSeam2DIntersect: ITrvPlateSeam2DIntersect
    {
        public TrvPlateSeam2DIntersect(PlateSeam seam, Projection2D projection2D)
		{
			Seam = seam;
            ParentPanel = seam.Panel;
			Projection2D = projection2D;
		}

        public PlateSeam Seam { get; }

        public string Label { get; set;} = "Label";

		public string ToolTip { get; set; } = "Tooltip";

		public Projection2D Projection2D { get; set; }

		public IModel2D Model2DGraphics { get; set; } 

		public IPanel ParentPanel { get; }

    }
}
