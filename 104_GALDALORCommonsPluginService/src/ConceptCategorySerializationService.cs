/*
 * Keeps one serializer per concept category type and sends each deserialization request to the
 * serializer registered for the requested type. A type must be registered before either
 * Deserialize overload is called for it; otherwise an InvalidOperationException is thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Commons.Plugin.Service.Model;


namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// This service is used for registering concept category serializers
    /// so that user plugins can serialize concept categories into bytestreams
    /// to be stored together with the systems own concept categories
    /// </summary>
    public class ConceptCategorySerializationService : IConceptCategorySerializationService
    {
        /// <summary>
        /// Keyed by the exact Type, so a serializer registered for a base class or interface is not
        /// found when a derived type is requested.
        /// </summary>
        private readonly Dictionary<Type, IConceptCategorySerializer> registeredSerializers = new Dictionary<Type, IConceptCategorySerializer>();

        public void RegisterSerializer(Type conceptCategoryType, IConceptCategorySerializer serializer)
        {
            // The first registration for a type wins: a later serializer for the same type is
            // silently ignored rather than replacing it or throwing.
            if(!registeredSerializers.ContainsKey(conceptCategoryType))
            {
                registeredSerializers.Add(conceptCategoryType, serializer);
            }
        }

        public T Deserialize<T>(Stream stream) where T : class, IConceptCategory
        {
            Type conceptCategoryType = typeof(T);
            if (!registeredSerializers.ContainsKey(conceptCategoryType))
            {
                throw new InvalidOperationException("The specified type is not registered.");
            }
            // The 'as' cast returns null instead of throwing when the serializer produces an
            // object that is not a T.
            return registeredSerializers[conceptCategoryType].Deserialize(stream) as T;
        }

        public IConceptCategory Deserialize(Type type, Stream stream)
        {
            if (!registeredSerializers.ContainsKey(type))
            {
                throw new InvalidOperationException("The specified type is not registered.");
            }
            return registeredSerializers[type].Deserialize(stream);
        }

        public bool HasSerializer(Type type)
        {
            return registeredSerializers.ContainsKey(type);
        }
    }
}
