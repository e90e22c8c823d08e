using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
	///<summary>
	/// Interface for concepts holding analysis results
	///</summary>
	public interface IContainsResults : IConcept
	{
		/// <summary>
		/// Gets a value indicating whether the results are up to date.
		/// </summary>
		bool AreResultsUpToDate { get; }
	}
}
