/*
 * Declares an equation set that works through a shared IODEIntegrationContext. It maps and binds
 * its variables from a task map, lists the variable ids it needs, and is initialized with
 * parameters and input. It then offers pre-step, derivative, value and post-step hooks that mirror
 * those of IStepComputation.
 */
using Weldetec.TaskExecution;
using System.Collections.Generic;

namespace Weldetec.Mathlib
{
	public interface IEquationSet
	{
		string Name { get; }

		void MapVariables(IODEIntegrationContext context, ITaskMap taskMap);

		void BindVariables(IODEIntegrationContext context, ITaskMap taskMap);

		void ListNeededVariables(List<string> neededVariableIds);

		bool Initialize(IODEIntegrationContext context, ITaskData parameters, ITaskData taskInput);

		bool PreStep(IODEIntegrationContext context);

		void DyDx(IODEIntegrationContext context, ref double[] dydx, ref bool[] completed);

		void ComputeValues(IODEIntegrationContext context, ref double[] yOut, bool[] integrated, ref bool[] completed);

		bool PostStep(IODEIntegrationContext context);
	}
}
