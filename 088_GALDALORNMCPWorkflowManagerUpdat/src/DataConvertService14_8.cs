/*
 * Upgrades saved project XML from 14.7.2 to 14.8. In torsional vibration data, an aspect ratio of
 * 1.5 is raised to 1.6, and old propeller-shaft labels on stiffness elements are replaced by enum
 * descriptions. In shaft fatigue data, load cases gain copies of several settings under new names,
 * and the inbord spelling is changed to inboard. Both methods edit the document in place, return
 * the same instance and swallow exceptions, and the other methods return their input untouched.
 */
using System;
using System.Xml;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.PropellerBlade.Model;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using System.Globalization;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.TorsionalVibration.Model;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Version 14.8 change between 14.7.2 and 14.8
    /// </summary>
    public class DataConvertService14_8 : IDataConvertService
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

                    // Only the first AspectRatio element anywhere in the document is considered,
                    // and an empty one is skipped.
                    var aspectRatioNode = doc.SelectSingleNode("//AspectRatio");
                    if (aspectRatioNode != null && !string.IsNullOrEmpty(aspectRatioNode.InnerText))
                    {
                        string ratio = aspectRatioNode.InnerText;
                        // On comma-decimal cultures the dot becomes a comma, so the
                        // current-culture parse reads "1.5" as 1.5. The new value is written with
                        // the invariant culture, giving "1.6" on any machine.
                        if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                        {
                            ratio = ratio.Replace(".", ",");
                        }

                        // This is exact equality: 1.5 becomes 1.6, while 1.50001 or 1.4 stay as
                        // stored.
                        if (double.Parse(ratio, CultureInfo.CurrentCulture) == 1.5)
                        {
                            aspectRatioNode.InnerText = (1.6).ToString(CultureInfo.InvariantCulture);
                        }
                    }

                    // Only ShaftType children of elements typed Stiffness are relabelled, which is
                    // why xsi is registered above.
                    var shaftTypes = doc.SelectNodes("//Element[@xsi:type='Stiffness']/ShaftType", nsManager);
                    if (shaftTypes != null && shaftTypes.Count > 0)
                    {
                        foreach (var st in shaftTypes)
                        {
                            var node = st as XmlNode;
                            // Replace works on substrings, so the old label is swapped wherever it
                            // appears in the text. The replacements are descriptions of
                            // ShaftTypeEnum values.
                            node.InnerText = node.InnerText.Replace("Propeller shafts (aft of inbord seal)", EnumHelper.Description(ShaftTypeEnum.PropellerShaftAft));
                            node.InnerText = node.InnerText.Replace("Propeller shafts (fwd of inbord seal)", EnumHelper.Description(ShaftTypeEnum.PropellerShaftForward));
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
            try
            {
                if (doc != null)
                {
                    // These are the old labels. Each one is replaced with the inboard spelling in
                    // both shaft type fields below.
                    string oldInboardWord = "Propeller shafts (aft of inbord seal)";
                    string oldFwdInboardWord = "Propeller shafts (fwd of inbord seal)";

                    XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
                    nsManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                    nsManager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");

                    var loadCases = doc.SelectNodes("//LoadCases/LoadCase", nsManager);
                    if(loadCases != null && loadCases.Count > 0)
                    {
                        foreach(XmlNode node in loadCases)
                        {
                            // Model setting part.
                            AddNewNode(doc, node, "GearedCoupledReversible", "ReversiblePlant");
                            // Each pair copies the value of the first name into a new sibling with
                            // the second name. The geared and DeltaKa elements stay, so both names
                            // exist afterwards.
                            AddNewNode(doc, node, "GearedMaxTorqueRev", "MaxTorqueRev");
                            // Delta Kppa 6.5 - Simplified Methodology part.
                            AddNewNode(doc, node, "GearedActualDeltaTau", "ActualDeltaTau");
                            AddNewNode(doc, node, "DeltaKaSafeSimplification", "SafeSimplificationDeltaTau");
                            AddNewNode(doc, node, "DeltaKaSpecifiedReversibleTorque", "SpecifiedReversibleTorque");
                            
                            // The edits below rewrite InnerXml as text, so a label is changed
                            // wherever it occurs inside the element, nested children included.
                            var listShaftTypeSimplified = node.SelectSingleNode("ListShaftTypeSimplified", nsManager);
                            if(listShaftTypeSimplified != null)
                            {
                                // remove inboard related words.
                                listShaftTypeSimplified.InnerXml = listShaftTypeSimplified.InnerXml.Replace(oldInboardWord, "Propeller shafts (aft of inboard seal)");
                                listShaftTypeSimplified.InnerXml = listShaftTypeSimplified.InnerXml.Replace(oldFwdInboardWord, "Propeller shafts (fwd of inboard seal)");
                            }

                            var shaftTypeSimplified3 = node.SelectSingleNode("ShaftTypeSimplified3", nsManager);
                            if (shaftTypeSimplified3 != null)
                            {
                                // remove inboard related words.
                                shaftTypeSimplified3.InnerXml = shaftTypeSimplified3.InnerXml.Replace(oldInboardWord, "Propeller shafts (aft of inboard seal)");
                                shaftTypeSimplified3.InnerXml = shaftTypeSimplified3.InnerXml.Replace(oldFwdInboardWord, "Propeller shafts (fwd of inboard seal)");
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

        /// <summary>
        /// Copies the text of the first child named oldNodeName into a new newNodeName element
        /// inserted directly after it, and keeps the old child. If that child is missing nothing is
        /// added: a load case without GearedMaxTorqueRev gets no MaxTorqueRev.
        /// </summary>
        private void AddNewNode(XmlDocument doc, XmlNode loadCasenode, string oldNodeName, string newNodeName)
        {
            var oldNode = loadCasenode.SelectSingleNode(oldNodeName);
            if(oldNode != null)
            {
                XmlNode node = doc.CreateElement(newNodeName);
                node.InnerText = oldNode.InnerText;
                oldNode.ParentNode.InsertAfter(node, oldNode);
            }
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
