/*
 * Declares an execution context that holds the current integration point: x, y and dydx are bound
 * in for each call and released with UnbindData, and DataIsBound reports whether they are present.
 */
using Weldetec.TaskExecution;

namespace Weldetec.Mathlib
{
	public interface IODEIntegrationContext: IExecutionContext
	{
		void BindVariables(ITaskMap taskMap);

		void BindInput(double x, double[] y);

		void BindDerivatives(double[] dydx, bool[] integratedFlags);

		void UnbindData();

		void BindParameters(ITaskData parameters);

		bool DataIsBound { get; }

		double x { get; }

		double[] y { get; }

		double[] dydx { get; }
	}
}
