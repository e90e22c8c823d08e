namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results
{
    /// <summary>
    /// <para><see cref="Rdstrain"/> card, 'COMPONENT REFERENCE' parameter Values.</para>
    /// <para>Component reference for the plate stresses. It may be positive integer or zero.
    /// <list type="bullet">
    /// <item><term>1</term><description>Sigxx: Stress σxx in global X-direction.</description></item>
    /// <item><term>2</term><description>Sigyy: Stress σyy in global Y-direction. For RMS stress it includes in addition effect of warping stresses.</description></item>
    /// <item><term>3</term><description>Sigzz: Stress σzz in local Z-direction.</description></item>
    /// <item><term>4</term><description>Tauxy: Shear stress τxy.</description></item>
    /// <item><term>5</term><description>Tauxz: Shear stress τxz.</description></item>
    /// <item><term>6</term><description>Tauyz: Shear stress τyz.</description></item>
    /// <item><term>7</term><description>Sigmx: Membrane stress in the global x-direction.</description></item>
    /// <item><term>8</term><description>Sigmy: Membrane stress in the global y-direction.</description></item>
    /// <item><term>9</term><description>Sigbyx: Bending stress in the x-direction caused by bending moment about the local y-axis.</description></item>
    /// <item><term>10</term><description>Sigbzx: Bending stress in the x-direction caused by bending moment about the local z-axis.</description></item>
    /// <item><term>11</term><description>Sigbxy: Bending stress in the y-direction caused by bending moment about the local x-axis.</description></item>
    /// <item><term>12</term><description>Sigbzy: Bending stress in the y-direction caused by bending moment about the local z-axis.</description></item>
    /// <item><term>13</term><description>Sigbxz: Bending stress in the z-direction caused by bending moment about the local x-axis.</description></item>
    /// <item><term>14</term><description>Sigbyz: Bending stress in the z-direction caused by bending moment about the local y-axis.</description></item>
    /// <item><term>15</term><description>Taubxy: Shear stress τbxy.</description></item>
    /// <item><term>16</term><description>Taubxz: Shear stress τbxz.</description></item>
    /// <item><term>17</term><description>Taubyx: Shear stress τbyx.</description></item>
    /// <item><term>18</term><description>Taubyz: Shear stress τbyz.</description></item>
    /// <item><term>19</term><description>Taubzx: Shear stress τbzx.</description></item>
    /// <item><term>20</term><description>Taubzy: Shear stress τbzy.</description></item>
    /// <item><term>21</term><description>Tautxy: Transverse shear stress τtxy.</description></item>
    /// <item><term>22</term><description>Tautxz: Transverse shear stress τtxz.</description></item>
    /// <item><term>23</term><description>Tautzy: Transverse shear stress τtzy.</description></item>
    /// <item><term>24</term><description>Sigrr: Radial stresses σrr in local r-direction.</description></item>
    /// <item><term>25</term><description>Taurz: Shear stress τrz.</description></item>
    /// <item><term>26</term><description>Hoop: Hoop stress.</description></item>
    /// </list></para>
    /// </summary>
    public enum RdstressCompRef
    {
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigxx = 1,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigyy = 2,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigzz = 3,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Tauxy = 4,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Tauxz = 5,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Tauyz = 6,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigmx = 7,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigmy = 8,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigbyx = 9,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigbzx = 10,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigbxy = 11,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigbzy = 12,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigbxz = 13,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigbyz = 14,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Taubxy = 15,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Taubxz = 16,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Taubyx = 17,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Taubyz = 18,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Taubzx = 19,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Taubzy = 20,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Tautxy = 21,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Tautxz = 22,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Tautzy = 23,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Sigrr = 24,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Taurz = 25,
        /// <summary> <inheritdoc cref="RdstressCompRef"/> </summary>
        Hoop = 26
    }
}
