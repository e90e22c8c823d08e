namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results
{
    /// <summary>
    /// <para>'Types of values for Ordinate' (<see cref="Rgroup"/> card) parameter Values.</para> 
    /// <para>Values to be presented on the Y-axis.
    /// <list type="bullet">
    /// <item><term>1</term><description>Displacements </description></item>
    /// <item><term>2</term><description>Velocities </description></item>
    /// <item><term>3</term><description>Accelerations </description></item>
    /// <item><term>4</term><description>Stresses </description></item>
    /// <item><term>5</term><description>Strains </description></item>
    /// <item><term>6</term><description>Structural forces </description></item>
    /// <item><term>7</term><description>Reaction forces </description></item>      
    /// </list></para>
    /// </summary>
    public enum TypesOfValuesForOrdinate
    {
        /// <summary> <inheritdoc cref="TypesOfValuesForOrdinate"/> </summary>
        Displacements = 1,
        /// <summary> <inheritdoc cref="TypesOfValuesForOrdinate"/> </summary>
        Velocities = 2,
        /// <summary> <inheritdoc cref="TypesOfValuesForOrdinate"/> </summary>
        Accelerations = 3,
        /// <summary> <inheritdoc cref="TypesOfValuesForOrdinate"/> </summary>
        Stresses = 4,
        /// <summary> <inheritdoc cref="TypesOfValuesForOrdinate"/> </summary>
        Strains = 5,
        /// <summary> <inheritdoc cref="TypesOfValuesForOrdinate"/> </summary>
        StructuralForces = 6,
        /// <summary> <inheritdoc cref="TypesOfValuesForOrdinate"/> </summary>
        ReactionForces = 7
    }
}
