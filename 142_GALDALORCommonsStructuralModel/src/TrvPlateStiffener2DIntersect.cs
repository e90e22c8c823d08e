/*
 * Pairs a stiffener with its projection and panel, and collects wrappers for its span-to-plate
 * intersections; the list starts empty and is filled by callers.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel.Model;
using Projection2D = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Projection2D;

namespace GALDALOR.Commons.StructuralModel
{
    public class TrvPlateStiffener2DIntersect : ITrvPlateStiffener2DIntersect
    {
        public string Label { get; set; } = "Label";
		public string ToolTip { get; set; } = "Tooltip";
        public List<TrvPlateStiffenerSpanPlateIntersection2D> TrvPlateStiffenerSpanPlateIntersections { get; } = new List<TrvPlateStiffenerSpanPlateIntersection2D>();

        public TrvPlateStiffener2DIntersect(Stiffener stiffener, Projection2D projection)
        {
            Stiffener = stiffener;
            Projection2D = projection;
            // The stiffener must have a ParentGroup, because the panel is read through it.
            ParentPanel = stiffener.ParentGroup.ParentPanel;
		}
        public Stiffener Stiffener { get; set; }

        public Projection2D Projection2D { get; set; }

        public IModel2D Model2DGrafic { get; set; }

        public IPanel ParentPanel { get; }

        /// <summary>
        /// Static, so a single flag is shared by every instance.
        /// </summary>
        public static bool ShowSpans { get; set; }

    }
}
