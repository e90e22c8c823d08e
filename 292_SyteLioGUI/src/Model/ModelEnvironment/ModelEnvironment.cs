namespace SyteLio.GUI.Model.ModelEnvironment
{
    /// <summary>
    /// The electrolyte around the model.
    /// </summary>
    public class ModelEnvironment
    {
        /// <summary>
        /// Electrolyte conductivity (S/m).
        /// </summary>
        public double Conductivity { get; set; } = GlobalConstants.SeawaterConductivity_default;
    }
}
