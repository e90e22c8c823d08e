using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// Translates a deterministic time condition and its water surface and current calls.
    /// </summary>
    public class DeterministicTime : H4ConceptBase
    {
        #region Constructor

        public DeterministicTime()
        {
            // Keys include the property chain, so a script must use exactly this spelling to
            // match.
            LineTranslators.Add("waterSurface().directionSet", TranslateProperty_waterSurface_directionSet);
            LineTranslators.Add("waterSurface().frequencySet", TranslateProperty_waterSurface_frequencySet);
            LineTranslators.Add("waterSurface().phaseSet", TranslateProperty_waterSurface_phaseSet);
            LineTranslators.Add("waterSurface().waveHeightEvaluator", TranslateProperty_waterSurface_waveHeightEvaluator);
            
            LineTranslators.Add("water().setNoCurrent", TranslateProperty_water_setNoCurrent);
            LineTranslators.Add("water().current", TranslateProperty_water_current);
        }

        #endregion

        //Translate the body part
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            // dataInfo is passed through as the water reference.
            strBuilder.AppendLine(conceptName + " = new DeterministicCondition(" + dataInfo + ", \"" + conceptName + "\");");//waterName
            return strBuilder.ToString();
        }

        #region API

        /// <summary>
        /// Translate the method API waterSurface().directionset() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public  string TranslateProperty_waterSurface_directionSet(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            string strDirectionSet = conceptName + ".DirectionSet = " + dataInfo + ";";//DirectionSet
            strBuilder.AppendLine(strDirectionSet);
            return strBuilder.ToString();
        }

        /// <summary>
        /// Translate the method API waterSurface().frequencyset() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public  string TranslateProperty_waterSurface_frequencySet(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            string strFrequencySet = conceptName + ".FrequencySet = " + dataInfo + ";";//FrequencySet
            strBuilder.AppendLine(strFrequencySet);
            return strBuilder.ToString();
        }

        /// <summary>
        /// Translate the method API waterSurface().phaseset() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public  string TranslateProperty_waterSurface_phaseSet(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            string strPhaseSet = conceptName + ".PhaseSet = " + dataInfo + ";";//PhaseSet
            strBuilder.AppendLine(strPhaseSet);
            return strBuilder.ToString();
        }

        /// <summary>
        /// Translate the method API waterSurface().waveHeightevaluator() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public string TranslateProperty_waterSurface_waveHeightEvaluator(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            // The legacy wave height evaluator maps to WaveHeightFunction.
            string strWaveHeightEvaluator = conceptName + ".WaveHeightFunction = " + dataInfo + ";";
            strBuilder.AppendLine(strWaveHeightEvaluator);
            return strBuilder.ToString();
        }

        /// <summary>
        /// Translate the method API water().current() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public  string TranslateProperty_water_current(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            // The current profile is explicitly enabled before it is assigned.
            strBuilder.AppendLine(conceptName + ".IncludeCurrentProfile = true;");//Default is true in HydroD4
            strBuilder.AppendLine(conceptName + ".CurrentProfile = " + dataInfo + ";");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Translate the method API water().setnocurrent() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public  string TranslateProperty_water_setNoCurrent(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            // Only the flag is turned off; any assigned profile stays.
            string strCurrent = conceptName + ".IncludeCurrentProfile = false;";
            strBuilder.AppendLine(strCurrent);
            return strBuilder.ToString();
        }
        #endregion
    }
}
