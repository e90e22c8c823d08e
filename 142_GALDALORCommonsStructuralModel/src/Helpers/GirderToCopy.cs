/*
 * Pairs girder wizard properties with panels, copying the given panel sequence into its own list
 * at construction so that later changes to the source sequence are not seen.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class GirderToCopy
    {
        public List<Panel> Panels { get; }

        public ISingleSkinGirderWizardProperties Girder { get; }

        public GirderToCopy(ISingleSkinGirderWizardProperties girder, IEnumerable<Panel> panels)
        {
            Panels = panels.ToList();
            Girder = girder;
        }
    }
}
