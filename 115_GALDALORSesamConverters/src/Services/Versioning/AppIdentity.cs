using System.Globalization;
using System.Reflection;
using Environment = System.Environment;

namespace GALDALOR.Sesam.Converters.Services.Versioning
{
    /// <summary>
    /// Identifies the Sesam Converters POST application's name and version.
    /// </summary>
    public class AppIdentity
    {
        /// <summary>
        /// Major version used for licensing.
        /// </summary>
        public const float VersionForLicensing = 1;

        /// <summary>
        /// Year when Converters 2 was released.
        /// </summary>
        public const int YearReleased = 2025;


        /// <summary>
        /// Provides application's short name.
        /// </summary>
        public const string ShortName = "Sesam Converters";

        /// <summary>
        /// Provides application's long name.
        /// </summary>
        public const string LongName = ShortName;

        /// <summary>
        /// Provides application's version as printable string.
        /// </summary>
        public static string VersionAsString
        {
            get
            {
                var version = Assembly.GetEntryAssembly()?.GetName().Version;
                return version == null ? "1.0.0" : version.ToString(3);
            }
        }

        /// <summary>
        /// Builds short text identifying a solver.
        /// </summary>
        /// <returns>Plain text to be added to output files.</returns>
        public static System.Collections.Generic.List<string> BuildApplicationHeading()
        {
            // Uses local time, formatted with the invariant culture so the heading text does not
            // depend on the machine's locale.
            System.DateTime now = System.DateTime.Now;
            return new System.Collections.Generic.List<string>
                       {
                           string.Format("DATE TIME:  {0}", now.ToString(CultureInfo.InvariantCulture)),
                           string.Format("PROGRAM: {0}  VERSION: {1}  Year {2}", ShortName, VersionAsString, YearReleased),
                           string.Format("COMPUTER: {0}", Environment.MachineName),
                           string.Format("USER: {0}", Environment.UserName)
                       };
        }
    }
}
