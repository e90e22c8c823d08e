using System.Collections;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Entry for enum CSRBulkAnalysisTypeEnum
    /// </summary>
    public class CSRBulkAnalysisTypeEntry
    {
        /// <summary>
        /// Construct from enum
        /// </summary>
        /// <param name="analysisType"></param>
        /// <param name="displayString"></param>
        public CSRBulkAnalysisTypeEntry(int analysisType, string displayString)
        {
            // The value is kept as a raw int and is not checked against CSRBulkAnalysisTypeEnum.
            _analysisType = analysisType;
            _displayString = displayString;
        }

        /// <summary>
        /// analysisType value
        /// </summary>
        public int AnalysisType
        {
            get
            {
                return _analysisType;
            }
            set
            {
                _analysisType = value;
            }
        }
        private int _analysisType;

        /// <summary>
        /// Display string
        /// </summary>
        public string DisplayString
        {
            get
            {
                return _displayString;
            }
            set
            {
                _displayString = value;
            }
        }
        private string _displayString;
    }


    /// <summary>
    /// Provide names and recommended data source for CSRBulk analysis types
    /// </summary>
    public class CSRBulkAnalysisType
    {
        /// <summary>
        /// Provide enum name for analysis type
        /// </summary>
        /// <param name="type">analysis type</param>
        public static string ShortText(CSRBulkAnalysisTypeEnum type)
        {
            // Undefined and any unmatched value both show "<undefined>".
            string strShortText = "<undefined>";
            switch (type)
            {
                case CSRBulkAnalysisTypeEnum.Undefined:
                    strShortText = "<undefined>";
                    break;
                case CSRBulkAnalysisTypeEnum.BendingMomentAnalysis:
                    strShortText = "BM Analysis";
                    break;
                case CSRBulkAnalysisTypeEnum.ShearForceAnalysis:
                    strShortText = "SF Analysis";
                    break;
                case CSRBulkAnalysisTypeEnum.FatigueAnalysis:
                    strShortText = "Fatigue Analysis";
                    break;
                default:
                    break;
            }
            return strShortText;
        }

        /// <summary>
        /// Recommended data source for analysis type combo box control
        /// </summary>
        public static ArrayList DataSource
        {
            get
            {
                // Only the bending moment and shear force analyses are offered. Fatigue has a text
                // in ShortText but is not in this list.
                return new ArrayList
                {
                    new CSRBulkAnalysisTypeEntry((int)CSRBulkAnalysisTypeEnum.BendingMomentAnalysis,    ShortText(CSRBulkAnalysisTypeEnum.BendingMomentAnalysis)),
                    new CSRBulkAnalysisTypeEntry((int)CSRBulkAnalysisTypeEnum.ShearForceAnalysis,        ShortText(CSRBulkAnalysisTypeEnum.ShearForceAnalysis))
                };
            }
        }
    }
}
