namespace GALDALOR.Nauticus.Hull.Basis
{
    /// <summary>
    /// Version texts of the hull calculations, read from this assembly's version.
    /// </summary>
    public static class VerNum
    {
        private static System.Version Version => typeof(VerNum).Assembly.GetName().Version;

        /// <summary>
        /// Calculation version as major.sub+build.
        /// </summary>
        public static string HullVerName()
        {
            return string.Format("{0}.{1}+{2}", Version.Major, Version.Minor, Version.Build);
        }

        /// <summary>
        /// Build number as id.id.year.datenumber, i.e. the full assembly version.
        /// </summary>
        public static string HullBuildNo()
        {
            return Version.ToString();
        }

        /// <summary>
        /// Version as major.minor, the number licences are checked out for.
        /// </summary>
        public static float fVerno()
        {
            return float.Parse(Version.Major + "." + Version.Minor, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
