/*
 * Generic form of the sampler contract, yielding samples of type T instead of double.
 */
using Weldetec.Mathlib;

namespace Weldetec.Mathlib
{
	public interface ISampler<T>
	{
		void BeginSampling();

		T NextSample();

		T[] NextSamples(int n);

		bool More { get; }
	}
}
