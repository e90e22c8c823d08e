using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Service responsible for put/get serialized versions of <see cref="IConcept"/>s using WPFs clipboard.
    /// </summary>
    public class ConceptClipboard
    {
        private readonly IClipboardService clipboardService;
        private readonly ISerializationService serializationService;

        private IConcept clipboardConcept;
        private int clipboardContentHashCode;
        private bool isClipboardEmpty = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConceptClipboard"/> type.
        /// </summary>
        public ConceptClipboard(IClipboardService clipboardService, ISerializationService serializationService)
        {
            this.clipboardService = clipboardService;
            this.serializationService = serializationService;
        }

        /// <summary>
        /// Gets the deserialized <see cref="IConcept"/> from the clipboard.
        /// </summary>
        /// <returns>The clipboard content deserialized as an <see cref="IConcept"/>.</returns>
        public IConcept GetConceptFromClipboard()
        {
            var content = clipboardService.GetText();
            // Needs non-null text from the clipboard service, or this throws.
            var conceptHashCode = content.GetHashCode();

            // Initial cache hash is 0, so text hashing to 0 before any read returns the null
            // cached concept.
            if (conceptHashCode == clipboardContentHashCode)
            {
                // Returns the same cached instance each call; pasting it twice shares one object.
                return clipboardConcept;
            }

            IConcept concept = GetDeserializedConceptOrNull(content, out isClipboardEmpty);

            clipboardContentHashCode = conceptHashCode;
            clipboardConcept = concept;

            return concept;
        }

        /// <summary>
        /// Gets the deserialized <see cref="IConcept"/> from the clipboard and sets the 'empty' variable if the clipboard is empty.
        /// If the clipboard is filled with another content than <see cref="IConcept"/>, the returned concept will be null but
        /// empty will be false.
        /// </summary>
        /// <param name="empty">True if the clipboard is empty, otherwise false.</param>
        /// <returns>The clipboard content deserialized as an <see cref="IConcept"/>.</returns>
        public IConcept GetConceptFromClipboard(out bool empty)
        {
            IConcept concept = GetConceptFromClipboard();

            // Reports the empty flag from the last deserialization, which also holds on a cache
            // hit.
            empty = isClipboardEmpty;
            return concept;
        }

        /// <summary>
        /// Gets the deserialized <see cref="IConcept"/> from the clipboard and sets the 'empty' variable if the clipboard is empty.
        /// If the clipboard is filled with another content than <see cref="IConcept"/>, the returned concept will be null but
        /// empty will be false.
        /// </summary>
        /// <param name="empty">True if the clipboard is empty, otherwise false.</param>
        /// <returns>The clipboard content deserialized as an <see cref="IConcept"/>.</returns>
        public IConcept GetNewInstanceOfConceptFromClipboard(out bool empty)
        {
            // Always deserializes, giving a fresh instance each call and leaving the cache
            // untouched.
            var content = clipboardService.GetText();
            IConcept concept = GetDeserializedConceptOrNull(content, out empty);

            return concept;
        }

        /// <summary>
        /// Helper function to deserialize an <see cref="IConcept"/>.
        /// </summary>
        /// <param name="content"></param>
        /// <param name="empty"></param>
        /// <returns></returns>
        public IConcept GetDeserializedConceptOrNull(string content, out bool empty)
        {
            // If nothing on the clipboard or containing only whitespaces, just return null.
            if (string.IsNullOrWhiteSpace(content))
            {
                empty = true;
                return null;
            }

            empty = false;

            try
            {
                IConcept concept = GetDeserializedConcept(content);
                return concept;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Deserializes a string of xml source into a <see cref="IConcept"/>
        /// </summary>
        /// <param name="xml">String of serialized xml</param>
        /// <returns>A <see cref="IConcept"/> if the xml is valid, null otherwise</returns>
        private IConcept GetDeserializedConcept(string xml)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                var concept = serializationService.Deserialize(stream, SerializationFormat.XML);
                return concept;
            }
        }
    }
}
