using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public static class WorkspaceObjectExtensions
    {
        /// <summary>
        /// Determines whether this concept is attached to a workspace or not.
        /// </summary>
        /// <param name="source">the object to check.</param>
        /// <returns><c>true</c> if attached to a workspace; otherwise, <c>false</c>.</returns>
        public static bool IsAttached(this WorkspaceObject source)
        {
            var workspace = source.GetRoot() as WorkspaceBase;
            return workspace != null;
        }

        /// <summary>
        /// Determines whether this concept is detached from a workspace or not.
        /// </summary>
        /// <param name="source">the object to check.</param>
        /// <returns><c>true</c> if detached from a workspace; otherwise, <c>false</c>.</returns>
        public static bool IsDetached(this WorkspaceObject source)
        {
            var workspace = source.GetRoot() as WorkspaceBase;
            return workspace == null;
        }
    }
}
