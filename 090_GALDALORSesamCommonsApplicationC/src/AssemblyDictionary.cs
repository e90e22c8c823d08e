using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Represents a dictionary of <see cref="TypeDictionary"/>.
    /// Serves as a wrapper for <see cref="TypeDictionary"/> to be serialized. 
    /// </summary>
    [XmlInclude(typeof(TypeDictionary))]

    public class AssemblyDictionary
    {
        /// <summary>
        /// One serializer for the type, made once and shared; the namespace given must match the
        /// one in the files it reads.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(AssemblyDictionary), "http://www.vendor.example/software/2012/Sesam/Localization");
        /// <summary>
        /// Built lazily from TypeDictionaries on first access, then kept in step by Get. Items
        /// added to TypeDictionaries directly afterwards are not indexed.
        /// </summary>
        private Dictionary<string, TypeDictionary> typeMap;

        public AssemblyDictionary()
        {
            TypeDictionaries = new Collection<TypeDictionary>();
        }

        /// <summary>
        /// A list of <see cref="TypeDictionary"/>
        /// </summary>
        [XmlElement("TypeDictionary")]
        public Collection<TypeDictionary> TypeDictionaries { get; set; }

        /// <summary>
        /// Private, so the serializer never sees it.
        /// </summary>
        [XmlIgnore]
        private Dictionary<string, TypeDictionary> TypeMap
        {
            get
            {
                if (typeMap == null)
                {
                    CreateDictionary();
                }
                return typeMap;
            }
        }

        /// <summary>
        /// Deserializes <see cref="AssemblyDictionary"/> from a <see cref="Stream"/> object.
        /// </summary>
        /// <param name="stream"> Stream that contains serialized <see cref="AssemblyDictionary"/>. </param>
        /// <returns> <see cref="AssemblyDictionary"/> that was serialized. </returns>
        public static AssemblyDictionary Deserialize(Stream stream)
        {
            // Returns null if the root element is not an AssemblyDictionary.
            return Serializer.Deserialize(stream) as AssemblyDictionary;
        }

        /// <summary>
        /// Gets a <see cref="TypeDictionary"/> if exists by type name.
        /// Creates new <see cref="TypeDictionary"/> if needed. 
        /// </summary>
        /// <param name="typeName"> Type name of <see cref="TypeDictionary"/> to look for. </param>
        /// <param name="createIfNotFound"> If set to <c>true</c> and the <see cref="TypeDictionary"/> was not found, <br/>
        /// creates a new <see cref="TypeDictionary"/> and adds it to the <see cref="TypeDictionaries"/> and TypeMap. </param>
        /// <returns> <see cref="TypeDictionary"/> if needed for the specified type name.</returns>
        public TypeDictionary Get(string typeName, bool createIfNotFound = true)
        {
            TypeDictionary dictionary;

            // Lookups are case-sensitive because the map uses the default string comparer.
            if (!TypeMap.TryGetValue(typeName, out dictionary))
            {
                if (createIfNotFound)
                {
                    dictionary = new TypeDictionary(typeName);
                    // A new dictionary is added to both the collection and the map, so it is
                    // serialized and found next time.
                    TypeDictionaries.Add(dictionary);
                    TypeMap.Add(typeName, dictionary);
                    return dictionary;
                }

                return null;
            }

            return dictionary;
        }

        /// <summary>
        /// Serializes the <see cref="AssemblyDictionary"/> using the specified <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream"> Stream to serialize the <see cref="AssemblyDictionary"/>. </param>
        public void Serialize(Stream stream)
        {
            Serializer.Serialize(stream, this);
        }

        /// <summary>
        /// Creates a <see cref="Dictionary{TKey, TValue}"/> that maps <see cref="TypeDictionary"/> type names to their instances in the <see cref="TypeDictionaries"/> collection.
        /// </summary>
        private void CreateDictionary()
        {
            typeMap = new Dictionary<string, TypeDictionary>();
            foreach (TypeDictionary dictionary in TypeDictionaries)
            {
                // Two entries for one type in the collection make the first lookup throw.
                if (typeMap.ContainsKey(dictionary.Type))
                {
                    throw new InvalidOperationException("Duplicate keys found for " + dictionary.Type);
                }

                typeMap.Add(dictionary.Type, dictionary);
            }
        }
    }
}
