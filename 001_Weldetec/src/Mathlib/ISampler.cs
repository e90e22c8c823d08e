/*
 * Declares a double sampler that is started with BeginSampling, yields one or n samples, and
 * reports through More whether more remain.
 */
namespace Weldetec.Mathlib
{
	public interface ISampler
	{
		void BeginSampling();

		double NextSample();

		double[] NextSamples(int n);

		bool More { get; }
	}
}
