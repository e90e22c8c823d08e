/*
 * A contract with two split hooks; the second receives the list of new panels and the node copy
 * mappings.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public interface IGeneralPanelSplitter
    {
        void BeforeSplittingPanel();
        void AfterSplittingPanel(List<GeneralPanel3DBase> allNewPanels, ICopyMappings nodeMap);
    }
}
