namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>Provides an interface for the serialization service.</summary>
    public interface ISerializationService
    {
        #region Public Methods and Operators

        /// <summary>Desrializes a concept instance from the given stream with the specified format.</summary>
        /// <param name="stream">The stream. </param>
        /// <param name="format">The format.</param>
        /// <returns>The deserialized concept.</returns>
        IConcept Deserialize(Stream stream, SerializationFormat format);

        /// <summary>Registers any concept types in the given assembly.</summary>
        /// <param name="assembly">The assembly.</param>
        void RegisterConceptTypes(Assembly assembly);

        /// <summary>Registers the specified property value types.</summary>
        /// <param name="types">The types. </param>
        void RegisterTypes(params Type[] types);

        /// <summary>Serializes a concept instance to a given stream with the specified format.</summary>
        /// <param name="instance">The concept instance. </param>
        /// <param name="stream">The stream. </param>
        /// <param name="format">The format.</param>
        void Serialize(IConcept instance, Stream stream, SerializationFormat format);

        #endregion
    }
}
