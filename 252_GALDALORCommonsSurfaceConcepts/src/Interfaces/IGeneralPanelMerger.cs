/*
 * A contract with two merge hooks: one takes no arguments, the other receives the new panel, the
 * reversed panels and the copy mappings.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public interface IGeneralPanelMerger
    {
        void BeforeMergingPanels();
        void AfterMergingPanels(GeneralPanel3DBase newPanel, List<GeneralPanel3DBase> reversedPanels,
            ICopyMappings mapping);
    }
}
