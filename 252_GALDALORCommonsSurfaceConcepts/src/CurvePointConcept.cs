using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// This concept is a pointer to one point of the curve geometry
    /// </summary>
    public class CurvePointConcept : CurvePointConceptBase
    {
        /// <summary>
        /// Construct a CurvePointConcept
        /// </summary>
        public CurvePointConcept()
        {
        }

        /// <summary>
        /// Construct a CurvePointConcept
        /// </summary>
        /// <param name="parent">model parent</param>
        /// <param name="name">the name</param>
        public CurvePointConcept(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Perform the concept action.
        /// </summary>
        /// <param name="sourceArray">required models</param>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
        }


    }
}
