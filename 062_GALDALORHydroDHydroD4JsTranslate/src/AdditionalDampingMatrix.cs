/*
 * Turns an additional damping matrix concept into a DampingMatrix in the generated script, and its
 * term setters into indexed assignments on DampingMatrixTable. TranslateConstructor first asks the
 * shared Translator.HydroModel to append the owner's creation lines, then looks up the owner
 * variable for dataInfo. The period, frequency and wavelength setters only record a not-supported
 * note and emit nothing. The three term setters all share GetMatrixComponents and produce the same
 * assignment form; the registered key only decides which source method name is accepted.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class AdditionalDampingMatrix : H4ConceptBase
    {
        public AdditionalDampingMatrix()
        {
            LineTranslators.Add("setPeriod", TranslateMethod_setPeriod);
            LineTranslators.Add("setFrequency", TranslateMethod_setFrequency);
            LineTranslators.Add("setWaveLength", TranslateMethod_setWaveLength);
            LineTranslators.Add("setTranslationalTerm",TranslateMethod_setTranslationalTerm);
            LineTranslators.Add("setRotationalTerm",TranslateMethod_setRotationalTerm);
            LineTranslators.Add("setCoupledTerm",TranslateMethod_setCoupledTerm);
        }
       
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            Translator.HydroModel.AppendCreateScripts_AdditionalMatrices(dataInfo, sb);
            string hydroModelVariable = Translator.HydroModel.LoadingConditionToAdditionalMatricesDict[dataInfo];

            sb.AppendLine(conceptName + " = new DampingMatrix(" + hydroModelVariable + ", " + @"""" + conceptName + @""");");
            sb.AppendLine(conceptName + ".MatrixType = DampingMatrixType.FirstAndSecondOrder;");
            return sb.ToString();
        }

        /// <summary>
        /// defined as DEFINE_METHOD("setPeriod", 2);
        /// Line goes like following:
        /// loadingCondition1.getAdditionalMatrices().setPeriod(1, 1, 1.000 s);
        /// No period is involved in the damping matrix any more.
        /// We should thereby inform the user on this change.
        /// </summary>
        public string TranslateMethod_setPeriod(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Returning an empty string drops the source line from the output entirely, so the
            // only trace of it is the recorded note.
            AddNotSupportedInfo("AdditionalDampingMatrix->setPeriod()", "The additional damping matrices are no longer specified for a certain wave period");
            return string.Empty;
        }

        public string TranslateMethod_setFrequency(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("AdditionalDampingMatrix->setFrequency()", "The additional damping matrices are no longer specified for a certain wave period");
            return string.Empty;
        }

        public string TranslateMethod_setWaveLength(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo("AdditionalDampingMatrix->setWaveLength()", "The additional damping matrices are no longer specified for a certain wave period");
            return string.Empty;
        }

        /// <summary>
        /// Converts the 1-based row and column from the source into 0-based table indices and
        /// passes the value text through UnitTranslator. int.Parse throws FormatException if either
        /// index is not an integer, and pars must hold at least three entries.
        /// </summary>
        private Tuple<int, int, string> GetMatrixComponents(string dataInfo)
        {
            var pars = GetParameters(dataInfo);

            // For example, row 1 becomes index 0 and column 6 becomes index 5.
            int row = int.Parse(pars[0]) - 1;
            int col = int.Parse(pars[1]) - 1;
            var value=UnitTranslator.Translate(pars[2]);

            return new Tuple<int, int,string>(row,col,value);
        }

        public string TranslateMethod_setTranslationalTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var matrixComp = GetMatrixComponents(dataInfo);

            StringBuilder sb = new StringBuilder();
            // With parameters 3, 5 and 2.5 kNsm for concept Damp1, this emits
            // "Damp1.DampingMatrixTable[2,4] = 2.5 kN*s*m;".
            sb.AppendLine(string.Format("{0}.DampingMatrixTable[{1},{2}] = {3};", conceptName, matrixComp.Item1,matrixComp.Item2,matrixComp.Item3));
            return sb.ToString();
        }

        public string TranslateMethod_setRotationalTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var matrixComp = GetMatrixComponents(dataInfo);

            StringBuilder sb = new StringBuilder();
            // Identical output to the translational setter; which kind of term is set is decided
            // only by the indices.
            sb.AppendLine(string.Format("{0}.DampingMatrixTable[{1},{2}] = {3};", conceptName, matrixComp.Item1, matrixComp.Item2, matrixComp.Item3));
            return sb.ToString();
        }

        public string TranslateMethod_setCoupledTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var matrixComp = GetMatrixComponents(dataInfo);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("{0}.DampingMatrixTable[{1},{2}] = {3};", conceptName, matrixComp.Item1, matrixComp.Item2, matrixComp.Item3));
            return sb.ToString();
        }
    }
}
