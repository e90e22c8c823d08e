/*
 * Gates features behind a pluggable checker: callers pass an enum key to License.Check, which
 * throws LicenseException unless Checker is set, the checker's assembly has the same public key
 * token as this one, and the checker accepts the key. Checker must be assigned before any Check
 * call.
 */
using System;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Sesam.Commons.Core
{
    public enum LicenseKeys
    {
        HydrostaticBalancing,
        HydrostaticAnalysis
    }

    public static class License
    {
        /// <summary>
        /// This assembly's own token, computed once and used as the reference value for every
        /// checker's assembly.
        /// </summary>
        private static readonly string ValidPublicKeyToken = GetPublicKeyToken(typeof (License).Assembly);

        public static ILicenseChecker Checker { get; set; }

        public static void Check(Enum licenseKey)
        {
            if (Checker == null)
            {
                throw new LicenseException("No license checker available");
            }

            var assemblyPublicKeyToken = GetPublicKeyToken(Checker.GetType().Assembly);
            if(assemblyPublicKeyToken != ValidPublicKeyToken)
            {
                throw new LicenseException(string.Format("Invalid assembly."));
            }

            // Reached only after both earlier checks pass; the message formats the enum value by
            // name.
            if (!Checker.Check(licenseKey))
            {
                throw new LicenseException(string.Format("License for {0} missing.", licenseKey));
            }
        }

        private static string GetPublicKeyToken(Assembly assembly)
        {
            var assemblyName = new AssemblyName(assembly.FullName);

            var bytes = assemblyName.GetPublicKeyToken();

            // Each byte becomes two uppercase hex digits, so bytes 0x0A, 0xFF give "0AFF".
            string token =string.Join(string.Empty, bytes.Select(x => x.ToString("X2")).ToArray());

            return token;
        }

    }

    public class LicenseException : Exception
    {
        public LicenseException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    public interface ILicenseChecker
    {
        bool Check(Enum licenseKey);
    }
}
