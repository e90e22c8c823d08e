/*
 * Turns a critical damping matrix concept, and its calls that set single terms, into lines of the
 * generated script. The constructor registers the two term setters in LineTranslators, keyed by
 * the source method name. TranslateConstructor first has the shared Translator.HydroModel append
 * its creation lines for the owner named by dataInfo. It then looks up that owner's variable in
 * LoadingConditionToAdditionalMatricesDict, whose indexer throws KeyNotFoundException if dataInfo
 * has no entry.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class AdditionalCriticalDampingMatrix : H4ConceptBase
    {
        public AdditionalCriticalDampingMatrix()
        {
            LineTranslators.Add("setTranslationalTerm", TranslateMethod_setTranslationalTerm);
            LineTranslators.Add("setRotationalTerm", TranslateMethod_setRotationalTerm);
        }
       
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = new StringBuilder();

            Translator.HydroModel.AppendCreateScripts_AdditionalMatrices(dataInfo, sb);

            string hydroModelVariable = Translator.HydroModel.LoadingConditionToAdditionalMatricesDict[dataInfo];

            // conceptName serves both as the script variable and as the quoted display name, and
            // every matrix built here gets the FirstAndSecondOrder type.
            sb.AppendLine(conceptName + " = new CriticalDampingMatrix(" + hydroModelVariable + ", " + @"""" + conceptName + @""");");
            sb.AppendLine(conceptName + ".MatrixType = DampingMatrixType.FirstAndSecondOrder;");
            return sb.ToString();
        }

        /// <summary>
        /// sets (cDampingMatrix) translational terms in the critical damping matrix
        /// </summary>
        public string TranslateMethod_setTranslationalTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var pars = GetParameters(dataInfo);

            StringBuilder sb = new StringBuilder();

            // The first parameter picks the degree of freedom and the third is copied verbatim as
            // the value, without unit translation; parameters 2, 2, 0.05 give "name.Sway = 0.05;",
            // and an index outside 1 to 3 yields an empty string.
            if (pars[0].Equals("1")) { sb.AppendLine(conceptName + ".Surge = " + pars[2] + ";"); }
            else if (pars[0].Equals("2")) { sb.AppendLine(conceptName + ".Sway = " + pars[2] + ";"); }
            else if (pars[0].Equals("3")) { sb.AppendLine(conceptName + ".Heave = " + pars[2] + ";"); }

            return sb.ToString();
        }

        /// <summary>
        /// sets (cDampingMatrix) rotational terms in the critical damping matrix
        /// </summary>
        public string TranslateMethod_setRotationalTerm(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var pars = GetParameters(dataInfo);

            StringBuilder sb = new StringBuilder();

            // Same scheme for indices 4 to 6 (Roll, Pitch, Yaw); a translational index such as 1
            // gives nothing here.
            if (pars[0].Equals("4")) { sb.AppendLine(conceptName + ".Roll = " + pars[2] + ";"); }
            else if (pars[0].Equals("5")) { sb.AppendLine(conceptName + ".Pitch = " + pars[2] + ";"); }
            else if (pars[0].Equals("6")) { sb.AppendLine(conceptName + ".Yaw = " + pars[2] + ";"); }

            return sb.ToString();
        }
    }
}
