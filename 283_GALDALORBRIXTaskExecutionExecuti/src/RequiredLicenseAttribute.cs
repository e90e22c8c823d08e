using System;

namespace GALDALOR.BRIX.TaskExecution.ExecutionModel
{
    /// <summary>
    /// Names the license a task class runs under, e.g. [RequiredLicense("WADAM", false)].
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class RequiredLicenseAttribute : Attribute
    {
        public RequiredLicenseAttribute(string license, bool optional)
        {
            License = license;
            Optional = optional;
        }

        public string License { get; private set; }

        public bool Optional { get; private set; }
    }
}
