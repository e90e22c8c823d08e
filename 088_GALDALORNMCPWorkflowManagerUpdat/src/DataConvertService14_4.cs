/*
 * Upgrades saved project XML from 14.3 to 14.4 in three modules. Gear rating gains minimum profile
 * shift properties copied from the existing ones. Torsional vibration turns the barred speed range
 * of the lowest-indexed diesel engine into a barred speed setting on every load case. Propeller
 * blade gains an ApplyDefaultSafetyFactors flag. The other methods return their input untouched.
 * Each method edits the document in place and returns the same instance, and the gear and
 * torsional methods swallow any exception, returning the document with whatever edits were already
 * made.
 */
using System;
using System.Linq;
using System.Xml;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model;
using System.Globalization;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Version 14.4 change between 14.3 and 14.4
    /// </summary>
    public class DataConvertService14_4 : IDataConvertService
    {
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
            try
            {
                if (doc != null)
                {
                    XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
                    // The xsi prefix must be registered before an XPath that tests @xsi:type can
                    // be evaluated.
                    nsManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                    nsManager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");

                    var engine = doc.SelectNodes("//Element[@xsi:type='DieselEngine']", nsManager);
                    // add x1,x2; E min1, E min2
                    var geartypeNode = doc.SelectSingleNode("//Property[@Name='_geartype']", nsManager);
                    var calcstandardNode = doc.SelectSingleNode("//Property[@Name='_calcStandard']", nsManager);
                    // Only metal, plastic and worm gear calculations under UGKAT_ISO_63364 are
                    // changed. Any other gear type or standard, or a missing _geartype or
                    // _calcStandard property, leaves the document as it was.
                    if (geartypeNode != null)
                    {
                        if (geartypeNode.InnerText == GearType.METAL_GEAR_CALC.ToString() ||
                            geartypeNode.InnerText == GearType.PLASTIC_GEAR_CALC.ToString() ||
                            geartypeNode.InnerText == GearType.WORM_GEAR_CALC.ToString()
                            )
                        {
                            if(calcstandardNode != null)
                            {
                                if( calcstandardNode.InnerText == CalculationStandard.UGKAT_ISO_63364.ToString())
                                {
                                    // Only the first _x1 and _x2 properties in the document are
                                    // read. If either is missing, the InnerText access throws
                                    // before anything is inserted, so the document comes back
                                    // unchanged.
                                    var x1Node = doc.SelectSingleNode("//Property[@Name='_x1']", nsManager);
                                    var x2Node = doc.SelectSingleNode("//Property[@Name='_x2']", nsManager);
                                    XmlElement elex1 = doc.CreateElement("Property");
                                    elex1.SetAttribute("Name", "_xEmin1");
                                    elex1.InnerText = x1Node.InnerText;
                                    XmlElement elex2 = doc.CreateElement("Property");
                                    elex2.SetAttribute("Name", "_xEmin2");
                                    elex2.InnerText = x2Node.InnerText;
                                    var fatherNode = x2Node.ParentNode;
                                    // Both inserts anchor on x2Node, so the second call lands in
                                    // front of the first. The siblings end up as _x2, _xEmin1,
                                    // _xEmin2.
                                    fatherNode.InsertAfter(elex2, x2Node);
                                    fatherNode.InsertAfter(elex1, x2Node);

                                    if (geartypeNode.InnerText == GearType.WORM_GEAR_CALC.ToString())
                                    {
                                        XmlElement elex3 = doc.CreateElement("Property");
                                        elex3.SetAttribute("Name", "_WGeneratedMethod");
                                        elex3.InnerText = ToolGeneratedMethod.M2.ToString();
                                        // This insert also anchors on x2Node, so for a worm gear
                                        // the order becomes _x2, _WGeneratedMethod, _xEmin1,
                                        // _xEmin2, with M2 as the value.
                                        fatherNode.InsertAfter(elex3, x2Node);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignore   
            }

            return doc;
        }

        public XmlDocument ConvertTorsionalVibration(XmlDocument doc, XmlDocument docYVC)
        {
            try
            {
                if (doc != null)
                {
                    XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
                    nsManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                    nsManager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");

                    var engines = doc.SelectNodes("//Element[@xsi:type='DieselEngine']", nsManager);
                    // When several diesel engines exist, only the one with the smallest Index
                    // supplies the barred speed range.
                    var targetEngine = FindDieselWithMinIndex(engines);
                    if (targetEngine != null)
                    {
                        var maxXmlNode = targetEngine.SelectSingleNode("MaxBarredSpeed");
                        var minXmlNode = targetEngine.SelectSingleNode("MinBarredSpeed");
                        string minStr = minXmlNode.InnerText.Split(' ').First();
                        if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                        {
                            minStr = minStr.Replace(".", ",");
                        }
                        var minValue = string.IsNullOrEmpty(minStr) ? 0 : Convert.ToDouble(minStr);
                        var description = targetEngine.SelectSingleNode("Description");
                        var index = targetEngine.SelectSingleNode("Index");

                        // A zero, empty or negative minimum means no barred speed range is set,
                        // and then no load case is touched.
                        if (maxXmlNode != null && minXmlNode != null && minValue>0)
                        {
                            // Built from the raw first tokens, not the parsed numbers: minimum
                            // "450 rpm" and maximum "520 rpm" give "[450, 520] rpm".
                            string showStr = "[" + minXmlNode.InnerText.Split(' ').First() + ", " + maxXmlNode.InnerText.Split(' ').First() + "] rpm";
                            string barredSpeedMethod = EnumHelper.Description(BarredSpeedMethodEnum.StandardClearance);   
                            // Every load case of every operating mode gets its own new BSRSetting
                            // and BSRDescrpition, because an XmlNode can have only one parent.
                            // Each setting holds a single range (NumOfBSR 1) with margin 1, uses
                            // the standard clearance method and keeps the full values with units.
                            foreach (XmlNode node in doc.SelectNodes("//OperatingMode/LoadCaseList/LoadCase", nsManager))
                            {
                                XmlElement bsrsetting = doc.CreateElement("BSRSetting");
                                XmlElement diesel = doc.CreateElement("DieselEngineInfo");
                                // An engine lacking Description or Index throws here on the first
                                // load case, so no load case is changed.
                                diesel.InnerText = "Speed refers to " + description.InnerXml + " Index = " + index.InnerXml;
                                bsrsetting.AppendChild(diesel);
                                XmlElement method = doc.CreateElement("BSRMethod");
                                method.InnerText = barredSpeedMethod;
                                bsrsetting.AppendChild(method);
                                XmlElement margin = doc.CreateElement("BSRMargin");
                                margin.InnerText = "1";
                                bsrsetting.AppendChild(margin);
                                XmlElement bsrcount = doc.CreateElement("NumOfBSR");
                                bsrcount.InnerText = "1";
                                bsrsetting.AppendChild(bsrcount);

                                XmlElement firstCriticalSpeed = doc.CreateElement("BSR1");
                                XmlElement firstMaxSpeedEnd = doc.CreateElement("MaxBarredSpeed");
                                firstMaxSpeedEnd.InnerText = maxXmlNode.InnerText;
                                firstCriticalSpeed.AppendChild(firstMaxSpeedEnd);
                                XmlElement firstMinSpeedEnd = doc.CreateElement("MinBarredSpeed");
                                firstMinSpeedEnd.InnerText = minXmlNode.InnerText;
                                firstCriticalSpeed.AppendChild(firstMinSpeedEnd);
                                bsrsetting.AppendChild(firstCriticalSpeed);

                                node.AppendChild(bsrsetting);

                                XmlElement bsrdescrpition = doc.CreateElement("BSRDescrpition");
                                bsrdescrpition.InnerText = showStr;
                                node.AppendChild(bsrdescrpition);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignore
            }

            return doc;
        }

        public XmlDocument ConvertShaftAlignment(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertCrankShaftFatigue(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertShaftFatigue(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertPropellerBlade(XmlDocument doc)
        {
            if (doc != null)
            {
                XmlElement ele = doc.CreateElement("ApplyDefaultSafetyFactors");
                ele.InnerText = "false";
                // The new flag is always false and goes at the end of the root element. No
                // existing ApplyDefaultSafetyFactors is looked for first.
                doc.DocumentElement.AppendChild(ele);
            }

            return doc;
        }

        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            return doc;
        }

        #region Helper 
        /// <summary>
        /// Returns the engine with the smallest integer Index in one linear scan, keeping the
        /// earlier engine on a tie. For example, indices 3, 1, 2 return the second engine. A null
        /// or empty list gives null, and a single engine is returned without reading its Index.
        /// Otherwise, a missing or non-integer Index throws to the caller.
        /// </summary>
        private XmlNode FindDieselWithMinIndex(XmlNodeList dieselEngines)
        {
            if (dieselEngines == null || dieselEngines.Count <= 0)
            {
                return null;
            }

            if (dieselEngines.Count == 1)
            {
                return dieselEngines[0];
            }

            XmlNode tempEngine = null;
            tempEngine = dieselEngines[0];
            int tempValue = Convert.ToInt32(tempEngine.SelectSingleNode("Index").InnerText);
            for (int i = 1; i < dieselEngines.Count; i++)
            {
                var eleE = dieselEngines[i];
                var dieselIndex = eleE.SelectSingleNode("Index");

                var indexValue = Convert.ToInt32(dieselIndex.InnerText);
                if (indexValue < tempValue)
                {
                    tempEngine = dieselEngines[i];
                    tempValue = indexValue;
                }
            }

            return tempEngine;
        }
        #endregion
    }
}
