namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results
{
    /// <summary>
    /// <para><see cref="Rdelnfor"/> card, 'COMPONENT REFERENCE' parameter Values.</para>
    /// <para>Component reference for the bar forces. It may be positive integer or zero.
    /// <list type="bullet">
    /// <item><term>1</term><description>Px: Axial force in bar.</description></item>
    /// <item><term>2</term><description>Py: Shear force in bar.</description></item>
    /// <item><term>3</term><description>Pz: Shear force in bar.</description></item>
    /// <item><term>4</term><description>Mx: Torsional force in bar.</description></item>
    /// <item><term>5</term><description>My: Bending Moment in bar.</description></item>
    /// <item><term>6</term><description>Mz: Bending Moment in bar.</description></item>
    /// </list>      
    /// In principal bending for symmetric cross sections and two shear forces in 
    /// shear center for non-symmetric cross sections.
    /// </para>
    /// </summary>
    public enum RdelnforCompRef
    {
        /// <summary> <inheritdoc cref="RdelnforCompRef"/> </summary>
        Px = 1,
        /// <summary> <inheritdoc cref="RdelnforCompRef"/> </summary>
        Py = 2,
        /// <summary> <inheritdoc cref="RdelnforCompRef"/> </summary>
        Pz = 3,
        /// <summary> <inheritdoc cref="RdelnforCompRef"/> </summary>
        Mx = 4,
        /// <summary> <inheritdoc cref="RdelnforCompRef"/> </summary>
        My = 5,
        /// <summary> <inheritdoc cref="RdelnforCompRef"/> </summary>
        Mz = 6
    }
}
