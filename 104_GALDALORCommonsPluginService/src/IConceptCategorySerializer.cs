using System.IO;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// Provider bound to one concept category type through
    /// IConceptCategorySerializationService.RegisterSerializer. Its Deserialize must read the
    /// format its own Serialize writes.
    /// </summary>
    public interface IConceptCategorySerializer
    {
        /// <summary>
        /// Deserialize a concept category from a stream.
        /// </summary>
        /// <param name="stream">The stream where the view model is saved in.</param>
        /// <returns>An instance of IConceptCategory.</returns>
        IConceptCategory Deserialize(Stream stream);

        /// <summary>
        /// Serialize a concept category.
        /// </summary>
        /// <param name="stream">The stream where the view model is saved in.</param>
        /// <param name="conceptCategory">The concept category to serialize.</param>
        void Serialize(Stream stream, IConceptCategory conceptCategory);
    }
}
