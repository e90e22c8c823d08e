/*
 * Extends AnalysisResult with settable references that a rule calculation carries: ship, rule
 * category, x-position, frame label, structural object, concept map, results storage and task
 * model runner. It has no logic, and each property keeps its default until a caller assigns it.
 */
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;

namespace GALDALOR.Nauticus.RuleInprocService.Model
{
    /// <summary>
    /// Abstract, so only derived result types can be created.
    /// </summary>
    public abstract class CalculationResult : AnalysisResult
    {
        public Ship Ship { get; set; }

        public RuleCategories RuleCategory { get; set; }

        public double XPositionInmm { get; set; }

        public string FramePos { get; set; }

        public StructuralObject StructuralObject { get; set; }

        public ConceptMap ConceptMap { get; set; }

        public IResultsStorage Results { get; set; }

        public ITaskModelRunner TaskModelRunner { get; set; }
    }
}
