/*
 * Picks the X at which a measure line end attaches to a cone model. A shrink fit snaps to
 * whichever candidate lies nearest the hover X. The candidates are its own bottom and top, plus
 * the ends of spacerring or shaft cones that lie inside its span. Every other type uses the cone
 * bottom.
 */
using GALDALOR.NMCP.Common.Graphics.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.Common.Graphics.Utilities
{
    /// <summary>
    /// Gets where the start/end of measure line should snap to 
    /// </summary>
    internal static class MeasureLineSnapHelper
    {
        public static double GetMeasureXPosition(this ConeModel2 cone, ShaftObjectType type, GraphicPanelViewModel viewModel, double hoverX = double.NaN)
        {
            if (cone == null)
            {
                return 0D;
            }
            if (type != ShaftObjectType.ShrinkFit)
            {
                return cone.Bottom.X;
            }
            else
            {
                // Without a hover position or view model the midpoint is used, e.g. bottom 10 and
                // top 30 give 20.
                if (double.IsNaN(hoverX) || viewModel == null)
                {
                    return 0.5D * (cone.Bottom.X + cone.Top.X);
                }
                else
                {
                    var snapToXs = new List<double>() { cone.Bottom.X, cone.Top.X };
                    foreach (var element in viewModel.Elements)
                    {
                        if (element.Type == ShaftObjectType.Spacerring || element.Type == ShaftObjectType.Shaft)
                        {
                            if (element.Model is ConeModel2 c)
                            {
                                // Cones reaching past this cone's span by more than the 1e-8
                                // tolerance are ignored entirely.
                                if (c.Bottom.X < cone.Bottom.X - 0.00000001D || c.Top.X > cone.Top.X + 0.00000001D)
                                {
                                    continue;
                                }
                                // Only ends strictly inside the span are added, so ends matching
                                // the bottom or top add no duplicates.
                                if (c.Bottom.X > cone.Bottom.X + 0.00000001D && c.Bottom.X < cone.Top.X - 0.00000001D)
                                {
                                    snapToXs.Add(c.Bottom.X);
                                }
                                if (c.Top.X > cone.Bottom.X + 0.00000001D && c.Top.X < cone.Top.X - 0.00000001D)
                                {
                                    snapToXs.Add(c.Top.X);
                                }
                            }
                        }
                    }
                    // The list always holds at least two entries, so First cannot fail; a stable
                    // sort lets the bottom win ties. Bottom 0, top 100, inner end 40 and hover 55
                    // give distances 55, 45 and 15, so 40 is returned.
                    return snapToXs.OrderBy(x => Math.Abs(x - hoverX)).First();
                }
            }
        }
    }
}
