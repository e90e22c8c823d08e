using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Loads
{
    /// <summary>
    /// One row of the mapping: a source load set scaled into a generated target load case for a
    /// subcase.
    /// </summary>
    public struct LoadCaseConnector
    {
        /// <summary>
        /// Subcase id (where Load commands are found).
        /// </summary>
        public int SubcaseId { get; set; }

        /// <summary>
        /// Nastran load case idd that is to be scaled.
        /// </summary>
        public int LoadCaseId { get; set; }

        /// <summary>
        /// Id for the load case that will be generated from scaling load referenced in LoadCaseId.
        /// </summary>
        public int OutputLoadCaseId { get; set; }

        /// <summary>
        /// Temperature load id that should be imposed on load case identified with @LoadCaseId parameter.
        /// </summary>
        public int? TempretureLoadCaseId;

        /// <summary>
        /// Scale factor applied on the LoadCaseId with the referenced id.
        /// </summary>
        public double ScaleFactor;
    }
}
