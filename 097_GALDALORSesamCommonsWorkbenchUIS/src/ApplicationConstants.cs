/*
 * Supplies the application's settings through IApplicationConstants, mostly by reading the .config
 * file's appSettings section. Each string property passes a lambda that refers to itself to
 * GetAppSetting. GetAppSetting turns that lambda into a key with ExpressionUtilities.GetName and
 * looks the key up in ConfigurationManager.AppSettings. No value is cached, so every property read
 * goes back to the configuration.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using System;
using System.Configuration;
using System.Linq.Expressions;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
    public class ApplicationConstants : IApplicationConstants
    {
        /// <summary>
        /// This is the one member that does not come from configuration; it always returns the
        /// Workspace type.
        /// </summary>
        public Type WorkspaceType
        {
            get
            {
                return typeof(Workspace);
            }
        }

        public string UserFolder
        {
            get
            {
                // The lambda is handed over as an expression tree and is not run here, so naming
                // the property inside its own getter does not by itself call the getter again.
                return GetAppSetting<string>(() => this.UserFolder);
            }
        }

        public string StatusListFeedUri
        {
            get
            {
                return GetAppSetting<string>(() => this.StatusListFeedUri);
            }
        }

        public string StatusListUri
        {
            get
            {
                return GetAppSetting<string>(() => this.StatusListUri);
            }
        }

        public string CompanyFolderName
        {
            get
            {
                return GetAppSetting<string>(() => this.CompanyFolderName);
            }
        }

        public string ProductFolderName
        {
            get
            {
                return GetAppSetting<string>(() => this.ProductFolderName);
            }
        }

        public string JsCommandDocument
        {
            get
            {
                return GetAppSetting<string>(() => this.JsCommandDocument);
            }
        }

        public string TemplateExtension
        {
            get
            {
                return GetAppSetting<string>(() => this.TemplateExtension);
            }
        }

        public string ConceptTemplateExtension
        {
            get
            {
                return GetAppSetting<string>(() => this.ConceptTemplateExtension);
            }
        }

        public string CustomerPortalUrl
        {
            get
            {
                return GetAppSetting<string>(() => this.CustomerPortalUrl);
            }
        }

        public string HelpTopics
        {
            get
            {
                return GetAppSetting<string>(() => this.HelpTopics);
            }
        }

        public string UserManual
        {
            get
            {
                return GetAppSetting<string>(() => this.UserManual);
            }
        }

        public string WorkspaceExtension
        {
            get
            {
                return GetAppSetting<string>(() => this.WorkspaceExtension);
            }
        }

        public string WorkspaceFolder
        {
            get
            {
                // Unlike its siblings this lambda leaves out "this.", but it refers to the same
                // instance property.
                return GetAppSetting<string>(() => WorkspaceFolder);
            }
        }

        /// <summary>
        /// T only gives the expression its type; the result is always the raw string stored in
        /// appSettings, and nothing is converted to T.
        /// </summary>
        private static string GetAppSetting<T>(Expression<Func<T>> memberAccessExpression)
        {
            // If no entry matches the key, the AppSettings indexer returns null, so callers get
            // null rather than an exception.
            return ConfigurationManager.AppSettings[ExpressionUtilities.GetName(memberAccessExpression)];
        }
    }
}
