namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
  using System;
  using System.Collections.Generic;
  using System.Linq.Expressions;
  using System.Configuration;
  using GALDALOR.Commons.ModelCore;
  using GALDALOR.Sesam.Commons.ApplicationCore;
  using GALDALOR.Sesam.Commons.ConceptCore;

  /// <summary>
  /// Application constants for the Workbench UI host.
  /// </summary>
  public class ApplicationConstants : IApplicationConstants
  {
    /// <summary>
    /// This is the base of every supported framework moniker.
    /// </summary>
    private const string FrameworkName = "workbench";

    /// <summary>
    /// Gets the type of the workspace that is to be created on OnStart().
    /// </summary>
    public Type WorkspaceType
    {
      // The workspace type is fixed rather than read from configuration.
      get { return typeof(Workspace); }
    }

    /// <summary>
    /// Gets the user folder, which is the name of the user's Windows user folder.
    /// </summary>
    public string UserFolder
    {
      get { return GetAppSetting(() => this.UserFolder); }
    }

    /// <summary>
    /// Gets the status list RSS URI.
    /// </summary>
    public string StatusListFeedUri
    {
      get { return GetAppSetting(() => this.StatusListFeedUri); }
    }

    /// <summary>
    /// Gets the URI that can retrieve the status list in RSS format.
    /// The URI is presented (or can be accessed) from the Status List menu.
    /// </summary>
    public string StatusListUri
    {
      get { return GetAppSetting(() => this.StatusListUri); }
    }

    /// <summary>
    /// Gets the name of the company folder path within the plug-in directory.
    /// </summary>
    public string CompanyFolderName
    {
      get { return GetAppSetting(() => this.CompanyFolderName); }
    }

    /// <summary>
    /// Gets the name of the product folder path within the plug-in directory.
    /// </summary>
    public string ProductFolderName
    {
      get { return GetAppSetting(() => this.ProductFolderName); }
    }

    /// <summary>
    /// Gets the JS command document containing the collection of commands developed in the workbench.
    /// </summary>
    public string JsCommandDocument
    {
      get { return GetAppSetting(() => this.JsCommandDocument); }
    }

    public string[] DefaultPackageSources
    {
        // Entries are separated by ';'; an empty setting gives one empty entry, and a missing
        // setting throws because null cannot be split.
        get { return GetAppSetting(() => this.DefaultPackageSources).Split(';'); }
    }

    public bool HideVisualizationViewRotationModes
    {
      get
      {
        string strHide = GetAppSetting(() => this.HideVisualizationViewRotationModes);
        // A missing setting counts as false; any value other than a form of true or false makes
        // bool.Parse throw.
        if (strHide == null)
        {
          strHide = false.ToString();
        }

        return bool.Parse(strHide);
      }
    }

    /// <summary>
    /// Gets an enumerable containing the monikers for frameworks that Workbench supports.
    /// Besides the plain "workbench" moniker, this includes the moniker followed by the major version
    /// and the moniker followed by the major and minor version, such as "workbench4" and "workbench40".
    /// </summary>
    public IEnumerable<string> SupportedFrameworkMonikers
    {
      get
      {
        // The version is read on each enumeration, because an iterator runs its body again every
        // time it is enumerated.
        var version = ApplicationUtilities.GetApplicationVersion();

        yield return FrameworkName;
        yield return FrameworkName + version.Major;
        // Major and minor are joined as plain text with no separator, so version 4.0 gives
        // "workbench40", while 4.10 gives "workbench410", and 41.0 also gives "workbench410".
        yield return FrameworkName + version.Major + version.Minor;
      }
    }

    /// <summary>
    /// Gets the default name to use when creating new workspaces, without any extension. 
    /// </summary>
    public string DefaultNewWorkspaceName
    {
      get { return GetAppSetting(() => this.DefaultNewWorkspaceName); }
    }

    /// <summary>
    /// Gets the extension of a file containing a Workbench template, without the leading '.'. 
    /// </summary>
    public string TemplateExtension
    {
      get
      {
        return GetAppSetting(() => this.TemplateExtension);
      }
    }

    /// <summary>
    /// Gets the extension of a file containing a Concept document template, without the leading '.'. 
    /// </summary>
    public string ConceptTemplateExtension
    {
      get
      {
        return GetAppSetting(() => this.ConceptTemplateExtension);
      }
    }

    /// <summary>
    /// Gets the URL of the customer portal.
    /// </summary>
    public string CustomerPortalUrl
    {
      get { return GetAppSetting(() => this.CustomerPortalUrl); }
    }

    /// <summary>
    /// Gets the URL to the help dialog.
    /// </summary>
    public string HelpTopics
    {
      get { return GetAppSetting(() => this.HelpTopics); }
    }

    /// <summary>
    /// Gets the URL to the user manual.
    /// </summary>
    public string UserManual
    {
      get { return GetAppSetting(() => this.UserManual); }
    }

    /// <summary>
    /// Gets the extension of a Workspace file.
    /// </summary>
    public string WorkspaceExtension
    {
      get { return GetAppSetting(() => this.WorkspaceExtension); }
    }

    /// <summary>
    /// Gets the name of the folder for Workspace files.
    /// </summary>
    public string WorkspaceFolder
    {
      get { return GetAppSetting(() => this.WorkspaceFolder); }
    }

    /// <summary>
    /// Gets the application setting.
    /// </summary>
    private static string GetAppSetting<T>(
      Expression<Func<T>> memberAccessExpression)
    {
      // The app setting key is the member's own name, so renaming a property changes which
      // configuration key is read.
      var name = ExpressionUtilities.GetName(memberAccessExpression);
      // A missing key yields null, which most properties return unchanged to their callers.
      return ConfigurationManager.AppSettings[name];
    }
  }
}
