/*
 * RecordingConcepts is a list of RecordingConcept objects; FindAll wraps whatever the unit of
 * work's IRecordingConceptFinder returns from Find.
 */
namespace GALDALOR.BRIX.BRUM
{
	public class RecordingConcepts : BusinessObjectList<RecordingConcept>
	{
		public RecordingConcepts(BusinessObject reference) : base(reference) { }
        public RecordingConcepts() : base() { }

		public override BusinessObjectList<RecordingConcept> FindAll(IUnitOfWork unitOfWork)
		{
            IRecordingConceptFinder finder = (IRecordingConceptFinder)unitOfWork.Finder("IRecordingConceptFinder");
            return new BusinessObjectList<RecordingConcept>(finder.Find());
		}
	}
}
