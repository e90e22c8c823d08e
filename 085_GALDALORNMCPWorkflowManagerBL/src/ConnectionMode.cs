namespace GALDALOR.NMCP.WorkflowManager.BL
{
    /// <summary>
    /// Where the workflow data is kept, as the DataSourceType app setting chooses it.
    /// </summary>
    public enum ConnectionMode
    {
        EntityFramework,
        Sqlite,
        NoConnection,
        Online,
        Offline,
        Connected,
        Disconnected,
        Database
    }
}
