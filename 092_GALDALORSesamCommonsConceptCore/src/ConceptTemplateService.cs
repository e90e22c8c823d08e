namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System.IO;
    using System.Xml.Serialization;

    using GALDALOR.Sesam.Commons.ApplicationCore;

    using IConceptTemplate = GALDALOR.Sesam.Commons.ApplicationCore.IConceptTemplate;

    public class ConceptTemplateService : IConceptTemplateService
    {
        /// <summary>
        /// One serializer is built per service and reused, since building one for a type is costly.
        /// </summary>
        private readonly XmlSerializer conceptTemplateXmlSerializer = new XmlSerializer(typeof(ConceptTemplate));

        /// <summary>
        /// Import UI template from file
        /// </summary>
        /// <param name="filePath">source file path</param>
        public IConceptTemplate ImportTemplate(string filePath)
        {
            IConceptTemplate t;
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // If the XML deserializes to an object that is not a template, the result is null
                // rather than an exception; invalid XML still throws.
                t = this.conceptTemplateXmlSerializer.Deserialize(stream) as IConceptTemplate;
            }

            return t;
        }

        /// <summary>
        /// Export UI template to file
        /// </summary>
        /// <param name="conceptTemplate">template to be exported</param>
        /// <param name="filePath">target output file path</param>
        public void ExportTemplate(IConceptTemplate conceptTemplate, string filePath)
        {
            // FileMode.Create overwrites any existing file at the path.
            using (var stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                this.conceptTemplateXmlSerializer.Serialize(stream, conceptTemplate);
            }
        }
    }
}
