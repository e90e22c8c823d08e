using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;

namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    /// <summary>
    /// Builds the capacity models of a cross-section part: for each cross-section analysis the section cut at its
    /// position (a CrossSectionWrapper) with the prescriptive section (PrCrossSection) of that cut.
    /// </summary>
    public class CapacityModelManager
    {
        private readonly IWorkspaceFacade _workspaceFacade;

        public CapacityModelManager(IWorkspaceFacade workspaceFacade)
        {
            _workspaceFacade = workspaceFacade;
        }

        /// <summary>
        /// An analysis that already holds a model cut at its position keeps it; the others get a new one. With
        /// mapEpps the elementary plate panels of each new model are mapped to the part's plates.
        /// </summary>
        public void CreateCapacityModels(Ship ship, CrossSectionPart crossSectionPart, StructuralObject structuralObject, bool mapEpps = true)
        {
            foreach (var analysis in structuralObject.Analyses.OfType<CrossSectionAnalyses>())
            {
                var framePos = GALDALOR.Nauticus.FrameTable.Plugin.Utils.FrameUtils.FrameExpressionToFrame(analysis.PositionString);
                var existing = analysis.CapacityModel as CrossSectionWrapper;
                if (existing != null && existing.CrossSectionPart == crossSectionPart && existing.FramePos == framePos)
                    continue;

                var wrapper = new CrossSectionWrapper(crossSectionPart, ship, analysis.PositionString, analysis.PositionString);
                var prCrossSection = new PrCrossSection(wrapper.CrossSection, ship);
                prCrossSection.CreateCapacityModels();
                analysis.CapacityModel = wrapper;

                if (mapEpps)
                    CreateAndMapEpps(structuralObject, prCrossSection, wrapper.XPositionInmm, ConceptMapper.Map(wrapper), _workspaceFacade).Wait();
            }
        }

        /// <summary>
        /// Gives every elementary plate panel of the section an Epp concept on the plate it lies in, ties the two
        /// through the panel's ExternalId and maps the Epp under the panel's id and its panel's script id.
        /// </summary>
        public static Task CreateAndMapEpps(StructuralObject structuralObject, PrCrossSection prCrossSection, double xPositionInmm, ConceptMap conceptMap, IWorkspaceFacade workspaceFacade)
        {
            return Task.Run(() =>
            {
                foreach (var prPanel in prCrossSection.prPanels)
                {
                    foreach (var prPlate in prPanel.prPlates)
                    {
                        var plate = conceptMap.GetConcept(new RuleInterface.ResultLink(prPlate.ScriptId, prPanel.ScriptId)) as GALDALOR.Commons.StructuralModel.Model.Plate;
                        foreach (var prEpp in prPlate.EPPs)
                        {
                            var epp = new Epp();
                            if (plate != null)
                                epp.Plates.Add(plate);
                            prEpp.ExternalId = epp.GetReference();
                            conceptMap.Map(epp, prEpp.Id, prPanel.ScriptId);
                        }
                    }
                }
            });
        }
    }
}
