/*
 * Translates Wadam off-body points into an OffBodyPoints creation script plus lines for its
 * element model, grid type or explicit points. The constructor chooses by source kind: a FEM file
 * attaches an element model, grid and specified kinds set the Type, and a mass file adds only a
 * not-supported notice. The grid setters write the min and max corners and the step counts.
 * addPoint appends single points indexed by Translator.HydroModel.OffbodyPointIndex, which the
 * constructor resets to 0, so points are numbered from the last constructor call. Each method
 * returns its own lines.
 */
using System;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /**
     * Translation of class WadamOffbodyPoints
    */
    public class WadamOffbodyPoints : H4ConceptBase
    {
        public WadamOffbodyPoints()
        {
            LineTranslators.Add("setModelTranslation", TranslateMethod_setModelTranslation);
            LineTranslators.Add("setMinPoint", TranslateMethod_setMinPoint);
            LineTranslators.Add("setMaxPoint", TranslateMethod_setMaxPoint);
            LineTranslators.Add("setNoSteps", TranslateMethod_setNoSteps);
            LineTranslators.Add("addPoint", TranslateMethod_addPoint);
        }

        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // SurfaceModel's constructor resets the same counter. addPoint reads it before
            // incrementing, so the first point after this gets index 0.
            Translator.HydroModel.OffbodyPointIndex = 0;

            string[] tokens = GetParameters(dataInfo);

            StringBuilder scripts = new StringBuilder();

            var hydroModelName = tokens[0].Trim();
            var elementModelKind = tokens[1].Trim();
            // The creation line is written for every kind; an unrecognised kind adds nothing
            // further.
            scripts.AppendLine(conceptName + " = new OffBodyPoints(" + hydroModelName + ", \"" + conceptName + "\");");
            if (elementModelKind.Equals("ElementEnumsMassFile"))
            {
                AddNotSupportedInfo("WadamOffbodyPoints->ElementEnumsMassFile", "HydroD no longer support Wadam offbody points defined by Wasim mass-file");
            }
            else if (elementModelKind.Equals("ElementEnumsFEMFile"))
            {
                // The third parameter is read only for the FEM kind.
                var structureFile = tokens[2].Trim();
                var elementModelName = AppendElementModelCreateScripts(scripts, conceptName, structureFile, cleanJsFilePath, workspaceFolderPath);
                scripts.AppendLine(conceptName + ".ElementModel = DeferredReference(\"/Workspace/Models/" + elementModelName + "\");");
            }
            else if (elementModelKind.Equals("OffbodyPointsFromGrid"))
            {
                scripts.AppendLine(conceptName + ".Type = OffBodyPointsType.PointsGrid;");
            }
            else if (elementModelKind.Equals("OffbodyPointsSpecified"))
            {
                scripts.AppendLine(conceptName + ".Type = OffBodyPointsType.Specified;");
            }
            return scripts.ToString();
        }

        public string TranslateMethod_setModelTranslation(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();

            //Vector3d(0_m, 0_m, 0_m)
            var clean = dataInfo.Replace("Vector3d", "new Direction3D");

            // Only the Vector3d name has been replaced with new Direction3D; the arguments stay as
            // given.
            scripts.AppendLine(conceptName + ".Translation = " + clean + ";");

            return scripts.ToString();
        }

        /// <summary>
        /// Reads the first two parameters as the X and Y of the grid's minimum corner and runs each
        /// through unit translation before writing it.
        /// </summary>
        public string TranslateMethod_setMinPoint(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] tokens = GetParameters(dataInfo);
            var setPointUnit = UnitTranslator.Translate(tokens[0]);
            var setPointUnit2 = UnitTranslator.Translate(tokens[1]);

            StringBuilder scripts = new StringBuilder();

            scripts.AppendLine(conceptName + ".MinPointX = " + setPointUnit + ";");
            scripts.AppendLine(conceptName + ".MinPointY = " + setPointUnit2 + ";");

            return scripts.ToString();
        }

        /// <summary>
        /// Works like setMinPoint, but for the grid's maximum corner.
        /// </summary>
        public string TranslateMethod_setMaxPoint(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] tokens = GetParameters(dataInfo);
            var setPointUnit = UnitTranslator.Translate(tokens[0]);
            var setPointUnit2 = UnitTranslator.Translate(tokens[1]);

            StringBuilder scripts = new StringBuilder();

            scripts.AppendLine(conceptName + ".MaxPointX = " + setPointUnit + ";");
            scripts.AppendLine(conceptName + ".MaxPointY = " + setPointUnit2 + ";");

            return scripts.ToString();
        }

        /// <summary>
        /// Step counts are copied verbatim as the X and Y counts, without unit translation.
        /// </summary>
        public string TranslateMethod_setNoSteps(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] tokens = GetParameters(dataInfo);
            var noSteps = tokens[0];
            var noSteps2 = tokens[1];

            StringBuilder scripts = new StringBuilder();

            scripts.AppendLine(conceptName + ".NumberOfStepsX = " + noSteps + ";");
            scripts.AppendLine(conceptName + ".NumberOfStepsY = " + noSteps2 + ";");

            return scripts.ToString();
        }

        public string TranslateMethod_addPoint(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder scripts = new StringBuilder();

            //Point(0_m; 0_m; 0_m)
            var data = dataInfo.Replace("Point(", "").Replace(")", "");
            // With the "Point(" prefix and every ")" removed, only the coordinate list remains for
            // GetParameters; at least three parameters are read.
            string[] args = GetParameters(data);
            var setPointUnit = UnitTranslator.Translate(args[0]);
            var setPointUnit2 = UnitTranslator.Translate(args[1]);
            var setPointUnit3 = UnitTranslator.Translate(args[2]);

            // The index is read before the increment: after the constructor resets the counter,
            // three addPoint calls write indices 0, 1 and 2, matching the order in which each
            // OffbodyPoint is added.
            var idx = Translator.HydroModel.OffbodyPointIndex;
            Translator.HydroModel.OffbodyPointIndex++;

            scripts.AppendLine(conceptName + ".OffbodyPoints.Add(new OffbodyPoint());");
            scripts.AppendLine(string.Format("{0}.OffbodyPoints[{1}].X = {2};", conceptName, idx, setPointUnit));
            scripts.AppendLine(string.Format("{0}.OffbodyPoints[{1}].Y = {2};", conceptName, idx, setPointUnit2));
            scripts.AppendLine(string.Format("{0}.OffbodyPoints[{1}].Z = {2};", conceptName, idx, setPointUnit3));

            return scripts.ToString();
        }
    }
}
