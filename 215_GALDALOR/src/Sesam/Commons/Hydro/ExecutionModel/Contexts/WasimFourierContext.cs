/*
 * Holds the settings for a Wasim Fourier run: the Fourier input content and file name, a second
 * runs input, the Wasim run input paths, and switches for generating the input file and executing
 * the run.
 */
using GALDALOR.Sesam.Commons.ExecutionModel;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts
{
	public class WasimFourierContext : SesamExecutableContext
	{
		#region Private fields
		private string fourierInpContentData = null;
		private string fourierInputFileName;
		/// <summary>
		/// Both switches start true, so a new context writes the input and runs unless a caller
		/// turns either off.
		/// </summary>
		private bool executeWasimFourier = true;
		private bool generateInputFile = true;
		private string fourierRunsInputFileName;
		private string fourierRunsInpContentData;

		/// <summary>
		/// Stays null until assigned; the constructor creates no list.
		/// </summary>
		private List<string> wasimRunsInputPaths;

		#endregion

		#region Public properties
		public string FourierInpContentData { get => fourierInpContentData; set => fourierInpContentData = value; }
		public string FourierInputFileName
		{
			get => fourierInputFileName; set
			{
				fourierInputFileName = value;
			}
		}

		public bool ExecuteWasimFourier { get => executeWasimFourier; set => executeWasimFourier = value; }
		public bool GenerateInputFile { get => generateInputFile; set => generateInputFile = value; }
		public string FourierRunsInputFileName { get => fourierRunsInputFileName; set => fourierRunsInputFileName = value; }
		public string FourierRunsInpContentData { get => fourierRunsInpContentData; set => fourierRunsInpContentData = value; }
		public List<string> WasimRunsInputPaths { get => wasimRunsInputPaths; set => wasimRunsInputPaths = value; }
		#endregion
		public WasimFourierContext() : base() { }
	}
}
