/*
 * Holds key-value settings for one cross-section analysis type in a dictionary. XML serialization
 * sees them as an array of AnalysisProperty pairs, while code reads and writes entries through the
 * string indexer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.StructuralModel.Analyses.Interfaces;

namespace GALDALOR.Commons.StructuralModel.Analyses
{
    [Serializable]
    public sealed class AnalysisProperties : IAnalysisProperties
    {
        private Dictionary<string, object> _properties;

        private AnalysisProperties()
        {
            AnalysisType = CrossSectionAnalysisType.Undefined;
            _properties   = new Dictionary<string, object>();
        }

        public AnalysisProperties(CrossSectionAnalysisType analysisType)
        {
            AnalysisType = analysisType;
            _properties = new Dictionary<string, object>();
        }

        /// <summary>
        /// Serialization can only serialize simple arrays, but not Dictionary
        /// </summary>
        public AnalysisProperty[] Properties
        {
            get
            {
                // Builds a new array on each read, so editing an element of the returned array
                // does not change the stored settings.
                return _properties.Select(b => new AnalysisProperty {Key = b.Key, Value = b.Value}).ToArray();
            }

            set
            {
                // Replaces every stored entry; ToDictionary throws if two pairs share a key.
                _properties = value.ToDictionary(b => b.Key, b => b.Value);
            }
        }

        [XmlIgnore]
        public CrossSectionAnalysisType AnalysisType { get; set; }

        [XmlIgnore]
        public object this[string key]
        {
            get
            {
                // Throws KeyNotFoundException for a missing key, so check ContainsKey first; the
                // setter adds a new entry or overwrites an existing one.
                return _properties[key];
            }
            set
            {
                _properties[key] = value;
            }
        }

        public bool ContainsKey(string key)
        {
            return _properties.ContainsKey(key);
        }

        public IEnumerable<KeyValuePair<string, object>> AsEnumerable()
        {
            return _properties.AsEnumerable();
        }
    }
}
