using System;
using System.Linq;
using GALDALOR.Sesam.Commons.ApplicationCore.Brix;
using GALDALOR.Sesam.Commons.Core;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Names the licences a concept needs to be executed, e.g. [ExecutionRequiresLicence("HydroD", "WIND")]: all of
    /// them, or with allRequired false any one of them. The keys are checked out of the application's licence service
    /// when the concept is executed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ExecutionRequiresLicenceAttribute : Attribute
    {
        public ExecutionRequiresLicenceAttribute(params string[] licenceKeys)
            : this(licenceKeys, true)
        {
        }

        public ExecutionRequiresLicenceAttribute(string[] licenceKeys, bool allRequired)
        {
            LicenceKeys = licenceKeys;
            AllRequired = allRequired;
        }

        public string[] LicenceKeys { get; private set; }

        public bool AllRequired { get; private set; }

        /// <summary>
        /// Throws a LicenseException when the concept's class requires a licence that the licence service does not give.
        /// </summary>
        public static void Demand(object concept)
        {
            var attribute = (ExecutionRequiresLicenceAttribute)GetCustomAttribute(concept.GetType(), typeof(ExecutionRequiresLicenceAttribute));
            if (attribute == null)
            {
                return;
            }

            var licenseService = new LicenseService(null);
            var granted = attribute.AllRequired
                ? attribute.LicenceKeys.All(licenseService.HasLicense)
                : attribute.LicenceKeys.Any(licenseService.HasLicense);
            if (!granted)
            {
                throw new LicenseException($"License for {string.Join(", ", attribute.LicenceKeys)} missing.");
            }
        }
    }
}
