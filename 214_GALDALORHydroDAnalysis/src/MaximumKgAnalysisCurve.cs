/*
 * Holds one criterion's maximum KG results as a selectable curve, identified by its criterion ID.
 */
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ConceptCore;
using System.Collections.Generic;
using System;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

namespace GALDALOR.HydroD.Analysis
{
    public class MaximumKgAnalysisCurve : IEquatable<MaximumKgAnalysisCurve>
    {
        private string criterionDescription;
        private string criterionId;
        private bool isSelected;
        private List<MaximumKgAnalysisResults> results;

        public string CriterionDescription
        {
            get { return criterionDescription; }
            set { criterionDescription = value; }
        }

        public string CriterionId
        {
            get { return this.criterionId; }
            set { this.criterionId = value; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { this.isSelected = value; }
        }

        public List<MaximumKgAnalysisResults> Results
        {
            get { return results; }
            set { results = value; }
        }

        /// <summary>
        /// Only criterionId is compared, using ordinal string equality, so curves that share an ID
        /// are equal whatever their description, selection or results; List&lt;T&gt;.Contains and
        /// IndexOf use this method.
        /// </summary>
        public bool Equals(MaximumKgAnalysisCurve other)
        {
            return this.criterionId == other.criterionId;
        }

        /// <summary>
        /// For a CriterionId of "GM1" this yields "Max KG Analysis Curve. Criterion: GM1"; a null
        /// ID leaves nothing after the colon.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Max KG Analysis Curve. Criterion: {0}", this.criterionId);
        }
    }
}
