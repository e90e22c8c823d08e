/*
 * IsRecordingProtocol adds no members to CountRecordingProtocol. Its three constructors pass their
 * arguments through unchanged, so it keeps the possible-type list and the item Predicate.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class IsRecordingProtocol : CountRecordingProtocol
	{
		public IsRecordingProtocol(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork) {}

		public IsRecordingProtocol(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork) {}
		public IsRecordingProtocol(string aName, string aCode, string aDescription, IUnitOfWork unitOfWork) : base(aName, aCode, aDescription, unitOfWork) {}
	}	
}
