using System.Collections.Generic;
using GALDALOR.ApplicationVersionManager.Core.Entities;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// PersistenceType used in the RegisterAppVersion() method.
    /// </summary>
    public enum PersistenceType
    {
        /// <summary>
        /// Fixed and Temp are the only two persistence kinds, though RegisterAppVersion as declared
        /// here takes no PersistenceType.
        /// </summary>
        Fixed,
        Temp
    }

    /// <summary>
    /// Template interface for all datacontext's
    /// </summary>
    public interface IDataContext
    {
        /// <summary>
        /// Provides a list of version numbers for a given applications.
        /// </summary>
        /// <param name="appName">The name of the application.</param>
        /// <returns>List of version numbers.</returns>
        IList<string> GetApplicationVersions( string appName );

        /// <summary>
        /// Provides details for a given application and version object.
        /// </summary>
        /// <param name="appName">The name of the application.</param>
        /// <param name="version">The version number.</param>
        /// <returns></returns>
        Application GetApplication( string appName, string version, string platform = null );

        /// <summary>
        /// Registers new application version in the data context.
        /// </summary>
        /// <param name="application">The application to register.</param>
        void RegisterAppVersion( Application application );

        /// <summary>
        /// Provides a list of all application registered in the data context.
        /// </summary>
        /// <returns></returns>
        IList<Application> FindAllApplications ();

        /// <summary>
        /// Deletes the application from the data context.
        /// </summary>
        /// <param name="application"></param>
        void DeleteApplication( Application application );

        /// <summary>
        /// Unlike DeleteApplication, this takes no argument and clears every entry in the data
        /// context, default versions included.
        /// </summary>
        void DeleteAllApplications();

        /// <summary>
        /// Provides details of the default version of a given applications. Return null if the application is not found and throws AVMWarningException is there
        /// are multiple programs marked as default.
        /// </summary>
        /// <param name="appName">The name for a given application.</param>
        /// <returns></returns>
        Application GetDefaultApplication( string appName );

        /// <summary>
        /// Gets the AutoSetLatestAsDefault from a data context
        /// </summary>
        /// <returns></returns>
        bool GetAutoSetLatestAsDefaultSetting();

        /// <summary>
        /// Sets the AutoSetLatestAsDefault in a data context
        /// </summary>
        /// <param name="isAutoSetLatestAsDefault"></param>
        void SetAutoSetLatestAsDefaultSetting( bool isAutoSetLatestAsDefault );

        /// <summary>
        /// Gets the AutoUpdateFromRegistry from a data context
        /// </summary>
        /// <returns></returns>
        bool GetAutoUpdateFromRegistrySetting();

        /// <summary>
        /// Sets the AutoUpdateFromRegistry in a data context
        /// </summary>
        /// <param name="isAutoUpdateFromRegistry"></param>
        void SetAutoUpdateFromRegistrySetting( bool isAutoUpdateFromRegistry );
    }
}
