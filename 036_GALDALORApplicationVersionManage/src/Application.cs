using System;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// One registered version of an application. Two entries are the same application when name,
    /// version (compared with VersionComparer), platform and product type agree, as the data
    /// contexts identify a version entry. Sorting puts names in order and, within a name, the
    /// newest version first.
    /// </summary>
    public class Application : IComparable<Application>
    {
        public string Name { get; set; }

        public string VersionNumber { get; set; }

        public string InstallDir { get; set; }

        public string ExeFilePath { get; set; }

        public string UserManualPath { get; set; }

        public string ProductType { get; set; }

        public string Platform { get; set; }

        public string Category { get; set; }

        public string HelpFile { get; set; }

        public string IconUri { get; set; }

        public bool IsDefault { get; set; }

        public PersistenceType PersistenceType { get; set; }

        public static int CompareOnVersion(Application x, Application y)
        {
            return VersionComparer.CompareVersion(x.VersionNumber, y.VersionNumber);
        }

        public int CompareTo(Application other)
        {
            var result = string.CompareOrdinal(Name, other.Name);
            return result != 0 ? result : CompareOnVersion(other, this);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Application;
            return other != null && Name == other.Name && CompareOnVersion(this, other) == 0
                   && (Platform ?? string.Empty) == (other.Platform ?? string.Empty)
                   && (ProductType ?? string.Empty) == (other.ProductType ?? string.Empty);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode();
        }
    }
}
