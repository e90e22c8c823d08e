/*
 * Updates torsional vibration documents whose first Propeller element has an IceClass child. In
 * each LoadCaseIce, known TmaxMethods texts are renamed. A new IceCommonDataLC element is then
 * appended, filled with default coefficients taken from a temporary LoadCaseIceClass built from
 * the load case's pattern index, the ice class and the propeller's blade count. Every other method
 * returns its input unchanged.
 */
using System;
using System.Linq;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// DataConvertService12_3
    /// Convert old data from R12 to R12.3 (11.3 to 12.3)
    /// </summary>
    public class DataConvertService12_3 : IDataConvertService
    {
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
            return doc;
        }

        /// <summary>
        ///     Add missing items to IceLC Objects
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public XmlDocument ConvertTorsionalVibration(XmlDocument doc, XmlDocument docYVC)
        {
            // A null document is returned as null.
            if (doc != null)
            {
                // The xsi prefix must be registered for the xsi:type test below to resolve.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                nsmgr.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
                
                // Find Propeller
                XmlNode nodePropeller = doc.SelectSingleNode("//Element[@xsi:type='Propeller']", nsmgr);

                if (nodePropeller != null)
                {
                    // Read IceClass if exists
                    XmlNode nodeIceClass = nodePropeller.SelectSingleNode("IceClass");
                    // Without an IceClass child, the document is returned unchanged.
                    if (nodeIceClass != null)
                    {
                        string sIceClass = nodeIceClass.InnerText;
                        // There is no try/catch here, so a missing BladeNumber child throws a
                        // NullReferenceException that reaches the caller.
                        string sNoOfBlades = nodePropeller.SelectSingleNode("BladeNumber").InnerText;

                        // Find LoadCaseIce objects
                        XmlNodeList xNLLoadCaseIce = doc.GetElementsByTagName("LoadCaseIce");
                        if (xNLLoadCaseIce != null)
                        {
                            // Every LoadCaseIce in the document is updated, whatever its parent.
                            // Appending IceCommonDataLC adds no LoadCaseIce, so the list does not
                            // grow while it is walked.
                            foreach (var loadCaseIce in xNLLoadCaseIce.Cast<XmlNode>())
                            {
                                // Read Properties
                                string sIceExcitationPatternIndex = loadCaseIce.SelectSingleNode("IceExcitationPatternIndex").InnerText;

                                XmlNode nodeTmaxMethods = loadCaseIce.SelectSingleNode("TmaxMethods");
                                
                                if (nodeTmaxMethods != null)
								{
                                    // The three old texts map to new ones. Any other text,
                                    // including a new one, is left as is, so this step does
                                    // nothing on a second run.
                                    switch (nodeTmaxMethods.InnerText)
                                    {
                                        case "Tmax is constant and equal to the value at bollard condition":
                                            nodeTmaxMethods.InnerText = "Use DFT directly - Qmax is constant";
                                            break;

                                        case "Tmax is corrected according to the actual rotational speed":
                                            nodeTmaxMethods.InnerText = "Use DFT directly - Qmax changes";
                                            break;

                                        case "Tmax is corrected according to propeller law (n^2)":
                                            nodeTmaxMethods.InnerText = "Qmax is corrected according to propeller law (n^2)";
                                            break;

                                        default:
                                            break;
                                    }
                                }

                                // Create a temp LoadCaseIce object
                                GALDALOR.NMCP.TorsionalVibration.Model.DataModel.LoadCaseIceClass tmpLoadCaseIce = new TorsionalVibration.Model.DataModel.LoadCaseIceClass();
                                // Convert.ToInt32 throws on text that is not an integer, and that
                                // error is not caught.
                                tmpLoadCaseIce.IceExcitationPatternIndex = Convert.ToInt32(sIceExcitationPatternIndex);
                                // The pattern is read only after the index is set, so the common
                                // data gets whatever the object returns for that index.
                                tmpLoadCaseIce.IceCommonDataLC.IceExcitationPattern = tmpLoadCaseIce.IceExcitationPattern;
                                tmpLoadCaseIce.IceCommonDataLC.IceClassNotation = sIceClass;
                                tmpLoadCaseIce.IceCommonDataLC.NoOfBlades = Convert.ToInt32(sNoOfBlades);

                                // Create new XmlNode with data
                                XmlElement nodeIceCommonDataLC = doc.CreateElement("IceCommonDataLC");
                                XmlElement nodeCq0 = doc.CreateElement("Cq0");
                                // ToString uses the current culture. Replacing the comma keeps a
                                // dot decimal separator, so 0.5 printed as "0,5" is stored as
                                // "0.5".
                                nodeCq0.InnerText = tmpLoadCaseIce.IceCommonDataLC.Cq0Default.ToString().Replace(",",".");

                                nodeIceCommonDataLC.AppendChild(nodeCq0);
                                XmlElement nodeCq1 = doc.CreateElement("Cq1");
                                nodeCq1.InnerText = tmpLoadCaseIce.IceCommonDataLC.Cq1Default.ToString().Replace(",", ".");
                                nodeIceCommonDataLC.AppendChild(nodeCq1);
                                XmlElement nodeCq2 = doc.CreateElement("Cq2");
                                nodeCq2.InnerText = tmpLoadCaseIce.IceCommonDataLC.Cq2Default.ToString().Replace(",", ".");
                                nodeIceCommonDataLC.AppendChild(nodeCq2);
                                XmlElement nodeAlpha1 = doc.CreateElement("Alpha1");
                                nodeAlpha1.InnerText = tmpLoadCaseIce.IceCommonDataLC.Alpha1Default.ToString().Replace(",", ".");
                                nodeIceCommonDataLC.AppendChild(nodeAlpha1);
                                XmlElement nodeAlpha2 = doc.CreateElement("Alpha2");
                                nodeAlpha2.InnerText = tmpLoadCaseIce.IceCommonDataLC.Alpha2Default.ToString().Replace(",", ".");
                                nodeIceCommonDataLC.AppendChild(nodeAlpha2);

                                // Each run appends another IceCommonDataLC, so a load case that
                                // already has one ends up with two.
                                loadCaseIce.AppendChild(nodeIceCommonDataLC);
                            }
                        }
                    }
                }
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
            return doc;
        }

        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            return doc;
        }
    }
}
