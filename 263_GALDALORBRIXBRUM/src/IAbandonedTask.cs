/*
 * Extends the task contract with a settable AbandonedOn timestamp.
 */
using System;

namespace GALDALOR.BRIX.BRUM {

	public interface IAbandonedTask : ITask {
		DateTime AbandonedOn { get; set; }
	}
}
