/*
 * Adapts a Weldetec Romberg integrator to IFunctionIntegrator. Each object creates its own
 * integrator once. A Tolerance set on it therefore applies to every later Integrate call, and
 * Integrate forwards f and the limits unchanged.
 */
using System;
using Weldetec.MathInterface;

namespace GALDALOR.Commons.Mathematics
{
    /// <summary>
    /// Wraps a Romberg integrator from Weldetec, and Tolerance passes straight through to it.
    /// </summary>
    public class FunctionIntegrator : IFunctionIntegrator
    {
        private IIterativeFunctionIntegrator _integrator;
        
        public FunctionIntegrator()
        {
            _integrator = new Weldetec.Integrator.RombergIntegrator();
        }

        public double Tolerance
        {
            get
            {
                return _integrator.Tolerance;
            }
            set
            {
                _integrator.Tolerance = value;
            }
        }

        public double Integrate(Func<double, double> f, double a, double b)
        {
            return _integrator.Integrate(f, a, b);
        }
    }
}
