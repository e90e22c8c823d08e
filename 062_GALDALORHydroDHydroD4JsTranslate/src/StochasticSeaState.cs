/*
 * Translates a stochastic sea state concept into script that creates a SeaState, then sets its
 * spreading, wave height surface, duration and spectrum items one source line at a time. The
 * constructor maps each line name to its handler. TranslateConstructor must run first, because it
 * writes the SeaState creation and resets the static counter that addDirectionalSpectrum uses to
 * index spectrum items.
 */
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class StochasticSeaState : H4ConceptBase
    {
        /// <summary>
        /// Static, so shared by all instances. It counts the spectrum items emitted since the last
        /// TranslateConstructor call, so one sea state's spectrum lines must not be interleaved
        /// with another sea state's constructor translation.
        /// </summary>
        private static int SpectrumItemIndex;
        public StochasticSeaState()
        {
            LineTranslators.Add("spreading", TranslateProperty_spreading);
            LineTranslators.Add("mainHeading", TranslateProperty_mainHeading);
            LineTranslators.Add("duration", TranslateProperty_duration);
            LineTranslators.Add("waveHeightEvaluator", TranslateProperty_waveHeightEvaluator);
            LineTranslators.Add("setNoWaveHeightEvaluator", TranslateMethod_setNoWaveHeightEvaluator);
            LineTranslators.Add("setNoSpreading", TranslateMethod_setNoSpreading);
            LineTranslators.Add("addDirectionalSpectrum", TranslateMethod_addDirectionalSpectrum);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var w = new StringBuilder();
            // Appends to the same builder first, so whatever it writes precedes the SeaState
            // creation line. dataInfo then goes verbatim into the first constructor argument.
            Translator.Workspace.AppendCreateScripts_Water(w);
            w.AppendLine(conceptName + " = new SeaState(" + dataInfo + ", \"" + conceptName + "\");");
            SpectrumItemIndex = 0;
            return w.ToString();
        }

        /// <summary>
        /// Turning spreading on and setting the function are emitted together. setNoSpreading only
        /// writes the flag back to false and emits nothing for the function.
        /// </summary>
        public string TranslateProperty_spreading(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var w = new StringBuilder();
            w.AppendLine(conceptName + ".UseSpreading = true;");
            w.AppendLine(conceptName + ".SpreadingFunction = " + dataInfo + ";");
            return w.ToString();
        }

        public string TranslateProperty_mainHeading(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("SeaState->mainHeading()", "There is no need to set a main heading. It will have no impact on the results.");
            return string.Empty;
        }

        public string TranslateProperty_duration(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var w = new StringBuilder();
            // Appends an hour unit to the raw value, so a dataInfo of 3 gives Duration = 3 h;.
            w.AppendLine(conceptName + ".Duration = " + dataInfo + " h;");
            return w.ToString();
        }

        /// <summary>
        /// Like spreading, enabling the surface and assigning it are emitted as a pair.
        /// setNoWaveHeightEvaluator writes only the false flag.
        /// </summary>
        public string TranslateProperty_waveHeightEvaluator(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var w = new StringBuilder();
            w.AppendLine(conceptName + ".UseWaveHeightSurface = true;");
            w.AppendLine(conceptName + ".WaveHeightSurface = " + dataInfo + ";");
            return w.ToString();
        }

        public string TranslateMethod_setNoWaveHeightEvaluator(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var w2 = new StringBuilder();

            var w = conceptName + ".UseWaveHeightSurface = false;";

            w2.AppendLine(w);

            return w2.ToString();
        }

        public string TranslateMethod_setNoSpreading(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var w2 = new StringBuilder();

            var w = conceptName + ".UseSpreading = false;";

            w2.AppendLine(w);
            return w2.ToString();
        }

        public string TranslateMethod_addDirectionalSpectrum(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Uses the first parameter as the start heading and the second as the spectrum, so
            // GetParameters must yield at least two entries. If the entries are 0 and Spec1, the
            // first call after TranslateConstructor writes SpectrumItems[0].StartHeading = 0; and
            // SpectrumItems[0].Spectrum = Spec1;, and the next call targets index 1.
            var ss = GetParameters(dataInfo);
            var w = new StringBuilder();
            w.AppendLine(conceptName + ".SpectrumItems.Add(new SpectrumItem());");
            w.AppendLine(string.Format("{0}.SpectrumItems[{1}].StartHeading = {2};", conceptName, SpectrumItemIndex, ss[0]));
            w.AppendLine(string.Format("{0}.SpectrumItems[{1}].Spectrum = {2};", conceptName, SpectrumItemIndex, ss[1]));
            // Incremented only after both indexed lines are written, so the counter always equals
            // the number of items added to this sea state.
            SpectrumItemIndex++;
            return w.ToString();
        }
    }
}
