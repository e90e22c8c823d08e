namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using GALDALOR.Commons.ModelCore;

    /// <summary>
    /// Attachment means the object's root is a WorkspaceBase. The same test makes GetWorkspace
    /// return non-null.
    /// </summary>
    public static class WorkspaceObjectExtensions
    {
        /// <summary>
        /// Is attached to the workspace
        /// </summary>
        public static bool IsAttached(this WorkspaceObject source)
        {
            return source.GetRoot() is WorkspaceBase;
        }

        /// <summary>
        /// Is NOT attached to the workspace
        /// </summary>
        public static bool IsDetached(this WorkspaceObject source)
        {
            // Exact complement of IsAttached.
            return source.GetRoot() as WorkspaceBase == null;
        }
    }
}
