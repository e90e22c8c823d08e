/*
 * Translates a Torsethaugen wave spectrum into a TorsethaugenSpectrum created in the workspace
 * water folder, after the folder's creation text. Hs and Tp are copied verbatim from the first two
 * constructor arguments.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class Torsethaugen : H4ConceptBase
    {
        public Torsethaugen()
        { }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] args = GetParameters(dataInfo);

            StringBuilder scripts = new StringBuilder();
            // This must precede the spectrum line, which refers to WaterFolder.
            Translator.Workspace.AppendCreateScripts_Water(scripts);
            scripts.AppendLine(conceptName + " = new TorsethaugenSpectrum(" + Translator.Workspace.WaterFolder + ", \"" + conceptName + "\");");
            scripts.AppendLine(conceptName + ".Hs = " + args[0] + ";");
            scripts.AppendLine(conceptName + ".Tp = " + args[1] + ";");

            return scripts.ToString();
        }
    }
}
