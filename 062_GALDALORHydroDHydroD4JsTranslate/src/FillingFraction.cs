using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// This class is to create a new HydroD4 FillingFraction class
    /// </summary>
    public class FillingFraction : H4ConceptBase
    {
        /// <summary>
        /// Constructor of FillingFraction()
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            // Second parameter is the fraction. Fewer than two parameters throws.
            string ff = GetParameters(dataInfo)[1].Trim();
            // Every filling fraction is placed in the fixed FillingFractions1 folder.
            strBuilder.AppendLine("FillingFractions1 = Reference(\"/Workspace/Properties/FillingFractions1\");");
            strBuilder.AppendLine(conceptName + " = new FillingFraction(" + "FillingFractions1" + ", \"" + conceptName + "\");");//Default
            strBuilder.AppendLine(conceptName + ".Value = new " + "Fraction(" + ff + ");");
            return strBuilder.ToString();
        }
    }
}
