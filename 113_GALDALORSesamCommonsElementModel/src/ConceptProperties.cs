/*
 * Holds the data read from concept property cards. Attribute sets are maps from attribute type to
 * value, property lists hold ranked selector references, and selectors hold ranked attribute
 * references. Each reference pairs a reference number with a rank.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// Attribute values of a concept property (SPROxxxx cards), keyed by attribute type.
    /// </summary>
    public abstract class ConceptPropertyAttributes
    {
        /// <summary>
        /// Values hands out this dictionary itself, not a copy, so changes made through it are seen
        /// here.
        /// </summary>
        private readonly Dictionary<int, double> values = new Dictionary<int, double>();

        public IDictionary<int, double> Values
        {
            get { return values; }
        }

        public void SetProperty(int attributeType, double value)
        {
            // Indexer assignment, so a repeated attribute type replaces the earlier value instead
            // of throwing.
            values[attributeType] = value;
        }
    }

    /// <summary>SPROHYDR: hydrodynamic property attributes.</summary>
    public class HydrodynamicConceptPropertyAttributes : ConceptPropertyAttributes
    {
    }

    /// <summary>SCONPLIS: the selectors of a concept's property list.</summary>
    internal class ConceptPropertyList
    {
        /// <summary>
        /// Filled in place by other code; the field is readonly but the list's contents are not.
        /// </summary>
        public readonly List<ConceptPropertySelectorRef> selectors = new List<ConceptPropertySelectorRef>();
    }

    /// <summary>SPROSELE: the attribute sets a selector picks.</summary>
    internal class ConceptPropertySelector
    {
        public readonly List<ConceptPropertyAttributeRef> attributes = new List<ConceptPropertyAttributeRef>();
    }

    internal class ConceptPropertySelectorRef
    {
        public ConceptPropertySelectorRef(int referenceNumber, int rank)
        {
            ReferenceNumber = referenceNumber;
            Rank = rank;
        }

        public int ReferenceNumber { get; private set; }

        public int Rank { get; private set; }
    }

    internal class ConceptPropertyAttributeRef
    {
        public ConceptPropertyAttributeRef(int referenceNumber, int rank)
        {
            ReferenceNumber = referenceNumber;
            Rank = rank;
        }

        public int ReferenceNumber { get; private set; }

        public int Rank { get; private set; }
    }
}
