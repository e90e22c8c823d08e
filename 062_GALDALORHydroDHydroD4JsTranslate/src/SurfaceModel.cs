/*
 * Translates a free-surface-model concept into a SecondOrderFreeSurfaceModel creation script. When
 * the source uses a FEM file, it attaches an element model built from the structure file; a
 * mass-file source only adds a not-supported notice. A model translation in the source is not
 * carried over and only produces a notice.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /**
     * Translation of class SurfaceModel
    */
    public class SurfaceModel : H4ConceptBase
    {
        public SurfaceModel()
        {
            LineTranslators.Add("setModelTranslation", TranslateMethod_setModelTranslation);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Resets the off-body point counter that WadamOffbodyPoints.addPoint uses for point
            // indices.
            Translator.HydroModel.OffbodyPointIndex = 0;

            string[] tokens = GetParameters(dataInfo);

            StringBuilder scripts = new StringBuilder();

            var hydroModelName = tokens[0].Trim();
            var elementModelKind = tokens[1].Trim();
            scripts.AppendLine(conceptName + " = new SecondOrderFreeSurfaceModel(" + hydroModelName + ", \"" + conceptName + "\");");
            // The creation line is emitted for every kind; kinds other than these two add nothing
            // more.
            if (elementModelKind.Equals("ElementEnumsMassFile"))
            {
                AddNotSupportedInfo("SurfaceModel->ElementEnumsMassFile", "HydroD no longer support free surface model defined by Wasim mass-file");
            }
            else if (elementModelKind.Equals("ElementEnumsFEMFile"))
            {
                // The third parameter, the structure file, is read only for the FEM kind.
                var structureFile = tokens[2].Trim();
                var elementModelName = AppendElementModelCreateScripts(scripts, conceptName, structureFile, cleanJsFilePath, workspaceFolderPath);
                scripts.AppendLine(conceptName + ".ElementModel = DeferredReference(\"/Workspace/Models/" + elementModelName + "\");");
            }
            return scripts.ToString();
        }

        public string TranslateMethod_setModelTranslation(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            AddNotSupportedInfo(conceptName + "->Translation", "Translate property is no longer supported in this version of HydroD");

            return string.Empty;
        }
    }
}
