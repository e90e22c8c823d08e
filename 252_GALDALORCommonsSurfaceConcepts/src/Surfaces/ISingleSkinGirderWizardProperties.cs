using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Helpers;

namespace GALDALOR.Commons.SurfaceConcepts.Surfaces
{
    /// <summary>
    /// A wizard interface that returns websAndFlanges
    /// </summary>
    public interface ISingleSkinGirderWizardProperties
    {
        /// <summary>
        /// used to tell if the geometry should be aligned along the bearing line or the TBar line
        /// </summary>
        bool IsTBar { get; }
        ICollection<SurfaceConceptBase> GetSurfaces();
        IPanel GetPanel();
        /// <summary>
        /// Sets panel references on the copy from the original during a translated copy.
        /// </summary>
        void SetPanelsOnCopy(SurfaceConceptBase copy, SurfaceConceptBase original, CopyTranslateGeometryInput input);
        /// <summary>
        /// Pairs each web with its flange among the surfaces being copied.
        /// </summary>
        List<WebAndFlangeToCopy> GetWebsAndFlanges(List<SurfaceConceptBase> surfacesToCopy);
    }
}
