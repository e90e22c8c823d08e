/*
 * Translates an anchor section concept into an AnchorProperty object in the generated script. The
 * object is placed in the anchor properties folder held by the shared Translator.Workspace. The
 * constructor first has Workspace append the lines that create that folder, and only then adds the
 * line that uses AnchorPropertiesFolder. This order puts the folder's creation ahead of its use in
 * the output. Each of the four setters emits one assignment whose value is dataInfo, copied
 * verbatim without unit translation.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class AnchorSection : H4ConceptBase
    {
        public AnchorSection()
        {
            LineTranslators.Add("setPreTension",             TranslateMethod_setPreTension);
            LineTranslators.Add("setHorizontalStiffness",    TranslateMethod_setHorizontalStiffness);
            LineTranslators.Add("setVerticalStiffness",      TranslateMethod_setVerticalStiffness);
            LineTranslators.Add("setAngleSeaSurface",        TranslateMethod_setAngleSeaSurface);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            // Must run before the next line, because the generated statement refers to the folder
            // variable that these appended lines set up.
            Translator.Workspace.AppendCreateScripts_AnchorProperties(sb);
            sb.AppendLine(conceptName + " = new AnchorProperty(" + Translator.Workspace.AnchorPropertiesFolder + ", " + @"""" + conceptName + @""");");
            return sb.ToString();
        }

        public string TranslateMethod_setPreTension(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            // For dataInfo "500 kN", this emits "name.PreTension = 500 kN;", with units passed
            // through unchanged.
            sb.AppendLine(conceptName + ".PreTension = " + dataInfo + ";");
            return sb.ToString();
        }
        public string TranslateMethod_setHorizontalStiffness(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(conceptName + ".HorizontalStiffness = " + dataInfo + ";");
            return sb.ToString();
        }
        public string TranslateMethod_setVerticalStiffness(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(conceptName + ".VerticalStiffness = " + dataInfo + ";");
            return sb.ToString();
        }
        public string TranslateMethod_setAngleSeaSurface(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(conceptName + ".AngleSeaSurface = " + dataInfo + ";");
            return sb.ToString();
        }
    }
}
