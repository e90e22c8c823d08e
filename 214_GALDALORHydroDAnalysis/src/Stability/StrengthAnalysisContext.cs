/*
 * Holds the inputs and outputs of one strength analysis: the load case, loading condition, damage
 * case and load cross sections, plus the results, listing file and result set id. The XML form
 * keeps only the load case, the cross sections and the result set id. Every other property carries
 * XmlIgnore, so it is null after deserialization until it is set again.
 */
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace GALDALOR.HydroD.Analysis.Stability
{
    [Serializable]
    [XmlType("StrengthAnalysisContext")]
    public class StrengthAnalysisContext
    {
        private LoadCase loadCase;
        private LoadingCondition loadingCondition;
        private DamageCase damageCase;
        private List<LoadCrossSections> loadCrossSections;
        private StrengthAnalysisResults results;
        private string listingFile;
        private string resultSetId;
        private string stabilitySetId;

        public LoadCase LoadCase
        {
            get => loadCase;
            set => loadCase = value;
        }

        /// <summary>
        /// StrengthAnalysisTask gets the hydro model and the mass models from this property, so it
        /// must be set before that task runs.
        /// </summary>
        [XmlIgnore]
        public LoadingCondition LoadingCondition
        {
            get => loadingCondition;
            set => loadingCondition = value;
        }

        [XmlIgnore]
        public DamageCase DamageCase
        {
            get => damageCase;
            set => damageCase = value;
        }

        public List<LoadCrossSections> CrossSections
        {
            get => loadCrossSections;
            set => loadCrossSections = value;
        }

        /// <summary>
        /// StrengthAnalysisTask replaces this with a new results object each time it executes.
        /// </summary>
        [XmlIgnore]
        public StrengthAnalysisResults Results
        {
            get => results;
            set => results = value;
        }

        [XmlIgnore]
        public string ListingFile
        {
            get => listingFile;
            set => listingFile = value;
        }

        public string ResultSetId
        {
            get => resultSetId;
            set => resultSetId = value;
        }

        [XmlIgnore]
        public string FaultedString
        {
            get => stabilitySetId;
            set => stabilitySetId = value;
        }
    }
}
