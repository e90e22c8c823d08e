/*
 * Translates a frequency domain condition. The constructor creates a FrequencyDomainCondition, and
 * two registered handlers turn waterSurface().directionSet and waterSurface().frequencySet calls
 * into DirectionSet and FrequencySet assignments on it. All argument text is inserted as given,
 * without trimming or unit conversion. The constructor must be translated first so that the
 * assignments target a variable already defined in the script.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class FrequencyDomain : H4ConceptBase
    {
        #region Constructor
        /// <summary>
        /// Only these two method names are mapped here; other calls on this concept have no handler
        /// in this class.
        /// </summary>
        public FrequencyDomain()
        {
            LineTranslators.Add("waterSurface().directionSet", TranslateProperty_waterSurface_directionSet);
            LineTranslators.Add("waterSurface().frequencySet", TranslateProperty_waterSurface_frequencySet);
        }
        #endregion

        //Translate the body part
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            // The argument text becomes the condition's first constructor argument, and the
            // concept name serves both as the script variable and as the object's name.
            strBuilder.AppendLine(conceptName + " = new FrequencyDomainCondition(" + dataInfo + ", \"" + conceptName + "\");");//waterName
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
        public string TranslateProperty_waterSurface_directionSet(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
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
        public string TranslateProperty_waterSurface_frequencySet(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Each handler returns one assignment line, so a repeated call emits another line
            // instead of replacing the earlier one.
            StringBuilder strBuilder = new StringBuilder();
            string strFrequencySet = conceptName + ".FrequencySet = " + dataInfo + ";";//FrequencySet
            strBuilder.AppendLine(strFrequencySet);
            return strBuilder.ToString();
        }

        #endregion
    }
}
