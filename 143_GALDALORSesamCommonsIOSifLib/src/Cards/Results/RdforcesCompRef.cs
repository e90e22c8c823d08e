namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results
{
    /// <summary>
    /// <para><see cref="Rdforces"/> card, 'COMPONENT REFERENCE' parameter Values.</para>
    /// <para>Component reference for the plate forces. It may be positive integer or zero.
    /// <list type="bullet">
    /// <item><term>1</term><description>Nxx: Force in global X-direction acting on an element face normal to the global X-axis.</description></item>
    /// <item><term>2</term><description>Nxy: Shear Force in global Y-direction acting on an element face normal to the global X-axis.</description></item>
    /// <item><term>3</term><description>Nxz: Shear Force in global Z-direction acting on an element face normal to the global X-axis.</description></item>
    /// <item><term>4</term><description>Nyx: Shear Force in global X-direction acting on an element face normal to the global Y-axis.</description></item>
    /// <item><term>5</term><description>Nyy: Force in global Y-direction acting on an element face normal to the global Y-axis.</description></item>
    /// <item><term>6</term><description>Nyz: Shear Force in global Z-direction acting on an element face normal to the global Y-axis.</description></item>
    /// <item><term>7</term><description>Nzx: Shear Force in global X-direction acting on an element face normal to the Z-axis.</description></item>
    /// <item><term>8</term><description>Nzy: Shear Force in global Y-direction acting on an element face normal to the global Z-axis.</description></item>
    /// <item><term>9</term><description>Nzz: Force in global Z-direction acting on an element face normal to the global Z-axis.</description></item>
    /// <item><term>10</term><description>Mxx: Moment about the global X-axis acting on an element face normal to the global X-axis.</description></item>
    /// <item><term>11</term><description>Mxy: Moment about the global Y-axis acting on an element face normal to the global X-axis.</description></item>
    /// <item><term>12</term><description>Mxz: Moment about the global Z-axis acting on an element face normal to the global X-axis.</description></item>
    /// <item><term>13</term><description>Myx: Moment about the global X-axis acting on an element face normal to the global Y-axis.</description></item>
    /// <item><term>14</term><description>Myy: Moment about the global Y-axis acting on an element face normal to the global Y-axis.</description></item>
    /// <item><term>15</term><description>Myz: Moment about the global Z-axis acting on an element face normal to the global Y-axis.</description></item>
    /// <item><term>16</term><description>Mzx: Moment about the global X-axis acting on an element face normal to the global Z-axis.</description></item>
    /// <item><term>17</term><description>Mzy: Moment about the global Y-axis acting on an element face normal to the global Z-axis.</description></item>
    /// <item><term>18</term><description>Mzz: Moment about the global Z-axis acting on an element face normal to the global Z-axis.</description></item>
    /// </list></para>
    /// </summary>
    public enum RdforcesCompRef
    {
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Nxx = 1,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Nxy = 2,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Nxz = 3,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Nyx = 4,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Nyy = 5,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Nyz = 6,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Nzx = 7,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Nzy = 8,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Nzz = 9,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Mxx = 10,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Mxy = 11,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Mxz = 12,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Myx = 13,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Myy = 14,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Myz = 15,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Mzx = 16,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Mzy = 17,
        /// <summary> <inheritdoc cref="RdforcesCompRef"/> </summary>
        Mzz = 18
    }
}
