namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Message that is published whenever the recent workspaces were changed
    /// </summary>
    public class RecentWorkspacesChangedMessage
    {
    }
}
