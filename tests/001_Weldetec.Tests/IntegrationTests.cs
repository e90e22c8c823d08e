using System;
using Weldetec.Framework;
using Weldetec.Integrator;
using Xunit;

namespace Weldetec.Tests
{
    public class IntegrationTests
    {
        [Fact]
        public void RombergBothImplementationsIntegrateSine()
        {
            Assert.Equal(2.0, new RombergIntegrator().Integrate(Math.Sin, 0, Math.PI), 6);
            Assert.Equal(2.0, new RombergIntegrator(RombergIntegrationImplementation.Mofa).Integrate(Math.Sin, 0, Math.PI), 5);
        }

        [Fact]
        public void SimpsonAndTrapezoidIntegrateExponential()
        {
            Assert.Equal(Math.E - 1, new SimpsonIntegrator().Integrate(Math.Exp, 0, 1), 5);
            Assert.Equal(Math.E - 1, new TrapezoidalIntegrator().Integrate(Math.Exp, 0, 1), 4);
        }

        [Fact]
        public void RombergToleranceComesFromTheProperty()
        {
            var loose = new RombergIntegrator { Tolerance = 1e-2 };
            var tight = new RombergIntegrator { Tolerance = 1e-10 };
            double exact = 1 - Math.Exp(-5);
            double errLoose = Math.Abs(loose.Integrate(x => Math.Exp(-x), 0, 5) - exact);
            double errTight = Math.Abs(tight.Integrate(x => Math.Exp(-x), 0, 5) - exact);
            Assert.True(errTight < 1e-8);
            Assert.True(errLoose > errTight);
        }
    }
}
