/*
 * Guards licensed features: Check throws LicenseException unless a checker has been assigned, that
 * checker's assembly has the same public key token as this one, and the checker grants the key.
 */
using System;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Sesam.Commons.Core
{
    public static class License
    {
        public static ILicenseChecker Checker { get; set; }

        private static readonly string ValidPublicKeyToken = GetPublicKeyToken(typeof(License).GetTypeInfo().Assembly);

        public static void Check(Enum licenseKey)
        {
            if (Checker == null)
            {
                throw new LicenseException("No license checker available");
            }

            // The token comparison rejects a checker implemented in an assembly signed with a
            // different key.
            if (GetPublicKeyToken(Checker.GetType().GetTypeInfo().Assembly) != ValidPublicKeyToken)
            {
                throw new LicenseException($"Invalid assembly.");
            }

            if (!Checker.Check(licenseKey))
            {
                throw new LicenseException($"License for {licenseKey} missing.");
            }
        }

        private static string GetPublicKeyToken(Assembly assembly)
        {
            var assemblyName = new AssemblyName(assembly.FullName);

            // Each token byte becomes two uppercase hex digits, so an 8-byte token gives a
            // 16-character string.
            return string.Join(string.Empty,
                assemblyName.GetPublicKeyToken().Select(x => x.ToString("X2")).ToArray());
        }
    }
}
