namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A workspace object of which there are many (table rows, points): detaching it publishes no detaching message
    /// to the workspace, it only drops its subscriptions.
    /// </summary>
    public abstract class WorkspaceObjectSlimAttachDetachNotifications : WorkspaceObject
    {
        protected override void OnDetaching()
        {
            UnsubscribeAllMessages();
        }
    }
}
