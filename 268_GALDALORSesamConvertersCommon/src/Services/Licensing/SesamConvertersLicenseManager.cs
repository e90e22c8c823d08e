/*
 * Wraps the EntitlementCheck calls for checking out and releasing feature licenses, logging each
 * outcome and turning exceptions into a false result. CheckoutLicense delegates to
 * HandleLicenseCheck, which on a failed check probes a separate activation feature to tell an
 * unreachable license system apart from a missing license, and appends that note to the message.
 * The release methods report success or failure; the parameterless ReleaseAllLicenses writes to
 * the standard error stream instead of a logger.
 */
using System;
using MELVENIX.Sesam.Converters.Entitlement;
using GALDALOR.Sesam.Converters.Common.Services.Logging;


namespace GALDALOR.Sesam.Converters.Common.Services.Licensing
{
   public static class SesamConvertersLicenseManager
   {
      private const string ProductName = "Sesam";
      private const string ActivationFeatureName = "ACTIVATION_VALIDATION";
      /// <summary>
      /// Day counts at or above this ceiling are logged as Perpetual rather than as a number.
      /// </summary>
      private const long PerpetualDaysCeiling = 36865;

      public static bool CheckoutLicense(
         LoggerBase logger,
         string featureName,
         bool releaseLicenceImmediately = false)
      {
         try
         {
            string productName = ProductName;
            (bool isValid, string message, long daysToExpiry) = 
               HandleLicenseCheck(featureName, releaseLicenceImmediately);
            string validString = isValid ? "Yes" : "No";

            // Represent perpetual licenses explicitly
            string daysLeftString = daysToExpiry < PerpetualDaysCeiling 
               ? daysToExpiry.ToString() 
               : "Perpetual";

            // This line is logged whether or not the license is valid; a null message prints as
            // empty.
            logger.Info(null, $"License valid: '{validString}' | Message: '{message ?? ""}' | Days left: '{daysLeftString}'");

            if (!isValid)
            {
               logger.Error(null, $"No valid license for Sesam Converters '{productName}/{featureName}'. For more details: check {EntitlementCheck.LicenceSupportPageUrl}");
               logger.Error(null, message ?? "Empty message");
            }

            return isValid;
         }
         catch (Exception ex)
         {
            // An exception from the first license check is not caught in HandleLicenseCheck and
            // lands here, so an unreachable service also yields false, with the full exception
            // text logged.
            logger.Error(null, $"Could not find license service. Exception: {ex}");
            return false;
         }
      }

      public static bool ReleaseLicense(LoggerBase logger, string featureName)
      {
         try
         {
            string productName = ProductName;
            var (isSuccess, message) = EntitlementCheck.ReleaseLicense(featureName);

            if (isSuccess)
            {
               logger.Info(null, $"Released license for Sesam Converters '{productName}/{featureName}'.");
            }
            else
            {
               // A failed release is logged as a warning, not an error, and still returns false.
               logger.Warn(null, $"Release license for Sesam Converters '{productName}/{featureName}' failed: {message}");
            }

            return isSuccess;
         }
         catch (Exception ex)
         {
            logger.Error(null, $"Could not release license for Sesam Converters '{ProductName}/{featureName}'. Exception: {ex}");
            return false;
         }
         
      }

      public static bool ReleaseAllLicenses(LoggerBase logger)
      {
         try
         {
            string productName = ProductName;
            var (isSuccess, message) = EntitlementCheck.ReleaseAllLicenses();

            if (isSuccess)
            {
               logger.Info(null, $"Released all licenses for Sesam Converters '{productName}'.");
            }
            else
            {
               logger.Warn(null, $"Failed to release all licenses for Sesam Converters '{productName}': " + message);
            }
            return isSuccess;
         }
         catch (Exception ex)
         {
            // Only the exception message is logged here, while ReleaseLicense logs the whole
            // exception.
            logger.Error(null, $"Could not release all licenses for Sesam Converters '{ProductName}'. Exception: {ex.Message}");
            return false;
         }
      }

      // App closing hooks don't have a logger, so need a version w/ no logging
      public static bool ReleaseAllLicenses()
      {
         try
         {
            string productName = ProductName;
            var (isSuccess, message) = EntitlementCheck.ReleaseAllLicenses();

            // Success is silent; only failures and exceptions reach standard error.
            if (!isSuccess)
            {
               Console.Error.WriteLine($"Failed to release all licenses for Sesam Converters '{productName}': " + message);
            } 

            return isSuccess;
         }
         catch (Exception ex)
         {
            Console.Error.WriteLine($"Could not release all licenses for Sesam Converters '{ProductName}'. Exception: {ex.Message}");
            return false;
         }
      }

      private static (bool isValid, string message, long daysbBeforeExpiration) HandleLicenseCheck(
         string featureName,
         bool releaseLicenceImmediately = false)
      {
         (bool isValid, string message, long daysbBeforeExpiration) licenseResponse = EntitlementCheck.CheckLicense(featureName, releaseLicenceImmediately);
         // A valid license is returned as received, with no note added.
         if (licenseResponse.isValid)
         {
            return licenseResponse;
         }
         try
         {
            (bool isValid, string message, long daysbBeforeExpiration) activationLicenseResponse = EntitlementCheck.CheckLicense(ActivationFeatureName, true);
            // The activation feature is checked with releaseLicenceImmediately set to true. If
            // that check passes, the license system answered, so the failure is put down to the
            // requested feature alone.
            if (activationLicenseResponse.isValid)
            {
               string msg = licenseResponse.message + $" | Note: License system is reachable, but '{ProductName}/{featureName}' license is not valid. ";
               return (false, msg, licenseResponse.daysbBeforeExpiration);
            }
            
            string msgNotReachable = licenseResponse.message + " | Note: License system cannot be reached. ";
            // Whether the probe fails or throws, the result is false, with the original message
            // and day count plus the unreachable note.
            return (false, msgNotReachable, licenseResponse.daysbBeforeExpiration);
         }
         catch
         {
            string msgNotReachable = licenseResponse.message + " | Note: License system cannot be reached. ";
            return (false, msgNotReachable, licenseResponse.daysbBeforeExpiration);
         }
      }
   }
}
