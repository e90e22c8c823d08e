using System;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{

    /// <summary>
    /// Attribute used to mark the assemblies that require the specified licenses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class RequiredLicensesAttribute : Attribute {

        /// <summary>
        ///  Initializes the attribute with the required license keys.
        /// </summary>
        /// <param name="licenseKeys">Name of the license keys.</param>
        public RequiredLicensesAttribute(params string[] licenseKeys) {
            // Keys are kept as given; an attribute with no arguments holds an empty array.
            LicenseKeys = licenseKeys;
        }

        /// <summary>
        /// Gets the license keys.
        /// </summary>
        public string[] LicenseKeys { get; private set; }
    }
}
