/*
 * Declares the contracts for numerically integrating a system of ordinary differential equations:
 * an integrator advances x and the state y from a trial step htry, reports the step it took and a
 * proposed next one, and gets derivatives and computed values from delegates whose signatures
 * match the IStepComputation methods.
 */
using Weldetec.MathInterface;

namespace Weldetec.Integrator
{
	public delegate bool ComputeValues(double x, double[] yIn, ref double[] yOut, bool[] integrated, 
		ref bool[] completed);

	public delegate bool Derivative(double x, double[] yIn, ref double[] dydx, ref bool[] completed);


	public interface IODEIntegrator
	{
		double Accuracy { get; set; }

		Mathlib.InterceptIntegration ScaleVectorAccessor { get; set; }

		void Integrate (ref double x, ref double[] y, double htry, out double hdid,
			out double hnext, Derivative f, ComputeValues V);
	}

	public interface IStepComputation
	{
		bool PrestepComputation (double x, double[] y);

		bool PoststepComputation (double x, double[] y);

		bool DyDx (double x, double[] yIn, ref double[] dydx, ref bool[] completed);

		bool ComputeValues (double x, double[] yIn, ref double[] yOut, bool [] integrated, ref bool[] completed);

	}

	public enum RombergIntegrationImplementation { Simple, Mofa }
}
