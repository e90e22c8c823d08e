/*
 * Converts the four XML-visible properties of a MANMassElasticFile to and from the Properties
 * column string. The private constructor means the lazily created Serializer instance is the only
 * one.
 */
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class MANMassElasticPropertyParser : IXmlParser<MANMassElasticFile>
    {
        private MANMassElasticPropertyParser()
        {
            _serializer = new XmlSerializer(typeof(MANMassElasticFile));
        }

        private XmlSerializer _serializer;
        private static MANMassElasticPropertyParser parser;
        public static IXmlParser<MANMassElasticFile> Serializer => parser ?? (parser = new MANMassElasticPropertyParser());

        public string Serialize(MANMassElasticFile obj)
        {
            var stream = new MemoryStream();
            _serializer.Serialize(stream, obj);
            // Without rewinding, ReadToEnd would start after the written XML and return nothing.
            stream.Position = 0;
            return new StreamReader(stream).ReadToEnd();
        }

        public bool Deserialize(MANMassElasticFile obj, string content)
        {
            var stream = new MemoryStream(Encoding.UTF8.GetBytes(content));
            // Only the XML-backed fields are copied, leaving obj's ID and column values intact;
            // false means obj was not changed.
            var assignee = _serializer.Deserialize(stream) as MANMassElasticFile;
            if (assignee != null)
            {
                obj.CrankThrow = assignee.CrankThrow;
                obj.CrankpinBore = assignee.CrankpinBore;
                obj.Cylinders = assignee.Cylinders;
                obj.FiringId = assignee.FiringId;

                return true;
            }

            return false;
        }
    }
}
