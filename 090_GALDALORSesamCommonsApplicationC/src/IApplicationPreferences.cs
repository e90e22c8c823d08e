namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// The application's own preferences, resolved as a service by workspaces and concepts.
    /// </summary>
    public interface IApplicationPreferences
    {
        string DefaultWorkspaceFolder { get; }

        string DefaultTemplateFolder { get; }
    }
}
