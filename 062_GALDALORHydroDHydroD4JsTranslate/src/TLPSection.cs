/*
 * Translates a TLP section concept into a TLPProperty creation script followed by assignments for
 * length, pre-tension, stiffness and the X and Y offsets. Values from the source are copied
 * verbatim, with no unit translation. The constructor first asks the workspace to append the TLP
 * properties folder creation text, then places the new property in that folder.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /**
     * Translation of class TLPSection
    */
    public class TLPSection : H4ConceptBase
    {
        public TLPSection()
        {
            LineTranslators.Add("setLength", TranslateMethod_setLength);
            LineTranslators.Add("setPreTension", TranslateMethod_setPreTension);
            LineTranslators.Add("setStiffness", TranslateMethod_setStiffness);
            LineTranslators.Add("setOffsetX", TranslateMethod_setOffsetX);
            LineTranslators.Add("setOffsetY", TranslateMethod_setOffsetY);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();
            // This must come before the creation line, since the property is created inside
            // Translator.Workspace.TLPPropertiesFolder.
            Translator.Workspace.AppendCreateScripts_TLPProperties(scripts);

            scripts.AppendLine(conceptName + " = new TLPProperty(" + Translator.Workspace.TLPPropertiesFolder + ", \"" + conceptName + "\");");
            return scripts.ToString();
        }

        /// <summary>
        /// Each setter returns a single assignment line for its own property; for concept T1 and
        /// input 10_m this yields "T1.Length = 10_m;".
        /// </summary>
        public string TranslateMethod_setLength(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();
            scripts.AppendLine(conceptName + ".Length = " + dataInfo + ";");
            return scripts.ToString();
        }

        public string TranslateMethod_setPreTension(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();
            scripts.AppendLine(conceptName + ".PreTension = " + dataInfo + ";");
            return scripts.ToString();
        }

        public string TranslateMethod_setStiffness(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();
            scripts.AppendLine(conceptName + ".Stiffness = " + dataInfo + ";");
            return scripts.ToString();
        }

        public string TranslateMethod_setOffsetX(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();
            scripts.AppendLine(conceptName + ".OffsetX = " + dataInfo + ";");
            return scripts.ToString();
        }

        public string TranslateMethod_setOffsetY(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();
            scripts.AppendLine(conceptName + ".OffsetY = " + dataInfo + ";");
            return scripts.ToString();
        }
    }
}
