/*
 * HasRecordingProtocol adds no members to IsRecordingProtocol. Each constructor passes its
 * arguments through unchanged, so it keeps the inherited possible-type handling and Predicate.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class HasRecordingProtocol : IsRecordingProtocol
	{
		public HasRecordingProtocol(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork) {}

		public HasRecordingProtocol(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork) {}
		public HasRecordingProtocol(string aName, string aCode, string aDescription, IUnitOfWork unitOfWork) : base(aName, aCode, aDescription, unitOfWork) {}
	}
}
