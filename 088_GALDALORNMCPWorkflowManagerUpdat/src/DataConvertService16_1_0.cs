/*
 * Upgrades saved 16.0 input documents to the 16.1 layout, with one method per module; each takes
 * an XmlDocument and returns that same instance after editing it in place. Only the torsional
 * vibration and propeller blade converters change anything, and the others hand the document back
 * untouched. The torsional vibration path moves two setting nodes under a shared
 * GlobalChartSettings container with new element names, copying their children through
 * MigrateChildNodes. The propeller blade path sets the old-rule flag for two rule versions, and
 * both paths leave the document as it was when the nodes they look for are absent.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.ShaftAlignment.Model;
using System.Xml;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.WorkflowManager.Update
{
    /// <summary>
    /// Data convert are used to convert data between different versions
    /// Add 16.1 properties that missing from 16.0 version but needed in 16.1 version.
    /// </summary>
    public class DataConvertService16_1_0 : IDataConvertService
    {
        #region Public Method

        /// <summary>
        /// Convert gear rating input xml document
        /// </summary>
        /// <param name="doc">gear rating input xml document</param>
        public XmlDocument ConvertGearRating(XmlDocument doc)
        {
            // Gear rating needs no change between these versions, so the input is returned as
            // given.
            return doc;
        }

        /// <summary>
        /// Convert TVC input xml document
        /// </summary>
        public XmlDocument ConvertTorsionalVibration(XmlDocument doc, XmlDocument docYVC)
        {
            try
            {
                if (doc != null)
                {
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    // These prefixes are registered, but no path in this method uses them.
                    nsmgr.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                    nsmgr.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
                    // The leading "//" searches the whole document, and only the first
                    // TvcDataModelData found is migrated.
                    XmlNode dataNode = doc.SelectSingleNode("//TvcDataModelData", nsmgr);
                    if (dataNode == null)
                    {
                        return doc;
                    }

                    string xAxisNodePath = "GlobalAxisXSetting";
                    string resultNodePath = "ChartResultSetting";
                    string GlobalChartSetttingPath = "GlobalChartSettings";

                    // These relative paths match only direct children of the data node.
                    XmlNode xAxisNode = dataNode.SelectSingleNode(xAxisNodePath, nsmgr);
                    XmlNode resultNode = dataNode.SelectSingleNode(resultNodePath, nsmgr);
                    XmlNode chartSettingsContainer = dataNode.SelectSingleNode(GlobalChartSetttingPath, nsmgr);

                    // An existing container is reused, so running the conversion on an already
                    // migrated document adds no second GlobalChartSettings.
                    if (chartSettingsContainer == null)
                    {
                        chartSettingsContainer = doc.CreateElement(GlobalChartSetttingPath);
                        dataNode.AppendChild(chartSettingsContainer);
                    }

                    if (xAxisNode != null)
                    {
                        // Only child nodes move to the renamed element; attributes on
                        // GlobalAxisXSetting are not carried over.
                        XmlElement newXAxis = doc.CreateElement("TimeDomainAxisX");
                        MigrateChildNodes(xAxisNode, newXAxis);
                        chartSettingsContainer.AppendChild(newXAxis);
                        // The old node is removed after its children were cloned, so the copies in
                        // the new element survive the removal.
                        dataNode.RemoveChild(xAxisNode);
                    }

                    if (resultNode != null)
                    {
                        XmlElement newResult = doc.CreateElement("DisplaySetting");
                        MigrateChildNodes(resultNode, newResult);
                        chartSettingsContainer.AppendChild(newResult);
                        dataNode.RemoveChild(resultNode);
                    }
                }
            }
            catch { }

            return doc;
        }
        /// <summary>
        /// Each child is cloned and not moved, because appending the original would pull it out of
        /// source while its ChildNodes are being enumerated. For example,
        /// &lt;GlobalAxisXSetting&gt;&lt;Min&gt;0&lt;/Min&gt;&lt;/GlobalAxisXSetting&gt; ends up as
        /// GlobalChartSettings/TimeDomainAxisX/Min with the value 0.
        /// </summary>
        private static void MigrateChildNodes(XmlNode source, XmlElement target)
        {
            foreach (XmlNode child in source.ChildNodes)
            {
                target.AppendChild(child.CloneNode(true));
            }
        }
        /// <summary>
        /// Convert Shaft alignment input xml document
        /// </summary>
        public XmlDocument ConvertShaftAlignment(XmlDocument doc)
        {
            return doc;
        }

        /// <summary>
        /// Convert CSF input xml document
        /// </summary>
        public XmlDocument ConvertCrankShaftFatigue(XmlDocument doc)
        {
            return doc;
        }

        /// <summary>
        /// Convert SF input xml document
        /// </summary>
        public XmlDocument ConvertShaftFatigue(XmlDocument doc)
        {
            return doc;
        }

        /// <summary>
        /// Convert PBD input xml document
        /// </summary>
        public XmlDocument ConvertPropellerBlade(XmlDocument doc)
        {
            try
            {
                if (doc != null)
                {
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    nsmgr.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                    nsmgr.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");

                    string ruleVersionPath = "//PropellerBlade/RuleVersion";
                    string useOldRuleVersionPath = "//PropellerBlade/UseOldRuleVersion";
                    XmlNode ruleVersion = doc.SelectSingleNode(ruleVersionPath, nsmgr);
                    XmlNode useOldRuleVersion = doc.SelectSingleNode(useOldRuleVersionPath, nsmgr);
                    // The flag is changed only when its text is exactly "false"; "False" or an
                    // empty value leaves it as it is.
                    if (ruleVersion != null && useOldRuleVersion != null && useOldRuleVersion.InnerText == "false")
                    {
                        string version = ruleVersion.InnerText;
                        // The comparison is ordinal against the enum member names. For example,
                        // RuleVersion "RULE_VERSION_3_1" with UseOldRuleVersion "false" becomes
                        // "true", while any other version is left unchanged.
                        if (string.Equals(version, PropellerBlade.Model.RuleVersionEnum.RULE_VERSION_3_2.ToString(), System.StringComparison.Ordinal) || string.Equals(version, PropellerBlade.Model.RuleVersionEnum.RULE_VERSION_3_1.ToString(), System.StringComparison.Ordinal))
                        {
                            useOldRuleVersion.InnerText = "true";
                        }
                    }
                }
            }
            catch { }
            return doc;
        }

        /// <summary>
        ///  Convert CPM input xml document
        /// </summary>
        public XmlDocument ConvertControllablePitchMechanism(XmlDocument doc)
        {
            return doc;
        }

        #endregion //Public Method
    }
}
