/*
 * Holds a hull girder bending stress for one beam, backed either by an XML element or by
 * standalone values. The beam reference is the element's "beam_ref" attribute, and the stress is
 * the "sigmaHg" attribute of its "hullgirderb_load" child. Reads re-parse the XML, and writes
 * create the child element and attribute when they are absent. The stress is written with
 * invariant-culture formatting.
 */
using System.Xml;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    public class R3DbHullGirdBendStress
    {
        #region Fields

        /// <summary>
        /// Null for standalone objects; otherwise both properties read from and write to this
        /// element.
        /// </summary>
        private XmlNode m_xmlNode;
        private string m_beamRef;
        private double m_hgStress;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor used to construct a new R3DbHullGirdBendStress object from a given XmlNode.
        /// </summary>
        /// <param name="xmlNode">XML node specifying R3DbHullGirderBendStress data.</param>
        public R3DbHullGirdBendStress(XmlNode xmlNode)
        {
            m_xmlNode = xmlNode;
        }

        /// <summary>
        /// Constructor used to construct a new R3DbHullGirdBendStress object.
        /// </summary>
        /// <param name="beamRef">A unique identifier for this beam in its aggregation.</param>
        /// <param name="hgStress">Hull Girder Bend Stress</param>
        public R3DbHullGirdBendStress(string beamRef, double hgStress)
        {
            m_xmlNode = null;
            m_beamRef = beamRef;
            m_hgStress = hgStress;
        }

        #endregion

        #region Properties

        public string BeamRef
        {
            get
            {
                if (m_xmlNode != null)
                {
                    if (m_xmlNode.Attributes != null)
                    {
                        // Reset first so a missing "beam_ref" attribute reads as an empty string.
                        m_beamRef = "";
                        XmlNode attr = m_xmlNode.Attributes.GetNamedItem("beam_ref");
                        if (attr != null)
                        {
                            m_beamRef = attr.Value;
                        }
                    }
                }
                return m_beamRef;
            }
            set
            {
                // Stored before any XML work, so the value is kept when no node or attribute
                // collection exists.
                m_beamRef = value;
                if (m_xmlNode != null)
                {
                    if (m_xmlNode.Attributes != null)
                    {
                        XmlNode attr = m_xmlNode.Attributes.GetNamedItem("beam_ref");
                        if (attr != null)
                        {
                            attr.Value = value;
                        }
                        else if (m_xmlNode.OwnerDocument != null)
                        {
                            XmlAttribute newAttr = m_xmlNode.OwnerDocument.CreateAttribute("beam_ref");
                            newAttr.Value = value;
                            _ = m_xmlNode.Attributes.Append(newAttr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The null-conditional lookup lets a standalone object fall through to the cached field.
        /// An XML-backed node without a "hullgirderb_load" child also returns the cached value: 0.0
        /// if nothing was set, otherwise the last value set.
        /// </summary>
        public double HullGirdBendStress
        {
            get
            {
                XmlNode hgLoad = m_xmlNode?.SelectSingleNode("hullgirderb_load");
                if (hgLoad != null)
                {
                    if (hgLoad.Attributes != null)
                    {
                        m_hgStress = 0.0;
                        // A "hullgirderb_load" element without "sigmaHg" gives 0.0.
                        XmlNode attr = hgLoad.Attributes.GetNamedItem("sigmaHg");
                        if (attr != null)
                        {
                            m_hgStress = R3DBUtils.StringToDouble(attr.Value);
                        }
                    }
                }
                return m_hgStress;
            }
            set
            {
                m_hgStress = value;

                if (m_xmlNode != null)
                {
                    // Writes happen only when the wrapped node has an attribute collection.
                    if (m_xmlNode.Attributes != null)
                    {
                        XmlNode hgLoad = m_xmlNode.SelectSingleNode("hullgirderb_load");
                        if (hgLoad == null && m_xmlNode.OwnerDocument != null)
                        {
                            hgLoad = m_xmlNode.OwnerDocument.CreateElement("hullgirderb_load");
                            _ = m_xmlNode.AppendChild(hgLoad);
                        }

                        // Stops if the child element neither exists nor can be created, leaving
                        // only the field updated.
                        if (hgLoad == null)
                        {
                            return;
                        }

                        if (hgLoad.Attributes != null && hgLoad.Attributes.GetNamedItem("sigmaHg") != null)
                        {
                            // InvariantCulture makes the decimal separator "." whatever the
                            // current thread culture is. Example: 12.5 is written as "12.5".
                            hgLoad.Attributes.GetNamedItem("sigmaHg").Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (m_xmlNode.OwnerDocument != null)
                        {
                            // Created from the wrapped node's document, which also owns hgLoad,
                            // since hgLoad is that node's child.
                            XmlAttribute attrZ = m_xmlNode.OwnerDocument.CreateAttribute("sigmaHg");
                            attrZ.Value = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            if (hgLoad.Attributes != null)
                            {
                                _ = hgLoad.Attributes.Append(attrZ);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
