namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using GALDALOR.Commons.ModelCore;

    /// <summary>The workspace object interface.</summary>
    public interface IWorkspaceObject : IRelationalObject
    {
        /// <summary>Called when [attached]. It notifies the workspace object groups.</summary>
        void OnAttached();

        /// <summary>
        /// Called when [detached].
        /// </summary>
        /// <param name="oldParent">The previous parent of the detached workspace object.</param>
        void OnDetached(IWorkspaceObject oldParent);

        /// <summary>Called when [detaching]. It notifies the previous parent workspace object that it is about to detach the given instance.</summary>
        void OnDetaching();

        /// <summary>Called when [closing].</summary>
        void OnClosing();
    }
}
