/*
 * Holds the settings for one Wadam analysis run as an XML-serializable context: FEM input content,
 * output file naming, FEM models and files, and save-restart switches. Callers fill it through its
 * properties or set the four output settings together with SetOutputFileSettings. Members marked
 * XmlIgnore are not written to XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ExecutionModel;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts
{
	/// <summary>
	/// XmlInclude lets the serializer handle FemModel items in FemModels; skipped members come back
	/// after deserialization with the parameterless constructor's field values, true for the
	/// save-restart switches and null for the rest.
	/// </summary>
	[Serializable]
	[XmlType]
	[XmlInclude(typeof(FemModel))]
	public class WadamAnalysisContext : SesamExecutableContext
	{
		#region Private fields
		private string wadam1FemContentData;
		private string offbodyPointsFemContent;
		private string globalResponseFilePrefix;
		private string loadTransferFilePrefix;
		private string outputFileDirectory;
		private string outputFileOperation;
		/// <summary>
		/// All five bool switches start true, so a new context both writes the input file and runs
		/// Wadam unless a caller turns them off.
		/// </summary>
		private bool generateInputFile = true;
		private bool executeWadam = true;
		private List<FemModel> femModels;
		private List<string> femConcepts;
		private List<string> femFiles;
		private string saveRestartFileName;
		private bool useSaveRestart = true;
		private bool restoreSaveRestart = true;
		private bool saveSaveRestart = true;
		private string bodyMotionPointsContent;
		#endregion
		#region Public properties

		public string Wadam1FemContentData { get => wadam1FemContentData; set => wadam1FemContentData = value; }
		/// <summary>
		/// The getter joins the two content strings but the setter writes only
		/// Wadam1FemContentData: with data "A" and off-body "B" it reads "AB", and after setting
		/// "X" it reads "XB"; a null part counts as empty.
		/// </summary>
		[XmlIgnore]
		public string Wadam1FemContentAll { get => wadam1FemContentData + offbodyPointsFemContent; set => wadam1FemContentData = value; }
		public string OffbodyPointsFemContent { get => offbodyPointsFemContent; set => offbodyPointsFemContent = value; }
		public string GlobalResponseFilePrefix { get => globalResponseFilePrefix; set => globalResponseFilePrefix = value; }
		public string LoadTransferFilePrefix { get => loadTransferFilePrefix; set => loadTransferFilePrefix = value; }
		public string OutputFileDirectory { get => outputFileDirectory; set => outputFileDirectory = value; }
		/// <summary>
		/// Reads come back upper-cased while the stored value keeps its case, so "copy" reads as
		/// "COPY"; null stays null.
		/// </summary>
		public string OutputFileOperation { get => outputFileOperation?.ToUpper(); set => outputFileOperation = value; }
		public bool GenerateInputFile
		{
			get => generateInputFile; set
			{
				generateInputFile = value;
			}
		}

		public bool ExecuteWadam
		{
			get => executeWadam; set
			{
				executeWadam = value;
			}
		}

		public List<FemModel> FemModels { get => femModels; set => femModels = value; }
		[XmlIgnore]
		public List<string> FemConcepts { get => femConcepts; set => femConcepts = value; }
		public List<string> FemFiles { get => femFiles; set => femFiles = value; }
		[XmlIgnore]
		public string SaveRestartFileName { get => saveRestartFileName; set => saveRestartFileName = value; }
		[XmlIgnore]
		public bool UseSaveRestart { get => useSaveRestart; set => useSaveRestart = value; }
		[XmlIgnore]
		public bool RestoreSaveRestart { get => restoreSaveRestart; set => restoreSaveRestart = value; }
		[XmlIgnore]
		public bool SaveSaveRestart { get => saveSaveRestart; set => saveSaveRestart = value; }
		public string BodyMotionPointsContent { get => bodyMotionPointsContent; set => bodyMotionPointsContent = value; }
		#endregion
		public WadamAnalysisContext() : base() { }
		public void SetOutputFileSettings(string globalResponseFilePrefix, string loadTransferFilePrefix, string outputFileDirectory, string outputFileOperation)
		{
			this.GlobalResponseFilePrefix = globalResponseFilePrefix;
			this.LoadTransferFilePrefix = loadTransferFilePrefix;
			this.OutputFileDirectory = outputFileDirectory;
			this.OutputFileOperation = outputFileOperation;
		}
	}
}
