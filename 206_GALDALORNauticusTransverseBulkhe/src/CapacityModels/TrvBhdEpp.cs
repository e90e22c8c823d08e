/*
 * Holds one Epp together with the compartments attached to it and the corner points of its
 * equivalent rectangle, which start as an empty list.
 */
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
    public class TrvBhdEpp
    {
        public List<Compartment> AttachedCompartments { get; set; }

        public List<Point2D> EquivalentRectangle { get; set; } = new List<Point2D>();

        public Epp Epp { get; set; }
    }
}
