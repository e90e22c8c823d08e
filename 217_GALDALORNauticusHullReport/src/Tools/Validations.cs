/*
 * Static checks that classify a WordprocessingML element by its local name as a paragraph, table
 * or content control, with content controls further told apart by run-level or block-level class.
 * A null element throws on the LocalName access.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace GALDALOR.Nauticus.Hull.Report.Tools
{
	public static class Validations
	{
		public static bool IsParagraphChild(OpenXmlElement elemChild)   
		{
			if (elemChild.LocalName == "p")
			{
				return true;
			}
			return false;
		}

		public static bool IsTableChild(OpenXmlElement elemChild)   
		{
			if (elemChild.LocalName == "tbl")
			{
				return true;
			}
			return false;
		}

		public static bool IsContentControlChild(OpenXmlElement elemChild)  
		{
			if (elemChild.LocalName == "sdt")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Both the name and the class must match, so an sdt element of any other class passes
		/// IsContentControlChild but neither of these checks.
		/// </summary>
		public static bool IsStandardTextContentControlChild(OpenXmlElement elemChild)
		{
			if ((elemChild.LocalName == "sdt") && (elemChild is SdtRun))
			{
				return true;
			}
			return false;
		}

		public static bool IsRichTextContentControlChild(OpenXmlElement elemChild)
		{
			if ((elemChild.LocalName == "sdt") && (elemChild is SdtBlock))
			{
				return true;
			}
			return false;
		}
	}
}
