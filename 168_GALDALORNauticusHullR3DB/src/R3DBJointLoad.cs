/*
 * Represents a concentrated load on a joint: a joint reference plus a force vector and a moment
 * vector. When an XML element is wrapped, these map to its "joint_ref" attribute and to
 * concentrated/force/vector and concentrated/moment/vector. Getters re-read that XML each time.
 * Both vector setters go through one helper that builds any missing part of the element chain and
 * then updates x, y and z. EquivalentMass is derived from the current force's downward (negative
 * z) component.
 */
using System;
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    public class R3DBJointLoad
    {

        #region Fields

        // wrapped xmlNode
        private XmlNode m_xmlNode;
        // associated load case
        private R3DBLoadCase m_loadCase;
        // unique identifier for joint
        /// <value>called:  "JointRef"</value>
        private string m_jointRef;
        // the force property
        /// <value>called:  "Force"</value>
        private Vector m_force;
        // the (moment) property
        /// <value>called:  "Moment"</value>
        private Vector m_moment;

        #endregion

        #region Constructors

        // constructor to construct a R3DBJointLoad object from a given XmlNode.
        public R3DBJointLoad(XmlNode xmlNode, R3DBLoadCase loadCase)
        {
            m_xmlNode = xmlNode;
            m_loadCase = loadCase;
        }

        // constructor to construct a new R3DBJointLoad object.
        public R3DBJointLoad(string jointRef, Vector force, Vector moment)
        {
            // Standalone mode: the properties only store and return these fields.
            m_xmlNode = null;
            m_loadCase = null;
            m_jointRef = jointRef;
            m_force = force;
            m_moment = moment;
        }

        #endregion
        #region Properties

        public string JointRef
        {
            get
            {
                if (m_xmlNode != null)
                {
                    if (m_xmlNode.Attributes != null)
                    {
                        // Cleared first so a missing "joint_ref" attribute reads as an empty
                        // string, not as a cached value.
                        m_jointRef = "";
                        XmlNode attr = m_xmlNode.Attributes.GetNamedItem("joint_ref");
                        if (attr != null)
                        {
                            m_jointRef = attr.Value;
                        }
                    }

                }
                return m_jointRef;
            }
            set
            {
                // The field takes the value first, so it is kept even if the XML cannot be
                // changed.
                m_jointRef = value;
                if (m_xmlNode != null)
                {
                    if (m_xmlNode.Attributes != null)
                    {
                        XmlNode attr = m_xmlNode.Attributes.GetNamedItem("joint_ref");
                        if (attr != null)
                        {
                            attr.Value = value;
                        }
                        else if (m_xmlNode.OwnerDocument != null)
                        {
                            XmlAttribute newAttr = m_xmlNode.OwnerDocument.CreateAttribute("joint_ref");
                            newAttr.Value = value;
                            _ = m_xmlNode.Attributes.Append(newAttr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first vector under concentrated/force is read. If the path is absent, the
        /// getter returns a newly created default Vector.
        /// </summary>
        public Vector Force
        {
            get
            {
                if (m_xmlNode != null)
                {
                    m_force = new Vector();
                    XmlNode vector = m_xmlNode.SelectSingleNode("concentrated/force/vector");
                    if (vector != null)
                    {
                        if (vector.Attributes != null)
                        {
                            // An existing force vector must carry x, y and z; the attributes are
                            // dereferenced directly.
                            m_force.x = R3DBUtils.StringToDouble(vector.Attributes.GetNamedItem("x").Value);
                            m_force.y = R3DBUtils.StringToDouble(vector.Attributes.GetNamedItem("y").Value);
                            m_force.z = R3DBUtils.StringToDouble(vector.Attributes.GetNamedItem("z").Value);
                        }
                    }
                }
                return m_force;
            }
            set
            {
                m_force = value;
                if (m_xmlNode != null)
                {
                    // The element name passed here must match the path the getter reads, otherwise
                    // written values would not be read back.
                    SaveVectorToXml("force", value);
                }
            }
        }

        public Vector Moment
        {
            get
            {
                if (m_xmlNode != null)
                {
                    m_moment = new Vector();
                    // Read from the same concentrated element as Force, under its moment child.
                    XmlNode vector = m_xmlNode.SelectSingleNode("concentrated/moment/vector");
                    if (vector != null)
                    {
                        if (vector.Attributes != null)
                        {
                            m_moment.x = R3DBUtils.StringToDouble(vector.Attributes.GetNamedItem("x").Value);
                            m_moment.y = R3DBUtils.StringToDouble(vector.Attributes.GetNamedItem("y").Value);
                            m_moment.z = R3DBUtils.StringToDouble(vector.Attributes.GetNamedItem("z").Value);
                        }
                    }
                }
                return m_moment;
            }
            set
            {
                m_moment = value;
                if (m_xmlNode != null)
                {
                    // Writes into the concentrated/moment branch, the same branch the getter reads
                    // from.
                    SaveVectorToXml("moment", value);
                }
            }
        }

        /// <summary>
        /// vectorType becomes the child element name under concentrated. Each level (concentrated,
        /// the type element, vector) is found or created in turn, and the method returns silently
        /// if any level is still missing. Each type keeps a single vector, which is updated in
        /// place.
        /// </summary>
        private void SaveVectorToXml(string vectorType, Vector vectorValue)
        {
            if (m_xmlNode == null)
            {
                return;
            }

            XmlNode concentrated = m_xmlNode.SelectSingleNode("concentrated");
            if (concentrated == null && m_xmlNode.OwnerDocument != null)
            {
                concentrated = m_xmlNode.OwnerDocument.CreateElement("concentrated");
                _ = m_xmlNode.AppendChild(concentrated);
            }

            if (concentrated == null)
            {
                return;
            }

            XmlNode xmlType = concentrated.SelectSingleNode(vectorType);
            if (xmlType == null && concentrated.OwnerDocument != null)
            {
                xmlType = concentrated.OwnerDocument.CreateElement(vectorType);
                _ = concentrated.AppendChild(xmlType);
            }
            if (xmlType == null)
            {
                return;
            }

            XmlNode vector = xmlType.SelectSingleNode("vector");
            if (vector == null && xmlType.OwnerDocument != null)
            {
                vector = xmlType.OwnerDocument.CreateElement("vector");
                _ = xmlType.AppendChild(vector);
            }

            if (vector == null || vector.Attributes == null)
            {
                return;
            }

            // Each coordinate is handled separately: an existing attribute is overwritten, and a
            // missing one is created and appended.
            XmlNode attribute = vector.Attributes.GetNamedItem("z");
            if (attribute != null)
            {
                attribute.Value = R3DBUtils.XMLDouble(vectorValue.z);
            }
            else if (vector.OwnerDocument != null)
            {
                XmlAttribute attrZ = vector.OwnerDocument.CreateAttribute("z");
                attrZ.Value = R3DBUtils.XMLDouble(vectorValue.z);
                _ = vector.Attributes.Append(attrZ);
            }
            attribute = vector.Attributes.GetNamedItem("y");
            if (attribute != null)
            {
                attribute.Value = R3DBUtils.XMLDouble(vectorValue.y);
            }
            else if (vector.OwnerDocument != null)
            {
                XmlAttribute attrY = vector.OwnerDocument.CreateAttribute("y");
                attrY.Value = R3DBUtils.XMLDouble(vectorValue.y);
                _ = vector.Attributes.Append(attrY);
            }
            attribute = vector.Attributes.GetNamedItem("x");
            if (attribute != null)
            {
                attribute.Value = R3DBUtils.XMLDouble(vectorValue.x);
            }
            else if (vector.OwnerDocument != null)
            {
                XmlAttribute attrX = vector.OwnerDocument.CreateAttribute("x");
                attrX.Value = R3DBUtils.XMLDouble(vectorValue.x);
                _ = vector.Attributes.Append(attrX);
            }
        }

        /// <summary>
        /// Only a downward force contributes. Its magnitude is divided by 9810, and a z of zero or
        /// above gives 0.0. Example: force.z = -19620 gives 2.0.
        /// </summary>
        public double EquivalentMass
        {
            get
            {
                double equivalentMass = 0.0;
                // Goes through the Force property, so an XML-backed load reflects the current
                // document, not a cached field.
                Vector force = Force;
                if (force.z < 0.0)
                {
                    equivalentMass = Math.Abs((force.z / 9810.0));
                }
                return equivalentMass;
            }
        }

        #endregion
    }
}
