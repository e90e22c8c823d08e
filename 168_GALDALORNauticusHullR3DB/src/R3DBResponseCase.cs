/*
 * Holds one response case: the beam responses of a load case, keyed by beam reference, either
 * parsed from an XML node or supplied directly. The XML constructor builds the dictionary once
 * from the node's beam_response children. The load case references are re-read from the node's
 * attributes on every access. The value constructor keeps everything in memory with no node, so
 * RemoveFromDOM does nothing for such cases.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    /// <summary>
    /// Values and boundary conditions as specified in the XML model
    /// </summary>
    public class R3DBResponseCase
    {
        readonly private XmlNode _xmlNode;     // Reference to the xml node corresponding to this response case
        private R3DBModel _model;        // Reference to the model to which this loadcase belongs
        private Dictionary<string, R3DBBeamResponse> _beamResponsesDic;

        /// <summary>
        /// Beam responses are parsed eagerly here; two beam_response children with the same BeamRef
        /// make Dictionary.Add throw an ArgumentException.
        /// </summary>
        public R3DBResponseCase(XmlNode xmlNode, R3DBModel model)
        {
            _xmlNode = xmlNode;
            _model = model;
            CreateBeamResponsesDictionary();
        }

        /// <summary>
        /// A detached case returns these strings as given, because the getters only consult the
        /// node when it is not null.
        /// </summary>
        public R3DBResponseCase(string loadCaseRef, string loadCaseDescriptionRef, IEnumerable<R3DBBeamResponse> beamResponses)
        {
            _xmlNode = null;
            _model= null;

            _loadCaseRef = loadCaseRef;
            _loadCaseDescriptionRef = loadCaseDescriptionRef;

            _beamResponsesDic = new Dictionary<string, R3DBBeamResponse>();

            // Duplicate BeamRef values in beamResponses throw here, as in the XML path.
            foreach (R3DBBeamResponse resp in beamResponses)
            {
                _beamResponsesDic.Add(resp.BeamRef, resp);
            }
        }

        private string _loadCaseRef = "";
        public string LoadCaseRef
        {
            get
            {
                // With a node, the attribute is read fresh on each call, and a missing
                // loadcase_ref yields an empty string that overwrites any cached value.
                if (_xmlNode != null && _xmlNode.Attributes != null)
                {
                    _loadCaseRef = "";
                    XmlNode lclNode = _xmlNode.Attributes.GetNamedItem("loadcase_ref");
                    if (lclNode != null)
                    {
                        _loadCaseRef = lclNode.Value;
                    }
                }
                return _loadCaseRef;
            }
        }

        private string _loadCaseDescriptionRef = "";
        public string LoadCaseDescriptionRef
        {
            get
            {
                if (_xmlNode != null && _xmlNode.Attributes != null)
                {
                    _loadCaseDescriptionRef = "";
                    XmlNode lclNode = _xmlNode.Attributes.GetNamedItem("loadcase_description_ref");
                    if (lclNode != null)
                    {
                        _loadCaseDescriptionRef = lclNode.Value;
                    }
                }
                return _loadCaseDescriptionRef;
            }
        }

        private void CreateBeamResponsesDictionary()
        {
            _beamResponsesDic = new Dictionary<string, R3DBBeamResponse>();
            XmlNodeList beamResponsesNodes = _xmlNode.SelectNodes("beam_response");
            if (beamResponsesNodes != null)
            {
                foreach (XmlNode beamResponsesNode in beamResponsesNodes)
                {
                    R3DBBeamResponse beamResponseNode = new R3DBBeamResponse(beamResponsesNode, this);
                    _beamResponsesDic.Add(beamResponseNode.BeamRef, beamResponseNode);
                }
            }
        }

        /// <summary>
        /// Copies the values into a new list on each call, so callers may change the list without
        /// changing this case.
        /// </summary>
        public List<R3DBBeamResponse> GetBeamResponses()
        {
            return _beamResponsesDic.Values.ToList();
        }

        /// <summary>
        /// Returns null when no response has this reference; the lookup uses the dictionary's
        /// default string comparison, which is exact and case-sensitive.
        /// </summary>
        public R3DBBeamResponse GetBeamResponse(string beamRef)
        {
            R3DBBeamResponse beamResponse = null;
            _beamResponsesDic.TryGetValue(beamRef, out beamResponse);
            return beamResponse;
        }

        /// <summary>
        /// Only detaches the node from its parent; the parsed beam responses stay in the dictionary
        /// and remain reachable through this object.
        /// </summary>
        public void RemoveFromDOM()
        {
            if (_xmlNode == null || _xmlNode.ParentNode == null)
                return;

            _xmlNode.ParentNode.RemoveChild(_xmlNode);
        }
    }
}
