/*
 * Abstract wizard settings object. Its surfaces are found through the objects that refer to it,
 * and copying is left to subclasses.
 */
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Surfaces
{
	public abstract class SurfaceWizardProperties : RelationalObject
	{
		public string Name { get; set; }

		/// <summary>
		/// Returns surfaces created by wizard
		/// </summary>
		public ICollection<SurfaceConceptBase> GetSurfaces()
		{
			// Referrers without a parent are excluded, and the result is returned as an array
			// snapshot.
			return this.GetReferrers().OfType<SurfaceConceptBase>().Where(s => s.GetParent() != null).ToArray();
		}

		public abstract SurfaceWizardProperties CreateCopy(ICopyMappings mapping, TransformationInfo transInfo);
	}
}
