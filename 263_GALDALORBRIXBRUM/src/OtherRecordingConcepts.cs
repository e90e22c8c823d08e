/*
 * OtherRecordingConcepts is a Geometry that holds six RecordingConcept slots. Data1 to Data6 map
 * to array indexes 0 to 5. Data returns the array itself, so writes made through it change the
 * same slots.
 */
namespace GALDALOR.BRIX.BRUM
{
	public class OtherRecordingConcepts : Geometry
	{
	    private RecordingConcept[] data;

	    public OtherRecordingConcepts() 
	    {
		    // The size is fixed at six, and every slot stays null until it is set.
		    data = new RecordingConcept[6];
	    }
	
	    public RecordingConcept Data1
	    {
		    get {return data[0];}
		    set {data[0] = value;}
	    }

	    public RecordingConcept Data2
	    {
		    get {return data[1];}
		    set {data[1] = value;}
	    }

	    public RecordingConcept Data3
	    {
		    get {return data[2];}
		    set {data[2] = value;}
	    }
        
	    public RecordingConcept Data4
	    {
		    get {return data[3];}
		    set {data[3] = value;}
	    }

	    public RecordingConcept Data5
	    {
		    get {return data[4];}
		    set {data[4] = value;}
	    }

	    public RecordingConcept Data6
	    {
		    get {return data[5];}
		    set {data[5] = value;}
	    }

	    public RecordingConcept[] Data
	    {
		    get {return data;}
	    }

	}
}
