/*
 * Turns an additional restoring matrix concept into a RestoringMatrix in the generated script, and
 * its term setters into assignments on RestoringMatrixTable. As with the damping matrix,
 * TranslateConstructor lets Translator.HydroModel append the owner's creation lines before looking
 * up the owner variable for dataInfo. Unlike the damping matrix, no matrix type is set. All three
 * setters use GetMatrixComponents and emit the same assignment form.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class AdditionalRestoringMatrix : H4ConceptBase
    {
        public AdditionalRestoringMatrix()
        {
            LineTranslators.Add("setTranslationalTerm",TranslateMethod_setTranslationalTerm);
            LineTranslators.Add("setRotationalTerm", TranslateMethod_setRotationalTerm);
            LineTranslators.Add("setCoupledTerm", TranslateMethod_setCoupledTerm);
        }
       
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();
            Translator.HydroModel.AppendCreateScripts_AdditionalMatrices(dataInfo, sb);
            string hydroModelVariable = Translator.HydroModel.LoadingConditionToAdditionalMatricesDict[dataInfo];

            sb.AppendLine(conceptName + " = new RestoringMatrix(" + hydroModelVariable + ", " + @"""" + conceptName + @""");");
            return sb.ToString();
        }

        /// <summary>
        /// Shifts the 1-based source indices to 0-based and unit-translates the value; a
        /// non-integer index makes int.Parse throw.
        /// </summary>
        private Tuple<int, int, string> GetMatrixComponents(string dataInfo)
        {
            var pars = GetParameters(dataInfo);

            int row = int.Parse(pars[0])-1;
            int col = int.Parse(pars[1])-1;
            var value = UnitTranslator.Translate(pars[2]);

            return new Tuple<int, int, string>(row, col, value);
        }

        public string TranslateMethod_setTranslationalTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var matrixComp = GetMatrixComponents(dataInfo);

            StringBuilder sb = new StringBuilder();
            // With parameters 4, 4 and 1.0e6 Nm, this writes "name.RestoringMatrixTable[3,3] =
            // 1.0e6 N*m;".
            sb.AppendLine(string.Format("{0}.RestoringMatrixTable[{1},{2}] = {3};", conceptName, matrixComp.Item1, matrixComp.Item2, matrixComp.Item3));
            return sb.ToString();
        }

        public string TranslateMethod_setRotationalTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var matrixComp = GetMatrixComponents(dataInfo);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("{0}.RestoringMatrixTable[{1},{2}] = {3};", conceptName, matrixComp.Item1, matrixComp.Item2, matrixComp.Item3));
            return sb.ToString();
        }

        public string TranslateMethod_setCoupledTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var matrixComp = GetMatrixComponents(dataInfo);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("{0}.RestoringMatrixTable[{1},{2}] = {3};", conceptName, matrixComp.Item1, matrixComp.Item2, matrixComp.Item3));
            return sb.ToString();
        }
    }
}
