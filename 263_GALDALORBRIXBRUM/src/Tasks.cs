/*
 * Tasks is a BusinessObjectList of ITask, built with or without a reference BusinessObject; IPlans
 * inherits it unchanged.
 */
using log4net;

namespace GALDALOR.BRIX.BRUM
{
	public class Tasks : BusinessObjectList<ITask>
	{
		public Tasks(BusinessObject reference) : base(reference) {}

		public Tasks() : base() {}
	}



	public class IPlans : Tasks
	{
		public IPlans(BusinessObject reference) : base(reference) {}

		public IPlans() : base() {}
	}
}
