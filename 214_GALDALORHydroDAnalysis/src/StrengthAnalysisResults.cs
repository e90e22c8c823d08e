/*
 * Gathers the results of one strength analysis: a name, an informational name, a list of load
 * cross-section results, and lists of extreme shear force, bending moment and relative results.
 * Each list starts empty rather than null, but its setter accepts any list, including null.
 * Callers therefore cannot assume a non-null list after assignment. Name is marked XmlIgnore, so
 * only the informational name and the lists take part in XML serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALDALOR.HydroD.Analysis
{
    public class StrengthAnalysisResults
    {
        private string name;
        private string informationalName;
        /// <summary>
        /// Initialised at construction so a new instance exposes empty lists that callers can add
        /// to directly.
        /// </summary>
        private List<LoadCrossSectionResult> loadCrossSectionResults = new List<LoadCrossSectionResult>();
        private List<StrengthAnalysisExtremeShearForceResult> extremeShearForceResults = new List<StrengthAnalysisExtremeShearForceResult>();
        private List<StrengthAnalysisExtremeBendingMomentResult> extremeBendingMomentResults = new List<StrengthAnalysisExtremeBendingMomentResult>();
        private List<StrengthAnalysisExtremeRelativeResult> extremeRelativeResults = new List<StrengthAnalysisExtremeRelativeResult>();

        /// <summary>
        /// Skipped by the XML serializer, so after deserialization Name stays null until other code
        /// sets it.
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string InformationalName
        {
            get { return this.informationalName; }
            set { this.informationalName = value; }
        }

        public List<LoadCrossSectionResult> LoadCrossSectionResults
        {
            get { return this.loadCrossSectionResults; }
            set { this.loadCrossSectionResults = value; }
        }

        public List<StrengthAnalysisExtremeShearForceResult> ExtremeShearForceResults
        {
            get { return this.extremeShearForceResults; }
            set { this.extremeShearForceResults = value; }
        }

        public List<StrengthAnalysisExtremeBendingMomentResult> ExtremeBendingMomentResults
        {
            get { return this.extremeBendingMomentResults; }
            set { this.extremeBendingMomentResults = value; }
        }

        public List<StrengthAnalysisExtremeRelativeResult> ExtremeRelativeResults
        {
            get { return this.extremeRelativeResults; }
            set { this.extremeRelativeResults = value; }
        }
    }

}
