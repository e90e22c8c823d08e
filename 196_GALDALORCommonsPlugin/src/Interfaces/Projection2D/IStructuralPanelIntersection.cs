/*
 * Declares a structural panel intersection: the names of its surfaces and its panel's Guid.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface IStructuralPanelIntersection
    {
        List<string> SurfacesNames { get; }
        Guid PanelReference { get; }
    }
}
