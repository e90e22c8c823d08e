namespace SyteLio.GUI.Model.Iccp
{
    /// <summary>
    /// The potential an ICCP zone aims at, and the tolerance allowed at its reference electrodes.
    /// </summary>
    public class Potential
    {
        public Potential()
        {
        }

        public Potential(double aimPotential, double referenceElectrodeTolerance)
        {
            AimPotential = aimPotential;
            ReferenceElectrodeTolerance = referenceElectrodeTolerance;
        }

        public double AimPotential { get; set; }

        public double ReferenceElectrodeTolerance { get; set; }
    }
}
