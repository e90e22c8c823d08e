/*
 * Holds a beam-frame structure model in memory, either read from an XML document or built from
 * lists the caller passes in. Beside each list it keeps lookup dictionaries, so items can be found
 * by name, by description or by coordinate position. ReadXML loads the DOM, then LoadXml fills
 * beams, joints, support points, sections, materials, load cases and response cases from fixed
 * XPath locations, and each item is registered in its dictionaries as it is read. A model built
 * from lists must call UpdateAllRelations once before those lookups work. Add and delete methods
 * keep the lists and dictionaries in step and, where a DOM exists, create or remove the matching
 * XML elements, so WriteXML and WriteNewXml save the edited document.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    /// <summary>
    /// This class represents a structure model that consists of Beams, Joints, Support points, Sections and Materials,
    /// as well as loadcases and more.
    /// </summary>
    public class R3DBModel
    {
        /// <summary>
        /// File path given to the first constructor; ReadXML and WriteXML return false while it is
        /// empty, which is the case for models built from lists.
        /// </summary>
        private String _fileName;
        /// <summary>
        /// Stiffener orientation text, overwritten by the orientStiff attribute of the model
        /// element when that attribute exists; it starts empty for file models and as
        /// "Longitudinal" for list models.
        /// </summary>
        private String _stiffOrient;

        #region Model Data Members

        /// <summary>
        /// The DOM the model was read from. Load and add methods skip their XML work while it is
        /// null, and the write methods save its InnerXml as it stands after any edits.
        /// </summary>
        private XmlDocument _xmlDoc;

        /// <summary>
        /// Primary lists hold every item in read or add order; the dictionaries below index the
        /// same objects, and every add and delete must update both sides together.
        /// </summary>
        private List<R3DBBeam> _beams;
        private List<R3DBSection> _sections;
        private List<R3DBMaterial> _materials;
        private List<R3DBLoadCase> _loadCases;
        private List<R3DBResponseCase> _responseCases;
        private List<R3DBJoint> _joints;
        private List<R3DBSupportPoint> _supportPoints;

        /// <summary>
        /// Keyed by beam name and filled with Dictionary.Add, so a second beam with an already
        /// registered name throws ArgumentException.
        /// </summary>
        private Dictionary<string, R3DBBeam> _beamsNameDic;
        /// <summary>
        /// Several beams may share one description, so each value is a list that grows as beams
        /// with that description are registered.
        /// </summary>
        private Dictionary<string, List<R3DBBeam>> _beamsDescrDic;
        /// <summary>
        /// Beams indexed by the coordinate string of each end node, so one beam appears under two
        /// keys; GetBeams(list, position) and both chain walks find neighbouring beams through this
        /// index alone.
        /// </summary>
        private Dictionary<string, List<R3DBBeam>> _beamsConnectedToNodeDic;
        /// <summary>
        /// Joints by name, filled with Add, so joint names must be unique.
        /// </summary>
        private Dictionary<string, R3DBJoint> _jointsNameDic;
        /// <summary>
        /// Joints by coordinate string; when two joints share a position only the first one
        /// registered is kept here and the later one triggers a warning.
        /// </summary>
        private Dictionary<string, R3DBJoint> _jointsCoordDic;
        /// <summary>
        /// Support points are indexed by name and by position, both with Add, so either a repeated
        /// name or a repeated position throws.
        /// </summary>
        private Dictionary<string, R3DBSupportPoint> _supportPointsNameDic;
        private Dictionary<string, R3DBSupportPoint> _supportPointsCoordDic;
        /// <summary>
        /// Sections by name; Add throws on a repeated section name.
        /// </summary>
        private Dictionary<string, R3DBSection> _sectionsNameDic;
        /// <summary>
        /// Materials by name; Add throws on a repeated material name.
        /// </summary>
        private Dictionary<string, R3DBMaterial> _materialsNameDic;
        /// <summary>
        /// Load cases by description; only the first load case with a given description is kept
        /// here, while every one read stays in _loadCases.
        /// </summary>
        private Dictionary<string, R3DBLoadCase> _loadCasesDescrDic;
        /// <summary>
        /// Response cases by the load case description they refer to; only the first one per
        /// reference is kept here.
        /// </summary>
        private Dictionary<string, R3DBResponseCase> _responseCasesRefDic;

        /// <summary>
        /// The key = ElementNo of the beam.
        /// </summary>
        private Dictionary<int, List<BucklingPanel>> _bucklingPanelsDict;

        #endregion

        /// <summary>
        /// Builds an empty model bound to a file; nothing is read until ReadXML is called, so every
        /// list and dictionary starts empty and the DOM stays null.
        /// </summary>
        public R3DBModel(string fileName)
        {
            _fileName = fileName;
            _stiffOrient = "";

            _xmlDoc = null;
            _beams = new List<R3DBBeam>();
            _beamsNameDic = new Dictionary<string, R3DBBeam>();
            _beamsDescrDic = new Dictionary<string, List<R3DBBeam>>();
            _beamsConnectedToNodeDic = new Dictionary<string, List<R3DBBeam>>();
            _joints = new List<R3DBJoint>();
            _jointsNameDic = new Dictionary<string, R3DBJoint>();
            _jointsCoordDic = new Dictionary<string, R3DBJoint>();
            _supportPoints = new List<R3DBSupportPoint>();
            _supportPointsNameDic = new Dictionary<string, R3DBSupportPoint>();
            _supportPointsCoordDic = new Dictionary<string, R3DBSupportPoint>();
            _sections = new List<R3DBSection>();
            _sectionsNameDic = new Dictionary<string, R3DBSection>();
            _materials = new List<R3DBMaterial>();
            _materialsNameDic = new Dictionary<string, R3DBMaterial>();
            _loadCases = new List<R3DBLoadCase>();
            _loadCasesDescrDic = new Dictionary<string, R3DBLoadCase>();
            _responseCases = new List<R3DBResponseCase>();
            _responseCasesRefDic = new Dictionary<string, R3DBResponseCase>();
            _bucklingPanelsDict = new Dictionary<int, List<BucklingPanel>>();
        }

        /// <summary>
        /// Stores the references of the lists passed in, so the model and the caller share the same
        /// list objects and later adds or deletes through the model show in them. The ref
        /// parameters are never assigned, so a caller that passed null keeps its null variable
        /// while the model uses a new empty list. All dictionaries start empty and must be filled
        /// by UpdateAllRelations; load cases and response cases start with empty lists.
        /// </summary>
        public R3DBModel(ref List<R3DBBeam> beams, ref List<R3DBJoint> joints, ref List<R3DBSupportPoint> supportPoints, ref List<R3DBSection> sections, ref List<R3DBMaterial> materials)
        {
            _fileName = "";
            // There is no orientStiff attribute to read for a list model, so this default is what
            // OrientationStiffeners returns.
            _stiffOrient = "Longitudinal";

            _xmlDoc = null;
            _beams = beams;
            _joints = joints;
            _supportPoints = supportPoints;
            _sections = sections;
            _materials = materials;

            // Null lists are replaced with empty ones so every later loop and lookup can assume a
            // non-null list.
            if (_beams == null)
                _beams = new List<R3DBBeam>();
            _beamsNameDic = new Dictionary<string, R3DBBeam>();
            _beamsDescrDic = new Dictionary<string, List<R3DBBeam>>();
            _beamsConnectedToNodeDic = new Dictionary<string, List<R3DBBeam>>();
            if (_joints == null)
                _joints = new List<R3DBJoint>();
            _jointsNameDic = new Dictionary<string, R3DBJoint>();
            _jointsCoordDic = new Dictionary<string, R3DBJoint>();
            if (_supportPoints == null)
                _supportPoints = new List<R3DBSupportPoint>();
            _supportPointsNameDic = new Dictionary<string, R3DBSupportPoint>();
            _supportPointsCoordDic = new Dictionary<string, R3DBSupportPoint>();
            if (_sections == null)
                _sections = new List<R3DBSection>();
            _sectionsNameDic = new Dictionary<string, R3DBSection>();
            if (_materials == null)
                _materials = new List<R3DBMaterial>();
            _materialsNameDic = new Dictionary<string, R3DBMaterial>();
            _loadCases = new List<R3DBLoadCase>();
            _loadCasesDescrDic = new Dictionary<string, R3DBLoadCase>();
            _responseCases = new List<R3DBResponseCase>();
            _responseCasesRefDic = new Dictionary<string, R3DBResponseCase>();
            _bucklingPanelsDict = new Dictionary<int, List<BucklingPanel>>();
        }

        /// <summary>
        /// Rebuilds every dictionary from the current lists, in the same way the loaders do while
        /// reading. It uses Dictionary.Add for beams, joints, support points, sections and
        /// materials, so calling it a second time, or after items are already registered, throws
        /// ArgumentException on the first repeated key. Joints get a null log here, so duplicate
        /// joint positions are skipped without any warning.
        /// </summary>
        public void UpdateAllRelations()
        {
            foreach (var beam in _beams)
            {
                UpdateBeamRelationDictionaries(beam);
            }
            foreach (var joint in _joints)
            {
                UpdateJointRelationDictionaries(joint, null);
            }
            foreach (var supportPoint in _supportPoints)
            {
                UpdateSupportPointRelationDictionaries(supportPoint);
            }
            foreach (var section in _sections)
            {
                _sectionsNameDic.Add(section.Name, section);
            }
            foreach (var material in _materials)
            {
                _materialsNameDic.Add(material.Name, material);
            }
            foreach (var loadCase in _loadCases)
            {
                // Load cases and response cases check for the key first, so a repeated description
                // or reference is skipped instead of throwing.
                if (!_loadCasesDescrDic.ContainsKey(loadCase.Description))
                    _loadCasesDescrDic.Add(loadCase.Description, loadCase);
            }
            foreach (var responseCase in _responseCases)
            {
                if (!_responseCasesRefDic.ContainsKey(responseCase.LoadCaseDescriptionRef))
                    _responseCasesRefDic.Add(responseCase.LoadCaseDescriptionRef, responseCase);
            }
        }

        public string OrientationStiffeners
        { get { return _stiffOrient; } }

        /// <summary>
        /// Serialized DOM as one string, or an empty string when no document has been read.
        /// </summary>
        public string InnerXML
        {
            get
            {
                string innerXML = "";
                if (_xmlDoc != null)
                {
                    innerXML = _xmlDoc.InnerXml;
                }
                return innerXML;
            }
        }


        /// <returns>true if no error was detected</returns>
        public bool ReadXML(MessageLog errorListForViewingIn3DBeam)
        {
            // Returns false only for an empty file name or a missing file; a file that exists but
            // holds none of the expected elements still returns true with empty collections, and
            // XmlDocument.Load throws XmlException on malformed XML instead of returning false.
            if (_fileName == "")
                return false;

            if (!System.IO.File.Exists(_fileName))
                return false;

            // A fresh DOM replaces any earlier one, but the lists and dictionaries are not
            // cleared, so reading twice into the same model appends a second copy of every item
            // and the name dictionaries throw on the repeated names.
            _xmlDoc = new XmlDocument();
            _xmlDoc.Load(_fileName);

            LoadXml(errorListForViewingIn3DBeam);
            return true;
        }

        /// <returns>true if no error was detected</returns>
        public bool ReadXML(string innerXml, MessageLog errorListForViewingIn3DBeam)
        {
            // Same flow as the file variant but parses the given text; setting InnerXml throws
            // XmlException on malformed text, and the same read-once rule applies.
            if (String.IsNullOrEmpty(innerXml))
                return false;

            _xmlDoc = new XmlDocument();
            _xmlDoc.InnerXml = innerXml;

            LoadXml(errorListForViewingIn3DBeam);
            return true;
        }

        private void LoadXml(MessageLog errorListForViewingIn3DBeam)
        {
            // Reads the stiffener orientation from the first model element under the root, then
            // hands over to the per-collection loaders.
            if (_xmlDoc != null)
            {
                if (_xmlDoc.DocumentElement != null)
                {
                    // Absolute XPath from the document root; only the first matching model element
                    // is looked at.
                    XmlNodeList nodes = _xmlDoc.DocumentElement.SelectNodes("/MELVENIX_structure_concept_protocol/model");
                    if (nodes != null && nodes[0].Attributes != null)
                    {
                        XmlNode node = nodes[0].Attributes.GetNamedItem("orientStiff");
                        if (node != null)
                            _stiffOrient = node.Value;
                    }
                }
            }
            // Each loader registers its items in the dictionaries as it reads them; the message
            // log is passed only to joint loading, which is where duplicate positions are
            // reported.
            LoadBeams();
            LoadJoints(errorListForViewingIn3DBeam);
            LoadSupportPoints();
            LoadSections();
            LoadMaterials();
            LoadLoadCases();
            LoadResponseCases();
        }

        private void LoadBeams()
        {
            if (_xmlDoc == null || _xmlDoc.DocumentElement == null)
                return;

            // Every straight_beam element under any structure element becomes one beam; the beam
            // is given its XML node and this model, and is then indexed.
            XmlNodeList nodes = _xmlDoc.DocumentElement.SelectNodes("/MELVENIX_structure_concept_protocol/model/structure_domain/structures/structure/straight_beam");

            if (nodes == null)
                return;

            foreach (XmlNode node in nodes)
            {
                R3DBBeam beam = new R3DBBeam(node, this);
                _beams.Add(beam);

                UpdateBeamRelationDictionaries(beam);
            }
        }

        /// <summary>
        /// Registers one beam in three indices: by name (unique, Add throws), in the list for its
        /// description, and under the coordinate strings of both end nodes. Example: beam "B1" from
        /// (0,0,0) to (2,0,0) with description "Deck" ends up in _beamsNameDic["B1"], in the "Deck"
        /// list, and in the lists under the keys for (0,0,0) and (2,0,0).
        /// </summary>
        private void UpdateBeamRelationDictionaries(R3DBBeam beam)
        {
            _beamsNameDic.Add(beam.Name, beam);

            List<R3DBBeam> beams;
            if (_beamsDescrDic.TryGetValue(beam.Description, out beams))
            {
                beams.Add(beam);
            }
            else
            {
                beams = new List<R3DBBeam>() { beam };
                _beamsDescrDic.Add(beam.Description, beams);
            }

            List<R3DBBeam> beamList;
            // Both ends are indexed, so a beam can be reached from either of its end joints when
            // chains are walked.
            string jointKey = R3DBUtils.VectorCoordinateString(beam.Node1);
            if (_beamsConnectedToNodeDic.TryGetValue(jointKey, out beamList))
            {
                beamList.Add(beam);
            }
            else
            {
                beamList = new List<R3DBBeam>() { beam };
                _beamsConnectedToNodeDic.Add(jointKey, beamList);
            }

            jointKey = R3DBUtils.VectorCoordinateString(beam.Node2);
            if (_beamsConnectedToNodeDic.TryGetValue(jointKey, out beamList))
            {
                beamList.Add(beam);
            }
            else
            {
                beamList = new List<R3DBBeam>() { beam };
                _beamsConnectedToNodeDic.Add(jointKey, beamList);
            }
        }

        private void LoadJoints(MessageLog errorListForViewingIn3DBeam)
        {
            if (_xmlDoc == null || _xmlDoc.DocumentElement == null)
                return;

            // Every frame_joint element under any structure element becomes one joint.
            XmlNodeList nodes = _xmlDoc.DocumentElement.SelectNodes("/MELVENIX_structure_concept_protocol/model/structure_domain/structures/structure/frame_joint");

            if (nodes == null)
                return;

            foreach (XmlNode node in nodes)
            {
                R3DBJoint joint = new R3DBJoint(node, this);
                _joints.Add(joint);

                UpdateJointRelationDictionaries(joint, errorListForViewingIn3DBeam);
            }
        }

        /// <summary>
        /// A repeated joint name makes Add throw before the position is checked. A second joint at
        /// a position already taken stays in _joints and _jointsNameDic but is not indexed by
        /// position, so GetJoint(position) keeps returning the first joint at that spot.
        /// </summary>
        private void UpdateJointRelationDictionaries(R3DBJoint joint, MessageLog errorListForViewingIn3DBeam)
        {
            _jointsNameDic.Add(joint.Name, joint);

            string jointKey = R3DBUtils.VectorCoordinateString(joint.Position);
            if (_jointsCoordDic.ContainsKey(jointKey))
            {
                // The log may be null, as it is when UpdateAllRelations calls this, and then the
                // duplicate is skipped without a warning.
                if (errorListForViewingIn3DBeam != null)
                    errorListForViewingIn3DBeam.AddWarning("Duplicated nodes found at position: " + jointKey,
                                                                        "Reading Nodes from XML file", (Exception)null);
                return;
            }
            _jointsCoordDic.Add(jointKey, joint);
        }

        private void LoadSupportPoints()
        {
            if (_xmlDoc == null)
                return;
            if (_xmlDoc.DocumentElement == null)
                return;

            XmlNodeList nodes = _xmlDoc.DocumentElement.SelectNodes("/MELVENIX_structure_concept_protocol/model/structure_domain/structures/structure/support_point");

            if (nodes == null)
                return;

            foreach (XmlNode node in nodes)
            {
                R3DBSupportPoint supportPoint = new R3DBSupportPoint(node, this);
                _supportPoints.Add(supportPoint);

                UpdateSupportPointRelationDictionaries(supportPoint);
            }
        }

        /// <summary>
        /// Both indices use Add, so a support point whose name or coordinate string is already
        /// registered throws ArgumentException.
        /// </summary>
        private void UpdateSupportPointRelationDictionaries(R3DBSupportPoint supportPoint)
        {
            _supportPointsNameDic.Add(supportPoint.Name, supportPoint);
            _supportPointsCoordDic.Add(R3DBUtils.VectorCoordinateString(supportPoint.Position), supportPoint);
        }

        private void LoadSections()
        {
            if (_xmlDoc == null)
                return;
            if (_xmlDoc.DocumentElement == null)
                return;

            // Sections live under the properties branch, not under structures, so they are read
            // from their own fixed path.
            XmlNodeList nodes = _xmlDoc.DocumentElement.SelectNodes("/MELVENIX_structure_concept_protocol/model/structure_domain/properties/sections/section");

            if (nodes == null)
                return;

            foreach (XmlNode node in nodes)
            {
                R3DBSection section = new R3DBSection(node, this);
                _sections.Add(section);
                // Add throws on a repeated section name, which stops loading of the remaining
                // sections and of every later collection.
                _sectionsNameDic.Add(section.Name, section);
            }
        }

        private void LoadMaterials()
        {
            if (_xmlDoc == null)
                return;
            if (_xmlDoc.DocumentElement == null)
                return;

            XmlNodeList nodes = _xmlDoc.DocumentElement.SelectNodes("/MELVENIX_structure_concept_protocol/model/structure_domain/properties/materials/material");

            if (nodes == null)
                return;

            foreach (XmlNode node in nodes)
            {
                R3DBMaterial material = new R3DBMaterial(node, this);
                _materials.Add(material);
                // Add throws on a repeated material name, in the same way as for sections.
                _materialsNameDic.Add(material.Name, material);
            }
        }

        private void LoadLoadCases()
        {
            if (_xmlDoc == null)
                return;
            if (_xmlDoc.DocumentElement == null)
                return;

            // Load cases sit directly under the model element, outside the structure domain.
            XmlNodeList nodes = _xmlDoc.DocumentElement.SelectNodes("/MELVENIX_structure_concept_protocol/model/loadcases/loadcase");

            if (nodes == null)
                return;

            foreach (XmlNode node in nodes)
            {
                R3DBLoadCase loadCase = new R3DBLoadCase(node, this);
                _loadCases.Add(loadCase);
                // Only the first load case per description can be reached through the description
                // index; later ones with the same description stay in _loadCases alone.
                if(!_loadCasesDescrDic.ContainsKey(loadCase.Description))
                    _loadCasesDescrDic.Add(loadCase.Description, loadCase);
            }
        }

        private void LoadResponseCases()
        {
            // The null-conditional operators make this return quietly when there is no document or
            // no root element, the same result as the explicit checks in the other loaders.
            XmlNodeList nodes = _xmlDoc?.DocumentElement?.SelectNodes("/MELVENIX_structure_concept_protocol/model/responsecases/responsecase");

            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    R3DBResponseCase responseCase = new R3DBResponseCase(node, this);
                    _responseCases.Add(responseCase);
                    // Response cases are indexed by the load case description they refer to, so
                    // GetResponseCase can be called with a load case's description.
                    if (!_responseCasesRefDic.ContainsKey(responseCase.LoadCaseDescriptionRef))
                        _responseCasesRefDic.Add(responseCase.LoadCaseDescriptionRef, responseCase);
                }
            }
        }


        /// <returns>true if no error was detected</returns>
        public bool WriteXML()
        {
            // Saves the DOM to the file it was read from, replacing the file's content; returns
            // false when there is no file name or no document to write.
            if (_fileName == "")
                return false;
            if (_xmlDoc == null)
                return false;

            // Append is false, so an existing file is truncated first and then the whole InnerXml
            // string is written in one call.
            using (System.IO.StreamWriter log = new System.IO.StreamWriter(_fileName, false))
            {
                log.Write(_xmlDoc.InnerXml);
                log.Close();
            }
            return true;
        }

        /// <summary>
        /// Writes all the xml data stored in the current instance to a new XML file specified by the given filename.
        /// </summary>
        /// <param name="newFileName"></param>
        /// <returns></returns>
        public bool WriteNewXml(string newFileName)
        {
            // Same as WriteXML but with a target path chosen by the caller; _fileName is left
            // unchanged, so a later WriteXML still writes to the original file.
            if (string.IsNullOrEmpty(newFileName))
                return false;

            if (_xmlDoc == null)
                return false;

            using (System.IO.StreamWriter log = new System.IO.StreamWriter(newFileName, false))
            {
                log.Write(_xmlDoc.InnerXml);
                log.Close();
            }
            return true;
        }

        public void Set_ImportControlSetting(FileImportSetting setting)
        {
            if (_xmlDoc != null)
            {
                if (_xmlDoc.DocumentElement != null)
                {
                    // The setting's underlying integer value is stored as text, so a setting with
                    // value 3 becomes the attribute value "3"; the invariant culture keeps that
                    // text the same under any current culture.
                    String s = ((int)setting).ToString(CultureInfo.InvariantCulture);

                    XmlNodeList nodes = _xmlDoc.DocumentElement.SelectNodes("/MELVENIX_structure_concept_protocol");
                    if (nodes != null && nodes[0].Attributes != null)
                    {
                        // An existing importControlSetting attribute on the root element is
                        // overwritten; otherwise it is created with SetAttribute, so repeated
                        // calls leave a single attribute holding the last value.
                        XmlNode node = nodes[0].Attributes.GetNamedItem("importControlSetting");
                        if (node != null)
                        {
                            node.Value = s;
                        }
                        else
                        {
                            XmlElement slElem = nodes[0] as XmlElement;
                            if (slElem != null)
                                slElem.SetAttribute("importControlSetting", s);
                        }
                    }
                }
            }
        }

        public void Set_ErrorMessages(List<String> errorMessageList)
        {
            // Null or empty lists add nothing, so no empty messages element is ever written.
            if (errorMessageList == null)
                return;
            if (errorMessageList.Count <= 0)
                return;

            XmlNodeList nodes = _xmlDoc?.DocumentElement?.SelectNodes("/MELVENIX_structure_concept_protocol");
            if (nodes == null)
                return;

            // Each call appends a new messages element under the root element, with one
            // error_message child per string in list order; calling twice gives two messages
            // elements.
            var node = _xmlDoc.CreateElement("messages");
            nodes[0].AppendChild(node);
            foreach (String msg in errorMessageList)
            {
                String storedMsg = msg;
                // Long messages are shortened before being stored, so one oversized message cannot
                // bloat the attribute in the saved document.
                if (storedMsg.Length > 512)
                    storedMsg = storedMsg.Substring(0, 511);

                var child = _xmlDoc.CreateElement("error_message");
                node.AppendChild(child);
                var elem = child as XmlElement;
                elem.SetAttribute("message", storedMsg);
            }
        }

        public R3DBSection GetSection(String name)
        {
            R3DBSection section = null;
            // Returns null for an unknown name; as with any Dictionary lookup, a null name throws
            // ArgumentNullException.
            _sectionsNameDic.TryGetValue(name, out section);
            return section;
        }

        /// <summary>
        /// Returns the <see cref="R3DBMaterial"/> with the specified name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public R3DBMaterial GetMaterial(String name)
        {
            R3DBMaterial material = null;
            // Returns null for an unknown material name, and throws ArgumentNullException for a
            // null name.
            _materialsNameDic.TryGetValue(name, out material);
            return material;
        }

        /// <summary>
        /// Returns the <see cref="R3DBJoint"/> for the given position,
        /// or NULL if no joint exists for the given position.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public R3DBJoint GetJoint(Vector position)
        {
            // A null position returns null before any coordinate key is built.
            if (position == null)
                return null;

            R3DBJoint joint = null;
            // The match is by coordinate string, so a position finds a joint only when
            // VectorCoordinateString produces exactly the same text as for the stored joint; where
            // two joints share a position this returns the first one registered.
            _jointsCoordDic.TryGetValue(R3DBUtils.VectorCoordinateString(position), out joint);
            return joint;
        }

        /// <summary>
        /// Returns the <see cref="R3DBJoint"/> with the specified name,
        /// or NULL if no joint exists with the given name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public R3DBJoint GetJoint(string name)
        {
            R3DBJoint joint = null;
            // Returns null for an unknown joint name.
            _jointsNameDic.TryGetValue(name, out joint);
            return joint;
        }

        /// <summary>
        /// Returns a list of all <see cref="R3DBBeam"/> in the model.
        /// </summary>
        /// <returns></returns>
        public List<R3DBBeam> GetBeams()
        {
            // Returns a new list, so the caller can add or remove entries without changing the
            // model; the beam objects in it are the model's own.
            List<R3DBBeam> beams = new List<R3DBBeam>();
            beams.AddRange(_beams);
            return beams;
        }

        /// <summary>
        /// Returns a list of <see cref="R3DBBeam"/> for the given description.
        /// </summary>
        /// <param name="description"></param>
        /// <returns></returns>
        public List<R3DBBeam> GetBeams(string description)
        {
            List<R3DBBeam> beams = null;
            // When the description is known, the list returned is the one stored in the index, so
            // changing it changes the model's grouping; an unknown description gives a new empty
            // list that is not stored.
            if (!_beamsDescrDic.TryGetValue(description, out beams))
                beams = new List<R3DBBeam>();
            return beams;
        }


        /// <summary>
        /// Returns a list of <see cref="R3DBBeam"/> for the given position code.
        /// </summary>
        /// <param name="positionCode"></param>
        /// <returns></returns>
        public List<R3DBBeam> GetBeams(int positionCode)
        {
            // Linear scan over every beam on each call; there is no index by position code.
            return _beams.Where(beam => beam.PositionCode == positionCode).ToList();
        }

        /// <summary>
        /// Find all beams from the given beam list that pass through the given join position.
        /// </summary>
        /// <param name="beams"></param>
        /// <param name="position"></param>
        /// <returns></returns>
        public List<R3DBBeam> GetBeams(List<R3DBBeam> beams, Vector position)
        {
            // Finds beams ending at the position through the end-node index and keeps only those
            // also in the given list, in index order. Beams never registered through
            // UpdateBeamRelationDictionaries cannot be found here, and a null position or a
            // position with no beam ending there gives an empty list.
            List<R3DBBeam> foundBeams = new List<R3DBBeam>();

            if (position == null)
                return foundBeams;

            string pKey = R3DBUtils.VectorCoordinateString(position);
            List<R3DBBeam> beamsAtPos;
            if (_beamsConnectedToNodeDic.TryGetValue(pKey, out beamsAtPos))
            {
                foreach (R3DBBeam beam in beamsAtPos)
                {
                    if (beams.Contains(beam))
                        foundBeams.Add(beam);
                }
            }

            return foundBeams;
        }

        /// <summary>
        /// Returns the <see cref="R3DBBeam"/> with the specified name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public R3DBBeam GetBeam(string name)
        {
            R3DBBeam beam = null;
            _beamsNameDic.TryGetValue(name, out beam);
            return beam;
        }

        /// <summary>
        /// Returns a list of chains of longitudinal beams. Each list in the return value is a chain of beams where the beams are connected.
        /// </summary>
        /// <param name="beams"></param>
        /// <returns></returns>
        public List<List<R3DBBeam>> GetLongitudinalBeamChains(List<R3DBBeam> beams)
        {
            // Groups the longitudinal beams of the given list into chains connected end to end,
            // then sorts each chain by the x coordinate of its beam midpoints. Null or empty input
            // gives an empty result, and a beam with no connected neighbour forms a chain of its
            // own.
            List<List<R3DBBeam>> beamChains = new List<List<R3DBBeam>>();

            if (beams == null)
                return beamChains;
            if (beams.Count <= 0)
                return beamChains;

            // Only check longitudinal beams
            List<R3DBBeam> beamsClone = new List<R3DBBeam>();
            // The working list is consumed as beams are placed in chains, so the caller's list is
            // left untouched and each beam lands in exactly one chain.
            foreach (R3DBBeam beam in beams)
            {
                if (beam.IsLongitudinal)
                    beamsClone.Add(beam);
            }

            // The counter counts walking steps across all chains together; once it reaches 10000
            // no new chain is started, and any beams still unplaced are left out of the result.
            int counter = 0;
            while (beamsClone.Count > 0 && counter < 10000)
            {
                List<R3DBBeam> beamChain = new List<R3DBBeam>();
                beamChains.Add(beamChain);

                // The first unplaced beam seeds a new chain, and its two end nodes become the two
                // fronts that are walked outward in opposite directions.
                beamChain.Add(beamsClone[0]);
                beamsClone.RemoveAt(0);
                Vector pos1 = beamChain[0].Node1;
                Vector pos2 = beamChain[0].Node2;

                // Each pass extends each open front by at most one beam. A front closes when no
                // unplaced beam ends at it, so every pass either removes a beam or closes a front,
                // and the loop ends.
                while (pos1 != null || pos2 != null)
                {
                    counter++;

                    if (pos1 != null)
                    {
                        List<R3DBBeam> bms = GetBeams(beamsClone, pos1);
                        if (bms.Count > 0)
                        {
                            // Where several unplaced beams end at the same node, only the first
                            // one found is taken; the others start or join chains later.
                            R3DBBeam bm = bms[0];
                            beamChain.Add(bm);
                            beamsClone.Remove(bm);

                            // The walk continues from the far end of the beam just taken. Example:
                            // beams A (0,0,0)-(1,0,0), B (1,0,0)-(2,0,0) and C (2,0,0)-(3,0,0),
                            // given in the order B, A, C: B seeds the chain, front 1 at (1,0,0)
                            // picks A and moves to A.Node1 (0,0,0), front 2 at (2,0,0) picks C and
                            // moves to (3,0,0), and the next pass finds nothing, giving [B, A, C].
                            if (bm.IsNode1(pos1))
                                pos1 = bm.Node2;
                            else
                                pos1 = bm.Node1;
                        }
                        else
                        {
                            pos1 = null;
                        }
                    }

                    // The second front is handled in the same pass, so a chain grows from both
                    // ends of the seed beam at once.
                    if (pos2 != null)
                    {
                        List<R3DBBeam> bms = GetBeams(beamsClone, pos2);
                        if (bms.Count > 0)
                        {
                            R3DBBeam bm = bms[0];
                            beamChain.Add(bm);
                            beamsClone.Remove(bm);

                            if (bm.IsNode1(pos2))
                                pos2 = bm.Node2;
                            else
                                pos2 = bm.Node1;
                        }
                        else
                        {
                            pos2 = null;
                        }
                    }
                }

                //Sort longitudinal beams
                for (int i = 0; i < beamChain.Count - 1; i++)
                    for (int j = i + 1; j < beamChain.Count; j++)
                    {
                        // Exchange sort by midpoint x, ascending: a later beam with a smaller
                        // midpoint is swapped forward, so after pass i slot i holds the smallest
                        // remaining one. In the example the midpoints 1.5, 0.5 and 2.5 of [B, A,
                        // C] give [A, B, C].
                        R3DBBeam bm1 = beamChain[i];
                        R3DBBeam bm2 = beamChain[j];

                        Double x1 = (bm1.Node1.x + bm1.Node2.x) / 2;
                        Double x2 = (bm2.Node1.x + bm2.Node2.x) / 2;
                        if (x2 < x1)
                        {
                            beamChain[i] = bm2;
                            beamChain[j] = bm1;
                        }
                    }
            }

            // Chains appear in the order their seed beams had in the filtered input list.
            return beamChains;
        }

        /// <summary>
        /// Returns a list of chains of transverse beams. Each list in the return value is a chain of beams where the beams are connected.
        /// </summary>
        /// <param name="beams"></param>
        /// <returns></returns>
        public List<List<R3DBBeam>> GetTransverseBeamChains(List<R3DBBeam> beams)
        {
            // Same chain walk as for longitudinal beams, but on the beams for which IsLongitudinal
            // is false, and each chain is sorted by the y coordinate of its midpoints.
            List<List<R3DBBeam>> beamChains = new List<List<R3DBBeam>>();

            if (beams == null)
                return beamChains;
            if (beams.Count <= 0)
                return beamChains;

            // Only check transverse beams
            List<R3DBBeam> beamsClone = new List<R3DBBeam>();
            // The working list is a filtered copy, so the caller's list is not changed while beams
            // are consumed.
            foreach (R3DBBeam beam in beams)
            {
                if (!beam.IsLongitudinal)
                    beamsClone.Add(beam);
            }

            // Same shared step cap as in the longitudinal walk: reaching 10000 steps stops new
            // chains, and the remaining beams are left out.
            int counter = 0;
            while (beamsClone.Count > 0 && counter < 10000)
            {
                List<R3DBBeam> beamChain = new List<R3DBBeam>();
                beamChains.Add(beamChain);

                beamChain.Add(beamsClone[0]);
                beamsClone.RemoveAt(0);
                Vector pos1 = beamChain[0].Node1;
                Vector pos2 = beamChain[0].Node2;

                // Each pass adds at most one beam per front or closes that front, so the walk ends
                // once both fronts find no unplaced beam.
                while (pos1 != null || pos2 != null)
                {
                    counter++;

                    if (pos1 != null)
                    {
                        List<R3DBBeam> bms = GetBeams(beamsClone, pos1);
                        if (bms.Count > 0)
                        {
                            R3DBBeam bm = bms[0];
                            beamChain.Add(bm);
                            beamsClone.Remove(bm);

                            // The walk moves to the far end of the matched beam, as in the
                            // longitudinal walk.
                            if (bm.IsNode1(pos1))
                                pos1 = bm.Node2;
                            else
                                pos1 = bm.Node1;
                        }
                        else
                        {
                            pos1 = null;
                        }
                    }

                    if (pos2 != null)
                    {
                        List<R3DBBeam> bms = GetBeams(beamsClone, pos2);
                        if (bms.Count > 0)
                        {
                            R3DBBeam bm = bms[0];
                            beamChain.Add(bm);
                            beamsClone.Remove(bm);

                            if (bm.IsNode1(pos2))
                                pos2 = bm.Node2;
                            else
                                pos2 = bm.Node1;
                        }
                        else
                        {
                            pos2 = null;
                        }
                    }
                }

                //Sort transverse beams
                for (int i = 0; i < beamChain.Count - 1; i++)
                    for (int j = i + 1; j < beamChain.Count; j++)
                    {
                        R3DBBeam bm1 = beamChain[i];
                        R3DBBeam bm2 = beamChain[j];

                        // Example: a beam from y=4 to y=6 has midpoint 5 and is placed before one
                        // from y=6 to y=8 with midpoint 7.
                        Double y1 = (bm1.Node1.y + bm1.Node2.y) / 2;
                        Double y2 = (bm2.Node1.y + bm2.Node2.y) / 2;

                        if (y2 < y1)
                        {
                            beamChain[i] = bm2;
                            beamChain[j] = bm1;
                        }
                    }
            }

            return beamChains;
        }

        /// <summary>
        /// Returns the <see cref="R3DBLoadCase"/> with the specified description.
        /// If no Loadcase exits with that description, a new one is created with that description.
        /// </summary>
        /// <param name="description"></param>
        /// <returns></returns>
        public R3DBLoadCase GetLoadCase(string description)
        {
            // A lookup with a side effect: an unknown description creates an active load case
            // through AddLoadCase, which also appends an XML element when a DOM exists. The result
            // can still be null when the document has no loadcases element.
            R3DBLoadCase loadCase = null;
            if (!_loadCasesDescrDic.TryGetValue(description, out loadCase))
                loadCase = AddLoadCase(description, true);
            return loadCase;
        }

        /// <summary>
        /// Returns a list of all <see cref="R3DBLoadCase"/> in the model.
        /// </summary>
        /// <returns></returns>
        public List<R3DBLoadCase> GetLoadCases()
        {
            List<R3DBLoadCase> loadCases = new List<R3DBLoadCase>();
            // Built from the description index, so only the first load case per description is
            // returned; the list is new, so deleting while looping over it is allowed.
            foreach (KeyValuePair<string, R3DBLoadCase> pair in _loadCasesDescrDic)
            {
                loadCases.Add(pair.Value);
            }
            return loadCases;
        }

        /// <summary>
        /// Returns the <see cref="R3DBResponseCase"/> for the specified LoadCAse Description.
        /// If the model contains no <see cref="R3DBResponseCase"/> for the LoadCase Description given, null is returned.
        /// </summary>
        /// <param name="loadCaseDescription"></param>
        /// <returns></returns>
        public R3DBResponseCase GetResponseCase(string loadCaseDescription)
        {
            R3DBResponseCase rspCase = null;
            // Returns null when no response case refers to that description.
            _responseCasesRefDic.TryGetValue(loadCaseDescription, out rspCase);
            return rspCase;
        }

        /// <summary>
        /// Returns a list of all <see cref="R3DBResponseCase"/> in the model.
        /// </summary>
        /// <returns></returns>
        public List<R3DBResponseCase> GetResponseCases()
        {
            List<R3DBResponseCase> rspCases = new List<R3DBResponseCase>();
            // One entry per load case description reference; later response cases with the same
            // reference are only in _responseCases.
            foreach (KeyValuePair<string, R3DBResponseCase> pair in _responseCasesRefDic)
            {
                rspCases.Add(pair.Value);
            }
            return rspCases;
        }

        /// <summary>
        /// Returns the <see cref="R3DBSupportPoint"/> for the given position,
        /// or NULL if no support point exists for the given position.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public R3DBSupportPoint GetSupportPoint(Vector position)
        {
            // A null position returns null; otherwise the match is by exact coordinate string, as
            // for joints.
            if (position == null)
                return null;

            R3DBSupportPoint sp = null;
            _supportPointsCoordDic.TryGetValue(R3DBUtils.VectorCoordinateString(position), out sp);
            return sp;
        }

        /// <summary>
        /// Returns a list of <see cref="R3DBSupportPoint"/> for the given beams.
        /// </summary>
        /// <param name="beams"></param>
        /// <returns></returns>
        public List<R3DBSupportPoint> GetSupportPoints(List<R3DBBeam> beams)
        {
            // Collects the distinct support points at either end of the given beams, in order of
            // first appearance with Node1 before Node2. Example: two beams meeting at one
            // supported joint give that support point once.
            List<R3DBSupportPoint> supportPoints = new List<R3DBSupportPoint>();

            if (beams == null)
                return supportPoints;

            foreach (R3DBBeam beam in beams)
            {
                R3DBSupportPoint sp1 = GetSupportPoint(beam.Node1);
                R3DBSupportPoint sp2 = GetSupportPoint(beam.Node2);
                if (sp1 != null && !supportPoints.Contains(sp1))
                    supportPoints.Add(sp1);
                if (sp2 != null && !supportPoints.Contains(sp2))
                    supportPoints.Add(sp2);
            }

            return supportPoints;
        }

        /// <summary>
        /// Returns a dictionary where the key is the ElementNo of the beam and the value is a list of <see cref="BucklingPanel"/> for that beam.
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, List<BucklingPanel>> GetBucklingPanels()
        {
            // Returns the model's own dictionary, not a copy, so the caller's changes act on the
            // model directly.
            return _bucklingPanelsDict;
        }

        /// <summary>
        /// Returns a list of all <see cref="BucklingPanel"/> for the given element no.
        /// </summary>
        /// <param name="elementNo"></param>
        /// <returns></returns>
        public List<BucklingPanel> GetBucklingPanels(int elementNo)
        {
            List<BucklingPanel> panels;
            // An unknown element number gives a new empty list that is not stored, so adding to it
            // registers nothing; AddBucklingPanel is the way to add panels.
            if (!_bucklingPanelsDict.TryGetValue(elementNo, out panels))
                panels = new List<BucklingPanel>();
            return panels;
        }

        /// <summary>
        /// Adds a new <see cref="R3DBJoint"/> with the given position to the model,
        /// unless a <see cref="R3DBJoint"/> with the same position already exists in the model.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public R3DBJoint AddJoint(Vector position)
        {
            // A null position returns null. If a joint is already registered at the position it is
            // returned unchanged and nothing new is created.
            if (position == null)
                return null;

            R3DBJoint joint = GetJoint(position);
            if (joint == null)
            {
                // Example: with joints named Joint1, Joint7 and NodeA the next index is 8, so the
                // new joint is named Joint8.
                int freeIndexValue = GetNextJointIndex();

                string name = "Joint" + freeIndexValue;

                if (_xmlDoc != null)
                {
                    if (_xmlDoc.DocumentElement != null)
                    {
                        // When the DOM has a structures element, each new joint gets its own new
                        // structure element holding one new frame_joint element, and the joint
                        // object wraps that element; its Name and Position are then set through
                        // its properties.
                        XmlNode node = _xmlDoc.DocumentElement.SelectSingleNode("/MELVENIX_structure_concept_protocol/model/structure_domain/structures");
                        if (node != null && node.OwnerDocument != null)
                        {
                            var xmlstructureNode = node.OwnerDocument.CreateElement("structure");
                            node.AppendChild(xmlstructureNode);

                            if (xmlstructureNode.OwnerDocument != null)
                            {
                                var xmlnewNode = xmlstructureNode.OwnerDocument.CreateElement("frame_joint");
                                xmlstructureNode.AppendChild(xmlnewNode);

                                joint = new R3DBJoint(xmlnewNode, this);
                                joint.Name = name;
                                joint.Position = position;
                            }
                        }
                    }
                }

                // Falls back to a joint with no XML element when there is no document or no
                // structures element.
                if (joint == null)
                    joint = new R3DBJoint(name, position);

                // The joint is registered directly in all three places. Its position is free,
                // because GetJoint returned null above, and its name is one past the largest
                // JointN number in the name index.
                _joints.Add(joint);
                _jointsNameDic.Add(joint.Name, joint);
                _jointsCoordDic.Add(R3DBUtils.VectorCoordinateString(joint.Position), joint);
            }

            return joint;
        }

        // Returns one more than the largest joint postfix number used in the model.
        // A joint's name has a postfix number if the joint's name has a prefix = "Joint" and the rest of the
        // name is a string that can be converted to an integer. E.g "Joint1" prefix="Joint" and postfix="1".
        private int GetNextJointIndex()
        {
            // With no matching names the result is 1, so the first generated joint is Joint1.
            // "Joint" on its own fails the length check, and a name like "Joint-3" parses to -3,
            // which the starting value of 0 outweighs in Math.Max.
            int largestPostfix = 0;
            foreach (KeyValuePair<string, R3DBJoint> pair in _jointsNameDic)
            {
                string name = pair.Key;
                if (name.StartsWith("Joint", StringComparison.Ordinal) && name.Length > 5)
                {
                    string number = name.Substring(5);
                    int postfix = 0;
                    if (Int32.TryParse(number, out postfix))
                    {
                        largestPostfix = Math.Max(largestPostfix, postfix);
                    }
                }
            }

            // Now find the next free postfix index
            int freeIndexValue = largestPostfix + 1;
            
            return freeIndexValue;
        }

        /// <summary>
        /// Adds a <see cref="R3DBLoadCase"/> to the model with the given description and with IsActive set to the given value.
        /// </summary>
        /// <param name="description"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public R3DBLoadCase AddLoadCase(string description, bool isActive)
        {
            // Starting at -1 makes an empty model produce LoadCase0; otherwise the index is one
            // past the largest NameIndex in the description index. Example: load cases with
            // NameIndex 0 and 4 give LoadCase5.
            int freeIndexValue = -1;
            string name;
            R3DBLoadCase loadCase;

            foreach (KeyValuePair<string, R3DBLoadCase> pair in _loadCasesDescrDic)
            {
                freeIndexValue = Math.Max(freeIndexValue, pair.Value.NameIndex);
            }

            // Now find the next free postfix index
            freeIndexValue++;

            name = "LoadCase" + freeIndexValue;

            if (_xmlDoc != null)
            {
                if (_xmlDoc.DocumentElement != null)
                {
                    // A document without a loadcases element makes this return null without adding
                    // anything, while having no document at all produces a load case with no XML
                    // element.
                    XmlNode node = _xmlDoc.DocumentElement.SelectSingleNode("/MELVENIX_structure_concept_protocol/model/loadcases");
                    if (node == null) 
                        return null;
                    if (node.OwnerDocument == null) 
                        return null;

                    var xmlnewNode = node.OwnerDocument.CreateElement("loadcase");
                    node.AppendChild(xmlnewNode);

                    // The new loadcase element is appended first; the load case object then sets
                    // its name, description and active flag through its properties.
                    loadCase = new R3DBLoadCase(xmlnewNode, this);
                    loadCase.Name = "LoadCase" + freeIndexValue;
                    loadCase.Description = description;
                    loadCase.IsActive = isActive;
                }
                else
                {
                    loadCase = new R3DBLoadCase(this, name, description, isActive, null, null, null);
                }
            }
            else
            {
                loadCase = new R3DBLoadCase(this, name, description, isActive, null, null, null);
            }

            _loadCases.Add(loadCase);
            // Add throws when the description is already registered; GetLoadCase checks first, but
            // a direct caller must pass a description not yet in use.
            _loadCasesDescrDic.Add(description, loadCase);

            return loadCase;
        }

        /// <summary>
        /// Adds the given <see cref="BucklingPanel"/> to the model.
        /// </summary>
        /// <param name="bucklingPanel"></param>
        public void AddBucklingPanel(BucklingPanel bucklingPanel)
        {
            List<BucklingPanel> panels;
            // Panels are grouped by the ElementNo of their beam, and the list for an element is
            // created when its first panel arrives.
            if (_bucklingPanelsDict.TryGetValue(bucklingPanel.Beam.ElementNo, out panels))
            {
                panels.Add(bucklingPanel);
            }
            else
            {
                panels = new List<BucklingPanel>();
                panels.Add(bucklingPanel);
                _bucklingPanelsDict.Add(bucklingPanel.Beam.ElementNo, panels);
            }
        }

        /// <summary>
        /// Deletes the <see cref="R3DBBeam"/> with the specified name from model.
        /// </summary>
        /// <param name="name"></param>
        public void DeleteBeam(string name)
        {
            R3DBBeam beam;
            // Unknown names are ignored. The beam leaves the name index, its description list and
            // the main list, and then removes its own XML element through RemoveFromDOM.
            if (_beamsNameDic.TryGetValue(name, out beam))
            {
                _beamsNameDic.Remove(name);

                List<R3DBBeam> beams;
                if (_beamsDescrDic.TryGetValue(beam.Description, out beams))
                {
                    if (beams.Contains(beam))
                        beams.Remove(beam);
                }

                _beams.Remove(beam);
                beam.RemoveFromDOM();
            }
        }

        /// <summary>
        /// Deletes the given <see cref="R3DBBeam"/> from the model.
        /// </summary>
        /// <param name="beam"></param>
        public void DeleteBeam(R3DBBeam beam)
        {
            if (beam == null)
                return;

            // A null beam is ignored; otherwise deletion goes through the name, so the object
            // removed is the one registered under that name.
            DeleteBeam(beam.Name);
        }

        /// <summary>
        /// Deletes all beams from the model.
        /// </summary>
        public void DeleteBeams()
        {
            // Loops over a copy because DeleteBeam removes from _beams, and changing a List while
            // a foreach runs over it throws InvalidOperationException.
            List<R3DBBeam> beams = new List<R3DBBeam>(_beams);
            foreach (R3DBBeam beam in beams)
            {
                DeleteBeam(beam);
            }
        }

        /// <summary>
        /// Deletes the <see cref="R3DBSupportPoint"/> with the specified name from model.
        /// </summary>
        /// <param name="name"></param>
        public void DeleteSupportPoint(string name)
        {
            R3DBSupportPoint supportPoint;
            // Unknown names are ignored. The support point leaves both of its indices and the main
            // list, and then removes its XML element.
            if (_supportPointsNameDic.TryGetValue(name, out supportPoint))
            {
                _supportPointsNameDic.Remove(name);
                _supportPointsCoordDic.Remove(R3DBUtils.VectorCoordinateString(supportPoint.Position));
                _supportPoints.Remove(supportPoint);
                supportPoint.RemoveFromDOM();
            }
        }

        /// <summary>
        /// Deletes the given <see cref="R3DBSupportPoint"/> from the model.
        /// </summary>
        /// <param name="supportPoint"></param>
        public void DeleteSupportPoint(R3DBSupportPoint supportPoint)
        {
            if (supportPoint == null)
                return;

            // A null support point is ignored; deletion goes through the name.
            DeleteSupportPoint(supportPoint.Name);
        }

        /// <summary>
        /// Deletes all support points from the model.
        /// </summary>
        public void DeleteSupportPoints()
        {
            // The copy is needed for the same reason as in DeleteBeams: each deletion shrinks
            // _supportPoints during the loop.
            List<R3DBSupportPoint> sps = new List<R3DBSupportPoint>(_supportPoints);
            foreach (R3DBSupportPoint sp in sps)
            {
                DeleteSupportPoint(sp);
            }
        }

        /// <summary>
        /// Deletes the <see cref="R3DBSection"/> with the specified name from model.
        /// </summary>
        /// <param name="name"></param>
        public void DeleteSection(string name)
        {
            R3DBSection section;
            // Unknown names are ignored; the section leaves the name index, removes its XML
            // element, and is then taken out of the main list.
            if (_sectionsNameDic.TryGetValue(name, out section))
            {
                _sectionsNameDic.Remove(name);
                section.RemoveFromDOM();
                _sections.Remove(section);
            }
        }

        /// <summary>
        /// Deletes the given <see cref="R3DBSection"/> from the model.
        /// </summary>
        /// <param name="section"></param>
        public void DeleteSection(R3DBSection section)
        {
            if (section == null)
                return;

            DeleteSection(section.Name);
        }

        /// <summary>
        /// Deletes all sections from the model.
        /// </summary>
        public void DeleteSections()
        {
            // The copy lets DeleteSection shrink _sections while this loop runs.
            List<R3DBSection> sections = new List<R3DBSection>(_sections);
            foreach (var section in sections)
            {
                DeleteSection(section);
            }
        }

        /// <summary>
        /// Deletes the <see cref="R3DBMaterial"/> with the specified name from model.
        /// </summary>
        /// <param name="name"></param>
        public void DeleteMaterial(string name)
        {
            R3DBMaterial material;
            // Unknown names are ignored; the material leaves the name index, removes its XML
            // element, and is then taken out of the main list.
            if (_materialsNameDic.TryGetValue(name, out material))
            {
                _materialsNameDic.Remove(name);
                material.RemoveFromDOM();
                _materials.Remove(material);
            }
        }

        /// <summary>
        /// Deletes the given <see cref="R3DBMaterial"/> from the model.
        /// </summary>
        /// <param name="material"></param>
        public void DeleteMaterial(R3DBMaterial material)
        {
            if (material == null)
                return;

            DeleteMaterial(material.Name);
        }

        /// <summary>
        /// Deletes all materials from the model.
        /// </summary>
        public void DeleteMaterials()
        {
            // The copy lets DeleteMaterial shrink _materials while this loop runs.
            List<R3DBMaterial> materials = new List<R3DBMaterial>(_materials);
            foreach (var material in materials)
            {
                DeleteMaterial(material);
            }
        }

        /// <summary>
        /// Deletes the <see cref="R3DBLoadCase"/> with the specified name from model.
        /// </summary>
        /// <param name="description"></param>
        public void DeleteLoadCase(string description)
        {
            R3DBLoadCase loadCase;
            // The key is the load case description; unknown descriptions are ignored.
            if (_loadCasesDescrDic.TryGetValue(description, out loadCase))
            {
                _loadCasesDescrDic.Remove(description);
                _loadCases.Remove(loadCase);
                loadCase.RemoveFromDOM();
            }
        }

        /// <summary>
        /// Deletes the given <see cref="R3DBLoadCase"/> from the model.
        /// </summary>
        /// <param name="lc"></param>
        public void DeleteLoadCase(R3DBLoadCase lc)
        {
            if (lc == null)
                return;

            // A null load case is ignored; deletion goes through its description.
            DeleteLoadCase(lc.Description);
        }

        /// <summary>
        /// Deletes all load cases from the model.
        /// </summary>
        public void DeletLoadCases()
        {
            // GetLoadCases returns a new list built from the description index, so deleting during
            // the loop is allowed, and each load case reachable by description is removed.
            List<R3DBLoadCase> cases = GetLoadCases();
            foreach (var lc in cases)
            {
                DeleteLoadCase(lc);
            }
        }

    }
}
