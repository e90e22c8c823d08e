/*
 * Builds script lines for a JONSWAP spectrum in the workspace water folder, defined by Hs and Tp.
 * Five positional arguments are copied in the order Hs, Tp, peakedness, sigma A, sigma B, without
 * unit translation. With fewer than five arguments the indexing below throws.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class Jonswap5Para: H4ConceptBase
    {
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] dataSplit = GetParameters(dataInfo);

            var builder = new StringBuilder();
            Translator.Workspace.AppendCreateScripts_Water(builder);
            builder.AppendLine(conceptName + " = new Jonswap5Spectrum(" + Translator.Workspace.WaterFolder + ", \"" + conceptName + "\");");
            builder.AppendLine(conceptName + ".DefinedBy = Jonswap5SpectrumType.Tp;");
            builder.AppendLine(conceptName + ".Hs = " + dataSplit[0] + ";");
            builder.AppendLine(conceptName + ".Tp = " + dataSplit[1] + ";");
            builder.AppendLine(conceptName + ".Peakedness = " + dataSplit[2] + ";");
            builder.AppendLine(conceptName + ".SigmaA = " + dataSplit[3] + ";");
            builder.AppendLine(conceptName + ".SigmaB = " + dataSplit[4] + ";");
            return builder.ToString();
        }
    }
}
