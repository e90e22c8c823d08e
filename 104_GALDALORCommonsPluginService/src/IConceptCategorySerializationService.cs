using System;
using System.IO;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// Interface implemented by a service that will serialize and deserialize ViewModels for
    /// different IConceptCategory's.
    /// </summary>
    public interface IConceptCategorySerializationService
    {
        /// <summary>
        /// Register a new serialization provider for a given type of concept category.
        /// </summary>
        void RegisterSerializer(Type conceptCategoryType, IConceptCategorySerializer serializer);
        /// <summary>
        /// Deserialize a concept category from a stream.
        /// </summary>
        /// <typeparam name="T">The type of concept category to deserialize.</typeparam>
        /// <param name="stream">The stream where the view model is saved in.</param>
        /// <returns>An instance of IConceptCategory.</returns>
        T Deserialize<T>(Stream stream) where T : class, IConceptCategory;
        /// <summary>
        /// Deserialize a concept category from a stream.
        /// </summary>
        /// <param name="type">The type of concept category to deserialize.</param>
        /// <param name="stream">The stream where the view model is saved in.</param>
        /// <returns>An instance of IConceptCategory.</returns>
        IConceptCategory Deserialize(Type type, Stream stream);

        /// <summary>
        /// Determine if there exist a serializer for the given concept category type.
        /// </summary>
        /// <param name="type">The type of concept category to determine if we have a serializer for.</param>
        /// <returns>Whether or not a serializer exist for the given concept category type.</returns>
        bool HasSerializer(Type type);
    }
}
