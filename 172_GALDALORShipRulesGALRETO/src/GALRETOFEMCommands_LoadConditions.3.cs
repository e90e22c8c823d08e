/*
 * Builds GeniE XML compartment loads for the current load condition from CSIS compartment load
 * data, as one part of a partial class. The cargo temperature method turns a description of
 * temperatures by height into a JavaScript function. That function holds the temperature constant
 * outside the given height range and interpolates linearly between points inside it. The script is
 * stored base64 encoded, with a readable copy beside it. The other helpers append load elements,
 * place a measuring point inside the tank, log when a compartment is missing, pick a centre of
 * gravity with an XML fallback, and warn about missing accelerations.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GRAPI;
using CompartmentType = GRAPI.CompartmentType;

namespace GALDALOR.ShipRules.GALRETO
{
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /// <summary>
        /// Writes nothing unless the first attribute row has a temperature description that yields
        /// at least two height/temperature points, because interpolation needs both ends.
        /// </summary>
        private void CreateXmlCargoTemperatureLoad(CCompLoad csisCompLoad, CompartmentLoadType compLoad)
        {
            CCompLoadAttr[] attributes = csisCompLoad.GetCCompLoadAttrRows();
            if (attributes == null || attributes.Length == 0)
            {
                // nothing defined.
                return;
            }

            // Only the first attribute row is read; any further rows are ignored here.
            if (attributes[0].IsmTemperatureLoadDescriptionNull())
            {
                return;
            }

            string tempLoadDescription = attributes[0].mTemperatureLoadDescription;

            // The dictionary is sorted by height, so the first key is the lowest point and the
            // last key is the highest, with no duplicate heights.
            SortedDictionary<double, double> temperatures = GetTemperaturesFromDescription(tempLoadDescription);
            if (temperatures.Count < 2)
            {
                return;
            }

            var xmlTemperature = AppendAndReturnXmlTemperatureCargoLoad(compLoad);
            var tempFunction = xmlTemperature.TemperatureFunction.Append();

            double zMin = temperatures.Keys.First();
            double zMax = temperatures.Keys.Last();
            double tMin = temperatures.Values.First();
            double tMax = temperatures.Values.Last();

            // If global z = 0 maps to a nonzero XML coordinate, the script compares against z
            // shifted by that offset in metres, while the point heights are written in mm.
            var zExpression = "z";
            double zZero = ZGlobalToXmlInMeter(0);
            if (Math.Abs(zZero) > 1e-06)
            {
                zExpression = "(z - " + zZero.ToString(CultureInfo.InvariantCulture)
                                + " m)";
            }

            var javaScriptFunction = ("// ++++++ begin of JS cargo temperature function ++++++ \n");

            // ---- Default rules starts below -----------------
            javaScriptFunction += "Zbot = " + zMin.ToString(CultureInfo.InvariantCulture) +
                             " mm;\n";
            javaScriptFunction += "Tbot = " + tMin.ToString(CultureInfo.InvariantCulture) +
                                  " delC;\n";

            // Only the interior points become numbered Zmid/Tmid variables; the two end points are
            // Zbot/Tbot and Ztop/Ttop.
            for (int i = 1; i < temperatures.Count - 1; i++)
            {
                var zMidName = "Zmid" + i.ToString();
                var z = temperatures.Keys.ElementAt(i);
                var tMidName = "Tmid" + i.ToString();
                var t = temperatures.Values.ElementAt(i);

                javaScriptFunction += zMidName + " = " + z.ToString(CultureInfo.InvariantCulture) +
                                      " mm;\n";
                javaScriptFunction += tMidName + " = " + t.ToString(CultureInfo.InvariantCulture) +
                                      " delC;\n";
            }

            javaScriptFunction += "Ztop = " + zMax.ToString(CultureInfo.InvariantCulture) +
                                  " mm;\n";
            javaScriptFunction += "Ttop = " + tMax.ToString(CultureInfo.InvariantCulture) +
                                  " delC;\n";

            javaScriptFunction += "\n";


            // Outside the range the temperature is clamped: above Ztop it returns Ttop, and below
            // Zbot it returns Tbot.
            javaScriptFunction += "if(" + zExpression + " > Ztop )\n";
            javaScriptFunction += "   return Ttop;\n";

            javaScriptFunction += "else if(" + zExpression + " < Zbot )\n";
            javaScriptFunction += "   return Tbot;\n";

            // currZ/currT track the lower end of the current segment, so each branch interpolates
            // from the previous point to the next one. For example, with points {0:20, 5000:40,
            // 10000:30}, z = 2500 mm falls in the first branch and gives 20 + (40 - 20) * 2500 /
            // 5000 = 30.
            var currZ = "Zbot";
            var currT = "Tbot";
            for (int i = 1; i < temperatures.Count - 1; i++)
            {
                var zMidName = "Zmid" + i.ToString();
                var tMidName = "Tmid" + i.ToString();

                javaScriptFunction += "else if(" + zExpression + " < " + zMidName + " )\n";
                javaScriptFunction += "   return " + currT + " + (" + tMidName + " - " + currT + ") *("
                                    + zExpression + " - " + currZ + ") / (" + zMidName + " - " + currZ + ");\n";

                currZ = zMidName;
                currT = tMidName;
            }

            // The last segment runs from the final interior point to Ztop. With only two points
            // there are no interior branches, so this is a single line from Zbot to Ztop.
            javaScriptFunction += "else\n";
            javaScriptFunction += "   return " + currT + " + (Ttop - " + currT + ") * ("
                                  + zExpression + " - " + currZ + ") / (Ztop - " + currZ + ");\n";

            // ---- Default rules ends here --------------- 

            javaScriptFunction =
                javaScriptFunction + ("// ++++++ end of JS cargo temperature function ++++++ \n");

            // The script is UTF-8 encoded and then base64 encoded into a CDATA section. The
            // Encoding value "base64" records this for whoever reads the JSFunction node.
            var base64Data = Convert.ToBase64String(Encoding.UTF8.GetBytes(javaScriptFunction));
            var javaScriptXml = tempFunction.JSFunction.Append();
            var xmldoc = tempFunction.Node.OwnerDocument;
            var cData = xmldoc.CreateCDataSection(base64Data);
            javaScriptXml.Node.AppendChild(cData);
            javaScriptXml.Encoding.Value = "base64";

            // with comment about what the javascript is.
            var comment = xmldoc.CreateComment(" This is readable text for the base64 Java script function above: \n"
                                               + javaScriptFunction);
            // The readable copy is attached to the temperature load node, not to the JSFunction
            // node.
            xmlTemperature.Node.AppendChild(comment);
        }

        /// <summary>
        ///     Return default reference point if non given for tank/bulkheads:
        ///     The point is defined as in the middle of xy plan with max filling height
        ///     if pMin and pMax are given as min and max in xy plan.
        /// </summary>
        /// <param name="pmin">Min point of bounding xz box</param>
        /// <param name="pmax">Max point of bounding xz box</param>
        /// <param name="fillingHeight"></param>
        /// <returns></returns>
        private static Vector DefaultRefPoint(Vector pmin, Vector pmax, double fillingHeight)
        {
            // Takes the midpoint of x and the midpoint of y, and uses the filling height as z.
            return new Vector((pmin.x + pmax.x) / 2.0, (pmin.y + pmax.y) / 2.0, fillingHeight);
        }

        /// <summary>
        /// Logs an error and returns false when the compartment is null, so callers can skip the
        /// load.
        /// </summary>
        private bool IsCsisCompartmentValid(CCompartment csisCompartment)
        {
            if (csisCompartment is not null)
            {
                return true;
            }

            LogFileNewLine(2);
            LogFileText("ERROR",
                "Unable to create compartment load (Compartment was not found in model)", "", 0);
            return false;
        }

        /// <summary>
        /// The warning names the CSIS compartment, which therefore should be non-null when this is
        /// called.
        /// </summary>
        private bool IsXmlCompartmentValid(CompartmentType xmlCompartment, CCompartment csisCompartment)
        {
            if (xmlCompartment is not null)
            {
                return true;
            }

            LogFileNewLine(2);
            LogFileText("WARNING",
                "Unable to create compartment load for compartment " +
                FEMCommands_Compartments.GetCSISCompartmentName(csisCompartment) +
                " (No Genie compartment was mapped to this compartment)", "", 0);
            return false;
        }

        /// <summary>
        /// Appends a new compartment load to the current load condition. It gets its measuring
        /// point from the mapped GeniE compartment and always marks the load as liquid.
        /// </summary>
        private CompartmentLoadType AppendAndReturnXmlCompartmentLoad(CompartmentType xmlComp)
        {
            // p89 in GeniE 2.8 manual: PointInCompartment: XMLPoint with global point for measuring tank 
            // filling. Coordinates may be any point inside the compartment. 

            var xmlCompLoad = _xmlCurrentLC.CompartmentLoad.Append();

            // A fresh vector is handed to CompCmd to receive a point inside the tank in global
            // coordinates.
            var globalCentreOfCargoLoad = new Vector();
            CompCmd.GetXMLCompartmentPointInTank(xmlComp, globalCentreOfCargoLoad);

            var pointInCompartment = xmlCompLoad.PointInCompartment.Append();
            // Each axis is converted separately from global coordinates to the XML coordinate
            // system.
            pointInCompartment.X.Value = xGLOBALtoXML(globalCentreOfCargoLoad.x);
            pointInCompartment.Y.Value = yGLOBALtoXML(globalCentreOfCargoLoad.y);
            pointInCompartment.Z.Value = zGLOBALtoXML(globalCentreOfCargoLoad.z);

            // LoadType
            xmlCompLoad.LoadType.Value = "Liquid";

            return xmlCompLoad;
        }

        /// <summary>
        /// Adds a new temperature cargo load under the given compartment load and returns it for
        /// filling in.
        /// </summary>
        private TemperatureCargoLoadType AppendAndReturnXmlTemperatureCargoLoad(CompartmentLoadType compLoad)
        {
            return compLoad.TemperatureCargoLoad.Append();
        }

        /// <summary>
        /// All three outputs start at zero before the CSIS values are requested.
        /// </summary>
        private void GetCentreOfGravityOfCompartment(CCompartment csisComp, CompartmentType xmlComp,
            out double xCOG, out double yCOG, out double zCOG)
        {

            xCOG = 0;
            yCOG = 0;
            zCOG = 0;

            FEMCommands_Compartments.GetCSISCompartmentCentreOfGravity(csisComp, ref xCOG, ref yCOG,
                ref zCOG);

            // A z value within 1e-10 of zero is taken as not available. The XML compartment is
            // then asked for its centre of gravity, which may overwrite x and y as well.
            if (Math.Abs(zCOG) < 1e-10)
            {
                // if zero in COG, then calculate, may have the value entered by user in XML 
                // (much rarer occasion, but multiple uses included this)
                CompCmd.GetXMLCompartmentCentreOfGravity(xmlComp, ref xCOG, ref yCOG, ref zCOG);
            }
        }

        /// <summary>
        /// Applies only to dynamic load conditions. Non-dynamic conditions pass through without any
        /// check.
        /// </summary>
        private void CheckIfUserDefinedAccelerationsAreNotGivenIfRelevant(CCompLoad csisCompLoad)
        {
            // For dynamic load cases without user defined accelerations, warn that rule accelerations are used.
            if (FEMCommands_LoadConditions.GetCSISLoadConditionIsDynamic(csisCompLoad.CLoadCondition))
            {
                var shipModel = ShipHM;
                // Units that are not drilling, well intervention or production and storage, and
                // that have no special operations, skip the check.
                if (!shipModel.ApplicableRules.IsDrillingUnit 
                    && !shipModel.ApplicableRules.IsWellInterventionUnit 
                    && !shipModel.ApplicableRules.IsProductionAndStorageUnit
                    && !shipModel.ApplicableRules.SpecialOperationsApplicable)
                {
                    return;
                }

                var csisAccRow = csisCompLoad.CLoadCondition.GetCAccelerationRows();

                // A warning is logged when there are no acceleration rows at all; the load itself
                // is still created, with rule accelerations used instead.
                if (csisAccRow == null || csisAccRow.Length == 0)
                {
                    string warning = "WARNING: Accelerations are not specified for Load condition " +
                                     csisCompLoad.CLoadCondition.mName + ". Will use rule acceleration for this load case.";
                    LogFileNewLine(1); //default is 2, so reduced here, warning above is quite long
                    LogFileText(warning, 1);
                }
            }
        }
    }
}
