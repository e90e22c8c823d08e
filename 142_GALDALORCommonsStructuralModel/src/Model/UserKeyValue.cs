/*
 * A value type pairing a StiffenerSpanOverrideables key with a double. XmlSerializer writes both
 * as attributes rather than child elements.
 */
using System.Xml.Serialization;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public struct UserKeyValue
    {
        public UserKeyValue(StiffenerSpanOverrideables key, double val)
        {
            Key = key;
            Value = val;
        }

        [XmlAttribute]
        public StiffenerSpanOverrideables Key { get; set; }

        [XmlAttribute]
        public double Value { get; set; }
    }
}
