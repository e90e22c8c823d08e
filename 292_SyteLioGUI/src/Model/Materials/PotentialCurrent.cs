namespace SyteLio.GUI.Model.Materials
{
    /// <summary>
    /// One point of a polarisation curve: potential (V) and current density (A/m2).
    /// </summary>
    public class PotentialCurrent
    {
        public PotentialCurrent(double potential, double currentDensity)
        {
            Potential = potential;
            CurrentDensity = currentDensity;
        }

        public double Potential { get; set; }

        public double CurrentDensity { get; set; }
    }
}
