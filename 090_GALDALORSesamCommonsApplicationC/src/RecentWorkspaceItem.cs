/*
 * A recently opened workspace entry whose identity is its path alone. Equality compares FullPath
 * ordinally and ignores case, and the hash uses the upper-cased path. Items that differ only in
 * path case, pin state or open time therefore count as the same item.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;

    using GALDALOR.Commons.ModelCore;

    [Serializable]
    public class RecentWorkspaceItem : Observable, IEquatable<RecentWorkspaceItem>
    {
        public string FullPath { get; set; }

        public bool IsPinned { get; set; }

        public DateTime LastOpenedTime { get; set; }

        #region bool IEquatable<RecentWorkspaceItem>.Equals(RecentWorkspaceItem other)

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.GetType() != other.GetType())
            {
                return false;
            }

            return this.Equals((RecentWorkspaceItem)other);
        }

        public bool Equals(RecentWorkspaceItem other)
        {
            if (other == null)
            {
                return false;
            }

            // FullPath must not be null on this instance, or this throws NullReferenceException.
            return this.FullPath.Equals(other.FullPath, System.StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region int GetHashCode()

        public override int GetHashCode()
        {
            // Upper-casing gives paths that differ only in case, such as "C:\A" and "c:\a", the
            // same hash.
            return this.FullPath.ToUpper().GetHashCode();
        }

        #endregion        
    }
}
