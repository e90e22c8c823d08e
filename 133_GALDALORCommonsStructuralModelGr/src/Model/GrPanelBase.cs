/*
 * Base for panel graphics primitives that sets a min/max view case's scale from the plate
 * thicknesses of a structural part. Callers pass one view case or a collection plus a name. If the
 * matching case is a ViewCaseMinMax, its MinValue and MaxValue are set from the thinnest and
 * thickest plate in millimetres, never narrower than 4 to 16.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
    public abstract class GrPanelBase : Primitive3D
    {
        protected GrPanelBase(IDataFlowTarget target, string dataFlowName, IGraphicsFactory factory)
            : base(target, dataFlowName, factory)
        {
        }

        protected static IViewCase SetViewCaseParameters(IViewCase viewCase, StructuralPartModel part)
        {
            // Wrapping the case in a list and looking it up by its own name means the result is
            // null when it is not a ViewCaseMinMax.
            return SetViewCaseParameters(new List<IViewCase> {viewCase}, part, viewCase.Name);
        }

        protected static IViewCase SetViewCaseParameters(ICollection<IViewCase> viewCases, StructuralPartModel part, string viewName)
        {
            var viewCase = ViewCaseHelper.GetViewCase(viewCases, viewName) as ViewCaseMinMax;
            // Reached when no case matches the name or it is not a min/max case; nothing is
            // changed.
            if (viewCase == null)
                return null;

            var minMax = CalculateMinMax(part);
            viewCase.MinValue = minMax.Item1;
            viewCase.MaxValue = minMax.Item2;

            return viewCase;
        }

        private static Tuple<double, double> CalculateMinMax(StructuralPartModel part)
        {
            // Walks structural objects, then panels, then plate groups, down to every plate.
            var groupedPlates = from structure in part.StructuralObjects
                                from panel in structure.Panels
                                from plateStrake in panel.PlateGroups
                                from plate in plateStrake.Plates
                                select plate;

            // These defaults seed the scan, so the range only widens: plates of 6 and 20 mm give 4
            // to 20.
            var scaleMaxValue = 16d;
            var scaleMinValue = 4d;

            foreach (var plate in groupedPlates)
            {
                if (scaleMaxValue < plate.T.ValueInMillimeter)
                    scaleMaxValue = plate.T.ValueInMillimeter;
                if (scaleMinValue > plate.T.ValueInMillimeter)
                    scaleMinValue = plate.T.ValueInMillimeter;
            }

            // With no plates the defaults of 4 and 16 are returned.
            return new Tuple<double, double>(scaleMinValue, scaleMaxValue);
        }
    }
}
