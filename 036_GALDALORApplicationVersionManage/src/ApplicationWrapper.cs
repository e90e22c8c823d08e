/*
 * Holds a flat copy of one Application's fields for COM clients, who read them through the
 * getters.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// ClassInterfaceType.None generates no class interface, so COM clients see only the members of
    /// IApplicationWrapper.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("90B7A805-1255-4E15-898B-53EA74F71FEE")]
    public class ApplicationWrapper : IApplicationWrapper
    {
        [SuppressMessage("Sonar.Major",
            "CS0649:FieldIsNeverAssigned",
            Justification = "fields are assigned in constructors above")]
        public string version, name, installPath; // public to expose a property name for COM client

        public bool isDefault;
        public string exeFilePath;
        public string productType;

        /// <summary>
        /// A public parameterless constructor lets COM create the object; every string starts empty
        /// rather than null.
        /// </summary>
        public ApplicationWrapper()
        {
            version = name = installPath = exeFilePath = productType = "";
            isDefault = false;
        }

        /// <summary>
        /// Copies the values once, so later changes to the Application are not seen; app must not
        /// be null, or the first field read throws NullReferenceException.
        /// </summary>
        public ApplicationWrapper(Application app)  // When constructing the com-visible class using 'standard constructor', this constructor should be overloaded. 
        {
            version = app.VersionNumber;
            name = app.Name;
            installPath = app.InstallDir;
            isDefault = app.IsDefault;
            exeFilePath = app.ExeFilePath;

            productType = app.ProductType;
        }

        public string GetVersion()
        {
            return version;
        }

        public string GetName()
        {
            return name;
        }

        public string GetInstallPath()
        {
            return installPath;
        }

        public bool GetIsDefault()
        {
            return isDefault;
        }

        public string GetExeFilePath()
        {
            return exeFilePath;
        }

        public string GetProductType()
        {
            return productType;
        }
    }
}
