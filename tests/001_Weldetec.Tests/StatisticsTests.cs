/*
 * Checks sample statistics, the normal and uniform distributions, the random generators and the
 * Latin hypercube sampler. Results are compared with hand-computed values or, for random draws,
 * with loose bounds on their moments.
 */
using System;
using System.Linq;
using Weldetec.Framework;
using Weldetec.Mathlib;
using Xunit;

namespace Weldetec.Tests
{
    public class StatisticsTests
    {
        [Fact]
        public void SampleMomentsAndCorrelation()
        {
            double[] x = { 1, 2, 3, 4 };
            double[] y = { 2, 4, 6, 8 };
            Assert.Equal(2.5, Statistics.Mean(x));
            // Population form: the squared deviations from 2.5 are 2.25, 0.25, 0.25 and 2.25,
            // which sum to 5, and 5 / 4 = 1.25.
            Assert.Equal(1.25, Statistics.Variance(x), 12);
            Assert.Equal(Math.Sqrt(1.25), Statistics.StandardDeviation(x), 12);
            // y = 2x, so the covariance is 2 * 1.25.
            Assert.Equal(2.5, Statistics.Covariance(x, y), 12);
            Assert.Equal(1.0, Statistics.Correlation(x, y), 12);
            // Only the last pair differs: (4 - 6)^2 / 1 = 4.
            Assert.Equal(4.0, Statistics.ChiSquare(x, new double[] { 1, 2, 3, 6 }, new double[] { 1, 1, 1, 1 }));
            Assert.Throws<WeldetecException>(() => Statistics.Covariance(x, new double[] { 1 }));
        }

        [Fact]
        public void NormalAndUniformDistributions()
        {
            var n = new NormalDistribution(10, 2);
            Assert.Equal(0.5, n.Probability(10), 10);
            // 12 is one standard deviation above the mean, and Phi(1) is 0.8413447.
            Assert.Equal(0.8413447, n.Probability(12), 6);
            Assert.Equal(1 / (2 * Math.Sqrt(2 * Math.PI)), n.Density(10), 10);
            Assert.Equal(12.0, n.Inverse(0.8413447), 1);
            var u = new UniformDistribution(2, 6);
            // (3 - 2) / (6 - 2) = 0.25; inverting 0.75 below gives 2 + 0.75 * 4 = 5.
            Assert.Equal(0.25, u.Probability(3), 12);
            Assert.Equal(5.0, u.Inverse(0.75), 12);
            Assert.Throws<ArgumentException>(() => u.Inverse(1.5));
        }

        [Fact]
        public void RandomGeneratorsHaveExpectedMoments()
        {
            var normal = new NormalRandom(7).DrawMany(20000);
            // 20000 draws; the mean and deviation are checked to 1 place only.
            Assert.Equal(0.0, Statistics.Mean(normal), 1);
            Assert.Equal(1.0, Statistics.StandardDeviation(normal), 1);
            var uniform = new UniformRandom(7).DrawMany(20000);
            Assert.True(uniform.All(v => v >= 0 && v < 1));
            Assert.Equal(0.5, Statistics.Mean(uniform), 1);
        }

        [Fact]
        public void LatinHypercubeUsesEachStratumOncePerRound()
        {
            var sampler = new LatinHypercubeSampler(2, 5, new IProbabilityDistribution[] { new UniformDistribution(0, 1), new UniformDistribution(10, 20) });
            var samples = sampler.NextSamples(5);
            // Multiplying by 5 maps [0, 1) to stratum indices 0 to 4, and each index must appear
            // once; the next line does the same with width-2 strata on [10, 20).
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, samples.Select(s => (int)(s[0] * 5)).OrderBy(i => i).ToArray());
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, samples.Select(s => (int)((s[1] - 10) / 2)).OrderBy(i => i).ToArray());
            var fixedSamples = new LatinHypercubeSampler(1, 3, new[] { new[] { 7.0, 8.0, 9.0 } }).NextSamples(3);
            Assert.Equal(new[] { 7.0, 8.0, 9.0 }, fixedSamples.Select(s => s[0]).OrderBy(v => v).ToArray());
            // The single list of length 1 matches neither the 2 dimensions nor the 3 samples.
            Assert.Throws<ArgumentException>(() => new LatinHypercubeSampler(2, 3, new[] { new[] { 1.0 } }));
        }
    }
}
