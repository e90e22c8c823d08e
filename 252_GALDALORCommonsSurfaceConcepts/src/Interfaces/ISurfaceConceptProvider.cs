/*
 * A contract that returns a list of surface concepts for a panel.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public interface ISurfaceConceptProvider
    {
        List<SurfaceConceptBase> GetSurfaceConceptsOnPanel();
    }
}
