/*
 * Translates an anchor element concept into an AnchorElement in the generated script. The
 * constructor maps three source methods and one property name onto translators, and each
 * translator emits a single assignment. dataInfo is inserted verbatim in every case, with no unit
 * translation or parsing. So the constructor's dataInfo is used directly as the parent expression,
 * and a setter's dataInfo becomes the assigned value.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class AnchorElement : H4ConceptBase
    {
        public AnchorElement()
        {
            LineTranslators.Add("setFairleadNodeNumber",    TranslateMethod_setFairleadNodeNumber);
            LineTranslators.Add("setWindlassNodeNumber",    TranslateMethod_setWindlassNodeNumber);
            LineTranslators.Add("setAngleXAxis",            TranslateMethod_setAngleXAxis);
            // Unlike the other keys, this is a property name rather than a method name.
            LineTranslators.Add("anchorSection",            TranslateProperty_anchorSection);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            // dataInfo is written as given as the first constructor argument, so it must already
            // be a valid expression in the generated script.
            sb.AppendLine(conceptName + " = new AnchorElement(" + dataInfo + ", " + @"""" + conceptName + @""");");
            return sb.ToString();
        }

        public string TranslateMethod_setFairleadNodeNumber(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(conceptName + ".FairleadNode = " + dataInfo + ";");
            return sb.ToString();
        }

        public string TranslateMethod_setWindlassNodeNumber(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(conceptName + ".WindlassNode = " + dataInfo + ";");
            return sb.ToString();
        }

        public string TranslateMethod_setAngleXAxis(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            // The source setter name setAngleXAxis maps to a differently spelled target property,
            // XaxisAngle.
            sb.AppendLine(conceptName + ".XaxisAngle = " + dataInfo + ";");
            return sb.ToString();
        }

        public string TranslateProperty_anchorSection(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            // If the value names an AnchorSection concept, that variable holds the AnchorProperty
            // that AnchorSection's translator created, so the section must be translated before
            // this line runs in the generated script.
            sb.AppendLine(conceptName + ".AnchorProperty = " + dataInfo + ";");
            return sb.ToString();
        }
    }
}
