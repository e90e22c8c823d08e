/*
 * Abstract plane definition that produces a plane and a possibly transformed copy. XmlInclude
 * registers the point-and-normal subtype for XML serialization.
 */
using System.Xml.Serialization;

using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Surfaces
{
	[XmlInclude(typeof(PlaneObjectInlineConcept_PointAndNormal))]
	public abstract class PlaneObjectInlineConcept
	{
		public abstract PlaneObject GetPlane();

		public abstract PlaneObjectInlineConcept CreateCopy(TransformationInfo transformationInfo);
	}
}
