using System.IO;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model
{
    /// <summary>
    /// class to serialize/deserialize of transverse bulkhead part.
    /// </summary>
    public class TransverseBulkheadPartSerializer: IConceptCategorySerializer
    {
        /// <summary>
        /// constructor
        /// </summary>
        public TransverseBulkheadPartSerializer()
        {
        }

        #region IConceptCategorySerializer members
        /// <summary>
        /// Deserialize a transverse bulkhead part
        /// </summary>
        /// <param name="stream">xml file stream</param>
        /// <returns>transverse bulkhead part</returns>
        public IConceptCategory Deserialize(Stream stream)
        {
            // A new serializer is built on each call; the stream is read from its current position
            // and is not closed here.
            XmlSerializer serializer = new XmlSerializer(typeof(TransverseBulkheadPart));
            TransverseBulkheadPart transverseBulkheadPart = (TransverseBulkheadPart)serializer.Deserialize(stream);
            // The back-reference from the model state to its part is not part of the XML, so it is
            // restored by hand after every load.
            transverseBulkheadPart.ModelState.ParentModel = transverseBulkheadPart;
            return transverseBulkheadPart;
        }

        /// <summary>
        /// Serializing a transverse bulkhead part is not supported.
        /// </summary>
        /// <param name="stream">output stream, can either be a file stream or memory stream etc.</param>
        /// <param name="conceptCategory">null, node or category</param>
        public void Serialize(Stream stream, IConceptCategory conceptCategory)
        {
            // Always throws, so any save path that reaches this serializer fails with
            // NotSupportedException.
            throw new System.NotSupportedException("Serializing a transverse bulkhead part is not supported.");
        }
        #endregion
    }
}
