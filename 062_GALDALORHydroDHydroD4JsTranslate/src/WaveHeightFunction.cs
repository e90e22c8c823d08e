/*
 * Turns a wave height function constructor into script that sets up the water folder, creates the
 * function and adds one item for each period/height pair.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class WaveHeightFunction : H4ConceptBase
    {
        public WaveHeightFunction()
        {
        }

        public override string TranslateConstructor(string conceptName, string dataInfo,string cleanJsFilePath, string workspaceFolderPath)
        {
            // The split is on a bare comma, so values may keep a leading space. The first half of
            // the values are wave periods and the second half are wave heights.
            string[] parameters = dataInfo.Replace("Array(", "").Replace(")", "").Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
            if (parameters == null || parameters.Length%2 !=0)
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            Translator.Workspace.AppendCreateScripts_Water(sb);
            sb.AppendLine(conceptName + " = new WaveHeightFunction(Water1, \"" + conceptName + "\");");

            // With four values a, b, c and d, item 0 gets period a and height c, and item 1 gets
            // period b and height d. An empty array still creates the function, with no items.
            for (int i = 0; i < parameters.Length / 2; i++)
            {
                sb.AppendLine(conceptName + ".Items.Add(new WaveHeightFunctionItem());");
                sb.AppendLine(string.Format("{0}.Items[{1}].WavePeriod = {2};", conceptName, i, parameters[i]));
                sb.AppendLine(string.Format("{0}.Items[{1}].WaveHeight = {2};", conceptName, i, parameters[i+ parameters.Length / 2]));
            }
            return sb.ToString();
        }
    }
}
