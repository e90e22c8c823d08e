/*
 * Contract for the fixed settings an application exposes: workspace type and file extensions,
 * user, company and product folder names, help, manual and portal locations, and status list
 * addresses.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The fixed names, folders, extensions and addresses of one application.
    /// </summary>
    public interface IApplicationConstants
    {
        /// <summary>
        /// A runtime Type, so implementations return the workspace class itself, not its name.
        /// </summary>
        Type WorkspaceType { get; }
        string UserFolder { get; }
        string StatusListFeedUri { get; }
        string StatusListUri { get; }
        string CompanyFolderName { get; }
        string ProductFolderName { get; }
        string JsCommandDocument { get; }
        bool HideVisualizationViewRotationModes { get; }
        IEnumerable<string> SupportedFrameworkMonikers { get; }
        string DefaultNewWorkspaceName { get; }
        string TemplateExtension { get; }
        string ConceptTemplateExtension { get; }
        string CustomerPortalUrl { get; }
        string HelpTopics { get; }
        string UserManual { get; }
        string WorkspaceExtension { get; }
        string WorkspaceFolder { get; }
    }
}
