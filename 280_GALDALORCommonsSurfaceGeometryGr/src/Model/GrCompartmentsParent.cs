/*
 * Builds one GrCompartment child for each compartment of a geometry part that is not marked as
 * outside. Each child is added first and then generated with the same view cases. Generate clears
 * existing children before rebuilding and stores the view cases, so Regenerate can rebuild later
 * without the caller passing them again.
 */
using System.Collections.Generic;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.Model
{
    public class GrCompartmentsParent : Primitive3D
    {
        public GeometryPart _geoPart;

        private ICollection<IViewCase> _viewCases;

        /// <summary>
        /// The parent is created with a null data-flow target and named after the geometry part.
        /// </summary>
        public GrCompartmentsParent(IGraphicsFactory factory, GeometryPart geometryPart) :
            base(null, "GrCompartmentsParent_" + geometryPart.Name, factory)
        {
            _geoPart = geometryPart;
        }

        public override void Generate(ICollection<IViewCase> viewCases)
        {
            _viewCases = viewCases;
            // Clearing first keeps repeated generation from piling up duplicate compartment
            // children.
            Clear();

            foreach (Compartment compartment in _geoPart.Compartments)
            {
                if (!compartment.IsOutside)
                {
                    GrCompartment grCompartment = new GrCompartment(_factory, compartment);
                    Add(grCompartment);
                    grCompartment.Generate(viewCases);
                }
            }
        }

        /// <summary>
        /// Left empty because the parent holds no per-view-case values of its own; each
        /// GrCompartment sets up its own during Generate.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
        }

        /// <summary>
        /// Rebuilds using the view cases stored by the last Generate call, so it is meant to follow
        /// at least one Generate.
        /// </summary>
        public void Regenerate()
        {
            Generate(_viewCases);
        }

        /// <summary>
        /// Takes no arguments and returns nothing, which matches the signature of Regenerate.
        /// </summary>
        public delegate void GenerateDelegate();

    }
}
