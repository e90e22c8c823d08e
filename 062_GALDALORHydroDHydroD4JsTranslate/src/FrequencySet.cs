/*
 * Turns the argument text of a frequency-set constructor into script lines that create a
 * FrequencySet in the shared water folder and fill one of its interval lists. The first
 * comma-separated token picks frequency, wavelength or period mode. Each later token becomes one
 * interval whose From and To are both that token, with a fixed unit step. The only workspace state
 * involved is the water folder, reached through Translator.Workspace.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class FrequencySet: H4ConceptBase
    {
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Removing "Array(" and every ")" flattens the argument, e.g. "FrequencyTypePeriod,
            // Array(5 s, 10 s)" becomes "FrequencyTypePeriod, 5 s, 10 s".
            string dataReplace = dataInfo.Replace("Array(", "").Replace(")", "");
            // Tokens are not trimmed, so they keep any leading space. An empty argument leaves no
            // tokens, and dataSplit[0] below then throws.
            string[] dataSplit = dataReplace.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            StringBuilder builder = new StringBuilder();
            // The workspace appends its water-folder lines first, because the new set is created
            // inside Translator.Workspace.WaterFolder.
            Translator.Workspace.AppendCreateScripts_Water(builder);
            builder.AppendLine(conceptName + " = new FrequencySet(" + Translator.Workspace.WaterFolder + ", \"" + conceptName + "\");");

            // A type matching none of the three names produces only the creation lines, with no
            // Type and no items.
            string frequencyType = dataSplit[0];
            if (frequencyType.Equals("FrequencyTypeFrequency"))
            {
                builder.AppendLine(conceptName + ".Type = FrequencySetType.Frequency;");
                // Item indices are i-1 because token 0 is the type. With tokens Period, 5 s, 10 s
                // the loop emits items [0] and [1].
                for (int i=1; i < dataSplit.Length; i++)
                {
                    builder.AppendLine(conceptName + ".WaveFrequencyItems.Add(new FrequencyInterval());");
                    builder.AppendLine(string.Format("{0}.WaveFrequencyItems[{1}].From = {2};", conceptName, i-1, dataSplit[i]));
                    builder.AppendLine(string.Format("{0}.WaveFrequencyItems[{1}].To = {2};", conceptName, i-1, dataSplit[i]));
                    builder.AppendLine(string.Format("{0}.WaveFrequencyItems[{1}].Step = 1 rad/s;", conceptName, i-1));
                }
            }
            else if (frequencyType.Equals("FrequencyTypeWavelength"))
            {
                builder.AppendLine(conceptName + ".Type = FrequencySetType.WaveLength;");
                for (int i = 1; i < dataSplit.Length; i++)
                {
                    builder.AppendLine(conceptName + ".WaveLengthItems.Add(new LengthInterval());");
                    builder.AppendLine(string.Format("{0}.WaveLengthItems[{1}].From = {2};", conceptName, i - 1, dataSplit[i]));
                    builder.AppendLine(string.Format("{0}.WaveLengthItems[{1}].To = {2};", conceptName, i - 1, dataSplit[i]));
                    builder.AppendLine(string.Format("{0}.WaveLengthItems[{1}].Step = 1 m;", conceptName, i - 1));
                }
            }
            else if (frequencyType.Equals("FrequencyTypePeriod"))
            {
                builder.AppendLine(conceptName + ".Type = FrequencySetType.Period;");
                for (int i = 1; i < dataSplit.Length; i++)
                {
                    builder.AppendLine(conceptName + ".WavePeriodItems.Add(new TimeInterval());");
                    builder.AppendLine(string.Format("{0}.WavePeriodItems[{1}].From = {2};", conceptName, i - 1, dataSplit[i]));
                    builder.AppendLine(string.Format("{0}.WavePeriodItems[{1}].To = {2};", conceptName, i - 1, dataSplit[i]));
                    builder.AppendLine(string.Format("{0}.WavePeriodItems[{1}].Step = 1 s;", conceptName, i - 1));
                }
            }
            return builder.ToString();
        }
    }
}
