/*
 * Declares a finder lookup that returns the RecordingConcept matching a given name.
 */
namespace GALDALOR.BRIX.BRUM 
{
	public interface IRecordingConceptFinder : IFinder
	{
		RecordingConcept Find (string name);
	}
}
