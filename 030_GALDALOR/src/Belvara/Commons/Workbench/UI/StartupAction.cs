namespace GALDALOR.Belvara.Commons.Workbench.UI
{
    /// <summary>
    /// What the workbench does on startup; NoAction opens nothing.
    /// </summary>
    public enum StartupAction
    {
        NoAction,
        NewWorkspace,
        OpenWorkspace,
        OpenRecentWorkspace
    }
}
