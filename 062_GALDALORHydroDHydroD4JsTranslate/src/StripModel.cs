/*
 * Translates a strip-model concept into roll-damping-model script text that is built up over
 * several calls rather than returned line by line. The constructor stores a StringBuilder per
 * concept in Translator.HydroModel.StripModelToTranslationDict, the method translators append to
 * it, and setKidTag returns the collected text. addStrip reads and moves a shared X cursor that
 * setXFirstStripBow sets, in the direction that setPositiveXDirection sets, so both of those calls
 * must come before the strips. Forward speed skips the builder and is stored on the workspace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    /**
     * Translation of class StripModel
    */
    public class StripModel : H4ConceptBase
    {
        public StripModel()
        {
            LineTranslators.Add("setRollDampingMethod", TranslateMethod_setRollDampingMethod);
            LineTranslators.Add("setForwardSpeed", TranslateMethod_setForwardSpeed);
            LineTranslators.Add("setXFirstStripBow", TranslateMethod_setXFirstStripBow);
            LineTranslators.Add("setPositiveXDirection", TranslateMethod_setPositiveXDirection);
            LineTranslators.Add("addStrip", TranslateMethod_addStrip);
            LineTranslators.Add("setKidTag", TranslateMethod_setKidTag);
        }

        /// <summary>
        /// Records the panel model this strip model belongs to. The builder and its
        /// RollDampingModel creation line are started only when that panel model already maps to a
        /// hydro model reference; the text comes out later through setKidTag.
        /// </summary>
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            var hydroModelName = dataInfo;
            Translator.HydroModel.StripModelToPanelModelDict[conceptName] = hydroModelName;

            string hydroModelFullRef = string.Empty;
            // If the panel model has no hydro model entry, no builder is stored, so every
            // builder-based method below returns an empty string for this concept.
            if (Translator.HydroModel.PanelModelToHydroModelDict.TryGetValue(hydroModelName, out hydroModelFullRef))
            {
                StringBuilder createScripts = new StringBuilder();
                createScripts.AppendLine(conceptName + " = new RollDampingModel(" + hydroModelFullRef + ", \"" + conceptName + "\");");

                Translator.HydroModel.StripModelToHydroModelDict[conceptName] = hydroModelFullRef;
                Translator.HydroModel.StripModelToTranslationDict[conceptName] = createScripts;
            }

            return string.Empty;
        }

        public string TranslateMethod_setRollDampingMethod(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb;
            if (!Translator.HydroModel.StripModelToTranslationDict.TryGetValue(conceptName, out sb)) return string.Empty;
            if (sb == null) return string.Empty;

            // Matching is exact and case-sensitive; any other method name leaves the builder
            // unchanged.
            if (dataInfo.Equals("TanakaKatoMethod"))
            {
                // Tanaka-Kato gets the same Barge hull type as ITTCBargeHull, plus a not-supported
                // notice.
                AddNotSupportedInfo("StripModel->setRollDampingMethod(TanakaKatoMethod)", "Tanaka-Kato is no longer supported, the method is set to ITTC for barge hull. Note that a strip model of type Tanaka-Kato which is running through in HydroD 4.10 may fail in new version of HydroD where the ITTC model is used");

                sb.AppendLine(conceptName + ".ShipHullType = ShipHullType.Barge;");
            }
            else if (dataInfo.Equals("ITTCConventionalHull"))
            {
                sb.AppendLine(conceptName + ".ShipHullType = ShipHullType.Conventional;");
            }
            else if (dataInfo.Equals("ITTCBargeHull"))
            {
                sb.AppendLine(conceptName + ".ShipHullType = ShipHullType.Barge;");
            }

            return string.Empty;
        }

        public string TranslateMethod_setForwardSpeed(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string hydroModelFullRef = string.Empty;
            // The value is keyed by the hydro model reference, not the concept, and does not
            // depend on the builder, so the speed is kept even if setPositiveXDirection removed
            // the builder.
            if (Translator.HydroModel.StripModelToHydroModelDict.TryGetValue(conceptName, out hydroModelFullRef))
            {
                Translator.Workspace.HydroModelToRollDampingVelocityDict[hydroModelFullRef] = UnitTranslator.Translate(dataInfo);
            }

            return string.Empty;
        }

        public string TranslateMethod_setXFirstStripBow(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Only the numeric part is kept and the unit is dropped; addStrip later moves this
            // cursor by strip widths.
            Tuple<double, string> valueUnit = GetValueUnit(dataInfo);
            Translator.HydroModel.CurrentStripBowX = valueUnit.Item1;

            return string.Empty;
        }

        public string TranslateMethod_setPositiveXDirection(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Any text other than exactly "true" counts as negative X direction.
            bool isFwdX = dataInfo.Equals("true");
            Translator.HydroModel.StripModelPositiveXDirection = isFwdX;

            // Equal AP and FP positions count as not AP-to-FP, so they conflict with a positive
            // direction.
            bool isApToFpDirection = Translator.HydroModel.ApX < Translator.HydroModel.FpX;
            if (isFwdX != isApToFpDirection)
            {
                AddLimitationInfo("StripModel->setPositiveXDirection()", "The bow to stern direction is conflicting to the APx and FPx positions of the HydroModel");
                // Dropping the builder turns setRollDampingMethod, addStrip and setKidTag into
                // no-ops for this concept, so no roll damping script is emitted for it.
                Translator.HydroModel.StripModelToTranslationDict.Remove(conceptName);
            }

            return string.Empty;
        }

        /// <summary>
        /// Turns one strip width into an interval by walking the shared bow cursor. With positive
        /// direction and cursor 100, width 5 gives From 95 and To 100 and leaves the cursor at 95,
        /// so the next width 5 gives 90 to 95. With negative direction the same start gives 100 to
        /// 105. Step is always the width.
        /// </summary>
        public string TranslateMethod_addStrip(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = null;
            if (!Translator.HydroModel.StripModelToTranslationDict.TryGetValue(conceptName, out sb)) return string.Empty;
            if (sb == null) return string.Empty;

            string[] tokens = GetParameters(dataInfo);
            var settingsStr = UnitTranslator.Translate(tokens[0].Trim());
            var bilgeRadius = UnitTranslator.Translate(tokens[1].Trim());
            var stripType = tokens[2];

            Tuple<double, string> valueUnit = GetValueUnit(settingsStr);
            string unit = UnitTranslator.Translate(valueUnit.Item2);

            // The counter is incremented before use, so it must sit one below the list position of
            // the next StripInterval for the emitted index to address the entry just added.
            Translator.HydroModel.StripIndex++;
            int idx = Translator.HydroModel.StripIndex;

            double fromX = 0;
            double toX = 0;
            double step = valueUnit.Item1;
            if (Translator.HydroModel.StripModelPositiveXDirection)
            {
                toX = Translator.HydroModel.CurrentStripBowX;
                Translator.HydroModel.CurrentStripBowX -= valueUnit.Item1;
                fromX = Translator.HydroModel.CurrentStripBowX;
            }
            else
            {
                fromX = Translator.HydroModel.CurrentStripBowX;
                Translator.HydroModel.CurrentStripBowX += valueUnit.Item1;
                toX = Translator.HydroModel.CurrentStripBowX;
            }

            Translator.HydroModel.Strips.Add(new Tuple<double, double>(fromX, toX));

            sb.AppendLine(conceptName + ".StripSections.Add(new StripInterval());");
            // Invariant culture keeps '.' as the decimal separator whatever the machine locale.
            sb.AppendLine(string.Format("{0}.{1}[{2}].{3} = {4} {5};", conceptName, "StripSections", idx, "From", fromX.ToString(CultureInfo.InvariantCulture), unit));
            sb.AppendLine(string.Format("{0}.{1}[{2}].{3} = {4} {5};", conceptName, "StripSections", idx, "To", toX.ToString(CultureInfo.InvariantCulture), unit));
            sb.AppendLine(string.Format("{0}.{1}[{2}].{3} = {4} {5};", conceptName, "StripSections", idx, "Step", step.ToString(CultureInfo.InvariantCulture), unit));

            AddNotSupportedInfo("StripModel->addStrip()", "The bilge radius is no longer needed and the strip type is always StripTypeAuto");

            return string.Empty;
        }

        /// <summary>
        /// Returns all text collected since the constructor; the builder is not cleared, and later
        /// appends are not part of this return.
        /// </summary>
        public string TranslateMethod_setKidTag(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            StringBuilder sb = null;
            if (!Translator.HydroModel.StripModelToTranslationDict.TryGetValue(conceptName, out sb)) return string.Empty;
            if (sb == null) return string.Empty;

            return sb.ToString();
        }
    }
}
