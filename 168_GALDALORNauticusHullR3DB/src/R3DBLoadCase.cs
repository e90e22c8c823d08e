/*
 * Wraps one load case so that its name, description, acceptance criteria, active flag and loads
 * can be read and edited. The case can be backed by an XML element or held only in memory. When an
 * element is present, each property getter re-reads the XML and each setter writes through to it,
 * creating missing attributes or child elements. The loads are indexed once at construction into
 * three dictionaries: joint loads keyed by joint reference, and both distributed beam loads and
 * hull girder bending stresses keyed by beam reference. The Add methods then either merge into an
 * indexed entry or create a new one, appending a new XML element when a document is available.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    public class R3DBLoadCase
    {
        /// <summary>
        /// Null for an in-memory load case; every property and Add method branches on this to
        /// decide between XML and the cached fields.
        /// </summary>
        private XmlNode _xmlNode;
        private R3DBModel _model;
        /// <summary>
        /// These cached values are the only source in memory mode; in XML mode they are overwritten
        /// on each read.
        /// </summary>
        private string _name = "";
        private string _description = "";
        private string _acceptCrit = "";
        bool _isActive = false;

        Dictionary<string, R3DBJointLoad> _jointLoadsDic = null;
        Dictionary<string, R3DBBeamLoad> _beamLoadsDic = null;
        Dictionary<string, R3DbHullGirdBendStress> _hgStressLoadsDic = null;

        /// <summary>
        /// Indexes the loads found under the given element; the element must be assigned before the
        /// three dictionary builders run because each of them queries it.
        /// </summary>
        public R3DBLoadCase(XmlNode xmlNode, R3DBModel model)
        {
            _xmlNode = xmlNode;
            _model = model;
            CreateJointLoadsDictionary();
            CreateBeamLoadsDictionary();
            CreateHgStressDictionary();
        }

        /// <summary>
        /// Builds a load case with no XML behind it. Passed dictionaries are stored by reference,
        /// so later Add calls also change the caller's dictionaries; null ones are replaced by
        /// empty dictionaries.
        /// </summary>
        public R3DBLoadCase(R3DBModel model, string name, string description, bool isActive, Dictionary<string, R3DBJointLoad> jointLoadsDic = null, Dictionary<string, R3DBBeamLoad> beamLoadsDic = null, Dictionary<string, R3DbHullGirdBendStress> hgStressLoadsDic = null)
        {
            _xmlNode = null;
            _model = model;
            _name = name;
            _description = description;
            // In memory mode the criteria default to "AC-II", whereas an XML case without the
            // attribute reads back as "".
            _acceptCrit = "AC-II";
            _isActive = isActive;

            if (jointLoadsDic == null)
            {
                jointLoadsDic = new Dictionary<string, R3DBJointLoad>();
            }
            if (beamLoadsDic == null)
            {
                beamLoadsDic = new Dictionary<string, R3DBBeamLoad>();
            }
            if(hgStressLoadsDic == null)
            {
                hgStressLoadsDic = new Dictionary<string, R3DbHullGirdBendStress>();
            }
            _jointLoadsDic = jointLoadsDic;
            _beamLoadsDic = beamLoadsDic;
            _hgStressLoadsDic = hgStressLoadsDic;
        }

        public string Name
        {
            get
            {
                // Re-reads the "name" attribute on every call; a missing attribute gives "" rather
                // than the last cached value.
                if (_xmlNode != null)
                {
                    if (_xmlNode.Attributes != null)
                    {
                        _name = "";
                        if (_xmlNode.Attributes.GetNamedItem("name") != null)
                            _name = _xmlNode.Attributes.GetNamedItem("name").Value;
                    }
                }

                return _name;
            }

            // Updates the cache first, then the attribute, creating it if the element lacks one.
            set
            {
                _name = value;
                if (_xmlNode != null)
                {
                    if (_xmlNode.Attributes != null)
                    {
                        var nameAttribute = _xmlNode.Attributes.GetNamedItem("name");
                        if (nameAttribute != null)
                        {
                            nameAttribute.Value = value;
                        }
                        else
                        {
                            if (_xmlNode.OwnerDocument != null)
                            {
                                var attribute = _xmlNode.OwnerDocument.CreateAttribute("name");
                                attribute.Value = value;
                                _xmlNode.Attributes.Append(attribute);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Parses the number after a "LoadCase" prefix: "LoadCase12" gives 12, while "LoadCase",
        /// "LoadCaseX" or "Case5" give 0.
        /// </summary>
        public int NameIndex 
        {
            get
            {
                var nameIndex = 0;
                if (Name.StartsWith("LoadCase"))
                {
                    if (Name.Length > 8)
                    {
                        // On a failed parse TryParse sets nameIndex to 0, so a non-numeric suffix
                        // still returns 0.
                        int.TryParse(Name.Substring(8), out nameIndex);
                    }
                }

                return nameIndex;
            }
        }
        public string Description
        {
            get
            {
                if (_xmlNode != null)
                {
                    if (_xmlNode.Attributes != null)
                    {
                        _description = "";
                        // The description is stored as the "text" attribute of a child
                        // "description" element, not as an attribute of the load case element.
                        var description = _xmlNode.SelectSingleNode("description");
                        if (description != null)
                        {
                            if (description.Attributes != null)
                            {
                                var textAttrib = description.Attributes.GetNamedItem("text");
                                if (textAttrib != null)
                                {
                                    _description = textAttrib.Value;
                                }
                            }
                        }
                    }
                }

                return _description;
            }

            set
            {
                _description = value;
                if (_xmlNode != null)
                {
                    var description = _xmlNode.SelectSingleNode("description");
                    // Creates the child element on first write so that later reads find it.
                    if (description == null)
                    {
                        if (_xmlNode.OwnerDocument != null)
                        {
                            description = _xmlNode.OwnerDocument.CreateElement("description");
                            _xmlNode.AppendChild(description);
                        }
                    }
                    
                    if (description != null)
                    {
                        if (description.Attributes != null)
                        {
                            var textAttrib = description.Attributes.GetNamedItem("text");
                            if (textAttrib != null)
                            {
                                textAttrib.Value = value;
                            }
                            else
                            {
                                if (description.OwnerDocument != null)
                                {
                                    var attribute = description.OwnerDocument.CreateAttribute("text");
                                    attribute.Value = value;
                                    description.Attributes.Append(attribute);
                                }
                            }

                        }
                    }
                }
            }
        }

        public string AcceptanceCriteria
        {
            get
            {
                // Reads the "acceptCrit" attribute; when it is missing the result is "", not the
                // "AC-II" default.
                if (_xmlNode != null)
                {
                    if (_xmlNode.Attributes != null)
                    {
                        _acceptCrit = "";
                        var acceptCriteria = _xmlNode.Attributes.GetNamedItem("acceptCrit");
                        if (acceptCriteria != null)
                        {
                            _acceptCrit = acceptCriteria.Value;
                        }
                    }
                }

                return _acceptCrit;
            }

            set
            {
                _acceptCrit = value;
                if (_xmlNode != null)
                {
                    if (_xmlNode.Attributes != null)
                    {
                        var nameAttribute = _xmlNode.Attributes.GetNamedItem("acceptCrit");
                        if (nameAttribute != null)
                        {
                            nameAttribute.Value = value;
                        }
                        else
                        {
                            if (_xmlNode.OwnerDocument != null)
                            {
                                var attribute = _xmlNode.OwnerDocument.CreateAttribute("acceptCrit");
                                attribute.Value = value;
                                _xmlNode.Attributes.Append(attribute);
                            }
                        }

                    }
                }
            }
        }

        public bool IsActive
        {
            get
            {
                if (_xmlNode != null)
                {
                    _isActive = false;
                    // The flag is kept in the "active" attribute of a "p3dbeam_specific" child
                    // element.
                    var p3dBeamSpecificComfigNode = _xmlNode.SelectSingleNode("p3dbeam_specific");
                    if (p3dBeamSpecificComfigNode != null)
                    {
                        if (p3dBeamSpecificComfigNode.Attributes != null)
                        {
                            var activeAttrib = p3dBeamSpecificComfigNode.Attributes.GetNamedItem("active");
                            if (activeAttrib != null)
                            {
                                // Only the exact, case-sensitive value "Yes" counts as active;
                                // "yes", "No" or any other text gives false.
                                _isActive = activeAttrib.Value == "Yes";
                            }
                                
                        }
                    }
                }

                return _isActive;
            }

            set
            {
                _isActive = value;
                if (_xmlNode != null)
                {
                    // Writes "Yes" or "No", the only values the getter distinguishes.
                    var valueStr = "Yes";
                    if (value == false)
                        valueStr = "No";
                    
                    var p3dBeamSpecificComfigNode = _xmlNode.SelectSingleNode("p3dbeam_specific");
                    if (p3dBeamSpecificComfigNode == null)
                    {
                        if (_xmlNode.OwnerDocument != null)
                        {
                            p3dBeamSpecificComfigNode = _xmlNode.OwnerDocument.CreateElement("p3dbeam_specific");
                            _xmlNode.AppendChild(p3dBeamSpecificComfigNode);
                        }
                    }
                    
                    if (p3dBeamSpecificComfigNode != null)
                    {
                        if (p3dBeamSpecificComfigNode.Attributes != null)
                        {
                            var activeAttrib = p3dBeamSpecificComfigNode.Attributes.GetNamedItem("active");
                            if (activeAttrib != null)
                            {
                                activeAttrib.Value = valueStr;
                            }
                            else
                            {
                                if (p3dBeamSpecificComfigNode.OwnerDocument != null)
                                {
                                    var attribute = p3dBeamSpecificComfigNode.OwnerDocument.CreateAttribute("active");
                                    attribute.Value = valueStr;
                                    p3dBeamSpecificComfigNode.Attributes.Append(attribute);
                                }
                            }
                        }
                    }

                }
            }
        }

        #region Joint Loads

        /// <summary>
        /// Every "joint_load" child becomes a joint load keyed by its JointRef.
        /// </summary>
        private void CreateJointLoadsDictionary()
        {
            _jointLoadsDic = new Dictionary<string, R3DBJointLoad>();
            var jointLoadNodes = _xmlNode.SelectNodes("joint_load");
            if (jointLoadNodes != null)
            {
                foreach (XmlNode node in jointLoadNodes)
                {
                    var jointLoad = new R3DBJointLoad(node, this);
                    // Dictionary.Add throws if two joint_load elements refer to the same joint.
                    _jointLoadsDic.Add(jointLoad.JointRef, jointLoad);
                }
            }
        }

        public List<R3DBJointLoad> GetJointLoads()
        {
            // Returns a new list, so changing the list does not add or remove loads in this case.
            return _jointLoadsDic.Values.ToList();
        }

        public R3DBJointLoad GetJointLoad(string jointRef)
        {
            // Returns null when no load exists for the joint.
            _jointLoadsDic.TryGetValue(jointRef, out var jointLoad);
            return jointLoad;
        }

        /// <summary>
        /// Adds a joint load to this load case
        /// </summary>
        /// <param name="position">location of the action</param>
        /// <param name="force">The force to be added to the joint</param>
        /// <param name="moment">The moment to be added to the joint</param>
        /// <returns>Newly added joint load</returns>
        public R3DBJointLoad AddJointLoad(Vector position, Vector force, Vector moment)
        {
            // The model supplies the joint for this position, and that joint's name is the key for
            // merging.
            var joint = _model.AddJoint(position);
            var jointLoad = GetJointLoad(joint.Name);
            // A second load at the same joint accumulates onto the first; for example, an existing
            // force (1,0,0) plus (2,0,0) is stored as (3,0,0), and the moment is summed the same
            // way.
            if (jointLoad != null)
            {
                var updateForce = jointLoad.Force;
                var updateMoment = jointLoad.Moment;
                updateForce.add(force);
                updateMoment.add(moment);
                // The sums are assigned back through the setters so that the load's stored values
                // hold the totals.
                jointLoad.Force = updateForce;
                jointLoad.Moment = updateMoment;
            }
            else
            {
                // With a document available, a new "joint_load" element is appended and the values
                // are written through the new load; otherwise the load lives only in memory.
                if (_xmlNode != null && _xmlNode.OwnerDocument != null)
                {
                    var jointLoadNode = _xmlNode.OwnerDocument.CreateElement("joint_load");
                    _xmlNode.AppendChild(jointLoadNode);
                    jointLoad = new R3DBJointLoad(jointLoadNode, this);
                    jointLoad.JointRef = joint.Name;
                    jointLoad.Force = force;
                    jointLoad.Moment = moment;
                }
                else
                {
                    jointLoad = new R3DBJointLoad(joint.Name, force, moment);
                }

                _jointLoadsDic.Add(jointLoad.JointRef, jointLoad);
            }
            return jointLoad;
        }
        #endregion


        private void CreateBeamLoadsDictionary()
        {
            _beamLoadsDic = new Dictionary<string, R3DBBeamLoad>();
            if (_xmlNode != null)
            {
                var beamLoadNodes = _xmlNode.SelectNodes("beam_load");
                if (beamLoadNodes != null)
                {
                    foreach (XmlNode node in beamLoadNodes)
                    {
                        // check if the load contains distributed load nodes
                        var lineLoads = node.SelectSingleNode("distributed");
                        // Only beam loads with a "distributed" child are indexed here; hull girder
                        // stress entries are picked up separately from the same elements.
                        if (lineLoads != null)
                        {
                            var beamLoad = new R3DBBeamLoad(node, this);
                            _beamLoadsDic.Add(beamLoad.BeamRef, beamLoad);
                        }
                    }
                }
            }
        }

        public List<R3DBBeamLoad> GetBeamLoads()
        {
            return _beamLoadsDic.Values.ToList();
        }

        public R3DBBeamLoad GetBeamLoad(string beamRef)
        {
            _beamLoadsDic.TryGetValue(beamRef, out var beamLoad);
            return beamLoad;
        }

        public R3DBBeamLoad AddBeamLoad(string beamRef, Vector intensityEnd1, Vector intensityEnd2)
        {
            // A null intensity at either end returns null and leaves the load case unchanged.
            if(intensityEnd1 == null) { return null; }
            if(intensityEnd2 == null) { return null; }
            // check if the beam is already in the dictionary
            var beamLoad = GetBeamLoad(beamRef);
            // As with joint loads, a repeat call for the same beam adds both end intensities onto
            // the existing ones.
            if (beamLoad != null)
            {
                var updateIntensityEnd1 = beamLoad.LoadIntensity1;
                var updateIntensityEnd2 = beamLoad.LoadIntensity2;
                updateIntensityEnd1.add(intensityEnd1);
                updateIntensityEnd2.add(intensityEnd2);
                beamLoad.LoadIntensity1 = updateIntensityEnd1;
                beamLoad.LoadIntensity2 = updateIntensityEnd2;
            }
            else
            {
                if (_xmlNode != null && _xmlNode.OwnerDocument != null)
                {
                    var beamLoadNode = _xmlNode.OwnerDocument.CreateElement("beam_load");
                    if (beamLoadNode.OwnerDocument != null)
                    {
                        var originAttrib = beamLoadNode.OwnerDocument.CreateAttribute("origin");
                        // Every beam load element created here is marked with origin "rigid_end".
                        originAttrib.Value = "rigid_end";
                        if (beamLoadNode.Attributes != null)
                            beamLoadNode.Attributes.Append(originAttrib);
                        _xmlNode.AppendChild(beamLoadNode);
                    }
                    
                    beamLoad = new R3DBBeamLoad(beamLoadNode, this);
                    beamLoad.BeamRef = beamRef;
                    beamLoad.LoadIntensity1 = intensityEnd1;
                    beamLoad.LoadIntensity2 = intensityEnd2;
                }
                else
                {
                    beamLoad = new R3DBBeamLoad(beamRef, intensityEnd1, intensityEnd2);
                }

                // Keyed by the beamRef argument, which matches the BeamRef set on the new load.
                _beamLoadsDic.Add(beamRef, beamLoad);
            }

            return beamLoad;
        }

        // Hull Girder Bending Stress

        private void CreateHgStressDictionary()
        {
            _hgStressLoadsDic = new Dictionary<string, R3DbHullGirdBendStress>();
            // Scans the same "beam_load" elements as the beam load index; an element holding both
            // "distributed" and "hullgirderb_load" appears in both dictionaries.
            var beamLoadNodes = _xmlNode.SelectNodes("beam_load");
            if (beamLoadNodes != null)
            {
                foreach (XmlNode node in beamLoadNodes)
                {
                    // check if the load contains hullgirderb_load node
                    var hglineload = node.SelectSingleNode("hullgirderb_load");
                    if (hglineload != null)
                    {
                        var hgStress = new R3DbHullGirdBendStress(node);
                        _hgStressLoadsDic.Add(hgStress.BeamRef, hgStress);
                    }
                }
            }
        }

        public List<R3DbHullGirdBendStress> GetHgStressLoads()
        {
            return _hgStressLoadsDic.Values.ToList();
        }

        public R3DbHullGirdBendStress GetHgStressLoad(string beamRef)
        {
            _hgStressLoadsDic.TryGetValue(beamRef, out var hgStress);
            return hgStress;
        }

        public R3DbHullGirdBendStress AddHgStressLoad(string beamRef, double hgStress)
        {
            var hglineload = GetHgStressLoad(beamRef);
            if (hglineload != null)
            {
                // Unlike beam and joint loads, a repeat call replaces the stored stress instead of
                // adding to it; for example, 50 and then 80 leaves 80.
                hglineload.HullGirdBendStress = hgStress;
            }
            else
            {
                if (_xmlNode != null && _xmlNode.OwnerDocument != null)
                {
                    // The new "beam_load" element gets no origin attribute, unlike the elements
                    // created in AddBeamLoad.
                    var beamLoadNode = _xmlNode.OwnerDocument.CreateElement("beam_load");
                    _xmlNode.AppendChild(beamLoadNode);
                    hglineload = new R3DbHullGirdBendStress(beamLoadNode)
                    {
                        BeamRef = beamRef,
                        HullGirdBendStress = hgStress
                    };
                }
                else
                {
                    hglineload = new R3DbHullGirdBendStress(beamRef, hgStress);
                }

                _hgStressLoadsDic.Add(beamRef, hglineload);
            }

            return hglineload;
        }


        /// <summary>
        /// Detaches the element from its parent. The object and its dictionaries stay usable, and
        /// the call does nothing in memory mode.
        /// </summary>
        public void RemoveFromDOM()
        {
            if (_xmlNode != null)
            {
                if (_xmlNode.ParentNode != null)
                {
                    _xmlNode.ParentNode.RemoveChild(_xmlNode);
                }
            }
        }
    }
}
