/*
 * Adapts the library's LicenseService to LicensingServiceInterface: the constructor creates the
 * service, runs the daemon bootstrap check and loads the licence mode for product 'NMCP', ignoring
 * any exception on the way. Library results and modes are converted to this program's enums by
 * matching their names, and library feature info is copied field by field into
 * LicensingFeatureInfo. Log-in failures are logged and turned into a null session, and log-outs
 * run under a lock with their errors logged and swallowed.
 */
using System;
using GALDALOR.NMCP.Common.Logger;
using MELVENIX.One.Licensing.Norvevo;

namespace GALDALOR.NMCP.Common.Win
{
    public class NorvevoLicensingService : LicensingServiceInterface
    {
        private readonly MELVENIX.One.Licensing.Norvevo.LicenseService _service;
        private const string PRODUCTNAME = "NMCP";
        /// <summary>
        /// Serializes LogOut calls; log-ins and queries take no lock.
        /// </summary>
        private object _lockObject;
        public NorvevoLicensingService()
        {
            _lockObject = new object();

            try
            {
                _service = new LicenseService();
                NorvevoLMDaemon.BootStrapCheck();
                // Configuration runs after the bootstrap check; an exception in either leaves the
                // later steps unrun.
                _service.ConfigureLicenseModeFromConfigurationFile(PRODUCTNAME, false);
            }
            catch
            {
                // skip intentionally
            }
        }

        public (LicensingCheckResult result, LicensingFeatureInfo info) CheckForLicenseAvailability(string featureName, DateTime productReleaseDate)
        {
            // Enum.Parse by name throws if the library returns a value whose name this program's
            // LicensingCheckResult or LicensingMode lacks.
            var (lcresult, lcrinfo) = _service.CheckForLicenseAvailability(featureName, productReleaseDate);
            return (
                (LicensingCheckResult)Enum.Parse(typeof(LicensingCheckResult), lcresult.ToString()),
                new LicensingFeatureInfo()
                {
                    Name = lcrinfo.Name,
                    Version = lcrinfo.Version,
                    EntitlementId = lcrinfo.EntitlementId,
                    PrivateVendorInformation = lcrinfo.PrivateVendorInformation,
                    PublicVendorInformation = lcrinfo.PublicVendorInformation,
                    LicenseVendorInformation = lcrinfo.LicenseVendorInformation,
                    ActivationId = lcrinfo.ActivationId,
                    LicenseType = (LicensingMode)Enum.Parse(typeof(LicensingMode), lcrinfo.LicenseType.ToString()),
                    LeaseExpirationDate = lcrinfo.LeaseExpirationDate,
                    FullExpirationDate = lcrinfo.FullExpirationDate,
                    SlaExpirationDate = lcrinfo.SlaExpirationDate,
                    NorvevoErrorCode = lcrinfo.NorvevoErrorCode,
                    ErrorStatusMessage = lcrinfo.ErrorStatusMessage
                });
        }

        /// <summary>
        /// Same mapping as the DateTime overload, passing the release date as text; the default is
        /// an empty string.
        /// </summary>
        public (LicensingCheckResult result, LicensingFeatureInfo info) CheckForLicenseAvailability(string featureName, string productReleaseDate = "")
        {
            var (lcresult, lcrinfo) = _service.CheckForLicenseAvailability(featureName, productReleaseDate);
            return (
                (LicensingCheckResult)Enum.Parse(typeof(LicensingCheckResult), lcresult.ToString()),
                new LicensingFeatureInfo()
                {
                    Name = lcrinfo.Name,
                    Version = lcrinfo.Version,
                    EntitlementId = lcrinfo.EntitlementId,
                    PrivateVendorInformation = lcrinfo.PrivateVendorInformation,
                    PublicVendorInformation = lcrinfo.PublicVendorInformation,
                    LicenseVendorInformation = lcrinfo.LicenseVendorInformation,
                    ActivationId = lcrinfo.ActivationId,
                    LicenseType = (LicensingMode)Enum.Parse(typeof(LicensingMode), lcrinfo.LicenseType.ToString()),
                    LeaseExpirationDate = lcrinfo.LeaseExpirationDate,
                    FullExpirationDate = lcrinfo.FullExpirationDate,
                    SlaExpirationDate = lcrinfo.SlaExpirationDate,
                    NorvevoErrorCode = lcrinfo.NorvevoErrorCode,
                    ErrorStatusMessage = lcrinfo.ErrorStatusMessage
                });
        }

        /// <summary>
        /// Any exception yields null after logging; licensing exceptions are logged with their own
        /// message, others with the feature name.
        /// </summary>
        public LicensingLoginSession LogIn(string featureName, string productReleaseDate = "")
        {
            try
            {
                var session = _service.LogIn(featureName, productReleaseDate);
                return new LicensingLoginSession()
                {
                    session = session
                };
            }
            catch (LicensingException ex)
            {
                var logger = new Logger.Logger();
                logger.Error(typeof(NorvevoLicensingService), ex.Message, ex);
                return null;
            }
            catch (Exception e)
            {
                var logger = new Logger.Logger();
                logger.Error(typeof(NorvevoLicensingService), $"Login to [{featureName}] failed.", e);
                return null;
            }
        }

        /// <summary>
        /// DateTime variant with the same null-on-failure behaviour.
        /// </summary>
        public LicensingLoginSession LogIn(string featureName, DateTime productReleaseDate)
        {
            try
            {
                var session = _service.LogIn(featureName, productReleaseDate);
                return new LicensingLoginSession()
                {
                    session = session
                };
            }
            catch (LicensingException ex)
            {
                var logger = new Logger.Logger();
                logger.Error(typeof(NorvevoLicensingService), ex.Message, ex);
                return null;
            }
            catch (Exception e)
            {
                var logger = new Logger.Logger();
                logger.Error(typeof(NorvevoLicensingService), $"Login to [{featureName}] failed.", e);
                return null;
            }
        }

        public void LogOut(LicensingLoginSession session)
        {
            lock (_lockObject)
            {
                try
                {
                    // A null inner session skips the library call; an inner object of another type
                    // makes the cast throw, which is logged like any other failure.
                    var nlsSession = (com.sntl.licensing.LoginSession)session.session;
                    if (nlsSession != null)
                        _service.LogOut(nlsSession);
                    return;
                }
                catch (Exception e)
                {
                    var logger = new Logger.Logger();
                    logger.Error(typeof(NorvevoLicensingService), e.Message, e);
                    return;
                }
            }
        }

        public LicensingMode LicensingMode
        {
            get
            {
                // Read from the library on each access and mapped by name; Checkout refuses every
                // licence while this reports Unset.
                return (LicensingMode)Enum.Parse(typeof(LicensingMode), _service.LicenseMode.ToString());
            }
        }
    }
}
