using System;
using System.IO;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents a recent workspace item.
    /// </summary>
    [Serializable]
    public class RecentWorkspaceItem : Observable, IEquatable<RecentWorkspaceItem>
    {
        /// <summary>
        /// Gets or sets the full path.
        /// </summary>
        /// <value>The full path.</value>
        public string FullPath { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is pinned.
        /// </summary>
        /// <value>A value indicating whether this instance is pinned.</value>
        public bool IsPinned { get; set; }

        /// <summary>
        /// Gets or sets the last opened time.
        /// </summary>
        /// <value>The last opened time.</value>
        public DateTime LastOpenedTime { get; set; }

        /// <summary>
        /// Determines whether another object has the same value as the current object.
        /// </summary>
        /// <param name="other">An object to compare to the current object.</param>
        /// <returns><c>true</c> if both objects have the same value.</returns>
        public override bool Equals(object other)
        {
            // Only the exact same runtime type can be equal; a derived item never equals a base
            // item.
            if (other is null)
            {
                return false;
            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }
            
            return this.Equals((RecentWorkspaceItem)other);
        }

        /// <summary>
        /// Determines whether another <see cref="RecentWorkspaceItem"/> has the same value as the current instance.
        /// </summary>
        /// <param name="other">Another object to compare to the current object.</param>
        /// <returns><c>true</c> if both objects have the same value.</returns>
        public bool Equals(RecentWorkspaceItem other)
        {
            // If parameter is null return false.
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Paths compare without regard to case. A null FullPath on this instance throws here.
            return this.FullPath.Equals(other.FullPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets a hash code.
        /// </summary>
        /// <returns>System.Int32.</returns>
        public override int GetHashCode()
        {
            // Upper-casing keeps the hash consistent with the case-insensitive Equals; a null
            // FullPath throws.
            return this.FullPath.ToUpper().GetHashCode();
        }
    }

    /// <summary>
    /// Extension methods for (<see cref="RecentWorkspaceItem"/>) class.
    /// </summary>
    public static class RecentWorkspaceItemExtensions
    {
        /// <summary>
        /// Gets the name of a workspace item.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The name.</returns>
        /// <exception cref="System.ArgumentNullException">source</exception>
        public static string GetName(this RecentWorkspaceItem source)
        {
            if (ReferenceEquals(source, null))
            {
                throw new ArgumentNullException("source");
            }

            // An empty or null path gives an empty name instead of an exception.
            if (!string.IsNullOrEmpty(source.FullPath))
            {
                return Path.GetFileNameWithoutExtension(source.FullPath);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the folder of a workspace item.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The folder.</returns>
        /// <exception cref="System.ArgumentNullException">source</exception>
        public static string GetFolder(this RecentWorkspaceItem source)
        {
            if (ReferenceEquals(source, null))
            {
                throw new ArgumentNullException("source");
            }

            if (!string.IsNullOrEmpty(source.FullPath))
            {
                // For a root path, GetDirectoryName returns null rather than an empty string.
                return Path.GetDirectoryName(source.FullPath);
            }

            return string.Empty;
        }
    }
}
