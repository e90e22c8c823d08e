namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results
{
    /// <summary>
    /// <para><see cref="Rdstrain"/> card, 'COMPONENT REFERENCE' parameter Values.</para>
    /// <para>Component reference for the plate strains. It may be positive integer or zero.
    /// <list type="bullet">
    /// <item><term>1</term><description>Epsxx: Strain δxx in global X-direction.</description></item>
    /// <item><term>2</term><description>Epsyy: Strain δyy in global Y-direction.</description></item>
    /// <item><term>3</term><description>Epszz: Strain δzz in local Z-direction.</description></item>
    /// <item><term>4</term><description>Gamxy: Shear strain γxy.</description></item>
    /// <item><term>5</term><description>Gamxz: Shear strain γxz.</description></item>
    /// <item><term>6</term><description>Gamyz: Shear strain γyz.</description></item>
    /// <item><term>7</term><description>Epsmx: Membrane strains in the local x-direction. </description></item>
    /// <item><term>8</term><description>Epsmy: Membrane strains in the local y-direction. </description></item>
    /// <item><term>9</term><description>Epsbyx: Bending strains in the local x-direction caused by moments per unit width about the local y-axis. </description></item>
    /// <item><term>10</term><description>Epsbzx: Bending strains in the local x-direction caused by moments per unit width about the local z-axis. </description></item>
    /// <item><term>11</term><description>Epsbxy: Bending strains in the local y-direction caused by moments per unit width about the local x-axis. </description></item>
    /// <item><term>12</term><description>Epsbzy: Bending strains in the local y-direction caused by moments per unit width about the local z-axis. </description></item>
    /// <item><term>13</term><description>Epsbxz: Bending strains in the local z-direction caused by moments per unit width about the local x-axis.</description></item>
    /// <item><term>14</term><description>Epsbyz: Bending strains in the local z-direction caused by moments per unit width about the local y-axis. </description></item>
    /// <item><term>15</term><description>Gambxy: Shear strain γbxy.</description></item>
    /// <item><term>16</term><description>Gambxz: Shear strain γbxz.</description></item>
    /// <item><term>17</term><description>Gambyx: Shear strain γbyx.</description></item>
    /// <item><term>18</term><description>Gambyz: Shear strain γbyz.</description></item>
    /// <item><term>19</term><description>Gambzx: Shear strain γbzx.</description></item>
    /// <item><term>20</term><description>Gambzy: Shear strain γbzy.</description></item>
    /// <item><term>21</term><description>Gamtxy: Transverse shear strain γtxy.</description></item>
    /// <item><term>22</term><description>Gamtxz: Transverse shear strain γtxz.</description></item>
    /// <item><term>23</term><description>Gamtzy: Transverse shear strain γtzy.</description></item>
    /// <item><term>24</term><description>Epsrr: Strains εrr in local r-direction.</description></item>
    /// <item><term>25</term><description>Gamrz: Shear strain γrz.</description></item>
    /// <item><term>26</term><description>Hoop: Hoop Strain.</description></item>
    /// </list></para>
    /// </summary>
    public enum RdstrainCompRef
    {
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsxx = 1,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsyy = 2,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epszz = 3,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gamxy = 4,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gamxz = 5,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gamyz = 6,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsmx = 7,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsmy = 8,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsbyx = 9,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsbzx = 10,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsbxy = 11,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsbzy = 12,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsbxz = 13,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsbyz = 14,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gambxy = 15,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gambxz = 16,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gambyx = 17,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gambyz = 18,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gambzx = 19,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gambzy = 20,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gamtxy = 21,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gamtxz = 22,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gamtzy = 23,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Epsrr = 24,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Gamrz = 25,
        /// <summary> <inheritdoc cref="RdstrainCompRef"/> </summary>
        Hoop = 26
    }
}
