/*
 * Builds script lines that create a RollGZCurve under the loading condition named by the first
 * argument, then fills it with heel-angle and GZ pairs taken from the remaining arguments. The
 * condition name is also added to the shared workspace set of conditions that have a GZ curve.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class GZCurve: H4ConceptBase
    {
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string dataReplace = dataInfo.Replace("Array(", "").Replace(")", "");
            string[] dataSplit = GetParameters(dataReplace);

            string loadingConditionName = dataSplit[0];
            Translator.Workspace.LoadingConditionWithGzCurveSet.Add(loadingConditionName);
            
            var builder = new StringBuilder(); 
            builder.AppendLine(conceptName + " = new RollGZCurve(" + loadingConditionName + ", \"" + conceptName + "\");");
            // Pairs follow the name. With 5 arguments (name, a1, g1, a2, g2) the loop runs (5-1)/2
            // = 2 times. A trailing unpaired value is dropped by the integer division.
            for (int i = 0; i < (dataSplit.Length - 1) / 2; i++)
            {
                builder.AppendLine(conceptName + ".GZCurveSpecified.Add(new GZCurveItem());");
                string heelAngle = UnitTranslator.Translate(dataSplit[1 + 2*i]);
                string gzValue = UnitTranslator.Translate(dataSplit[1 + 2*i + 1]);
                builder.AppendLine(string.Format("{0}.GZCurveSpecified[{1}].HeelAngle = {2};", conceptName, i, heelAngle));
                builder.AppendLine(string.Format("{0}.GZCurveSpecified[{1}].GZValue = {2};", conceptName, i, gzValue));
            }
            
            return builder.ToString();
        }
    }
}
