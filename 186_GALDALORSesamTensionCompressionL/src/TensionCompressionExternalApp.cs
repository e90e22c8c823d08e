using System.Diagnostics;
using System.IO;
using GALDALOR.ApplicationVersionManager.Core;

namespace GALDALOR.Sesam.TensionCompression.Library
{
    /// <summary>
    /// Finds the installed Sestra application through the version manager and starts Sestra or
    /// TensionCompression, waiting for each to exit.
    /// </summary>
    public class TensionCompressionExternalApp
    {
        public string SestraExeFilePath { get; private set; }
        public string TensionCompressionExeFilePath { get; private set; }
        private string SestraInstallDir { get; set; }
        private Application SestraApplication { get; set; }

        /// <summary>
        /// Determines whether is there suitable Sestra version available
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if there is suitable the Sestra version available; otherwise, <c>false</c>.
        /// </returns>
        public bool GetSestraApplication()
        {
            return GetSestraApplicationFromAvm();
        }

        /// <summary>
        /// Determines whether is there any suitable Tension Compression version available
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if there is suitable the Sestra version available; otherwise, <c>false</c>.
        /// </returns>
        public bool GetTensionCompressionApplication()
        {
            if (GetSestraApplicationFromAvm())
            {
                // TensionCompression is taken to be installed under the Sestra install folder at
                // TC\bin, and this path is not checked for existence.
                var binDir = Path.Combine(SestraInstallDir, "TC", "bin");
                TensionCompressionExeFilePath = Path.Combine(binDir, "TensionCompression.exe");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the Sestra application.
        /// </summary>
        /// <returns><c>True</c> if the process was started and has exited, else <c>false</c>.</returns>
        public bool RunSestraApplication()
        {
            // Process.Start throws if the path is null, for example when GetSestraApplication was
            // not called first.
            using (Process sestraProcess = Process.Start(SestraExeFilePath))
            {
                if (sestraProcess != null)
                {
                    sestraProcess.WaitForExit();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the Tension Compression application.
        /// </summary>
        /// <returns><c>True</c> when the process has exited.</returns>
        public bool RunTensionCompressionApplication()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo { FileName = TensionCompressionExeFilePath, WindowStyle = ProcessWindowStyle.Hidden };
            using (Process tensionCompressionProcess = Process.Start(startInfo))
            {
                // This blocks until the hidden process exits. The exit code is not checked.
                tensionCompressionProcess.WaitForExit();
                return true;
            }
        }

        /// <summary>
        /// Gets the sestra application from avm.
        /// </summary>
        private bool GetSestraApplicationFromAvm()
        {
            // The first successful lookup is cached, and later calls reuse it.
            if (SestraApplication != null) return true;
            string version;
            if (IsThereSuitableSestraVersionInstalled(out version))
            {
                // The 64-bit variant is tried first, and the lookup without a platform is used
                // only if that returns null.
                SestraApplication = AppVersionServiceLocator.Default.AppVersionSearcher.GetApplication("Sestra", version, TensionCompressionConstants.X64);
                // second try if version is x86-dll
                if (SestraApplication == null)
                {
                    SestraApplication = AppVersionServiceLocator.Default.AppVersionSearcher.GetApplication("Sestra", version, null);
                    // it is not going to work
                    if(SestraApplication == null) return false;
                }
                SestraExeFilePath = SestraApplication.ExeFilePath;
                SestraInstallDir = SestraApplication.InstallDir;
            }
            else
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Determines whether there is suitable Sestra version installed.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>
        /// 	<c>true</c> if there is suitable Sestra version installed; otherwise, <c>false</c>.
        /// </returns>
        private bool IsThereSuitableSestraVersionInstalled(out string version)
        {            
            // This always returns true. If GetDefaultApplication returns null, reading
            // VersionNumber throws.
            var defaultApp = AppVersionServiceLocator.Default.AppVersionSearcher.GetDefaultApplication(TensionCompressionConstants.Sestra);
            version = defaultApp.VersionNumber;

            return true;
        }
    }
}
