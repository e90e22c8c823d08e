/*
 * Upgrades saved project XML from 14.9 to 15.0. In torsional vibration elements,
 * WorstPhaseAngleCriteria is renamed to IsRefShaftForWorstCaseAnalysis. In shaft alignment data,
 * shafts get a DiameterInnerFwd matching DiameterInner when it is missing or zero. Both methods
 * edit the document in place, return the same instance and swallow exceptions, and the other
 * methods return their input untouched.
 */
using System;
using System.Linq;
using System.Xml;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Version 15.0 change between 14.9 and 15.0
    /// </summary>
    public class DataConvertService15_0_0 : IDataConvertService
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

                    // Every Element in the document is checked, whatever its xsi:type.
                    var node = doc.SelectNodes("//Element", nsManager);
                    if(node != null && node.Count > 0)
                    {
                        foreach(XmlNode xmlNode in node)
                        {
                            var currentNode = xmlNode.SelectSingleNode("WorstPhaseAngleCriteria", nsManager);
                            if(currentNode != null)
                            {
                                var old = currentNode.InnerText;
                                // The value is carried over unchanged, but the new element is
                                // appended as the last child instead of taking the old position.
                                // The old element is then removed.
                                XmlElement emementNode = doc.CreateElement("IsRefShaftForWorstCaseAnalysis");
                                emementNode.InnerText = old;
                                xmlNode.AppendChild(emementNode);
                                xmlNode.RemoveChild(currentNode);
                            }
                        }
                    }
                }
            }
            catch
            {
                // Ignore
            }

            return doc;
        }

        public XmlDocument ConvertShaftAlignment(XmlDocument doc)
        {
            try
            {
                if (doc != null)
                {
                    XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
                    nsManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                    nsManager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");

                    // Only Shaft elements that are direct children of an Elements node are
                    // handled.
                    var node = doc.SelectNodes("//Elements/Shaft", nsManager);
                    if (node != null && node.Count > 0)
                    {
                        foreach (XmlNode xmlNode in node)
                        {
                            var dInnerNode = xmlNode.SelectSingleNode("DiameterInner", nsManager);
                            // Shafts without DiameterInner are skipped, so DiameterInnerFwd is
                            // neither added nor changed for them.
                            if (dInnerNode != null)
                            {
                                var currentNode = xmlNode.SelectSingleNode("DiameterInnerFwd", nsManager);
                                var dInnerInner = dInnerNode.InnerText.Trim();
                                // When no forward diameter exists, a copy of the trimmed
                                // DiameterInner text, unit included, is appended at the end of the
                                // shaft.
                                if (currentNode == null)
                                {
                                    XmlElement emementNode = doc.CreateElement("DiameterInnerFwd");
                                    emementNode.InnerText = dInnerInner;
                                    xmlNode.AppendChild(emementNode);
                                }
                                else
                                {
                                    var dInnerInnerFwd = currentNode.InnerText.Trim();
                                    if (dInnerInnerFwd != dInnerInner)
                                    {
                                        // An existing forward diameter is overwritten only when
                                        // its number is zero. For example, DiameterInner "120 mm"
                                        // with DiameterInnerFwd "0 mm" sets it to "120 mm". A
                                        // value such as "80 mm", or text that does not parse with
                                        // the current culture, is kept.
                                        if (double.TryParse(dInnerInnerFwd.Split(' ').FirstOrDefault(), out var fwdValue) && Math.Abs(fwdValue) < 1e-9)
                                        {
                                            currentNode.InnerText = dInnerInner;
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
                // Ignore
            }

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
