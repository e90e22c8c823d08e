/*
 * Holds fixed identity values for the program and formats them, with the current machine context,
 * into heading lines.
 */
namespace GALDALOR.Sesam.Converters.SNS.Services.Versioning
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    public class AppIdentity
    {
        public const float VersionForLicensing = 1f;

        public const int YearReleased = 2013;

        public const string ShortName = "Sesam Converters";

        public const string LongName = "Sesam Converters";

        public static string VersionAsString
        {
            get { return "2.0.5"; }
        }

        /// <summary>
        /// Builds four lines in a fixed order. The first is the local time from DateTime.Now in
        /// invariant-culture format. The second is the short name, version string and release year.
        /// The third is the machine name and the fourth the user name. A new list is made on each
        /// call.
        /// </summary>
        public static List<string> BuildApplicationHeading()
        {
            DateTime now = DateTime.Now;
            return new List<string>
                       {
                           string.Format("DATE TIME:  {0}", now.ToString(CultureInfo.InvariantCulture)),
                           string.Format("PROGRAM: {0}  VERSION: {1}  Year {2}", ShortName, VersionAsString, YearReleased),
                           string.Format("COMPUTER: {0}", Environment.MachineName),
                           string.Format("USER: {0}", Environment.UserName)
                       };
        }
    }
}
