/*
 * Upgrades propeller blade data from 14.4 to 14.5 by deriving a thruster type for geometry that
 * was introduced directly. Every other Convert method returns its input untouched. The method
 * edits the document in place, returns the same instance and swallows any exception.
 */
using System;
using System.Xml;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.PropellerBlade.Model;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Version 14.5 change between 14.4 and 14.5
    /// </summary>
    public class DataConvertService14_5 : IDataConvertService
    {
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
            return doc;
        }

        public XmlDocument ConvertTorsionalVibration(XmlDocument doc, XmlDocument docYVC)
        {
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
            try
            {
                if (doc != null)
                {
                    XmlNamespaceManager nsManager = new XmlNamespaceManager(doc.NameTable);
                    nsManager.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                    nsManager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
                    
                    // Only the first PropellerBlade in the document is examined.
                    var inpuTypeEleNode = doc.SelectSingleNode("//PropellerBlade/InputType", nsManager);
                    var propellerTypeEleNode = doc.SelectSingleNode("//PropellerBlade/PropellerType", nsManager);
                    // Both InputType and PropellerType must exist. Only the IntroductionGeometry
                    // input type, matched exactly, is converted, and other input types keep their
                    // data.
                    if (inpuTypeEleNode != null && propellerTypeEleNode != null)
                    {
                        if (inpuTypeEleNode.InnerXml == InputTypeEnum.IntroductionGeometry.ToString())
                        {
                            // Controllable pitch is the default. The four listed propeller types,
                            // such as KortNozzle, switch it to fixed pitch, and any unlisted type
                            // stays controllable pitch.
                            string tTypeString = ThrusterTypeEnum.ControllablePitch.ToString();

                            if (propellerTypeEleNode.InnerXml == PropellerTypeEnum.KortNozzle.ToString() ||
                                propellerTypeEleNode.InnerXml == PropellerTypeEnum.NakashimaPropeller.ToString() ||
                                propellerTypeEleNode.InnerXml == PropellerTypeEnum.LipsPropeller.ToString() ||
                                propellerTypeEleNode.InnerXml == PropellerTypeEnum.ConventionalGP.ToString()
                                )
                            {
                                tTypeString = ThrusterTypeEnum.FixedPitch.ToString();
                            }

                            var thrustTypeNode = doc.SelectSingleNode("//PropellerBlade/ThrusterType", nsManager);
                            // An existing ThrusterType is overwritten whatever it held. Otherwise,
                            // a new one is placed directly after InputType, so the element appears
                            // once either way.
                            if(thrustTypeNode != null)
                            {
                                thrustTypeNode.InnerXml = tTypeString;
                            }else
                            {
                                XmlElement item = doc.CreateElement("ThrusterType");
                                item.InnerXml = tTypeString;
                                inpuTypeEleNode.ParentNode.InsertAfter(item, inpuTypeEleNode);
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

        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            return doc;
        }
    }
}
