using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Static class containing common Sesam file extensions and other constants.
	/// </summary>
	[NotDocumented]
	public static class CommonConstants
	{
		/// <summary>
		/// Compressed archive.
		/// </summary>
		public const string ArchiveExtension = ".zip";

		/// <summary>
		/// Command file.
		/// </summary>
		public const string CommandFileExtension = ".js";

		/// <summary>
		/// Comma-separated values file.
		/// </summary>
		public const string CsvExtension = ".csv";

		/// <summary>
		/// JavaScript Object Notation file.
		/// </summary>
		public const string JsonExtension = ".json";

		/// <summary>
		/// Default input unit definition file.
		/// </summary>
		public const string DefaultInputUnitDefinitionFile = "Metric (m, kg)";

		/// <summary>
		/// Name of the default new concept template.
		/// </summary>
		public const string DefaultTemplate = "Default";

		/// <summary>
		/// Name of the 'Empty' concept template.
		/// </summary>
		public const string EmptyTemplate = "Empty";

		/// <summary>
		/// Modern excel file.
		/// </summary>
		public const string ExcelExtension = ".xlsx";

		/// <summary>
		/// Help folder name.
		/// </summary>
		public const string HelpFolder = "Help";

		/// <summary>
		/// MS help index page name.
		/// </summary>
		public const string HelpIndex = "Index";

		/// <summary>
		/// Concept input unit definition file extension.
		/// </summary>
		public const string InputUnitDefinitionFileExtension = ".iux";

		/// <summary>
		/// Concept input unit folder name.
		/// </summary>
		public const string InputUnitsFolder = "InputUnits";

		/// <summary>
		/// Concept list file.
		/// </summary>
		public const string LisExtension = ".lis";

		/// <summary>
		/// Concept localization folder name.
		/// </summary>
		public const string LocalizationFolder = "Locale";

		/// <summary>
		/// Adobe portable document format.
		/// </summary>
		public const string PdfExtension = ".pdf";

		/// <summary>
		/// Portable network graphics image.
		/// </summary>
		public const string PngExtension = ".png";

		/// <summary>
		/// Scalable vector graphics image.
		/// </summary>
		public const string SvgExtension = ".svg";

		/// <summary>
		/// Concept templates folder name.
		/// </summary>
		public const string TemplatesFolder = "Templates";

		/// <summary>
		/// Report templates folder name.
		/// </summary>
		public const string ReportTemplatesFolder = "ReportTemplates";

		/// <summary>
		/// Installation-independent relative path to the documentation folder.
		/// </summary>
		public const string UserDocumentationFolder = @"..\Doc";

		/// <summary>
		/// Installation-independent relative path to the user manual folder.
		/// </summary>
		public const string UserManualFolder = @"..\Doc\UserManual";

		/// <summary>
		/// Word document file.
		/// </summary>
		public const string WordExtension = ".docx";

		/// <summary>
		/// Word template file.
		/// </summary>
		public const string WordTemplateExtension = ".dotx";

		/// <summary>
		/// Legacy Word document file.
		/// </summary>
		public const string LegacyWordExtension = ".doc";

		/// <summary>
		/// Legacy Word template file.
		/// </summary>
		public const string LegacyWordTemplateExtension = ".dot";

		/// <summary>
		/// Extendible markup language file.
		/// </summary>
		public const string XmlExtension = ".xml";

		/// <summary>
		/// Name for report template names
		/// </summary>
		public const string DefaultReportTemplate = "Default";
	}
}
