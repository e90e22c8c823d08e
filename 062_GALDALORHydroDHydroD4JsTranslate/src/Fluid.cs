using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /// <summary>
    /// Creates a fluid in the fixed Contents1 folder, and translates its density.
    /// </summary>
    public class Fluid : H4ConceptBase
    {
        #region Constructor
        public Fluid()
        {
            LineTranslators.Add("density", TranslateProperty_density);
        }
        #endregion

        /// <summary>
        /// Constructor of Fluid()
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            // The Contents1 reference is re-emitted for every fluid, so each translation is
            // self-contained.
            strBuilder.AppendLine("Contents1 = Reference(\"/Workspace/Properties/Contents1\");");
            strBuilder.AppendLine(conceptName + " = new Fluid(" + "Contents1" + ", \"" + conceptName + "\");");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Translate the method API density() of HydroD4 Concept
        /// </summary>
        /// <param name="conceptName"></param>
        /// <param name="dataInfo"></param>
        /// <param name="cleanJsFilePath"></param>
        /// <param name="workspaceFolderPath"></param>
        /// <returns></returns>
        public string TranslateProperty_density(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder strBuilder = new StringBuilder();
            // Density passes through UnitTranslator so that legacy unit text becomes new syntax.
            string strDensity = conceptName + ".Density = " + UnitTranslator.Translate(dataInfo) +";";
            strBuilder.AppendLine(strDensity);
            return strBuilder.ToString();
        }
    }
}
