/*
 * A selectable cross-section analysis with its type, settings and run status; setting AnalysisType
 * also writes it into Properties so the two match.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    [Serializable]
    public class CrossSectionAnalysis : Observable
    {
        private CrossSectionAnalysisType _analysisType;
        private CrossSectionAnalysis()
        {
            Properties = new AnalysisProperties(CrossSectionAnalysisType.Undefined);
            AnalysisStatus = AnalysisStatusEnum.NotRun;
        }

        public CrossSectionAnalysis(CrossSectionAnalysisType analysisType)
        {
            // Properties must exist before AnalysisType is set, because the setter writes into it.
            Properties = new AnalysisProperties(analysisType);
            AnalysisType = analysisType;
            AnalysisStatus = AnalysisStatusEnum.NotRun;
        }

        public bool IsSelected { get; set; }

        public CrossSectionAnalysisType AnalysisType
        {
            get
            {
                return _analysisType;
            }
            set
            {
                _analysisType = value;
                Properties.AnalysisType = value;
            }
        }

        /// <summary>
        /// Replacing Properties does not copy AnalysisType into the new object; only the
        /// AnalysisType setter does that.
        /// </summary>
        public AnalysisProperties Properties { get; set; }
        /// <summary>
        /// Not serialized; the constructors set it to NotRun.
        /// </summary>
        [XmlIgnore]
        public AnalysisStatusEnum AnalysisStatus { get; set; }
    }
}
