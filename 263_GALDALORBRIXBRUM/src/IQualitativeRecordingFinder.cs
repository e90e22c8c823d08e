/*
 * Declares a lookup that returns the QualitativeRecording for a Guid, outside the IFinder
 * hierarchy.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public interface IQualitativeRecordingFinder
	{
		QualitativeRecording Find(Guid oid);
	}
}
