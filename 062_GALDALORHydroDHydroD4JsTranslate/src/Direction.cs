/*
 * Creates a direction set holding one zero-width interval at the given angle, after the directions
 * folder creation lines, and records the raw angle text under the concept name in DirectionDict.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class Direction : H4ConceptBase
    {
        //Translate the body part
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            //The relevant directions need to appear again in waveTrain and current profile
            StringBuilder strBuilder = new StringBuilder();
            Translator.Workspace.AppendCreateScripts_Directions(strBuilder);
            strBuilder.AppendLine(conceptName + " = new DirectionSet(" + Translator.Workspace.DirectionsFolder + ", \"" + conceptName + "\");");
            strBuilder.AppendLine(conceptName + ".Items.Add(new AngleInterval());");
            strBuilder.AppendLine(conceptName + ".Items[0].From = " + dataInfo + ";");
            strBuilder.AppendLine(conceptName + ".Items[0].To = " + dataInfo + ";");
            // From and To are equal, so the interval covers a single angle.
            strBuilder.AppendLine(conceptName + ".Items[0].Step = 1 deg;");

            // A repeated concept name overwrites the earlier angle.
            Translator.Workspace.DirectionDict[conceptName] = dataInfo;
            return strBuilder.ToString();
        }
    }
}
