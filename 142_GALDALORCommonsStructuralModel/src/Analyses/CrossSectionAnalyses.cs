/*
 * Groups the prescriptive, fatigue and ultimate strength cross-section analyses of one position,
 * on top of the position and result handling of RuleCheckAnalyses. Each property setter stamps the
 * matching type onto the assigned analysis, so the slot decides the type, not the object.
 * CanCalculate checks the selection flags, AsEnumerable yields the three analyses, and
 * CopyPropertiesFrom copies selections and settings from another instance of this class.
 */
using GALDALOR.Commons.StructuralModel.Analyses.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public  class CrossSectionAnalyses : RuleCheckAnalyses, ICrossSectionAnalyses
    {
        private CrossSectionAnalysis _prescriptiveAnalysis;
        private CrossSectionAnalysis _fatigueAnalysis;
        private CrossSectionAnalysis _ultimateStrengthAnalysis;

        public CrossSectionAnalysis PrescriptiveAnalysis
        {
            get
            {
                return _prescriptiveAnalysis;
            }
            set
            {
                // Assigning null throws here, because the type is written to the new value right
                // away.
                _prescriptiveAnalysis = value;
                _prescriptiveAnalysis.AnalysisType = CrossSectionAnalysisType.Prescriptive;
            }
        }
        public CrossSectionAnalysis FatigueAnalysis
        {
            get
            {
                return _fatigueAnalysis;
            }
            set
            {
                _fatigueAnalysis = value;
                _fatigueAnalysis.AnalysisType = CrossSectionAnalysisType.Fatigue;
            }
        }
        public CrossSectionAnalysis UltimateStrengthAnalysis
        {
            get
            {
                return _ultimateStrengthAnalysis;
            }
            set
            {
                _ultimateStrengthAnalysis = value;
                _ultimateStrengthAnalysis.AnalysisType = CrossSectionAnalysisType.UltimateStrength;
            }
        }

        public CrossSectionAnalyses()
        {
            // Goes through the RuleCheckAnalyses setter, which normalizes the string before
            // storing it.
            PositionString = string.Empty;
            PrescriptiveAnalysis = new CrossSectionAnalysis(CrossSectionAnalysisType.Prescriptive);
            FatigueAnalysis = new CrossSectionAnalysis(CrossSectionAnalysisType.Fatigue);
            UltimateStrengthAnalysis = new CrossSectionAnalysis(CrossSectionAnalysisType.UltimateStrength);
            Calculated = false;
        }

        public bool CanCalculate()
        {
            // True when at least one of the three analyses is selected.
            return PrescriptiveAnalysis.IsSelected || FatigueAnalysis.IsSelected || UltimateStrengthAnalysis.IsSelected;
        }

        public override IEnumerable<CrossSectionAnalysis> AsEnumerable()
        {
            // Yields prescriptive, then ultimate strength, then fatigue, which is not the
            // declaration order.
            yield return _prescriptiveAnalysis;
            yield return _ultimateStrengthAnalysis;
            yield return _fatigueAnalysis;
        }

		public override void CopyPropertiesFrom(RuleCheckAnalyses fromAnalyses)
        {
            // Any other RuleCheckAnalyses subclass is ignored and nothing is copied.
            if (fromAnalyses is CrossSectionAnalyses)
            {
                var fromObject = fromAnalyses as CrossSectionAnalyses;
                this.PrescriptiveAnalysis.IsSelected = fromObject.PrescriptiveAnalysis.IsSelected;
                // Going through the array setter rebuilds this analysis's own dictionary, so later
                // key edits on either object stay separate. Values that are reference objects are
                // still shared.
                this.PrescriptiveAnalysis.Properties.Properties = fromObject.PrescriptiveAnalysis.Properties.Properties; 

                this.UltimateStrengthAnalysis.IsSelected = fromObject.UltimateStrengthAnalysis.IsSelected;
                this.UltimateStrengthAnalysis.Properties.Properties = fromObject.UltimateStrengthAnalysis.Properties.Properties;

                this.FatigueAnalysis.IsSelected = fromObject.FatigueAnalysis.IsSelected;
                // Fatigue settings are copied only when both scaling factors exist, and then those
                // two replace every other fatigue setting; otherwise the fatigue settings here are
                // left unchanged. Example: a source with ScalingFactor_Sag_M_w,
                // ScalingFactor_Hog_M_w and one other key leaves this analysis with just the two
                // factors.
                if (fromObject.FatigueAnalysis.Properties.ContainsKey("ScalingFactor_Hog_M_w") && 
                    fromObject.FatigueAnalysis.Properties.ContainsKey("ScalingFactor_Sag_M_w"))
                {
                    var sagWeight = fromObject.FatigueAnalysis.Properties.Properties.Where(x => x.Key == "ScalingFactor_Sag_M_w").FirstOrDefault();
                    var hogWeight = fromObject.FatigueAnalysis.Properties.Properties.Where(x => x.Key == "ScalingFactor_Hog_M_w").FirstOrDefault();
                    FatigueAnalysis.Properties.Properties = new AnalysisProperty[] {
                        new AnalysisProperty {Key = "ScalingFactor_Sag_M_w", Value = sagWeight.Value},
                        new AnalysisProperty {Key = "ScalingFactor_Hog_M_w", Value = hogWeight.Value}
                    }; 
                }
            }
		}
    }
}
