namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Recent Workspaces changed message.
    /// </summary>
    public class RecentWorkspacesChangedMessage
    {
    }
}
