/*
 * Wraps one beam load, either around an XML element or as standalone values. When the object is
 * built from an XmlNode, each getter re-reads the element and each setter writes back into it.
 * Setters create any missing child elements and attributes along the way. The private fields then
 * act only as a cache; without a node they are the only storage. The two load intensities are
 * stored as "vector" children under distributed/force_intensity and are told apart by their "par"
 * attribute: "0" for the first and "1" for the second.
 */
using System.Linq;
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    public class R3DBBeamLoad
    {
        #region Fields

        /// <summary>
        /// When this is non-null the XML element is the source of truth, and the fields below are
        /// overwritten on every property read.
        /// </summary>
        private XmlNode m_xmlNode;
        private R3DBLoadCase m_loadCase;
        /// <summary>
        /// These three fields hold the real values only for objects made with the standalone
        /// constructor.
        /// </summary>
        private string m_beamRef;
        private Vector m_loadIntensity1;
        private Vector m_loadIntensity2;

        #endregion

        #region Constructors

        // constructor to construct a R3DBBeamLoad object from a given XmlNode
        public R3DBBeamLoad(XmlNode xmlNode, R3DBLoadCase loadCase)
        {
            m_xmlNode = xmlNode;
            m_loadCase = loadCase;
        }

        // constructor to construct a new R3DBBeamLoad object
        public R3DBBeamLoad(string beamRef, Vector loadIntensity1, Vector loadIntensity2)
        {
            // With no node, every property just stores into and returns these fields, so nothing
            // is written to any document.
            m_xmlNode = null;
            m_loadCase = null;
            m_beamRef = beamRef;
            m_loadIntensity1 = loadIntensity1;
            m_loadIntensity2 = loadIntensity2;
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
                        // Reset before the lookup so an element without "beam_ref" reads as an
                        // empty string instead of a stale cached value. If the node has no
                        // attribute collection, the cached value is returned unchanged.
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
                m_beamRef = value;
                // The field is updated first, so the new value survives even when there is no node
                // or no owner document to create the attribute with.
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
                            // A missing attribute has to be created through the owner document;
                            // when the node has no owner document the XML is left unchanged.
                            XmlAttribute newAttr = m_xmlNode.OwnerDocument.CreateAttribute("beam_ref");
                            newAttr.Value = value;
                            _ = m_xmlNode.Attributes.Append(newAttr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans every vector under distributed/force_intensity and copies x, y and z from the ones
        /// whose "par" equals parValue. The loop does not stop at a match, so if several vectors
        /// share a par, the last one in document order wins. If none matches, or the path is
        /// absent, a default-constructed Vector is returned. Example: vectors with par "0" and "1"
        /// and parValue "1" give the second vector's coordinates.
        /// </summary>
        private Vector GetLoadIntensityFromXml(string parValue)
        {
            Vector loadIntensity = new Vector();
            if (m_xmlNode != null)
            {
                XmlNodeList intensities = m_xmlNode.SelectNodes("distributed/force_intensity/vector");
                if (intensities != null && intensities.Count > 0)
                {
                    foreach (XmlNode vector in intensities)
                    {
                        // Assumes every vector element carries a "par" attribute, and every
                        // matching one carries "x", "y" and "z". These lookups dereference the
                        // attributes without null checks.
                        if (vector.Attributes != null && vector.Attributes.GetNamedItem("par").Value == parValue)
                        {
                            loadIntensity.x = R3DBUtils.StringToDouble(vector.Attributes.GetNamedItem("x").Value);
                            loadIntensity.y = R3DBUtils.StringToDouble(vector.Attributes.GetNamedItem("y").Value);
                            loadIntensity.z = R3DBUtils.StringToDouble(vector.Attributes.GetNamedItem("z").Value);
                        }
                    }

                }
            }
            return loadIntensity;
        }

        /// <summary>
        /// Makes sure the distributed/force_intensity chain exists, creating each missing level. It
        /// then updates every existing vector whose "par" matches, or appends a new vector when
        /// none does. It returns silently at any level that can neither be found nor created.
        /// </summary>
        private void WriteLoadIntensityToXml(string parValue, Vector value)
        {
            if (m_xmlNode != null && m_xmlNode.OwnerDocument != null)
            {
                XmlNode distributed = m_xmlNode.SelectSingleNode("distributed");
                if (distributed == null && m_xmlNode.OwnerDocument != null)
                {
                    distributed = m_xmlNode.OwnerDocument.CreateElement("distributed");
                    _ = m_xmlNode.AppendChild(distributed);
                }

                if (distributed == null)
                {
                    return;
                }
                XmlNode forceIntensity = distributed.SelectSingleNode("force_intensity");
                if (forceIntensity == null && distributed.OwnerDocument != null)
                {
                    forceIntensity = distributed.OwnerDocument.CreateElement("force_intensity");
                    _ = distributed.AppendChild(forceIntensity);
                }

                if (forceIntensity == null)
                {
                    return;
                }
                // always look for existing nodes first so we update rather than add a new node
                // but save check in a variable so we know whether an existing node was found and updated
                bool foundNode = false;
                XmlNodeList vectors = forceIntensity.SelectNodes("vector");
                if (vectors == null)
                {
                    return;
                }
                foreach (XmlNode vector in vectors)
                {
                    if (vector.Attributes != null)
                    {
                        if (vector.Attributes.GetNamedItem("par").Value == parValue)
                        {
                            foundNode = true;
                            vector.Attributes.GetNamedItem("x").Value = R3DBUtils.XMLDouble(value.x);
                            vector.Attributes.GetNamedItem("y").Value = R3DBUtils.XMLDouble(value.y);
                            vector.Attributes.GetNamedItem("z").Value = R3DBUtils.XMLDouble(value.z);
                        }
                    }
                }

                // A new vector is appended only when no match was found, so repeated writes for
                // the same par keep a single vector element instead of piling up duplicates.
                if (!foundNode)
                {
                    if (forceIntensity.OwnerDocument == null)
                    {
                        return;
                    }

                    XmlNode vector = forceIntensity.OwnerDocument.CreateElement("vector");
                    _ = forceIntensity.AppendChild(vector);

                    if (vector.OwnerDocument == null || vector.Attributes == null)
                    {
                        return;
                    }

                    // Attributes are appended in the order z, y, x, par. Readers look them up by
                    // name, so this order does not affect reading.
                    XmlAttribute attrZ = vector.OwnerDocument.CreateAttribute("z");
                    attrZ.Value = R3DBUtils.XMLDouble(value.z);
                    _ = vector.Attributes.Append(attrZ);
                    XmlAttribute attrY = vector.OwnerDocument.CreateAttribute("y");
                    attrY.Value = R3DBUtils.XMLDouble(value.y);
                    _ = vector.Attributes.Append(attrY);
                    XmlAttribute attrX = vector.OwnerDocument.CreateAttribute("x");
                    attrX.Value = R3DBUtils.XMLDouble(value.x);
                    _ = vector.Attributes.Append(attrX);

                    XmlAttribute attrPar = vector.OwnerDocument.CreateAttribute("par");
                    attrPar.Value = parValue;
                    _ = vector.Attributes.Append(attrPar);
                }
            }
        }

        /// <summary>
        /// The first intensity maps to par "0". Each read re-parses the XML, so a node without a
        /// matching vector yields a default Vector and overwrites whatever was cached.
        /// </summary>
        public Vector LoadIntensity1
        {
            get
            {
                if (m_xmlNode != null)
                {
                    m_loadIntensity1 = GetLoadIntensityFromXml("0");
                }
                return m_loadIntensity1;
            }
            set
            {
                m_loadIntensity1 = value;
                if (m_xmlNode != null)
                {
                    WriteLoadIntensityToXml("0", value);
                }
            }
        }

        /// <summary>
        /// The second intensity maps to par "1" and follows the same read-through and write-through
        /// rules as the first.
        /// </summary>
        public Vector LoadIntensity2
        {
            get
            {
                if (m_xmlNode != null)
                {
                    m_loadIntensity2 = GetLoadIntensityFromXml("1");
                }
                return m_loadIntensity2;
            }
            set
            {
                m_loadIntensity2 = value;
                if (m_xmlNode != null)
                {
                    WriteLoadIntensityToXml("1", value);
                }
            }
        }

        #endregion

    }
}
