/*
 * Translates a TLP element concept into script lines that copy the source arguments verbatim: the
 * constructor argument list, the node number and the TLP section reference. Each call returns its
 * own lines, and no state is shared.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /**
     * Translation of class TLPElement
    */
    public class TLPElement : H4ConceptBase
    {
        public TLPElement()
        {
            LineTranslators.Add("setNodeNumber", TranslateMethod_setNodeNumber);
            LineTranslators.Add("tlpSection", TranslateProperty_tlpSection);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();
            // dataInfo is pasted in as the whole argument list before the name, so it must already
            // be valid in the target script.
            scripts.AppendLine(conceptName + " = new TLPElement(" + dataInfo + ", \"" + conceptName + "\");");

            return scripts.ToString();
        }

        public string TranslateMethod_setNodeNumber(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();
            scripts.AppendLine(conceptName + ".Node = " + dataInfo + ";");
            return scripts.ToString();
        }

        public string TranslateProperty_tlpSection(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();
            scripts.AppendLine(conceptName + ".TLPProperty = " + dataInfo + ";");
            return scripts.ToString();
        }
    }
}
