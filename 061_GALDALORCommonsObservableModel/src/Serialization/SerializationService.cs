/*
 * Chooses a serializer for each call by format. XML text and binary XML both go through
 * XmlObjectSerializer, over a UTF-8 text or a binary XML dictionary writer or reader. JavaScript
 * goes through a new JavaScriptSerializer built from the injected scripting service and script
 * builder. Every call creates a fresh serializer, so no state is shared between calls, and the
 * arguments and format are checked before any I/O.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using GALDALOR.Commons.ObservableModel.Scripting;
namespace GALDALOR.Commons.ObservableModel.Serialization
{
    /// <summary>
    /// Serialization service implementation. Serilization service is responsible for serializing and deserializing
    /// observable objects.
    /// </summary>
    public class SerializationService : ISerializationService
    {
        /// <summary>
        /// Message template used when a format lies outside the accepted range.
        /// </summary>
        private const string InvalidFormat = "Invalid serialization format: {0}";

        private readonly IObjectFactory objectFactory;
        private readonly IScriptingService scriptingService;
        private readonly IScriptBuilder scriptBuilder;

        /// <summary>
        /// Creates new SerializationService instance.
        /// </summary>
        /// <param name="objectFactory">Object factory instance</param>
        /// <param name="scriptingService">Script virtual machine</param>
        /// <param name="scriptBuilder">Script Builder</param>
        public SerializationService(IObjectFactory objectFactory, IScriptingService scriptingService, IScriptBuilder scriptBuilder)
        {
            // The dependencies are stored without null checks; a null one surfaces only when a
            // format that uses it is chosen.
            this.objectFactory = objectFactory;
            this.scriptingService = scriptingService;
            this.scriptBuilder = scriptBuilder;
        }

        /// <summary>
        /// Serialize Scriptable ObservableObject xmlWriter.
        /// </summary>
        /// <param name="observableObject"></param>
        /// <param name="xmlWriter"></param>
        public void Serialize(ObservableObject observableObject, XmlWriter xmlWriter)
        {
            if (observableObject == null)
            {
                throw new ArgumentNullException("observableObject");
            }
            if (xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }

            // Writes to the caller's writer without disposing it.
            var serializer = new XmlObjectSerializer(objectFactory);
            serializer.Serialize(observableObject, xmlWriter);
        }

        /// <summary>
        /// Serialize ObservableObject based on serialization format
        /// </summary>
        /// <param name="observableObject"></param>
        /// <param name="stream"> Stream to be serialized to</param>
        /// <param name="format">Serialization format</param>
        public void Serialize(ObservableObject observableObject, Stream stream, SerializationFormat format)
        {
            if (observableObject == null)
            {
                throw new ArgumentNullException("observableObject");
            }
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            // The format is validated before anything is written, so an out-of-range value leaves
            // the stream untouched.
            CheckSerializationFormat(format);

            switch (format)
            {
                case SerializationFormat.Xml:
                    // The XML writers are disposed at the end of each case, but the false
                    // ownsStream argument keeps the caller's stream open.
                    using (var writer = XmlDictionaryWriter.CreateTextWriter(stream, Encoding.UTF8, false))
                    {
                        var serializer = new XmlObjectSerializer(objectFactory);
                        serializer.Serialize(observableObject, writer);
                    }
                    break;
                case SerializationFormat.Binary:
                    // Binary XML is written with no shared dictionary or session, which matches
                    // the reader created without one.
                    using (var writer = XmlDictionaryWriter.CreateBinaryWriter(stream, null, null, false))
                    {
                        var serializer = new XmlObjectSerializer(objectFactory);
                        serializer.Serialize(observableObject, writer);
                    }
                    break;
                case SerializationFormat.JavaScript:
                    // This path flushes but does not close the stream.
                    var javaScriptSerializer = new JavaScriptSerializer(scriptingService, scriptBuilder);
                    javaScriptSerializer.Serialize(observableObject, stream);
                    break;
                default:
                    break;
            }

        }



        /// <summary>
        /// Deserialize ObservableObject from stream based on serialization format
        /// </summary>
        /// <typeparam name="TObservableObject"></typeparam>
        /// <param name="stream"> Stream to be deserialized from</param>
        /// <param name="format">Serialization format</param>
        /// <returns></returns>
        public TObservableObject Deserialize<TObservableObject>(Stream stream, SerializationFormat format) where TObservableObject : ObservableObject
        {
            // The as cast yields null rather than throwing when the result is of another type or
            // nothing was deserialized.
            return Deserialize(stream, format) as TObservableObject;
        }

        /// <summary>
        /// Deserialize ObservableObject from stream based on serialization format
        /// This overload return the base type which should be used
        /// when we can't have sufficient information about which kind of observable object is desrialized.
        /// </summary>
        /// <param name="stream"> Stream to be deserialized from</param>
        /// <param name="format">Serialization format</param>
        /// <returns></returns>
        public ObservableObject Deserialize(Stream stream, SerializationFormat format)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            CheckSerializationFormat(format);

            switch (format)
            {
                case SerializationFormat.Xml:
                    // Readers use a default XmlDictionaryReaderQuotas instance and are disposed as
                    // the return leaves the using block.
                    using (var reader = XmlDictionaryReader.CreateTextReader(stream, Encoding.UTF8, new XmlDictionaryReaderQuotas(), null))
                    {
                        var serializer = new XmlObjectSerializer(objectFactory);
                        return serializer.Deserialize(reader);
                    }

                case SerializationFormat.Binary:
                    using (var reader = XmlDictionaryReader.CreateBinaryReader(stream, new XmlDictionaryReaderQuotas()))
                    {
                        var serializer = new XmlObjectSerializer(objectFactory);
                        return serializer.Deserialize(reader);
                    }
                case SerializationFormat.JavaScript:
                    var javaScriptSerializer = new JavaScriptSerializer(scriptingService, scriptBuilder);
                    // Runs the stream's script through the scripting service.
                    return javaScriptSerializer.Deserialize(stream);
                default:
                    return null;
            }
        }

        private static void CheckSerializationFormat(SerializationFormat format)
        {
            // Accepts only values from Xml to JavaScript by their underlying numbers, so the check
            // holds only while those two are the enum's ends; an integer cast beyond JavaScript
            // throws InvalidOperationException naming that value.
            if (format < SerializationFormat.Xml || format > SerializationFormat.JavaScript)
            {
                throw new InvalidOperationException(string.Format(InvalidFormat, format));
            }
        }
    }
}
