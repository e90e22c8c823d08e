/*
 * Creates a Bretschneider spectrum in the workspace's water folder, preceded by the water folder
 * creation lines, and sets Hs and Tp from the first two constructor parameters.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class Bretschneider : H4ConceptBase
    {
        //Translate the body part
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] strArray = H4ConceptBase.GetParameters(dataInfo);
            StringBuilder strBuilder = new StringBuilder();
            Translator.Workspace.AppendCreateScripts_Water(strBuilder);
            strBuilder.AppendLine(conceptName + " = new BretschneiderSpectrum(" + Translator.Workspace.WaterFolder + ", \"" + conceptName + "\");");
            // Both parameters are written untrimmed and without unit conversion.
            strBuilder.AppendLine(conceptName + ".Hs = " + strArray[0] + ";");
            strBuilder.AppendLine(conceptName + ".Tp = " + strArray[1] + ";");
            return strBuilder.ToString();
        }
    }
}
