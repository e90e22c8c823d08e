using System.Security.Cryptography;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    #region Interfaces for sif data controller

    /// <summary>
    /// This interface is implemented by the sif data controller.
    /// </summary>
    public interface ISifElasticMaterial : ISifMaterial
    {
        double Young { get; }
        double Shear { get; }
        double Poiss { get; }
        double Rho { get; }
        double Damp { get; }
        double Alpha { get; }

    }
    public interface ISifMaterial
    {
        int Matno { get; }
        string Name { get; }
    }

    public interface ISifYieldMaterial
    {
        int Iyield { get; }
        double Yield { get; }
    }
    #endregion

    /// <summary>
    /// Define various enums that is used by the data mapping to *MAT and *SIFSPEC and other special cards.
    /// </summary>
    /// <remarks>
    /// This is read only regions that is used by the mapping so these enums are locked down too.
    /// </remarks>
    #region Sif spec enumerators

    public enum RefIdentNum
    {
        /// <summary>
        /// The numbering starts at 1 and follows the mapped card field, which is why the Unused
        /// entries are kept. Removing or reordering any member would renumber the ones that follow
        /// it.
        /// </summary>
        RespFreqNum = 1,        // Response frequency.
        TimeInstantNum,         // Time since simulation start.
        Unused1,                // Unused.
        LoadParamNum,           // Unique : equal to 0.
        WaveDirNumber,          // Direction or orientation of a ship, represented in compass degrees.
        Unused2,                // Reserved for future use. Not used in sestra.
        ExcitationFreqNum,      // First order wave excitation frequency.
        Unused3,                // Unused.
        CriticalLoadLevelNumber,// Critical load level, in flutter analysis.
        ExtLoadCaseNum          // External load case identifier.
    }

    #endregion


}
