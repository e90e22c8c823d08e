/*
 * Translates a wave height surface in two phases. The constructor writes the grid settings and
 * stores the period and heading counts in static fields. Each later set call writes one grid cell.
 * Because these counters are static, all instances share them. Each constructor call resets
 * ItemIndex, so the set calls that follow it fill the new grid from its first cell.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class WaveHeightSurface : H4ConceptBase
    {
       
        public static int NumberOfWavePeriods = 0;
        public static int NumberOfWaveHeadings = 0;
        public static int ItemIndex = 0;

        public WaveHeightSurface()
        {
            this.LineTranslators.Add("set", TranslateMethod_set);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] parameters = GetParameters(dataInfo);
            StringBuilder sb = new StringBuilder();
            Translator.Workspace.AppendCreateScripts_Water(sb);
            sb.AppendLine(conceptName + " = new WaveHeightSurface(" + Translator.Workspace.WaterFolder + ", \"" + conceptName + "\");");
            // The parameters are positional: first period, period step, period count, first
            // heading, heading step and heading count. Counts that are not integers make int.Parse
            // throw.
            sb.AppendLine(conceptName + ".FirstWavePeriod = " + parameters[0] + ";");
            sb.AppendLine(conceptName + ".WavePeriodStep = " + parameters[1] + ";");
            sb.AppendLine(conceptName + ".NumberOfWavePeriods = " + parameters[2] + ";");
            sb.AppendLine(conceptName + ".FirstWaveHeading = " + parameters[3] + ";");
            sb.AppendLine(conceptName + ".WaveHeadingStep = " + parameters[4] + ";");
            sb.AppendLine(conceptName + ".NumberOfWaveHeadings = " + parameters[5] + ";");
            NumberOfWavePeriods= int.Parse(parameters[2]);
            NumberOfWaveHeadings = int.Parse(parameters[5]);
            ItemIndex = 0;
            return sb.ToString();
        }

        public string TranslateMethod_set(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] parameters = GetParameters(dataInfo);
            StringBuilder sb = new StringBuilder();
            // The running count is mapped row by row. With 3 headings, the fifth set call
            // (ItemIndex 4) goes to Items[1][1]. A heading count of zero makes this division
            // throw.
            int i = ItemIndex / NumberOfWaveHeadings;
            int j = ItemIndex % NumberOfWaveHeadings;
            // Only the third set argument is written as the cell value. The first two arguments
            // are ignored.
            sb.AppendLine(string.Format("{0}.Items[{1}][{2}] = {3};",conceptName,i,j,parameters[2]));
            ItemIndex++;
            return sb.ToString();

        }
    }
}
