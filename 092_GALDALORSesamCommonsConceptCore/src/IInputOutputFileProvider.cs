using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Interface for concepts that can provide input and output files.
	/// </summary>
	public interface IInputOutputFileProvider : IConcept
	{
		/// <summary>
		/// Returns the input files.
		/// </summary>
		/// <returns>An arbitrary File-System archive.</returns>
		IEnumerable<string> GetInputFiles();

		/// <summary>
		/// Returns the output files.
		/// </summary>
		/// <returns>An arbitrary File-System archive.</returns>
		IEnumerable<string> GetOutputFiles();
	}
}
