/*
 * Builds a direction set from an array of angles, with one zero-width interval per entry, placed
 * in the directions folder after its creation lines.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class DirectionSet : H4ConceptBase
    {
        //Translate the body part
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            //The relevant directions need to appear again in waveTrain and current profile
            string[] dataInfoSplit = dataInfo.Replace("Array(", "").Replace(")", "").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder strBuilder = new StringBuilder();
            Translator.Workspace.AppendCreateScripts_Directions(strBuilder);
            strBuilder.AppendLine(conceptName + " = new DirectionSet(" + Translator.Workspace.DirectionsFolder + ", \"" + conceptName + "\");");
            // Example: Array(0 deg, 90 deg) yields Items[0] with From and To set to 0 deg, and
            // Items[1] with From and To set to the second entry, which keeps the space after the
            // comma because entries are not trimmed. An empty array gives a set with no items.
            for (int i = 0; i < dataInfoSplit.Length; i++)
            {
                string val = dataInfoSplit[i];
                strBuilder.AppendLine(conceptName + ".Items.Add(new AngleInterval());");
                strBuilder.AppendLine(string.Format("{0}.Items[{1}].From = {2};", new object[]
				{
					conceptName,
					i,
					val
				}));
                strBuilder.AppendLine(string.Format("{0}.Items[{1}].To = {2};", new object[]
				{
					conceptName,
					i,
					val
				}));
                strBuilder.AppendLine(string.Format("{0}.Items[{1}].Step = 1 deg;", new object[]
				{
					conceptName,
					i
				}));
            }
            return strBuilder.ToString();
        }
    }
}
