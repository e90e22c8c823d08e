/*
 * Declares a store of data items of type T, each tagged with a parameter vector.
 */
using Weldetec.MathInterface;

namespace Weldetec.Mathlib
{
	public interface IParametricResultset<T>
	{
		void AddData(double[] p, T data);

		int Length { get; }

		double[][] Parameters { get; }

		T[] Data { get; }
	}
}
