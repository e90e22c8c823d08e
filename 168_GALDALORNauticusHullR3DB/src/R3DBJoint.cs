/*
 * Represents a joint with a name and a position, backed either by an XML element or by standalone
 * values. The name is the element's "name" attribute, and the position comes from the x, y and z
 * attributes of its geometry/position child. Getters re-read the XML on every access. Setters
 * write through, creating the geometry and position elements and any missing coordinate
 * attributes. The node reference is readonly, so an object never switches between XML-backed and
 * standalone behaviour after construction.
 */
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    /// <summary>
    /// This class provides information about beam joint.
    /// </summary>
    public class R3DBJoint
    {
        #region Fields

        /// <summary>
        /// Fixed at construction: null means standalone, otherwise every property read and write
        /// goes through this element.
        /// </summary>
        private readonly XmlNode m_xmlNode;
        private R3DBModel m_model;
        private string m_name;
        private Vector m_position;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor used to construct a new R3DBJoint object from a given XmlNode.
        /// </summary>
        /// <param name="xmlNode">XML node specifying R3DBJoint data.</param>
        /// <param name="model">R3DBModel.</param>
        public R3DBJoint(XmlNode xmlNode, R3DBModel model)
        {
            m_xmlNode = xmlNode;
            m_model = model;
        }

        /// <summary>
        /// Constructor used to construct a new R3DBJoint object.
        /// </summary>
        /// <param name="name">Name for the joint.</param>
        /// <param name="position">Joint position.</param>
        public R3DBJoint(string name, Vector position)
        {
            m_xmlNode = null;
            m_model = null;
            m_name = name;
            m_position = position;
        }

        #endregion

        #region Properties

        public string Name
        {
            get
            {
                if (m_xmlNode != null)
                {
                    if (m_xmlNode.Attributes != null)
                    {
                        // Reset before the lookup so a missing "name" attribute reads as an empty
                        // string.
                        m_name = "";
                        XmlNode attr = m_xmlNode.Attributes.GetNamedItem("name");
                        if (attr != null)
                        {
                            m_name = attr.Value;
                        }
                    }
                }
                return m_name;
            }
            set
            {
                // The field always takes the value, even when the XML cannot be updated.
                m_name = value;
                if (m_xmlNode != null)
                {
                    if (m_xmlNode.Attributes != null)
                    {
                        XmlNode attr = m_xmlNode.Attributes.GetNamedItem("name");
                        if (attr != null)
                        {
                            attr.Value = value;
                        }
                        else if (m_xmlNode.OwnerDocument != null)
                        {
                            XmlAttribute newAttr = m_xmlNode.OwnerDocument.CreateAttribute("name");
                            newAttr.Value = value;
                            _ = m_xmlNode.Attributes.Append(newAttr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each read builds a fresh Vector, so a node without a geometry/position child yields a
        /// default Vector rather than the last value set.
        /// </summary>
        public Vector Position
        {
            get
            {
                if (m_xmlNode != null)
                {
                    m_position = new Vector();
                    XmlNode geometry = m_xmlNode.SelectSingleNode("geometry");
                    if (geometry != null)
                    {
                        XmlNode att = geometry.SelectSingleNode("position");
                        if (att != null)
                        {
                            if (att.Attributes != null)
                            {
                                // Once the position element has attributes, all three coordinates
                                // are expected; each is dereferenced without a null check.
                                m_position.x = R3DBUtils.StringToDouble(att.Attributes.GetNamedItem("x").Value);
                                m_position.y = R3DBUtils.StringToDouble(att.Attributes.GetNamedItem("y").Value);
                                m_position.z = R3DBUtils.StringToDouble(att.Attributes.GetNamedItem("z").Value);
                            }
                        }
                    }
                }
                return m_position;
            }
            // Creates geometry and then position when they are absent, and stops quietly if either
            // cannot be created.
            set
            {
                m_position = value;
                if (m_xmlNode != null)
                {
                    XmlNode geometry = m_xmlNode.SelectSingleNode("geometry");
                    if (geometry == null && m_xmlNode.OwnerDocument != null)
                    {
                        geometry = m_xmlNode.OwnerDocument.CreateElement("geometry");
                        _ = m_xmlNode.AppendChild(geometry);
                    }
                    if (geometry != null)
                    {
                        XmlNode position = geometry.SelectSingleNode("position");
                        if (position == null && geometry.OwnerDocument != null)
                        {
                            position = geometry.OwnerDocument.CreateElement("position");
                            _ = geometry.AppendChild(position);
                        }

                        if (position != null)
                        {
                            if (position.Attributes != null)
                            {
                                // Each coordinate is updated or added on its own, so a partial set
                                // of existing attributes is completed without duplicating any. The
                                // z, y, x order has no effect on reads, which look attributes up
                                // by name.
                                XmlNode attribute = position.Attributes.GetNamedItem("z");
                                if (attribute != null)
                                {
                                    attribute.Value = R3DBUtils.XMLDouble(value.z);
                                }
                                else if (position.OwnerDocument != null)
                                {
                                    XmlAttribute attrZ = position.OwnerDocument.CreateAttribute("z");
                                    attrZ.Value = R3DBUtils.XMLDouble(value.z);
                                    _ = position.Attributes.Append(attrZ);
                                }
                                attribute = position.Attributes.GetNamedItem("y");
                                if (attribute != null)
                                {
                                    attribute.Value = R3DBUtils.XMLDouble(value.y);
                                }
                                else if (position.OwnerDocument != null)
                                {
                                    XmlAttribute attrY = position.OwnerDocument.CreateAttribute("y");
                                    attrY.Value = R3DBUtils.XMLDouble(value.y);
                                    _ = position.Attributes.Append(attrY);
                                }
                                attribute = position.Attributes.GetNamedItem("x");
                                if (attribute != null)
                                {
                                    attribute.Value = R3DBUtils.XMLDouble(value.x);
                                }
                                else if (position.OwnerDocument != null)
                                {
                                    XmlAttribute attrX = position.OwnerDocument.CreateAttribute("x");
                                    attrX.Value = R3DBUtils.XMLDouble(value.x);
                                    _ = position.Attributes.Append(attrX);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
