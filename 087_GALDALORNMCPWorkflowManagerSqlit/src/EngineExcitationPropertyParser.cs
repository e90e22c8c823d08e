/*
 * Converts the XML-visible properties of an EngineExcitationFile to and from the string kept in
 * the Properties column. One shared instance, created on first access to Serializer, reuses a
 * single XmlSerializer.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class EngineExcitationPropertyParser : IXmlParser<EngineExcitationFile>
    {
        public EngineExcitationPropertyParser()
        {
            _serializer = new XmlSerializer(typeof(EngineExcitationFile));
        }

        private XmlSerializer _serializer;
        private static EngineExcitationPropertyParser parser;
        public static IXmlParser<EngineExcitationFile> Serializer => parser ?? (parser = new EngineExcitationPropertyParser());

        public string Serialize(EngineExcitationFile obj)
        {
            var stream = new MemoryStream();
            _serializer.Serialize(stream, obj);
            // Rewinding is required; otherwise the reader starts at the end of the written XML and
            // returns an empty string.
            stream.Position = 0;
            return new StreamReader(stream).ReadToEnd();
        }

        public bool Deserialize(EngineExcitationFile obj, string content)
        {
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(content));
            // Parsing yields a separate object; only its XML-visible properties are copied so that
            // ID and the column-backed values on obj are kept.
            var assignee = _serializer.Deserialize(stream) as EngineExcitationFile;
            if (assignee != null)
            {
                obj.EngineFamily = assignee.EngineFamily;
                obj.EngineMark = assignee.EngineMark;
                obj.FileNameOriginal = assignee.FileNameOriginal;
                obj.FileTypeOriginal = assignee.FileTypeOriginal;
                obj.FiringType = assignee.FiringType;
                obj.FuelMode = assignee.FuelMode;
                obj.NauticusFile = assignee.NauticusFile;
                obj.IDOriginal = assignee.IDOriginal;

                return true;
            }

            // false leaves obj unchanged.
            return false;
        }
    }
}
