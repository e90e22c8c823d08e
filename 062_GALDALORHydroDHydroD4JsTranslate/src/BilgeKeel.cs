/*
 * Translates a bilge keel concept into strip model script lines in three stages that share state
 * on Translator.HydroModel. The constructor records the keel's x range and strip model, collects
 * the centre x of each strip that overlaps that range, and stores a builder holding the bilge
 * width line. Each addCoordinate call pairs the next strip centre with a z value. setKidTag sorts
 * those points, pads them out to the keel's ends and appends point lines to the stored builder,
 * and only that call returns script text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.HydroD.HydroD4JsTranslate.HydroD4Concept
{
    public class BilgeKeel : H4ConceptBase
    {
        #region Constructor

        public BilgeKeel()
        {
            LineTranslators.Add("setBilgeKeelMethod", TranslateMethod_setBilgeKeelMethod);
            LineTranslators.Add("addCoordinate", TranslateMethod_addCoordinate);
            LineTranslators.Add("setKidTag", TranslateMethod_setKidTag);
        }

        #endregion

        //Translate the body part
        public override string TranslateConstructor(string conceptName, string dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            // Parameters in order are the strip model name, bow x, stern x, and the text emitted
            // as BilgeWidth; only the numeric part of the two x values is kept.
            string[] strArray = H4ConceptBase.GetParameters(dataInfo);
            string stripModelName = strArray[0].Trim();
            string xbow = strArray[1].Trim();
            string xstern = strArray[2].Trim();
            string kidFile = strArray[3].Trim();
            var xbowValue_Unit = GetValueUnit(xbow);
            var xsternValue_Unit = GetValueUnit(xstern);
            double xbow_val = xbowValue_Unit.Item1;
            double xstern_val = xsternValue_Unit.Item1;
            Translator.HydroModel.BilgeKeelToStripModelDict[conceptName] = stripModelName;
            // Bow and stern x are single fields, so each bilge keel constructor replaces the
            // previous keel's range.
            Translator.HydroModel.BilgeKeelXbow = xbow_val;
            Translator.HydroModel.BilgeKeelXstern = xstern_val;

            var xMax = Math.Max(xbow_val, xstern_val);
            var xMin = Math.Min(xbow_val, xstern_val);

            foreach (var strip in Translator.HydroModel.Strips)
            {
                var stripxbow = strip.Item1;
                var stripxstern = strip.Item2;
                var stripxMax = Math.Max(stripxbow, stripxstern);
                var stripxMin = Math.Min(stripxbow, stripxstern);
                // Closed interval overlap test. Example: a keel from 2 to 10 with strip (12, 8)
                // passes because 2 <= 12 and 10 >= 8, which adds centre 10; strip (1, -3) fails 2
                // <= 1 and is skipped.
                if (xMin <= stripxMax && xMax >= stripxMin)//Has intersection
                {
                    double stripCenterX = (stripxbow + stripxstern) / 2;
                    Translator.HydroModel.BilgeKeelXList.Add(stripCenterX);
                }
            }

            var strBilge = new StringBuilder();
            strBilge.AppendLine(stripModelName + ".BilgeWidth = " + UnitTranslator.Translate(kidFile) + ";");

            // Without a translation entry for the strip model no builder is kept, and setKidTag
            // then returns nothing for this keel.
            if (Translator.HydroModel.StripModelToTranslationDict.ContainsKey(stripModelName))
            {
                Translator.HydroModel.BilgeKeelToTranslationDict[conceptName] = strBilge;
            }

            return string.Empty;
        }

        /// <summary>
        /// Nothing is stored unless both lookups succeed, and a later call for the same hydro model
        /// overwrites the earlier text.
        /// </summary>
        public string TranslateMethod_setBilgeKeelMethod(string conceptName, String dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string stripModelName = string.Empty;
            if (Translator.HydroModel.BilgeKeelToStripModelDict.TryGetValue(conceptName, out stripModelName))
            {
                string hydroModelName = string.Empty;
                if (Translator.HydroModel.StripModelToHydroModelDict.TryGetValue(stripModelName, out hydroModelName))
                {
                    Translator.Workspace.HydroModelToBilgeKeelMethodDict[hydroModelName] = dataInfo;
                }
            }
            return string.Empty;
        }

        public string TranslateMethod_addCoordinate(string conceptName, String dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string[] strArray = H4ConceptBase.GetParameters(dataInfo);
            string z = strArray[1].Trim();//Z is the second element
            var ZValue_Unit = GetValueUnit(z);
            // The shared counter advances before it is read, so successive calls walk the strip
            // centres in collection order; coordinates past the end of the list are dropped, and
            // the x argument is never used.
            Translator.HydroModel.BilgeKeelPointIndex = Translator.HydroModel.BilgeKeelPointIndex + 1;
            int index = Translator.HydroModel.BilgeKeelPointIndex;

            if (index < Translator.HydroModel.BilgeKeelXList.Count)
            {
                string stripModelName = string.Empty;
                if (Translator.HydroModel.BilgeKeelToStripModelDict.TryGetValue(conceptName, out stripModelName))
                {
                    var x = Translator.HydroModel.BilgeKeelXList[index];
                    var zVal = ZValue_Unit.Item1;
                    Translator.HydroModel.BilgeKeelPoints.Add(new Tuple<double, double>(x, zVal));
                }
            }
            return string.Empty;
        }

        public string TranslateMethod_setKidTag(string conceptName, String dataInfo, string cleanJsFilePath, string workspaceFolderPath)
        {
            string stripModelName = string.Empty;
            // Each guard returns an empty string: no strip model, an untranslated strip model, no
            // stored builder, or no points.
            if(!Translator.HydroModel.BilgeKeelToStripModelDict.TryGetValue(conceptName, out stripModelName))
            {
                return string.Empty;
            }

            if (!Translator.HydroModel.StripModelToTranslationDict.ContainsKey(stripModelName))
            {
                return string.Empty;
            }

            StringBuilder sb = null;
            if (!Translator.HydroModel.BilgeKeelToTranslationDict.TryGetValue(conceptName, out sb))
            {
                return string.Empty;
            }
            if (sb == null)
            {
                return string.Empty;
            }

            // Points from every keel share one list, which is sorted by x here.
            List<Tuple<double, double>> bilgeKeelPoints = Translator.HydroModel.BilgeKeelPoints.OrderBy(x => x.Item1).ToList();//Sort points by x

            if(bilgeKeelPoints.Count == 0)
            {
                return string.Empty;
            }

            var xMax = Math.Max(Translator.HydroModel.BilgeKeelXbow, Translator.HydroModel.BilgeKeelXstern);
            var xMin = Math.Min(Translator.HydroModel.BilgeKeelXbow, Translator.HydroModel.BilgeKeelXstern);

            // Pads the ends: the first point's z is repeated at xMin and the last point's z at
            // xMax, and an end point is kept only when it lies strictly inside. Example with range
            // 2 to 10 and points (4, -1), (7, -2), (9, -3): the sorted result is (2, -1), (4, -1),
            // (7, -2), (9, -3), (10, -3). A single point (5, -1) gives (2, -1), (5, -1), (10, -1).
            var helper = new List<Tuple<double,double>>();

            for (int i = 0; i < bilgeKeelPoints.Count; i++)
            {
                var point = bilgeKeelPoints[i];
                var x = point.Item1;
                var z = point.Item2;
                if(i == 0)
                {
                    helper.Add(new Tuple<double, double>(xMin, z));
                    if(x > xMin)
                    {
                        helper.Add(new Tuple<double, double>(x, z));
                    }
                    if(bilgeKeelPoints.Count == 1 && x < xMax)
                    {
                        helper.Add(new Tuple<double, double>(xMax, z));
                    }
                }
                else if(i == bilgeKeelPoints.Count - 1)
                {
                    helper.Add(new Tuple<double, double>(xMax, z));
                    if(x < xMax)
                    {
                        helper.Add(new Tuple<double, double>(x, z));
                    }
                }
                else
                {
                    helper.Add(new Tuple<double, double>(x, z));
                }
            }

            string lengthUnit = Translator.Workspace.LengthUnit;
            // Sorting again is needed because the last point is added after its xMax copy.
            var finalBilgeKeelPoints = helper.OrderBy(x => x.Item1).ToList();

            for (int i = 0; i < finalBilgeKeelPoints.Count; i++)
            {
                var point = finalBilgeKeelPoints[i];
                sb.AppendLine(stripModelName + ".BilgeKeelSpecified.Add(new BilgeItem());");
                // Invariant culture keeps a dot as the decimal separator whatever the machine
                // locale.
                sb.AppendLine(string.Format("{0}.{1}[{2}].{3} = {4} {5};", stripModelName, "BilgeKeelSpecified", i, "X", point.Item1.ToString(System.Globalization.CultureInfo.InvariantCulture), lengthUnit));
                sb.AppendLine(string.Format("{0}.{1}[{2}].{3} = {4} {5};", stripModelName, "BilgeKeelSpecified", i, "Z", point.Item2.ToString(System.Globalization.CultureInfo.InvariantCulture), lengthUnit));
            }
            // The result starts with the constructor's BilgeWidth line; a repeated call appends
            // the point lines to the same builder again.
            return sb.ToString();
        }
    }
}
