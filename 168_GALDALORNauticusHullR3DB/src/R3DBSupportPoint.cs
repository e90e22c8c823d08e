/*
 * Represents a support point: a named position, a local axis system and one boundary condition per
 * degree of freedom. A point built from an XML node reads its values from that node when they are
 * asked for: name, position and boundary conditions on every access, the local axes once. A point
 * built from values holds them in fields and never touches XML. Setting Position updates the field
 * and, for XML-backed points, writes the coordinates back into geometry/position, creating missing
 * elements and attributes. LocSystem is built once from the three local axes and then cached.
 */
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    /// <summary>
    /// Support point from a r3db model
    /// </summary>
    public class R3DBSupportPoint
    {
        private XmlNode _xmlNode;
        private string _name;
        private Vector _position;
        private Vector _localX;
        private Vector _localY;
        private Vector _localZ;
        /// <summary>
        /// Set by LocSystem on first use and never rebuilt afterwards.
        /// </summary>
        private LocalSystem _localSystem;
        /// <summary>
        /// Six entries indexed dx, dy, dz, rx, ry, rz (0 to 5), all Free until the XML or a
        /// constructor sets them; the BoundaryConditions getter writes into this same array.
        /// </summary>
        private BoundaryConditionEnum[] _boundaryConditions = new BoundaryConditionEnum[] { BoundaryConditionEnum.Free, BoundaryConditionEnum.Free, BoundaryConditionEnum.Free, BoundaryConditionEnum.Free, BoundaryConditionEnum.Free, BoundaryConditionEnum.Free };

        private R3DBModel _model;

        /// <summary>
        /// Construct a support point from xml node
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <param name="model"></param>
        public R3DBSupportPoint(XmlNode xmlNode, R3DBModel model)
        {
            // Stores only references; all values are read from the node when the properties are
            // used.
            _xmlNode = xmlNode;
            _model = model;
        }

        /// <summary>
        /// Construct a new support point - used by xml import
        /// </summary>
        /// <param name="name"></param>
        /// <param name="position"></param>
        /// <param name="localX"></param>
        /// <param name="localY"></param>
        /// <param name="localZ"></param>
        /// <param name="boundaryConditions"></param>
        public R3DBSupportPoint(string name, Vector position, Vector localX, Vector localY, Vector localZ,
                                    BoundaryConditionEnum[] boundaryConditions)
        {
            _xmlNode = null;
            _model = null;

            _name = name;
            _position = position;
            _localX = localX;
            _localY = localY;
            _localZ = localZ;
            // A null array keeps the all-Free default. A non-null array is kept by reference, not
            // copied, so the caller's array and this point share entries.
            if (boundaryConditions != null)
            {
                _boundaryConditions = boundaryConditions;
            }
        }

        /// <summary>
        /// Name of support point
        /// </summary>
        public string Name
        {
            get
            {
                // For XML-backed points the name attribute is read on each call and must exist,
                // because its Value is taken without a null check.
                if (_xmlNode != null && _xmlNode.Attributes != null)
                {
                    _name = _xmlNode.Attributes.GetNamedItem("name").Value;
                }
                return _name;
            }
        }

        /// <summary>
        /// Position (is assumed to be in global coordinates)
        /// </summary>
        public Vector Position
        {
            get
            {
                // With a node, a new Vector is built on every read, so changing the returned
                // vector's components does not alter the point; assign Position instead. If
                // geometry/position is missing, the fresh default Vector is returned; when it is
                // present, all of x, y and z are required.
                if (_xmlNode != null)
                {
                    _position = new Vector();
                    XmlNode xmlPosition = _xmlNode.SelectSingleNode("geometry/position");
                    if (xmlPosition != null && xmlPosition.Attributes != null)
                    {
                        _position.x =
                            R3DBUtils.StringToDouble(xmlPosition.Attributes.GetNamedItem("x").Value);
                        _position.y =
                            R3DBUtils.StringToDouble(xmlPosition.Attributes.GetNamedItem("y").Value);
                        _position.z =
                            R3DBUtils.StringToDouble(xmlPosition.Attributes.GetNamedItem("z").Value);
                    }
                }
                return _position;
            }
            set
            {
                // The field is updated first. For XML-backed points, however, the getter ignores
                // the field and re-reads the DOM, so only the write-back below makes the change
                // visible.
                _position = value;
                // Store changes in DOM if the support point is from DOM
                if (_xmlNode != null && _xmlNode.Attributes != null)
                {
                    XmlNode xmlGeometry = _xmlNode.SelectSingleNode("geometry");
                    // Creates the geometry and position elements when absent, so a node without
                    // them gains geometry/position after the first assignment.
                    if (xmlGeometry == null && _xmlNode.OwnerDocument != null)
                    {
                        xmlGeometry =
                            _xmlNode.OwnerDocument.CreateElement("geometry");
                        _xmlNode.AppendChild(xmlGeometry);
                    }
                    // Returns silently when the element could not be created because the node has
                    // no owner document.
                    if (xmlGeometry == null)
                        return;

                    XmlNode xmlPosition = xmlGeometry.SelectSingleNode("position");
                    if (xmlPosition == null && xmlGeometry.OwnerDocument != null)
                    {
                        xmlPosition =
                            xmlGeometry.OwnerDocument.CreateElement("position");
                        xmlGeometry.AppendChild(xmlPosition);
                    }

                    if (xmlPosition == null || xmlPosition.Attributes == null)
                        return;

                    // Each coordinate updates its attribute if present or appends a new one, in
                    // the order z, y, x. Values are formatted with the invariant culture so that
                    // StringToDouble can read them back in any culture.
                    XmlNode xmlPx = xmlPosition.Attributes.GetNamedItem("z");
                    if (xmlPx != null)
                    {
                        xmlPx.Value = R3DBUtils.XMLDouble(value.z);
                    }
                    else if (xmlPosition.OwnerDocument != null)
                    {
                        XmlAttribute xmlPxAttr = xmlPosition.OwnerDocument.CreateAttribute("z");
                        xmlPxAttr.Value = R3DBUtils.XMLDouble(value.z);
                        xmlPosition.Attributes.Append(xmlPxAttr);
                    }

                    XmlNode xmlPy = xmlPosition.Attributes.GetNamedItem("y");
                    if (xmlPy != null)
                    {
                        xmlPy.Value = R3DBUtils.XMLDouble(value.y);
                    }
                    else if (xmlPosition.OwnerDocument != null)
                    {
                        XmlAttribute xmlPyAttr = xmlPosition.OwnerDocument.CreateAttribute("y");
                        xmlPyAttr.Value = R3DBUtils.XMLDouble(value.y);
                        xmlPosition.Attributes.Append(xmlPyAttr);
                    }

                    XmlNode xmlPz = xmlPosition.Attributes.GetNamedItem("x");
                    if (xmlPz != null)
                    {
                        xmlPz.Value = R3DBUtils.XMLDouble(value.x);
                    }
                    else if (xmlPosition.OwnerDocument != null)
                    {
                        XmlAttribute xmlPzAttr = xmlPosition.OwnerDocument.CreateAttribute("x");
                        xmlPzAttr.Value = R3DBUtils.XMLDouble(value.x);
                        xmlPosition.Attributes.Append(xmlPzAttr);
                    }
                }
            }
        }

        /// <summary>
        /// Local x-axis as specified by vector (x,y,z) from the xml.
        /// </summary>
        public Vector LocalX
        {
            get
            {
                // Read from the XML at most once while a matching vector exists; if none matches,
                // null is returned and the lookup repeats on the next call. A detached point
                // returns its constructor value.
                if ((_localX == null) && (_xmlNode != null))
                {
                    _localX = GetLocalSystemVectorFromXml("x");
                }

                return _localX;
            }
        }

        /// <summary>
        /// Local y-axis as specified by vector (x,y,z) from the xml.
        /// </summary>
        public Vector LocalY
        {
            get
            {
                if ((_localY == null) && (_xmlNode != null))
                {
                    _localY = GetLocalSystemVectorFromXml("y");
                }

                return _localY;
            }
        }

        /// <summary>
        /// Local z-axis as specified by vector (x,y,z) from the xml.
        /// </summary>
        public Vector LocalZ
        {
            get
            {
                if ((_localZ == null) && (_xmlNode != null))
                {
                    _localZ = GetLocalSystemVectorFromXml("z");
                }

                return _localZ;
            }
        }

        /// <summary>
        /// Scans every local_system/vector child and keeps the last one whose dir attribute equals
        /// direction, so a later duplicate overrides earlier ones. Every vector element needs dir,
        /// x, y and z attributes; returns null when none matches.
        /// </summary>
        private Vector GetLocalSystemVectorFromXml(string direction)
        {
            Vector localVec = null;
            XmlNodeList localSystemVectors = _xmlNode.SelectNodes("local_system/vector");
            if (localSystemVectors != null)
            {
                foreach (XmlNode localSysVect in localSystemVectors)
                {
                    if (localSysVect.Attributes != null && localSysVect.Attributes.GetNamedItem("dir").Value == direction)
                    {
                        double xVal = R3DBUtils.StringToDouble(localSysVect.Attributes.GetNamedItem("x").Value);
                        double yVal = R3DBUtils.StringToDouble(localSysVect.Attributes.GetNamedItem("y").Value);
                        double zVal = R3DBUtils.StringToDouble(localSysVect.Attributes.GetNamedItem("z").Value);
                        localVec = new Vector(xVal, yVal, zVal);
                        localVec.unit();
                    }
                }
            }
            return localVec;
        }

        /// <summary>
        /// A 3D local system as specified by Local_X and Local_Y. Local_Z is recalculated. Is ALWAYS a right-handed system.
        /// </summary>
        public LocalSystem LocSystem
        {
            get
            {
                // Built from copies of the three axes with a default-constructed Vector as origin,
                // then cached; nothing in this class resets it.
                if (_localSystem == null)
                {
                    Vector localX = new Vector(LocalX);
                    Vector localY = new Vector(LocalY);
                    Vector localZ = new Vector(LocalZ);
                    Vector origin = new Vector();
                    _localSystem = new LocalSystem(localX,
                                                   localY,
                                                   localZ, origin);
                }
                return _localSystem;
            }
        }

        /// <summary>
        /// Boundary conditions of support point.
        /// </summary>
        public BoundaryConditionEnum[] BoundaryConditions
        {
            get
            {
                // For XML-backed points, each boundary_condition child overwrites the entry of its
                // dof in the shared array. Directions not mentioned keep whatever the array held
                // before, which is Free on the first read.
                if (_xmlNode != null)
                {
                    XmlNodeList xmlBoundaryConditions = _xmlNode.SelectNodes("boundary_conditions/boundary_condition");
                    if (xmlBoundaryConditions != null)
                    {
                        foreach (XmlNode condition in xmlBoundaryConditions)
                        {
                            if (condition.Attributes != null)
                            {
                                XmlNode dofNode = condition.Attributes.GetNamedItem("dof");
                                XmlNode constNode = condition.Attributes.GetNamedItem("constraint");
                                if (dofNode != null && constNode != null)
                                {
                                    // Constraint text other than free, fixed, spring or prescribed
                                    // maps to Free; prescribed becomes Displacement.
                                    BoundaryConditionEnum constr = BoundaryConditionEnum.Free;
                                    switch (constNode.Value)
                                    {
                                        case "free":
                                            constr = BoundaryConditionEnum.Free;
                                            break;
                                        case "fixed":
                                            constr = BoundaryConditionEnum.Fixed;
                                            break;
                                        case "spring":
                                            constr = BoundaryConditionEnum.Spring;
                                            break;
                                        case "prescribed":
                                            constr = BoundaryConditionEnum.Displacement;
                                            break;
                                        default:
                                            break;
                                    }
                                    // A dof outside dx to rz leaves index at -1 and the condition
                                    // is skipped; for example, dof rz with constraint fixed sets
                                    // entry 5 to Fixed.
                                    int index = -1;
                                    switch (dofNode.Value)
                                    {
                                        case "dx":
                                            index = 0;
                                            break;
                                        case "dy":
                                            index = 1;
                                            break;
                                        case "dz":
                                            index = 2;
                                            break;
                                        case "rx":
                                            index = 3;
                                            break;
                                        case "ry":
                                            index = 4;
                                            break;
                                        case "rz":
                                            index = 5;
                                            break;
                                    }
                                    if (index >= 0)
                                    {
                                        _boundaryConditions[index] = constr;
                                    }
                                }
                            }
                        }
                    }
                }
                // Returns the internal array itself, so a caller who writes into it changes this
                // point's conditions until the next read from XML overwrites the mentioned
                // entries.
                return _boundaryConditions;
            }
        }

        /// <summary>
        /// Removes the node's parent element from its grandparent, which takes the support point's
        /// node and any siblings under that parent with it; nothing happens unless both ancestors
        /// exist.
        /// </summary>
        public void RemoveFromDOM()
        {
            if (_xmlNode == null || _xmlNode.ParentNode == null)
                return;

            if (_xmlNode.ParentNode.ParentNode == null)
                return;

            _xmlNode.ParentNode.ParentNode.RemoveChild(_xmlNode.ParentNode);
        }
    }
}
