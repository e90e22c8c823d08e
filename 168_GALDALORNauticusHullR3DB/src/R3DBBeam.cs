/*
 * Represents one beam of a model, read lazily from its XML element or built directly from given
 * values. Most getters read a child element or attribute on first use and cache the result in a
 * field, so later changes to the XML are not seen; Name is read again on each call. The geometry
 * helpers move the origin of one shared LocalSystem to the point they evaluate and map section
 * offsets along local z to global coordinates. Before comparing a reference direction with local
 * z, they flip the direction's y sign when the evaluated point lies at negative y. Neighbour
 * search asks the owning model for beams at a node and picks the best-aligned one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using Vector = GALDALOR.Nauticus.Hull.Basis.Trigonometry.Vector;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    public class R3DBBeam
    {
        #region Class variables

        /// <summary>
        /// This is the source element for lazy reads; it is null for beams built by the value
        /// constructor.
        /// </summary>
        private XmlNode _xmlNode = null;
        private R3DBModel _model = null;
        private R3DBBeamResponse _currentResponse = null;
        private string _beamName = null;
        private string _description = null;
        private Vector _node1 = null;
        private Vector _node2 = null;
        private R3DBSection _section = null;
        private R3DBMaterial _material = null;
        private Vector _localX = null;
        private Vector _localY = null;
        private Vector _localZ = null;
        private LocalSystem _localSystem = null;
        /// <summary>
        /// Here -1 means "not resolved yet". PositionCode and GetDefinedOrDefaultPositionCode only
        /// try to fill it while it is negative.
        /// </summary>
        private int _positionCode = -1;
        /// <summary>
        /// Here -1 means "not read yet". The getter reads the XML again whenever the stored value
        /// is negative.
        /// </summary>
        private double _loadWidth = -1;

        #endregion

        #region Constructor
        //--------------
        // Constructor
        //--------------
        public R3DBBeam(XmlNode xmlNode, R3DBModel model)
        {
            // Nothing is parsed here; every value is taken from the node on first access.
            _xmlNode = xmlNode;
            _model = model;
            _currentResponse = null;
        }

        public R3DBBeam(R3DBModel model, string beamName, string description, int positionCode, Vector node1,
            Vector node2, R3DBSection section, R3DBMaterial material, Vector localX, Vector localY, Vector localZ)
        {
            // With no XML node, each lazy getter skips parsing and returns the value passed in.
            // LoadWidth stays -1 until it is set.
            _xmlNode = null;
            _model = model;
            _currentResponse = null;

            _beamName = beamName;
            _description = description;
            _positionCode = positionCode;
            _node1 = node1;
            _node2 = node2;
            _section = section;
            _material = material;
            _localX = localX;
            _localY = localY;
            _localZ = localZ;
        }

        #endregion

        #region Public Properties

        //----------------------
        // Public Properties
        //----------------------

        public string Name
        {
            get
            {
                if ((_xmlNode != null) && (_xmlNode.Attributes != null))
                {
                    // This is read from the XML on every call, overwriting any cached name. It
                    // throws if the element has no "name" attribute.
                    _beamName = _xmlNode.Attributes.GetNamedItem("name").Value;
                }
                return (_beamName);
            }
        }

        public int ElementNo
        {
            get
            {
                int elementNo = 0;
                string name = Name;

                // The element number is the text after a leading "Beam". For example, "Beam42"
                // gives 42, while "Beam" and "BeamA7" give 0, because TryParse writes 0 when it
                // fails.
                if (name.StartsWith("Beam") && (name.Length > 4))
                {
                    int.TryParse(name.Remove(0, 4), out elementNo);
                }

                return elementNo;
            }
        }

        public string Description
        {
            get
            {
                if (_description == null)
                {
                    // Set before the lookup, so a missing description element is cached as an
                    // empty string and never searched for again.
                    _description = "";

                    if (_xmlNode != null)
                    {
                        XmlNode descriptionNode = _xmlNode.SelectSingleNode("description");
                        if ((descriptionNode != null) && (descriptionNode.Attributes != null))
                        {
                            _description = descriptionNode.Attributes.GetNamedItem("text").Value;
                        }
                    }
                }

                return (_description);
            }
        }

        //--------------------------------------
        // Method GetDefinedOrDefaultPositionCode for member PositionCode.
        // To determine and set member PositionCode from the description if the 
        // position code is not set yet; plain load beams get the default value.
        //-----------------------------------------------------
        public int GetDefinedOrDefaultPositionCode(int defaultCode)
        {
            // Only an unresolved code is derived. Once any value of 0 or more is stored, later
            // calls return it whatever defaultCode they pass.
            if (_positionCode < 0)
            {
                // Set positionCode
                switch (Description)
                {
                    case "ForLoad":
                        // Only the plain "ForLoad" description takes the caller's default. Calling
                        // it first with 5 stores 5, and a later call with 0 still returns 5.
                        _positionCode = defaultCode;
                        break;
                        
                    case "ForLoad_ExternalShell":
                        _positionCode = 101;
                        break;
                    
                    case "ForLoad_LBhd":
                        _positionCode = 108;
                        break;
                        
                    case "ForLoad_TBhd":
                        _positionCode = 115;
                        break;
                        
                    case "ForLoad_ExtDeck":
                        _positionCode = 119;
                        break;
                    
                    case "ForLoad_IntDeck":
                        _positionCode = 113;
                        break;
                        
                    case "ForLoad_SuperstrSide":
                        _positionCode = 139;
                        break;
                }
            }
            
            // A description that matches no case leaves the field at -1, and -1 is returned.
            return (_positionCode);
        }

        //--------------------------------
        // Public Property PositionCode
        //--------------------------------
        public int PositionCode
        {
            get
            {
                if (_positionCode < 0) // Not set yet
                {
                    if (_xmlNode != null)
                    {
                        XmlNode positionCodeNode = _xmlNode.SelectSingleNode("position_code");
                        if ((positionCodeNode != null) && (positionCodeNode.Attributes != null))
                        {
                            string positionCodeStr =
                                positionCodeNode.Attributes.GetNamedItem("enumLevel1").Value;

                            int positionCode = 0;
                            // A missing or non-numeric "enumLevel1" value leaves the field
                            // negative, so the description-based fallback below is used.
                            if (!string.IsNullOrEmpty(positionCodeStr) && int.TryParse(positionCodeStr, out positionCode))
                            {
                                _positionCode = positionCode;
                            }
                        }
                    }
                }

                if (_positionCode < 0)
                {
                    // The fallback passes 0 as the default, so a "ForLoad" beam with no XML code
                    // resolves to 0 and keeps it. An unmatched description returns -1 and is
                    // retried on the next read.
                    return GetDefinedOrDefaultPositionCode(0);
                }

                return (_positionCode);
            }
        }

        //--------------------------------
        // Public Property LoadWidth
        //    
        //     load_width - A length used on the plate to load transfer the load on the section
        //--------------------------------
        public double LoadWidth
        {
            get
            {
                if (_loadWidth < 0) // Not set yet
                {
                    if (_xmlNode != null)
                    {
                        XmlNode loadWidthNode = _xmlNode.SelectSingleNode("load_width");
                        if ((loadWidthNode != null) && (loadWidthNode.Attributes != null))
                        {
                            string width = loadWidthNode.Attributes.GetNamedItem("width").Value;
                            
                            double widthValue = 0;
                            // The width is parsed with the invariant culture, so "0.6" reads as
                            // 0.6 under any system locale. A failed parse keeps -1 and triggers a
                            // new read next time.
                            if (!string.IsNullOrEmpty(width) && double.TryParse(width, NumberStyles.Float, CultureInfo.InvariantCulture, out widthValue))
                            {
                                _loadWidth = widthValue;
                            }
                        }
                    }
                }

                return _loadWidth;
            }
            set
            {
                // The field is updated before the XML write, so the getter sees the new value even
                // when no XML node exists.
                _loadWidth = value;

                string widthStr = value.ToString(CultureInfo.InvariantCulture);

                if (_xmlNode != null)
                {
                    XmlNode loadWidthNode = _xmlNode.SelectSingleNode("load_width");
                    // A missing load_width element is created only when the node belongs to a
                    // document. A detached node gets the value in memory only.
                    if (loadWidthNode == null)
                    {
                        XmlDocument d = _xmlNode.OwnerDocument;
                        if (d != null)
                        {
                            XmlElement newLoadWidthElement = d.CreateElement(string.Empty, "load_width", null);
                            newLoadWidthElement.SetAttribute("width", widthStr);
                            _xmlNode.AppendChild(newLoadWidthElement);
                        }
                    }
                    else
                    {
                        if (loadWidthNode.Attributes != null)
                        {
                            XmlNode widthNode = loadWidthNode.Attributes.GetNamedItem("width");
                            // When the element exists but lacks a "width" attribute, no attribute
                            // is added, so the XML keeps no width.
                            if (widthNode != null)
                            {
                                widthNode.Value = widthStr;
                            }
                        }
                    }
                }
            }
        }

        public Vector Node1
        {
            get
            {
                if (_node1 is null)
                {
                    // Created before the search, so a beam whose XML has no matching position
                    // caches and returns (0,0,0) instead of null.
                    _node1 = new Vector();
                    if (_xmlNode != null)
                    {
                        XmlNodeList positionNodes =
                            _xmlNode.SelectNodes("segments/straight_segment/geometry/wire/line/position");
                        bool endNodeFound = false;
                        if (positionNodes != null)
                        {
                            // The search stops at the first position marked end="1". Any later
                            // duplicates are ignored.
                            for (int i = 0; (i < positionNodes.Count && !endNodeFound); i++)
                            {
                                if (positionNodes[i].Attributes != null &&
                                    positionNodes[i].Attributes.GetNamedItem("end").Value == "1")
                                {
                                    endNodeFound = true;
                                    _node1.x = R3DBUtils.StringToDouble(positionNodes[i].Attributes
                                        .GetNamedItem("x").Value);
                                    _node1.y = R3DBUtils.StringToDouble(positionNodes[i].Attributes
                                        .GetNamedItem("y").Value);
                                    _node1.z = R3DBUtils.StringToDouble(positionNodes[i].Attributes
                                        .GetNamedItem("z").Value);
                                }
                            }
                        }
                    }
                }

                return (_node1);
            }
        }

        public Vector Node2
        {
            get
            {
                if (_node2 is null)
                {
                    _node2 = new Vector();
                    // Unlike Node1, this dereferences _xmlNode without a null check, so it depends
                    // on the node existing whenever _node2 was not given.
                    XmlNodeList positionNodes =
                        _xmlNode.SelectNodes("segments/straight_segment/geometry/wire/line/position");
                    if (positionNodes == null)
                    {
                        // The field was assigned just above, so a later call returns the zero
                        // vector instead of null.
                        return null;
                    }

                    // No early exit: when several positions are marked end="2", the last one wins.
                    for (int i = 0; i < positionNodes.Count; i++)
                    {
                        if (positionNodes[i].Attributes != null &&
                            positionNodes[i].Attributes.GetNamedItem("end").Value == "2")
                        {
                            _node2.x = R3DBUtils.StringToDouble(positionNodes[i].Attributes
                                .GetNamedItem("x").Value);
                            _node2.y = R3DBUtils.StringToDouble(positionNodes[i].Attributes
                                .GetNamedItem("y").Value);
                            _node2.z = R3DBUtils.StringToDouble(positionNodes[i].Attributes
                                .GetNamedItem("z").Value);
                        }
                    }
                }

                return (_node2);
            }
        }

        public R3DBSection Section
        {
            get
            {
                if ((_section == null) && (_xmlNode != null))
                {
                    XmlNodeList segmentNodes = _xmlNode.SelectNodes("segments/straight_segment");
                    if ((segmentNodes != null) && (segmentNodes.Count > 0) && (segmentNodes[0].Attributes != null))
                    {
                        // The section is looked up through the model by the first segment's
                        // "section_ref". A null result is not cached, so the lookup runs again on
                        // the next read.
                        _section =
                            _model.GetSection(
                                segmentNodes[0].Attributes.GetNamedItem("section_ref").Value);
                    }
                }

                return (_section);
            }
        }

        public double CrossSectionArea
        {
            get
            {
                // A beam with no resolvable section reports an area of 0 rather than throwing.
                double area = 0;
                if (Section != null)
                {
                    area = Section.Area;
                }

                return (area);
            }
        }

        public R3DBMaterial Material
        {
            get
            {
                if ((_material == null) && (_xmlNode != null))
                {
                    XmlNodeList segmentNodes = _xmlNode.SelectNodes("segments/straight_segment");
                    if ((segmentNodes != null) && (segmentNodes.Count > 0) && (segmentNodes[0].Attributes != null))
                    {
                        // This mirrors Section, using the first segment's "material_ref" and the
                        // same retry-on-null behaviour.
                        _material =
                            _model.GetMaterial(
                                segmentNodes[0].Attributes.GetNamedItem("material_ref").Value);
                    }
                }

                return (_material);
            }
        }

        public Vector LocalX
        {
            get
            {
                if ((_localX is null) && (_xmlNode != null))
                {
                    XmlNodeList vectorNodes = _xmlNode.SelectNodes("local_system/vector");
                    if (vectorNodes != null)
                    {
                        // Every vector marked dir="x" is processed, so the last one found is kept.
                        // unit() is applied before caching.
                        foreach (XmlNode node in vectorNodes)
                        {
                            if ((node.Attributes != null) &&
                                (node.Attributes.GetNamedItem("dir").Value == "x"))
                            {
                                double X = R3DBUtils.StringToDouble(node.Attributes
                                    .GetNamedItem("x").Value);
                                double Y =
                                    R3DBUtils.StringToDouble(node.Attributes.GetNamedItem("y").Value);
                                double Z = R3DBUtils.StringToDouble(node.Attributes
                                    .GetNamedItem("z").Value);

                                _localX = new Vector(X, Y, Z);
                                _localX.unit();
                            }
                        }
                    }
                }

                return (_localX);
            }
        }

        public Vector LocalY
        {
            get
            {
                if ((_localY is null) && (_xmlNode != null))
                {
                    XmlNodeList vectorNodes = _xmlNode.SelectNodes("local_system/vector");
                    if (vectorNodes != null)
                    {
                        // Same scan as LocalX but for dir="y"; the last match wins.
                        foreach (XmlNode node in vectorNodes)
                        {
                            if ((node.Attributes != null) &&
                                (node.Attributes.GetNamedItem("dir").Value == "y"))
                            {
                                double X = R3DBUtils.StringToDouble(node.Attributes
                                    .GetNamedItem("x").Value);
                                double Y =
                                    R3DBUtils.StringToDouble(node.Attributes.GetNamedItem("y").Value);
                                double Z = R3DBUtils.StringToDouble(node.Attributes
                                    .GetNamedItem("z").Value);

                                _localY = new Vector(X, Y, Z);
                                _localY.unit();
                            }
                        }
                    }
                }

                return (_localY);
            }
        }

        public Vector LocalZ
        {
            get
            {
                if ((_localZ is null) && (_xmlNode != null))
                {
                    XmlNodeList vectorNodes = _xmlNode.SelectNodes("local_system/vector");
                    if (vectorNodes != null)
                    {
                        // Same scan for dir="z". This axis decides every P1/P2 side choice in the
                        // methods below.
                        foreach (XmlNode node in vectorNodes)
                        {
                            if ((node.Attributes != null) &&
                                (node.Attributes.GetNamedItem("dir").Value == "z"))
                            {
                                double X = R3DBUtils.StringToDouble(node.Attributes
                                    .GetNamedItem("x").Value);
                                double Y =
                                    R3DBUtils.StringToDouble(node.Attributes.GetNamedItem("y").Value);
                                double Z = R3DBUtils.StringToDouble(node.Attributes
                                    .GetNamedItem("z").Value);

                                _localZ = new Vector(X, Y, Z);
                                _localZ.unit();
                            }
                        }
                    }
                }

                return (_localZ);
            }
        }

        public LocalSystem LocSystem
        {
            get
            {
                if (_localSystem is null)
                {
                    // The axes are copied, so the system does not share those vector instances.
                    // The origin starts at zero, but the helper methods later overwrite vO, so it
                    // holds whatever point was evaluated last.
                    Vector tmpX = new Vector(LocalX);
                    Vector tmpY = new Vector(LocalY);
                    Vector tmpZ = new Vector(LocalZ);
                    Vector tmpO = new Vector();
                    _localSystem = new LocalSystem(tmpX, tmpY, tmpZ, tmpO);
                }

                return (_localSystem);
            }
        }

        public bool IsLongitudinal
        {
            // The threshold applies to the absolute global-x component of the local x axis. For
            // example, (0.8, 0.6, 0) gives 0.8 > 0.707, so the beam counts as longitudinal, while
            // (0.6, 0.8, 0) does not.
            get { return (Math.Abs(LocalX.x) > 0.707); }
        }

        /// <summary>
        /// Just a holder. It starts null and is only filled by callers.
        /// </summary>
        public R3DBBeamResponse CurrentResponse
        {
            get { return (_currentResponse); }
            set { _currentResponse = value; }
        }

        public double Length
        {
            get { return (Node1.distance(Node2)); }
        }

        #endregion

        #region Public Methodes

        public void GetLoadPointsAtPosition(Vector position, Vector p1Top2VecPort, out double y_1, out double z_1,
            out double y_2, out double z_2, out double y_1_hgs, out double z_1_hgs)
        {
            // Every output defaults to the given position's y and z, which is what a caller gets
            // when no reference direction is supplied.
            y_1 = position.y;
            z_1 = position.z;
            y_2 = position.y;
            z_2 = position.z;
            y_1_hgs = position.y;
            z_1_hgs = position.z;

            if (p1Top2VecPort is null)
            {
                return;
            }

            
            // Upper and lower flange widths differing by more than 0.001 count as flanged. For
            // example, 0.15 and 0.0 give true, while equal widths give false.
            bool hasFlanges = Math.Abs(Section.UpperFlangeWidth - Section.LowerFlangeWidth) > 0.001;

            Vector p1Top2 = new Vector(p1Top2VecPort);
            // The direction's y is mirrored for points at negative y, so the same port-side vector
            // can be used on both sides.
            if (position.y < 0)
            {
                p1Top2.y = -1 * p1Top2.y;
            }

            // The origin is moved to the evaluated point so that the local offsets below map to
            // points around it. This changes the beam's shared LocSystem.
            LocSystem.vO = new Vector(position);

            Vector loadPoint_1;
            Vector loadPoint_2;
            Vector loadPoint_3;

            // The sign of the dot product picks which end of the section faces the reference
            // direction. A value of exactly 0 takes the else branch.
            if (p1Top2.dot(LocalZ) > 0)
            {
                if (hasFlanges)
                {
                    loadPoint_1 = new Vector(0, 0, 0);
                    loadPoint_2 = new Vector(0, 0, 0);
                    // With flanges, points 1 and 2 stay at the position itself, and only the "hgs"
                    // point is offset by the full depth, e.g. -0.2 - 0.3 = -0.5 along local z.
                    loadPoint_3 = new Vector(0, 0, Section.LocalZBot - Section.LocalZTop);
                }
                else
                {
                    // Without flanges, point 1 and the "hgs" point sit at one section extreme and
                    // point 2 at the other. For example, with LocalZBot = -0.2, LocalZTop = 0.3
                    // and a positive dot, point 1 is at local z -0.2 and point 2 at 0.3.
                    loadPoint_1 = new Vector(0, 0, Section.LocalZBot);
                    loadPoint_2 = new Vector(0, 0, Section.LocalZTop);
                    loadPoint_3 = new Vector(0, 0, Section.LocalZBot);
                }
            }
            else
            {
                if (hasFlanges)
                {
                    loadPoint_1 = new Vector(0, 0, 0);
                    loadPoint_2 = new Vector(0, 0, 0);
                    loadPoint_3 = new Vector(0, 0, Section.LocalZTop - Section.LocalZBot);
                }
                else
                {
                    loadPoint_1 = new Vector(0, 0, Section.LocalZTop);
                    loadPoint_2 = new Vector(0, 0, Section.LocalZBot);
                    loadPoint_3 = new Vector(0, 0, Section.LocalZTop);
                }
            }

            Vector glLoadPointOut_1 = new Vector();
            LocSystem.PointLocalToGlobal(loadPoint_1, glLoadPointOut_1);
            // Only the global y and z of each point are returned; x is discarded.
            y_1 = glLoadPointOut_1.y;
            z_1 = glLoadPointOut_1.z;

            Vector gllLoadPointOut_3 = new Vector();
            LocSystem.PointLocalToGlobal(loadPoint_3, gllLoadPointOut_3);
            y_1_hgs = gllLoadPointOut_3.y;
            z_1_hgs = gllLoadPointOut_3.z;

            Vector glLoadPointOut_2 = new Vector();
            LocSystem.PointLocalToGlobal(loadPoint_2, glLoadPointOut_2);
            y_2 = glLoadPointOut_2.y;
            z_2 = glLoadPointOut_2.z;
        }

        public void GetLoadPointsNode1(Vector p1ToP2VecPort, out double y1_1, out double z1_1, out double y1_2,
            out double z1_2, out double y1_1_hgs, out double z1_1_hgs)
        {
            // Evaluates at the first end node. Like the general method, it moves the shared
            // LocSystem origin to that node.
            GetLoadPointsAtPosition(Node1, p1ToP2VecPort, out y1_1, out z1_1, out y1_2, out z1_2, out y1_1_hgs,
                out z1_1_hgs);
        }

        public void GetLoadPointsNode2(Vector p1ToP2VecPort, out double y2_1, out double z2_1, out double y2_2,
            out double z2_2, out double y1_1_hgs, out double z1_1_hgs)
        {
            // The output names mention end 1, but these outputs receive the "hgs" point evaluated
            // at Node2.
            GetLoadPointsAtPosition(Node2, p1ToP2VecPort, out y2_1, out z2_1, out y2_2, out z2_2, out y1_1_hgs,
                out z1_1_hgs);
        }

        #endregion

        #region Other Methodes

        //---------------
        // Other Methodes
        //---------------
        public bool IsLocalZInP1P2Direction(Vector p1ToP2VecPort)
        {
            if (p1ToP2VecPort is null)
            {
                return false;
            }

            // This mirrors y based on Node1 only, unlike the flange methods, which mirror when
            // either node is at negative y.
            Vector p1Top2 = new Vector(p1ToP2VecPort);
            if (Node1.y < 0)
            {
                p1Top2.y = -1 * p1Top2.y;
            }

            double val = p1Top2.dot(LocalZ);

            // A direction perpendicular to local z gives 0, so it returns false.
            return (val > 0);
        }

        public double GetFlangeWidthP1Side(Vector p1ToP2VecPort)
        {
            if (p1ToP2VecPort is null)
            {
                return 0;
            }

            if (Section == null)
            {
                return 0;
            }

            Vector p1Top2 = new Vector(p1ToP2VecPort);
            // The mirroring applies when either end lies at negative y, so a beam crossing y = 0
            // is treated as negative-y.
            if (Node1.y < 0 || Node2.y < 0)
            {
                p1Top2.y = -1 * p1Top2.y;
            }

            double w = 0;
            // A positive dot puts the lower flange on the P1 side. GetFlangeWidthP2Side uses the
            // opposite choice, so for one direction the two methods always return different
            // flanges.
            if (Vector.dot(p1Top2, LocalZ) > 0)
            {
                w = Section.LowerFlangeWidth;
            }
            else
            {
                w = Section.UpperFlangeWidth;
            }

            return w;
        }

        public double GetFlangeWidthP2Side(Vector p1ToP2VecPort)
        {
            if (p1ToP2VecPort is null)
            {
                return 0;
            }

            if (Section == null)
            {
                return 0;
            }

            Vector p1Top2 = new Vector(p1ToP2VecPort);
            if (Node1.y < 0 || Node2.y < 0)
            {
                p1Top2.y = -1 * p1Top2.y;
            }

            double w = 0;
            // This is the mirror image of GetFlangeWidthP1Side: a positive dot gives the upper
            // flange here.
            if (Vector.dot(p1Top2, LocalZ) > 0)
            {
                w = Section.UpperFlangeWidth;
            }
            else
            {
                w = Section.LowerFlangeWidth;
            }

            return w;
        }

        public double GetFlangeThicknessP1Side(Vector p1ToP2VecPort)
        {
            if (p1ToP2VecPort is null)
            {
                return 0;
            }

            if (Section == null)
            {
                return 0;
            }

            Vector p1Top2 = new Vector(p1ToP2VecPort);
            if (Node1.y < 0 || Node2.y < 0)
            {
                p1Top2.y = -1 * p1Top2.y;
            }

            double t = 0;
            // The side rule is the same as for width: a positive dot gives the lower flange's
            // thickness on the P1 side.
            if (Vector.dot(p1Top2, LocalZ) > 0)
            {
                t = Section.LowerFlangeThickness;
            }
            else
            {
                t = Section.UpperFlangeThickness;
            }

            return t;
        }

        public double GetFlangeThicknessP2Side(Vector p1ToP2VecPort)
        {
            if (p1ToP2VecPort is null)
            {
                return 0;
            }

            if (Section == null)
            {
                return 0;
            }

            Vector p1Top2 = new Vector(p1ToP2VecPort);
            if (Node1.y < 0 || Node2.y < 0)
            {
                p1Top2.y = -1 * p1Top2.y;
            }

            double t = 0;
            // This is the opposite of GetFlangeThicknessP1Side: a positive dot gives the upper
            // flange's thickness.
            if (Vector.dot(p1Top2, LocalZ) > 0)
            {
                t = Section.UpperFlangeThickness;
            }
            else
            {
                t = Section.LowerFlangeThickness;
            }

            return t;
        }

        public Vector GetPointInCompartmentP1Side(Vector p1ToP2VecPort)
        {
            // Compute middle point of beam
            Vector pos = new Vector((Node1.x + Node2.x) / 2, (Node1.y + Node2.y) / 2, (Node1.z + Node2.z) / 2);

            if (p1ToP2VecPort is null)
            {
                return pos;
            }

            // Unlike the flange getters, this has no null-section guard: the Section properties
            // are read directly.
            bool hasFlanges = Math.Abs(Section.UpperFlangeWidth - Section.LowerFlangeWidth) > 0.001;

            Vector p1Top2 = new Vector(p1ToP2VecPort);
            if (pos.y < 0)
            {
                p1Top2.y = -1 * p1Top2.y;
            }

            // The origin moves to the beam midpoint, replacing any origin set by an earlier call.
            LocSystem.vO = new Vector(pos);

            Vector vL;
            if (p1Top2.dot(LocalZ) > 0)
            {
                if (hasFlanges)
                {
                    vL = new Vector(0, 0, Section.LocalZBot - Section.LocalZTop);
                }
                else
                {
                    vL = new Vector(0, 0, Section.LocalZBot);
                }
            }
            else
            {
                if (hasFlanges)
                {
                    vL = new Vector(0, 0, Section.LocalZTop - Section.LocalZBot);
                }
                else
                {
                    vL = new Vector(0, 0, Section.LocalZTop);
                }
            }

            // The offset is doubled to land past the section. For example, no flanges, a positive
            // dot and LocalZBot = -0.2 give a local point (0,0,-0.4) from the midpoint, while
            // flanges with LocalZTop = 0.3 give (-0.2 - 0.3) × 2 = -1.0.
            vL.scale(2.0);
            Vector posP = new Vector();
            LocSystem.PointLocalToGlobal(vL, posP);

            return posP;
        }

        public Vector GetPointInCompartmentP2Side(Vector p1ToP2VecPort)
        {
            // Compute middle point of beam
            Vector pos = new Vector((Node1.x + Node2.x) / 2, (Node1.y + Node2.y) / 2, (Node1.z + Node2.z) / 2);

            if (p1ToP2VecPort is null)
            {
                return pos;
            }

            bool hasFlanges = Math.Abs(Section.UpperFlangeWidth - Section.LowerFlangeWidth) > 0.001;

            Vector p1Top2 = new Vector(p1ToP2VecPort);
            if (pos.y < 0)
            {
                p1Top2.y = -1 * p1Top2.y;
            }

            LocSystem.vO = new Vector(pos);

            Vector vL;
            if (p1Top2.dot(LocalZ) > 0)
            {
                if (hasFlanges)
                {
                    // The P2 side uses the opposite extreme from the P1 side. With flanges it goes
                    // half way to it; for example, LocalZTop = 0.3 gives 0.15.
                    vL = new Vector(0, 0, 0.5 * Section.LocalZTop);
                }
                else
                {
                    vL = new Vector(0, 0, Section.LocalZTop);
                    // Without flanges the point goes 1.5 times out; for example, LocalZTop = 0.3
                    // gives local z 0.45 from the midpoint.
                    vL.scale(1.5);
                }
            }
            else
            {
                if (hasFlanges)
                {
                    vL = new Vector(0, 0, 0.5 * Section.LocalZBot);
                }
                else
                {
                    vL = new Vector(0, 0, Section.LocalZBot);
                    vL.scale(1.5);
                }
            }

            Vector posP = new Vector();
            LocSystem.PointLocalToGlobal(vL, posP);

            return posP;
        }

        public bool IsNode1(Vector position)
        {
            if (position is null)
            {
                return false;
            }

            // The node test uses a distance tolerance of 0.001 rather than exact equality of
            // coordinates.
            return (position.distance(Node1) < 0.001);
        }

        public bool IsNode2(Vector position)
        {
            if (position is null)
            {
                return false;
            }

            return (position.distance(Node2) < 0.001);
        }

        public R3DBBeam GetNextBeam(List<R3DBBeam> possibleBeams, Vector fromNode, Vector direction)
        {
            if (possibleBeams == null)
            {
                return null;
            }

            if (possibleBeams.Count <= 0)
            {
                return null;
            }

            if (direction is null)
            {
                return null;
            }

            R3DBBeam retVal = null;

            // The model narrows the candidates to those meeting at fromNode. This beam is then
            // removed, so it can never be picked as its own successor.
            List<R3DBBeam> beams = _model.GetBeams(possibleBeams, fromNode);
            if (beams.Contains(this))
            {
                beams.Remove(this);
            }

            if (beams.Count > 0)
            {
                // A very large starting value ensures that the first candidate's angle is always
                // accepted.
                double minAngle = 9.999e100;

                foreach (R3DBBeam beam in beams)
                {
                    Vector V = new Vector(beam.Node1, beam.Node2);

                    if (beam.IsNode2(fromNode))
                    {
                        // The candidate's vector is flipped when fromNode is its second node, so
                        // each candidate is oriented the same way relative to the shared node
                        // before angles are compared.
                        V.scale(-1);
                    }
                    double angle = direction.angle(V);

                    // A strict less-than keeps the earlier beam on equal angles. The result is
                    // null when no other beam meets at fromNode.
                    if (angle < minAngle)
                    {
                        retVal = beam;
                        minAngle = angle;
                    }
                }
            }

            return (retVal);
        }

        public R3DBBeam GetNextBeam(List<R3DBBeam> possibleBeams, Vector fromNode)
        {
            if (possibleBeams == null)
            {
                return null;
            }

            if (possibleBeams.Count <= 0)
            {
                return null;
            }

            if (fromNode is null)
            {
                return null;
            }

            Vector direction = new Vector(Node1, Node2);

            // This beam's direction is flipped when leaving from Node1, so the search favours the
            // candidate that best continues past fromNode along this beam's line.
            if (IsNode1(fromNode))
            {
                direction.scale(-1);
            }

            return (GetNextBeam(possibleBeams, fromNode, direction));
        }

        public void RemoveFromDOM()
        {
            if (_xmlNode == null || _xmlNode.ParentNode == null)
            {
                return;
            }

            if (_xmlNode.ParentNode.ParentNode == null)
            {
                return;
            }

            // Removes the parent element, not the beam element alone, so any siblings under that
            // parent go with it. Cached fields keep their values.
            _xmlNode.ParentNode.ParentNode.RemoveChild(_xmlNode.ParentNode);
        }

        #endregion
    }
}
