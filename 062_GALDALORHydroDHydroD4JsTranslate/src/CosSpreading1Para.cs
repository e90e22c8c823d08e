using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// This class is to create a new HydroD4 CosineSpreadingFunction class
    /// </summary>
    public class CosSpreading1Para : H4ConceptBase
    {
        /// <summary>
        /// Constructor of CosSpreading1Para()
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {//It only have one exponent parameter
            // The single parameter is used verbatim as the exponent.
            StringBuilder strBuilder = new StringBuilder();
            // Water folder creation script precedes the object that references it.
            Translator.Workspace.AppendCreateScripts_Water(strBuilder);
            strBuilder.AppendLine(conceptName + " = new CosineSpreadingFunction(" + Translator.Workspace.WaterFolder + ", \"" + conceptName + "\");");
            strBuilder.AppendLine(conceptName + ".Exponent = " + dataInfo + ";");
            return strBuilder.ToString();
        }
    }
}
