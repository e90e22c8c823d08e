/*
 * Upgrades saved project XML from 14.5 to 14.7.2 in two modules. In torsional vibration data,
 * every operating-mode property block of each diesel engine gains a TuningModeSetting when the
 * lowest-indexed engine runs dual fuel in gas mode. InitialTuningModeSetting builds that setting
 * from the lowest-indexed engine's fuel modes. In crankshaft fatigue data, the connecting rod
 * ratio is replaced with a computed rod length and one production method value is renamed. Both
 * methods edit the document in place, return the same instance and swallow exceptions, and the
 * other methods return their input untouched.
 */
using System;
using System.Linq;
using System.Xml;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Version 14.7.2 change between 14.5 and 14.72
    /// </summary>
    public class DataConvertService14_7_2 : IDataConvertService
    {
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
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

                    var elements = doc.SelectNodes("//Element[@xsi:type='DieselEngine']", nsManager);
                    // Only the engine with the smallest Index decides whether the conversion runs
                    // and which fuel modes are used. The result is then applied to all diesel
                    // engines in the loop below.
                    var diesel = FindDieselWithMinIndex(elements);
                    if (diesel != null)
                    {
                        var harmonicMethod = diesel.SelectSingleNode("HarmonicsMethod");

                        if (harmonicMethod != null)
                        {
                            var isDualFuelNormalFiring = harmonicMethod.SelectSingleNode("NormalFiringExcitation/IsDualFuel");
                            var isDualFuelMisfiring = harmonicMethod.SelectSingleNode("MisfiringExcitation/IsDualFuel");
                            // && binds tighter than ||, so this holds when either firing
                            // excitation is marked dual fuel, compared case-insensitively against
                            // TRUE.
                            if (isDualFuelNormalFiring != null && isDualFuelNormalFiring?.InnerText.ToUpper() == "TRUE" || isDualFuelMisfiring != null && isDualFuelMisfiring?.InnerText.ToUpper() == "TRUE")
                            {
                                var normalFiringFuelMode = harmonicMethod?.SelectSingleNode("NormalFiringFuelMode");
                                var misfiringFuelMode = harmonicMethod?.SelectSingleNode("MisfiringFuelMode");

                                // Either fuel mode reading GAS MODE, in any letter case, is
                                // enough. The other mode may be missing and is then defaulted in
                                // InitialTuningModeSetting.
                                if (normalFiringFuelMode != null && normalFiringFuelMode?.InnerText.ToUpper() == "GAS MODE" ||
                                    misfiringFuelMode != null && misfiringFuelMode?.InnerText.ToUpper() == "GAS MODE")
                                {
                                    // 1.insert "TuningModeSetting" tag for the node "OperatingModeDependentProperties"

                                    foreach (XmlNode ele in elements)
                                    {
                                        var operatingModeDependentPropertieses = ele.SelectNodes("OperatingModeDependentPropertieses/OperatingModeDependentProperties");
                                        if (operatingModeDependentPropertieses != null && operatingModeDependentPropertieses.Count > 0)
                                        {
                                            foreach (XmlNode operatingModeDependentProperties in operatingModeDependentPropertieses)
                                            {
                                                // A fresh element is built for each properties block
                                                // because an XmlNode has one parent. Appending the
                                                // same instance again would move it rather than copy
                                                // it.
                                                var tuninModeSetting = InitialTuningModeSetting(doc, normalFiringFuelMode?.InnerText, misfiringFuelMode?.InnerText);
                                                if (tuninModeSetting != null)
                                                {
                                                    operatingModeDependentProperties.AppendChild(tuninModeSetting);
                                                }
                                            }
                                        }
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

        public XmlDocument ConvertShaftAlignment(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertCrankShaftFatigue(XmlDocument doc)
        {
            try
            {
                if (doc != null)
                {
                    if (doc.InnerXml != null)
                    {
                        // Only the first Engine element in the document is converted.
                        var engine = doc.SelectSingleNode("//Engine");

                        if (engine != null)
                        {
                            var connectingRatio = engine.SelectSingleNode("ConnectingRodRatio");
                            var stroke = engine.SelectSingleNode("Stroke");

                            if (connectingRatio != null && stroke != null)
                            {
                                // If the ratio text does not parse, the exception skips everything
                                // after it, including the Material rename below. A ratio of zero
                                // or below leaves ConnectingRodRatio in place.
                                var ratio = double.Parse(new Localization().FormatDecimalSeparator(connectingRatio.InnerText.Trim(), null));
                                if (ratio > 0)
                                {
                                    var str = double.Parse(new Localization().FormatDecimalSeparator(stroke.InnerText.Split(' ').FirstOrDefault(), null));
                                    var strUnit = stroke.InnerText.Split(' ').LastOrDefault();
                                    // Rod length is half the stroke divided by the ratio, in the
                                    // stroke's unit. For example, Stroke "400 mm" with ratio 4
                                    // gives 0.5 × 400 / 4 = 50, written as "50 mm".
                                    var lengthValue = (0.5 * str) / ratio;
                                    XmlElement item = doc.CreateElement("ConnectingRodLength");
                                    // A decimal comma produced by the current culture is turned
                                    // into a dot, so the stored number uses a dot on any machine.
                                    item.InnerText = lengthValue.ToString().Replace(",", ".") + " " + strUnit;
                                    // ReplaceChild puts ConnectingRodLength in the ratio's place,
                                    // so no ConnectingRodRatio remains afterwards.
                                    engine.ReplaceChild(item, connectingRatio);
                                }
                            }
                        }
                        var materialNode = doc.SelectSingleNode("//Material");
                        if (materialNode != null)
                        {
                            var productMethod = materialNode.SelectSingleNode("ProductionMethod");
                            // Only the exact value SuperCleanForgedSteel on the first Material is
                            // renamed. This step runs even when no Engine was found.
                            if (productMethod != null && productMethod.InnerText == "SuperCleanForgedSteel")
                            {
                                productMethod.InnerText = "CleanSteelFreeFormForging";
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

        public XmlDocument ConvertShaftFatigue(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertPropellerBlade(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            return doc;
        }

        #region Helper 
        /// <summary>
        /// Uses the same minimum-Index scan as the 14.4 converter. The first engine wins ties, a
        /// null or empty list gives null, and a missing or non-integer Index throws.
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

        /// <summary>
        /// Builds a detached TuningModeSetting owned by doc. FrequencyDomain holds TuningMode,
        /// TuningModeMisfiring and ExcludeMisfiring set to true, while TimeDomain holds only the
        /// normal-firing TuningMode. A null or empty mode is replaced by the description of
        /// FuelModeEnum.CyclinderPressure, so a missing MisfiringFuelMode still yields a complete
        /// element. Returns null only for a null document.
        /// </summary>
        private XmlElement InitialTuningModeSetting(XmlDocument doc, string tuningMode, string tuningModeMisfiring)
        {
            if (doc == null)
            {
                return null;
            }

            tuningMode = string.IsNullOrEmpty(tuningMode) ? EnumHelper.Description(FuelModeEnum.CyclinderPressure) : tuningMode;
            tuningModeMisfiring = string.IsNullOrEmpty(tuningModeMisfiring) ? EnumHelper.Description(FuelModeEnum.CyclinderPressure) : tuningModeMisfiring;
            
            XmlElement tuningModeSetting = doc.CreateElement("TuningModeSetting");
                
            XmlElement fd = doc.CreateElement("FrequencyDomain");
            XmlElement ftm = doc.CreateElement("TuningMode");
            ftm.InnerText = tuningMode;
            fd.AppendChild(ftm);
            XmlElement ftmm = doc.CreateElement("TuningModeMisfiring");
            ftmm.InnerText = tuningModeMisfiring;
            fd.AppendChild(ftmm);
            XmlElement ftmmfect = doc.CreateElement("ExcludeMisfiring");
            ftmmfect.InnerText = "true";
            fd.AppendChild(ftmmfect);

            XmlElement td = doc.CreateElement("TimeDomain");
            XmlElement ttm = doc.CreateElement("TuningMode");
            ttm.InnerText = tuningMode;
            td.AppendChild(ttm);

            tuningModeSetting.AppendChild(fd);
            tuningModeSetting.AppendChild(td);

            return tuningModeSetting;
        }
        #endregion
    }
}
