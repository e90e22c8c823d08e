/*
 * Holds recording protocols as a business-object list. It loads every protocol through the unit of
 * work's IRecordingProtocolFinder and produces a copy ordered by protocol kind and then by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using log4net;
using log4net.Config;
using System.Runtime.CompilerServices;
namespace GALDALOR.BRIX.BRUM {
	/// <summary>
	/// Collection of recording protocols.
	/// </summary>
	public class RecordingProtocols : BusinessObjectList<RecordingProtocol> {
	    
        public RecordingProtocols(BusinessObject reference) : base(reference) {
        }
        
        public RecordingProtocols() {
        }

	    /// <summary>
	    /// Looks up the finder by its interface name string and wraps the results in a new plain
	    /// BusinessObjectList, not a RecordingProtocols; this list itself stays unfilled.
	    /// </summary>
	    public override BusinessObjectList<RecordingProtocol> FindAll(IUnitOfWork unitOfWork) {
		    IRecordingProtocolFinder rpFinder = (IRecordingProtocolFinder)unitOfWork.Finder("IRecordingProtocolFinder");
		    return new BusinessObjectList<RecordingProtocol>(rpFinder.Find());
	    }

	    /// <summary>
	    /// Copies Values into an ArrayList with initial capacity 8, which grows as needed, and
	    /// sorts that copy; the collection's own order is untouched.
	    /// </summary>
	    public ArrayList SortByType() {
		    ArrayList comparableList = new ArrayList(8);
		    foreach (RecordingProtocol protocol in Values) comparableList.Add(protocol);
		    comparableList.Sort(0, comparableList.Count, new TypeComparer());
		    return comparableList;
	    }

	    /// <summary>
	    /// Puts exact MeasurementProtocol instances first, exact QualitativeRecordingProtocol
	    /// instances second and everything else last, ordering by Name within each group. Types are
	    /// matched with GetType().Equals, so subclasses land in the last group. For example,
	    /// Qualitative B, Measurement Z, other A, Measurement C sorts to Measurement C, Measurement
	    /// Z, Qualitative B, other A.
	    /// </summary>
	    public class TypeComparer : IComparer {
		    public int Compare(object x, object y) {
			    RecordingProtocol pX;
			    RecordingProtocol pY;
			    // Nulls sort after every protocol, and two nulls compare equal.
			    if (x == null && y == null) return 0;
			    if (x == null) return 1;
			    if (y == null) return -1;
			    pX = x as RecordingProtocol;
			    pY = y as RecordingProtocol;
			    // A non-null argument that is not a RecordingProtocol stops the sort with an
			    // Exception.
			    if (pX == null || pY == null) throw new Exception("One of the parameters to the sort function was neither null nor a RecordingProtocol!");
			    if (pX.GetType().Equals(typeof(MeasurementProtocol))) {
				    if (pY.GetType().Equals(typeof(MeasurementProtocol))) return pX.Name.CompareTo(pY.Name); else return -1;
			    } else if (pX.GetType().Equals(typeof(QualitativeRecordingProtocol))) {
				    if (pY.GetType().Equals(typeof(MeasurementProtocol))) return 1;
				    else if (pY.GetType().Equals(typeof(QualitativeRecordingProtocol)))
					    return pX.Name.CompareTo(pY.Name);
				    else return -1;
			    } else if (pY.GetType().Equals(typeof(MeasurementProtocol)) || pY.GetType().Equals(typeof(QualitativeRecordingProtocol))) return 1;
			    else return pX.Name.CompareTo(pY.Name);
		    }
	    }


    }
}
