/*
 * Reads a StructuralPart from an XML stream, links its model state back to that part, and logs the
 * elapsed time.
 */
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Commons.StructuralModelConcept
{
    public class StructuralPartSerializer : IConceptCategorySerializer
    {
        public IConceptCategory Deserialize(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(StructuralPart));
            var stopWatch = Stopwatch.StartNew();
            var body = (StructuralPart)serializer.Deserialize(stream);
            // Points the state back at its owning part; the stopwatch is still running, so this
            // step counts in the logged time.
            body.ModelState.ParentModel = body;
            stopWatch.Stop();
            // Integer division keeps whole seconds only, so 1999 ms prints 1 s.
            Console.WriteLine($"Deserialized 3D model in {stopWatch.ElapsedMilliseconds / 1000} s");
            return body;
        }

        public void Serialize(Stream stream, IConceptCategory conceptCategory)
        {
            throw new NotImplementedException();
        }
    }
}
