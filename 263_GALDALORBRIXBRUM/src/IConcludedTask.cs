/*
 * Task contract for the date, party, man-hours and comment of its conclusion, and for a cost that
 * can be added or set; HasConcludedCost reports whether a cost exists.
 */
using System;

namespace GALDALOR.BRIX.BRUM {

	public interface IConcludedTask : ITask {
		DateTime ConcludedOn { get; set; }
		Party ConcludedBy { get; set; }
		double ConcludedManHours { get; set; }
		Money ConcludedCost { get; }
		bool HasConcludedCost { get; }
		string ConcludedComment { get; set; }
		void AddConcludedCost(Money cost);
		void SetConcludedCost(Money cost);
    }
}
