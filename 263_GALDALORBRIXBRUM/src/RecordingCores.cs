
/*
 * Holds a business object list of recordings, optionally bound to a referencing object.
 */
namespace GALDALOR.BRIX.BRUM
{
    public class RecordingCores : BusinessObjectList<IRecording> {

		#region Constructors
		                
        public RecordingCores(BusinessObject reference) : base(reference) {}
    
        public RecordingCores() {}
                
		#endregion

    }
}
