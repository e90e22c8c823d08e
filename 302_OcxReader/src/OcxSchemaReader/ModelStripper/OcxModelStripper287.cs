using System.Linq;
using System.Xml;
using OcxReader.Interfaces;

namespace OcxReader.OcxSchemaReader.ModelStripper
{
    /// <summary>
    /// Saves a copy of the loaded document with the geometry elements removed: the entities keep their ids, names,
    /// materials, sections and properties.
    /// </summary>
    public class OcxModelStripper287 : IOcxModelStripper
    {
        private readonly IOcxReaderFactory _readerFactory;

        public OcxModelStripper287(IOcxReaderFactory readerFactory)
        {
            _readerFactory = readerFactory;
        }

        protected virtual string[] GeometryElements { get; } =
            { "UnboundedGeometry", "OuterContour", "InnerContour", "LimitedBy", "TraceLine", "ReferenceSurfaces" };

        public void SaveStripped(string filePath)
        {
            _readerFactory.Create<DocumentSource>().Save(filePath, GeometryElements);
        }

        /// <summary>
        /// Hands the stripper the document that the factory's readers share.
        /// </summary>
        public class DocumentSource : OcxSchemaReaderBase
        {
            public DocumentSource(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory readerFactory) : base(dexDocumentContainer, readerFactory)
            {
            }

            public void Save(string filePath, string[] removedElements)
            {
                var copy = (XmlDocument)((XmlDocument)DexDocumentContainer.DexXmlDocument.Node).CloneNode(true);
                foreach (var element in copy.GetElementsByTagName("*").OfType<XmlElement>().Where(x => removedElements.Contains(x.LocalName)).ToList())
                {
                    element.ParentNode.RemoveChild(element);
                }
                copy.Save(filePath);
            }
        }
    }
}
