/*
 * Holds one wave component as Amplitude, Omega, Beta and an integer Phase, all set by the
 * constructor and writable afterwards.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public class WaveComponent
    {
        public WaveComponent(double amplitude, double omega, double beta, int phase)
        {
            this.Amplitude = amplitude;
            this.Omega = omega;
            this.Beta = beta;
            this.Phase = phase;
        }

        public int Phase { get; set; }
        public double Beta { get; set; }
        public double Omega { get; set; }
        public double Amplitude { get; set; }
    }
}
