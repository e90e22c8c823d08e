/*
 * Decides whether a calculation may run by checking out feature licences through a
 * LicensingServiceInterface and recording each granted feature, with the calculation OIDs that use
 * it, in a NorvevoLicenseHost shared by every call on the lazily created single instance. Checkout
 * first reuses a feature already held, then asks the service for availability, tries substitute
 * features for torsional vibration and shaft alignment, and logs in and stores the session
 * together with day-count warnings. On failure it builds a user-facing text from flags gathered
 * along the way. Release methods remove a calculation from held features, and the host logs out a
 * session once no calculation uses it; the multi-user check compares the database server with this
 * machine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using GALDALOR.BRIX.Basis;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.WorkflowManager.Models;
using MELVENIX.One.Licensing.Norvevo;

namespace GALDALOR.NMCP.Common.Win
{
    public class NorvevoLicenseConsumer : ILicenseConsumer
    {
        /// <summary>
        /// Set on the first read of Singleton and returned on every later read.
        /// </summary>
        private static NorvevoLicenseConsumer _singleton = null;
        private readonly LicensingServiceInterface _licensingService;
        /// <summary>
        /// Features currently checked out and the calculations using them; consulted before the
        /// service on every checkout, check and release.
        /// </summary>
        private readonly NorvevoLicenseHost _checkedoutLicenses;
        /// <summary>
        /// Remaining licence days below this value add a renewal warning to the checkout message;
        /// e.g. 12.5 days gives a warning, exactly 20 does not.
        /// </summary>
        private const int LICENSE_EXPIRING_WARNING_DAYS = 20;
        /// <summary>
        /// Same rule for the lease period of lease-type licences; non-lease licences get a lease
        /// count near DateTime.MaxValue and so never trigger it.
        /// </summary>
        private const int LEASE_EXPIRING_WARNING_DAYS = 3;

        private NorvevoLicenseConsumer()
        {
            _licensingService = new NorvevoLicensingService();
            // Host and consumer share one service instance, so the sessions the host logs out are
            // the ones this consumer opened.
            _checkedoutLicenses = new NorvevoLicenseHost(_licensingService);
        }

        public static NorvevoLicenseConsumer Singleton
        {
            get
            {
                return _singleton ?? (_singleton = new NorvevoLicenseConsumer());
            }
        }

        /// <summary>
        ///     Checkout the calculation licence
        /// </summary>
        /// <param name="calc"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool CheckCalculationToolLicence(ICalculation calc, out string message)
        {
            message = string.Empty;
            // Uses the calculation's Tool as the feature name and its OID as the key under which
            // the licence is held.
            return Checkout(calc.Tool, calc.OID, out message);
        }

        public bool CheckCalculationToolLicence(XmlElement xmlCalc, out string message)
        {
            message = string.Empty;
            var tool = xmlCalc.GetAttribute("Tool");
            var oid = Guid.Empty;
            // An absent or malformed Oid leaves Guid.Empty, which Checkout rejects with a
            // 'Calculation is not detected' message unless licensing is still unset.
            Guid.TryParse(xmlCalc.GetAttribute("Oid"), out oid);
            return Checkout(tool, oid, out message);
        }

        /// <summary>
        /// Checks the Workflow Multiuser Licence
        /// </summary>
        /// <returns></returns>
        public bool CheckWorkflowMultiuserLicence(out IList<string> connectionInfos)
        {
            connectionInfos = new List<string>();
            // A missing setting counts as Sqlite, and Sqlite in any letter case needs no
            // multi-user licence.
            var dbType = BxContext.GetStringValueFromAppSettings("Data Source Type", "Sqlite");
            if (dbType.Equals("Sqlite", StringComparison.OrdinalIgnoreCase))
                return true;
            bool machineNameChecked = false;
            var hostMachine = Environment.MachineName;
            var connectionString = ConfigurationHelper.GetEFConnectionString(false);
            var cryptor = new Core.Security.ConnectionStringCryptor(
                    connectionString, Core.Security.CryptorEnum.Sql);
            // Only the host part is compared: 'SRV01\SQLEXPRESS' becomes 'SRV01', and any name
            // containing 'local' (case-sensitive), such as '(local)' or 'localhost', is replaced
            // by this machine's name before the case-insensitive comparison marks a remote server.
            var serverMachine = new Core.ConnectionString(cryptor.ConnectionString).ServerName;

            // Strip instance name if exist
            if (serverMachine.Contains("\\"))
                serverMachine = serverMachine.Substring(0, serverMachine.IndexOf("\\"));

            // Use host machine if the server is local
            if (serverMachine.Contains("local"))
                serverMachine = hostMachine;

            // If machinename is not the same, do not allow connection to Multiuser database server
            if (string.Compare(serverMachine, hostMachine, true) != 0)
                machineNameChecked = true;

            // The licence query runs even for a local server; an exception is logged and leaves
            // the flag false.
            var multiuserLicenceCheckedOut = false;
            try
            {
                var obzoleteValue = _licensingService.CheckForLicenseAvailability(FeatureNameEnums.NMCPmultiuser.ToString(), VersionService.GetReleaseDate());
                var result = obzoleteValue.result;
                multiuserLicenceCheckedOut = (result == LicensingCheckResult.Available);
            }
            catch (Exception e)
            {
                var logger = new Logger.Logger();
                logger.Error(typeof(NorvevoLicenseConsumer), "Failed to check Multi-user licence", e);
            }

            // A local server, or a remote one with the multi-user feature available, passes.
            if (!machineNameChecked)
                return true;
            if (multiuserLicenceCheckedOut)
                return true;

            // Indicate that connection to server could not be established
            connectionInfos.Add(serverMachine.ToUpper());
            // On refusal connectionInfos holds, in order, the upper-cased server, the upper-cased
            // host and the flag text 'False'.
            connectionInfos.Add(hostMachine.ToUpper());
            connectionInfos.Add(multiuserLicenceCheckedOut.ToString());
            return false;
        }

        public bool HasGearRatingIceLicense(Guid calcOid)
        {
            string message;
            // Each Has...License method passes its enum's string name to HasLicense, which may
            // check the licence out for calcOid as a side effect; the message is discarded.
            return HasLicense(FeatureNameEnums.GearRatingIce.ToString(), calcOid, out message);
        }

        public bool HasGearRatingLicense(Guid calcOid)
        {
            string message;
            return HasLicense(FeatureNameEnums.GearRating.ToString(), calcOid, out message);
        }

        public bool HasShaftAlignmentLicense(Guid calcOid)
        {
            string message;
            return HasLicense(FeatureNameEnums.ShaftalignmentFEA.ToString(), calcOid, out message);
        }
        public bool HasShaftAlignmentHighSpeedLicense(Guid calcOid)
        {
            string message;
            return HasLicense(FeatureNameEnums.ShaftAlignmentHighspeed.ToString(), calcOid, out message);
        }

        public bool HasTorsionalVibrationHighSpeedLicense(Guid calcOid)
        {
            string message;
            return HasLicense(FeatureNameEnums.TorsVibHighspeed.ToString(), calcOid, out message);
        }

        public bool HasShaftFatigueIceLicense(Guid calcOid)
        {
            string message;
            return HasLicense(FeatureNameEnums.ShaftCapacityIce.ToString(), calcOid, out message);
        }

        public bool HasTorsionalVibrationLicense(Guid calcOid)
        {
            string message;
            return HasLicense(FeatureNameEnums.TorsionalVibration.ToString(), calcOid, out message);
        }

        public bool HasTransientVibrationLicense(Guid calcOid)
        {
            string message;
            return HasLicense(FeatureNameEnums.TransientVib.ToString(), calcOid, out message);
        }

        public bool HasWhirlingAndAxialLicense(Guid calcOid)
        {
            string message;
            // Both queries run, with no short-circuit, so a calculation can end up registered
            // under both features; true if either is granted.
            var whiring = HasLicense(FeatureNameEnums.WhirlingVib.ToString(), calcOid, out message);
            string message2;
            var axial = HasLicense(FeatureNameEnums.AxialVib.ToString(), calcOid, out message2);
            return whiring || axial;
        }

        /// <summary>
        ///     Release the licences for calculation if exists
        /// </summary>
        /// <param name="calc"></param>
        public void ReleaseCalculationToolLicence(ICalculation calc)
        {
            // Skips only on null, missing tool or empty OID; otherwise the calculation is dropped
            // from every held feature, not only its tool's, and entries left without users have
            // their sessions logged out by the host.
            if (calc == null || string.IsNullOrEmpty(calc.Tool) || calc.OID == Guid.Empty)
                return;
            _checkedoutLicenses.RemoveItems(calc.OID);
        }

        public void ReleaseCalculationToolLicence(FeatureNameEnums featureNameEnums, Guid calcOid)
        {
            ReleaseFeatureLicence(featureNameEnums, calcOid);
        }


        public void ReleaseCalculationToolLicence(XmlElement xmlcalc)
        {
            var featurename = LicenceHelper.GetFeatureName(xmlcalc);
            if (string.IsNullOrEmpty(featurename))
                return;
            Guid oid;
            // An unreadable Oid becomes Guid.Empty, which ReleaseFeatureLicence treats as nothing
            // to release.
            oid = Guid.TryParse(xmlcalc.GetAttribute("Oid"), out var id) ? id : Guid.Empty;
            ReleaseFeatureLicence(featurename, oid);
        }

        /// <summary>
        ///     Release all the checked out licences
        /// </summary>
        public void ReleaseAllLicenses()
        {
            // Logs out every held session and forgets all calculations, whoever still uses them.
            _checkedoutLicenses.Clear();
        }

        /// <summary>
        /// Returns true for nothing-to-release cases (empty OID, unrecognized feature); within this
        /// method false comes only from an exception in the log-in/log-out step.
        /// </summary>
        public bool ReleaseFeatureLicence(string featurename, Guid calcOid)
        {
            if (calcOid == Guid.Empty)
                return true;

            var name = LicenceHelper.GetFeatureName(featurename);
            if (string.IsNullOrEmpty(name))
                return true;

            // For these two features the substitutes Checkout may have granted are released first
            // by recursion, and the first substitute release reporting true ends the method, so
            // the feature's own held entry is reached only when every substitute release returns
            // false.
            if (featurename == FeatureNameEnums.TorsionalVibration.ToString())
            {
                if (ReleaseFeatureLicence(FeatureNameEnums.TransientVib.ToString(), calcOid))
                    return true;
                if (ReleaseFeatureLicence(FeatureNameEnums.TorsVibHighspeed.ToString(), calcOid))
                    return true;
            }
            else if (featurename == FeatureNameEnums.ShaftalignmentFEA.ToString())
            {
                if (ReleaseFeatureLicence(FeatureNameEnums.AxialVib.ToString(), calcOid))
                    return true;
                if (ReleaseFeatureLicence(FeatureNameEnums.WhirlingVib.ToString(), calcOid))
                    return true;
                if (ReleaseFeatureLicence(FeatureNameEnums.ShaftAlignmentHighspeed.ToString(), calcOid))
                    return true;
            }

            // Checked out Licences has priority
            if (_checkedoutLicenses.HasLicense(name))
            {
                // Only this calculation is removed; the host logs the session out when it was the
                // last user.
                _checkedoutLicenses.RemoveItem(name, calcOid);
                return true;
            }

            // Try to release licence immediately
            try
            {
                // The feature is not held here, so a session is opened and at once closed for it.
                var session = _licensingService.LogIn(name);
                _licensingService.LogOut(session);
                return true;
            }
            catch (Exception e)
            {
                var logger = new Logger.Logger();
                logger.Error(typeof(NorvevoLicenseConsumer), "Failed to release licence for feature [ " + featurename + " ]", e);
            }
            return false;
        }

        public bool ReleaseFeatureLicence(FeatureNameEnums featureNameEnums, Guid calcOid)
        {
            return ReleaseFeatureLicence(featureNameEnums.ToString(), calcOid);
        }


        /// <summary>
        /// Preconditions are checked in order: licensing mode configured, non-empty OID, recognized
        /// feature; each failure returns false with a matching message. A feature already held just
        /// gains the calculation, with no new session and an empty message.
        /// </summary>
        private bool Checkout(string featurename, Guid calcOid, out string message)
        {
            bool slaExpired = false;
            bool licExpired = false;
            bool allSeatsTaken = false;
            message = string.Empty;

            // Holds the feature finally logged in to; the fallbacks below may replace it with a
            // substitute.
            var enumConvert = LicenceHelper.GetFeatureNameEnums(featurename);

            if (_licensingService.LicensingMode == LicensingMode.Unset)
            {
                message = "Licences are not configured yet. \n\nPlease go to 'Settings -> Licence setting' to activate licences.";
                return false;
            }
            if (calcOid == Guid.Empty)
            {
                message = "Calculation is not detected. Cannot checkout licence.";
                return false;
            }

            var name = LicenceHelper.GetFeatureName(featurename);
            if (string.IsNullOrEmpty(name))
            {
                message = "Feature name '" + featurename + "' is not recognized.";
                return false;
            }
            // Checked out Licences has priority
            if (_checkedoutLicenses.HasLicense(name))
            {
                _checkedoutLicenses.AddItem(name, calcOid);
                return true;
            }

            // Check out licence immediately
            LicensingCheckResult result;
            LicensingFeatureInfo info;
            // The first query is for the requested feature; its refusal reasons are recorded
            // before any fallback is tried.
            var obzoleteValue = _licensingService.CheckForLicenseAvailability(name, VersionService.GetReleaseDate());
            result = obzoleteValue.result;
            info = obzoleteValue.info;

            if (result != LicensingCheckResult.Available)
            {
                UpdateLicenseStatusFlags(result, info, ref slaExpired, ref licExpired, ref allSeatsTaken);

                // Fallback order: an already held TorsVibHighspeed, then a held TransientVib, then
                // fresh queries for TorsVibHighspeed and finally TransientVib. Whichever is
                // available becomes enumConvert; if none is, result keeps the last refusal.
                if (name == FeatureNameEnums.TorsionalVibration.ToString())
                {
                    if (_checkedoutLicenses.HasLicense(FeatureNameEnums.TorsVibHighspeed))
                    {
                        _checkedoutLicenses.AddItem(FeatureNameEnums.TorsVibHighspeed.ToString(), calcOid);
                        return true;
                    }
                    if (_checkedoutLicenses.HasLicense(FeatureNameEnums.TransientVib))
                    {
                        _checkedoutLicenses.AddItem(FeatureNameEnums.TransientVib.ToString(), calcOid);
                        return true;
                    }

                    var obzoleteValue1 = _licensingService.CheckForLicenseAvailability(
                        FeatureNameEnums.TorsVibHighspeed.ToString(), VersionService.GetReleaseDate());
                    result = obzoleteValue1.result;
                    info = obzoleteValue1.info;

                    if (result != LicensingCheckResult.Available)
                    {
                        UpdateLicenseStatusFlags(result, info, ref slaExpired, ref licExpired, ref allSeatsTaken);

                        var obzoleteValue2 = _licensingService.CheckForLicenseAvailability(
                            FeatureNameEnums.TransientVib.ToString(), VersionService.GetReleaseDate());
                        result = obzoleteValue2.result;
                        info = obzoleteValue2.info;

                        if (result == LicensingCheckResult.Available)
                            enumConvert = FeatureNameEnums.TransientVib;
                        else
                        {
                            UpdateLicenseStatusFlags(result, info, ref slaExpired, ref licExpired, ref allSeatsTaken);
                        }
                    }
                    else
                        enumConvert = FeatureNameEnums.TorsVibHighspeed;
                }
                else if (name == FeatureNameEnums.ShaftalignmentFEA.ToString())
                {
                    // Same scheme over ShaftAlignmentHighspeed, WhirlingVib and AxialVib, first
                    // among held features, then by query in that order.
                    if (_checkedoutLicenses.HasLicense(FeatureNameEnums.ShaftAlignmentHighspeed))
                    {
                        _checkedoutLicenses.AddItem(FeatureNameEnums.ShaftAlignmentHighspeed.ToString(), calcOid);
                        return true;
                    }
                    if (_checkedoutLicenses.HasLicense(FeatureNameEnums.WhirlingVib))
                    {
                        _checkedoutLicenses.AddItem(FeatureNameEnums.WhirlingVib.ToString(), calcOid);
                        return true;
                    }
                    if (_checkedoutLicenses.HasLicense(FeatureNameEnums.AxialVib))
                    {
                        _checkedoutLicenses.AddItem(FeatureNameEnums.AxialVib.ToString(), calcOid);
                        return true;
                    }

                    var obzoleteValue1 = _licensingService.CheckForLicenseAvailability(
                        FeatureNameEnums.ShaftAlignmentHighspeed.ToString(), VersionService.GetReleaseDate());
                    result = obzoleteValue1.result;
                    info = obzoleteValue1.info;

                    if (result != LicensingCheckResult.Available)
                    {
                        UpdateLicenseStatusFlags(result, info, ref slaExpired, ref licExpired, ref allSeatsTaken);

                        var obzoleteValue2 = _licensingService.CheckForLicenseAvailability(
                            FeatureNameEnums.WhirlingVib.ToString(), VersionService.GetReleaseDate());
                        result = obzoleteValue2.result;
                        info = obzoleteValue2.info;

                        if (result != LicensingCheckResult.Available)
                        {
                            UpdateLicenseStatusFlags(result, info, ref slaExpired, ref licExpired, ref allSeatsTaken);

                            var obzoleteValue3 = _licensingService.CheckForLicenseAvailability(
                            FeatureNameEnums.AxialVib.ToString(), VersionService.GetReleaseDate());
                            result = obzoleteValue3.result;
                            info = obzoleteValue3.info;

                            if (result == LicensingCheckResult.Available)
                                enumConvert = FeatureNameEnums.AxialVib;
                            else
                            {
                                UpdateLicenseStatusFlags(result, info, ref slaExpired, ref licExpired, ref allSeatsTaken);
                            }
                        }
                        else
                            enumConvert = FeatureNameEnums.WhirlingVib;
                    }
                    else
                        enumConvert = FeatureNameEnums.ShaftAlignmentHighspeed;
                }
            }

            // Rejects names that LicenceHelper cannot map to an enum value even though they passed
            // the name check above.
            if (enumConvert == FeatureNameEnums.Unknown)
            {
                message = "Feature name '" + featurename + "' is not recognized.";
                return false;
            }

            // The log-in for the chosen feature happens before the result is tested; the checkout
            // counts only when the last query said Available and a session with an inner handle
            // came back.
            var session = _licensingService.LogIn(enumConvert.ToString(), VersionService.GetReleaseDate());
            if (result == LicensingCheckResult.Available && session != null && session.session != null)
            {
                // Example: 12 licence days left gives the licence warning (12 < 20); a non-lease
                // licence reports a huge lease count, so no lease warning.
                var (licDays, leaseDays) = LicenseExpiringCheck(info);
                var info1 = new LicenseInfo
                {
                    HasLicense = true,
                    DaysLeft = licDays,
                    DaysLeftWarning = licDays < LICENSE_EXPIRING_WARNING_DAYS ? $"There are less than {LICENSE_EXPIRING_WARNING_DAYS} days remaining on your licence period for the '{featurename}' tool." + Environment.NewLine + "Please contact Sales in Vendorco or send request to (digital@vendor.example) to renew your licence." : string.Empty,
                    LeaseDaysLeft = leaseDays,
                    LeaseDaysLeftWarning = leaseDays < LEASE_EXPIRING_WARNING_DAYS ? $"There are less than {LEASE_EXPIRING_WARNING_DAYS} days remaining on your licence lease period for the '{featurename}' tool." + Environment.NewLine + "Please connect to the licence network server to renew lease period. This can be done by opening the 'Licence Activation' from 'Settings -> Licence setting' while online." : string.Empty,
                    Message = info.ErrorStatusMessage,
                    Handle = session
                };
                // The LicenseInfo, including the session handle, is stored only if this feature
                // was not already held, since AddItem keeps the first info.
                _checkedoutLicenses.AddItem(enumConvert.ToString(), calcOid, info1);
                // Joining the two warnings with a blank line and trimming gives an empty message
                // when neither applies and just the one warning when only one does.
                message = new string[]
                {
                    info1.DaysLeftWarning,
                    info1.LeaseDaysLeftWarning
                }.Aggregate((string a, string b) => a + "\n\n" + b).Trim();
                return true;
            }

            // A lease licence whose full term is still running but whose lease date has passed,
            // e.g. 30 licence days and -1 lease days, is reported as an expired lease instead of
            // the general reason.
            bool isLeaseExpired = false;
            if (info != null && info.LicenseType == LicensingMode.Lease)
            {
                var (licDays, leaseDays) = LicenseExpiringCheck(info);
                if (licDays > 0 && leaseDays <= 0)
                    isLeaseExpired = true;
            }
            message = GetErrorMessage(name, result, slaExpired, isLeaseExpired, licExpired, allSeatsTaken);

            return false;
        }

        /// <summary>
        /// Flags are only ever set, never cleared, so across the fallback queries they gather
        /// reasons from every refused feature. Matching on the status text ignores case; with no
        /// status text nothing is set, even for an Expired or UsageLimitReached result.
        /// </summary>
        private void UpdateLicenseStatusFlags(LicensingCheckResult result, LicensingFeatureInfo featureInfo, ref bool slaExpired, ref bool licExpired, ref bool allSeatsTaken)
        {
            if (string.IsNullOrEmpty(featureInfo?.ErrorStatusMessage))
                return;

            var msg = featureInfo.ErrorStatusMessage.ToLowerInvariant();

            if (msg.Contains("release date is too new"))
                slaExpired = true;

            if (msg.Contains("license has expired") || msg.Contains("licence has expired") || result == LicensingCheckResult.Expired)
                licExpired = true;

            if (msg.Contains("all licenses are in use") || msg.Contains("all licences are in use") || result == LicensingCheckResult.UsageLimitReached)
                allSeatsTaken = true;
        }

        private bool HasLicense(FeatureNameEnums featurename, Guid calcOid, out string message)
        {
            return HasLicense(featurename.ToString(), calcOid, out message);
        }
        /// <summary>
        /// Returns false for an empty OID or unrecognized name. A held feature gains the
        /// calculation; otherwise, when the service says Available, a full Checkout runs (querying
        /// again) and its outcome is ignored, so the return reflects only this first query.
        /// </summary>
        private bool HasLicense(string featurename, Guid calcOid, out string message)
        {
            message = string.Empty;

            if (calcOid == Guid.Empty)
                return false;

            var name = LicenceHelper.GetFeatureName(featurename);
            if (string.IsNullOrEmpty(name))
                return false;

            // Checked out Licences has priority
            if (_checkedoutLicenses.HasLicense(name))
            {
                _checkedoutLicenses.AddItem(name, calcOid);
                return true;
            }

            LicensingCheckResult result;
            var obzoleteValue = _licensingService.CheckForLicenseAvailability(name, VersionService.GetReleaseDate());
            result = obzoleteValue.result;
            if (result == LicensingCheckResult.Available)
                Checkout(name, calcOid, out message);

            return result == LicensingCheckResult.Available;
        }

        /// <summary>
        /// Builds the multi-line refusal text; an empty feature name gives an empty string. The
        /// reason shown is the first that applies of: all seats taken, licence expired, SLA
        /// expired, then the result's enum description lower-cased.
        /// </summary>
        private string GetErrorMessage(string featurename, LicensingCheckResult result, bool slaExpired, bool leaseExpired, bool licExpired, bool allSeatsTaken)
        {
            if (string.IsNullOrEmpty(featurename))
                return string.Empty;

            var product = LicenceHelper.GetProductName(featurename);

            var sb = new System.Text.StringBuilder();
            sb.AppendLine(("Application").PadRight(15) + "\t: Nauticus Machinery client");
            sb.AppendLine(("Version").PadRight(15) + "\t: " + VersionService.GetVersion());
            sb.AppendLine(("Release Date").PadRight(15) + "\t: " + VersionService.GetReleaseDate(false));
            sb.AppendLine();
            sb.AppendLine("Unable to check out licence for product: " + product + ".");
            
            // An expired lease without SLA expiry replaces both the reason and the settings hint
            // with lease renewal instructions.
            bool hideGeneralReason = leaseExpired && !slaExpired;

            if (hideGeneralReason)
            {
                sb.AppendLine();
                sb.AppendLine($"The calculation cannot run anymore because the licence lease period expiration date has been reached.");
                sb.AppendLine($"Please connect to the licence network server to renew lease period. This can be done by opening the 'Licence Activation' from 'Settings -> Licence setting' while online.");
            }
            else
            {
                string reason;
                if (allSeatsTaken)
                {
                    reason = "all available licences are in use";
                }
                else if (licExpired)
                {
                    reason = "the licence expiration date has been reached";
                }
                else if (slaExpired)
                {
                    reason = "the SLA (Service Level Agreement) has expired";
                }
                else
                {
                    // If the description helper returns null the fixed fallback text is used.
                    reason = EnumHelper.Description(result)?.ToLowerInvariant() ?? "licence is not available";
                }

                sb.AppendLine();
                sb.AppendLine($"The calculation cannot run anymore because {reason}.");

                if (slaExpired)
                {
                    sb.AppendLine("Due to SLA (Service Level Agreement) expiration, the licence cannot be applied to this version. Please renew the SLA or revert to a previous version.");
                }
            }

            if (!hideGeneralReason)
            {
                sb.AppendLine();
                sb.AppendLine("Please open 'Settings -> Licence setting' to activate or manage your licence.");
            }
            sb.AppendLine();
            sb.AppendLine("Need more support?");
            sb.AppendLine("- Email: software.support@vendor.example");
            sb.AppendLine("- Or log a case in the Knowledge Centre");
            sb.AppendLine("(https://software.vendor.example/knowledge-centre/machinery-client/)");
            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Both counts are fractional days from local now and turn negative once the date has
        /// passed; for non-lease licences the lease count is the distance to DateTime.MaxValue.
        /// </summary>
        private (double LicenseDays, double LeaseDays) LicenseExpiringCheck(LicensingFeatureInfo featureInfo)
        {
            var licenseDaysLeft = (featureInfo.FullExpirationDate - DateTime.Now).TotalDays;

            var leaseDaysLeft = (DateTime.MaxValue - DateTime.Now).TotalDays;
            if (featureInfo.LicenseType == LicensingMode.Lease)
            {
                leaseDaysLeft = (featureInfo.LeaseExpirationDate - DateTime.Now).TotalDays;
            }

            return (licenseDaysLeft, leaseDaysLeft);
        }
    }
}
