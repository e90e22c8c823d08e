/*
 * Declares the operations for listing, fetching, registering and deleting application versions,
 * plus get and set pairs for three boolean settings.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.InteropServices;

namespace GALDALOR.ApplicationVersionManager.Core
{
    /// <summary>
    /// The fixed GUID keeps this interface's COM identifier the same across builds.
    /// </summary>
    [Guid("745A0784-60F1-4CB1-96EA-7A8928353578")]
    public interface IAVMManagedWrapper
    {
        string[] GetApplicationVersions( string appName );

        ApplicationWrapper GetApplication( string appName, string version );

        ApplicationWrapper GetDefaultApplication( string appName );

        ApplicationWrapper[] FindAllApplications();

        bool GetAutoUpdateSetting();

        bool GetAutoSetLatestAsDefaultSetting();

        bool GetAutoUpdateFromRegistrySetting();

        /// <summary>
        /// Takes the application's fields as plain strings and a flag rather than an entity object,
        /// so callers need only simple types.
        /// </summary>
        void RegisterApplication( string name, string version, bool isDefault, string installPath, string exeFilePath, string productType );

        void DeleteApplication( string name, string version );

        void SetAutoUpdateSetting( bool autoUpdate );

        void SetAutoSetLatestAsDefaultSetting( bool autoSetLatestAsDefault );

        void SetAutoUpdateFromRegistrySetting( bool autoUpdateFromRegistry );
    }
}
