/*
 * Narrows the concepts on a panel to the surface concepts, returned as a new list.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public static class IPanelExtensions
    {
        public static List<SurfaceConceptBase> GetSurfaceConceptsOnPanel(this IPanel panel)
        {
            return panel.GetConceptsOnPanel()
                .OfType<SurfaceConceptBase>()
                .ToList();
        }
    }
}
