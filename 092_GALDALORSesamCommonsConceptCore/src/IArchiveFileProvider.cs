using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	/// <summary>
	/// Interface for concepts that can provide archive files.
	/// </summary>
	public interface IArchiveFileProvider : IConcept
	{
		/// <summary>
		/// Returns the archive files.
		/// </summary>
		/// <returns>An arbitrary File-System archive.</returns>
		IEnumerable<string> GetArchiveFiles();
	}
}
