using System.IO;
using System.Text;

using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Service for handling of concepts in clipboard
	/// </summary>
	public class ConceptClipboard
	{
		#region Fields

		private readonly IClipboardService clipboardService;
		private readonly ISerializationService serializationService;
		private IConcept clipboardConcept;
		private int clipboardContentHashCode;
		private bool isClipboardEmpty = true;

		#endregion Fields

		#region Constructors

		public ConceptClipboard(IClipboardService clipboardService, ISerializationService serializationService)
		{
			this.clipboardService = clipboardService;
			this.serializationService = serializationService;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Gets the most recently deserialized concept from clipboard
		/// </summary>
		/// <returns>The Concept</returns>
		public IConcept GetConceptFromClipboard()
		{
			var content = this.clipboardService.GetText();
			// Null clipboard text maps to hash 0, which equals the initial field value, so null
			// text returns the cached concept without parsing.
			var contentHashCode = content?.GetHashCode() ?? 0;
			// Cache check: unchanged text returns the same instance. Different texts with equal
			// hashes would also return the cached concept.
			if (contentHashCode == clipboardContentHashCode)
			{
				return clipboardConcept;
			}
			// Non-XML text gives null without updating isClipboardEmpty, so the empty flag keeps
			// its previous value.
			var concept = IsValidXml(content) ? this.GetDeserializedConceptOrNull(content, out isClipboardEmpty) : null;
			clipboardContentHashCode = contentHashCode;
			clipboardConcept = concept;
			return concept;
		}

		public IConcept GetConceptFromClipboard(out bool empty)
		{
			var concept = GetConceptFromClipboard();
			// This reports the flag from the last deserialization attempt, which may be stale
			// after a cache hit or non-XML text.
			empty = isClipboardEmpty;
			return concept;
		}

		/// <summary>
		/// Gets a new instance of the concept placed in clipboard
		/// </summary>
		/// <remarks>Use when need to ensure new Id</remarks>
		/// <param name="empty">True if clipboard is empty</param>
		/// <returns>The Concept</returns>
		public IConcept GetNewInstanceOfConceptFromClipboard(out bool empty)
		{
			// Bypasses the cache and always deserializes, giving a fresh instance with its own Id.
			var content = clipboardService.GetText();
			return GetDeserializedConceptOrNull(content, out empty);
		}

		/// <summary>
		/// Gets the deserialized concept from the given content
		/// </summary>
		/// <param name="content">The deserialized text</param>
		/// <param name="empty">True if clipboard is empty</param>
		/// <returns>The Concept</returns>
		public IConcept GetDeserializedConceptOrNull(string content, out bool empty)
		{
			// Whitespace-only text counts as empty, not as invalid content.
			if (string.IsNullOrWhiteSpace(content))
			{
				empty = true;
				return null;
			}
			empty = false;
			try
			{
				return this.GetDeserializedConcept(content);
			}
			catch (System.InvalidOperationException)
			{
				// Serialization exception
				return null;
			}
		}

		private static bool IsValidXml(string content)
		{
			// Only text starting with the exact "<?xml" declaration counts as XML; leading
			// whitespace or a byte-order mark fails this check.
			return !string.IsNullOrEmpty(content) && content.StartsWith("<?xml");
		}

		private IConcept GetDeserializedConcept(string xml)
		{
			using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
			{
				return this.serializationService.Deserialize(memoryStream, SerializationFormat.XML);
			}
		}

		#endregion Methods
	}
}
