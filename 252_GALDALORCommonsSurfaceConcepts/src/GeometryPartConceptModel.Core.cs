using System.Collections.Generic;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public abstract partial class GeometryPartConceptModel
    {
        /// <summary>
        /// Brings the part's 3D graphics up to date for the active view case and returns the models
        /// that were created: none for a part without graphics of its own; parts that draw override it.
        /// </summary>
        public virtual List<Model> Update3DGraphics(IDataFlowTarget target, IGraphicsFactory factory, ICollection<IViewCase> viewCases, int viewCaseValue)
        {
            return new List<Model>();
        }

        /// <summary>
        /// Deletes one point, curve or surface the user confirmed; the shapes built on it are kept.
        /// </summary>
        private void DeleteGeometryConcept(IGeometryConcept concept)
        {
            DeleteGeometryConcept(concept, false, true, true);
        }
    }
}
