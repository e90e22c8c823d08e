/*
 * Contract for checking and releasing calculation-tool licences, and for asking which tool
 * licences a calculation holds. The check and release members each accept either an ICalculation
 * or its XML element. The Has…License queries take a calculation's Guid.
 */
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Xml;
namespace GALDALOR.NMCP.Common.Win
{
    public interface ILicenseConsumer
    {
        /// <summary>
        /// A true or false result, with connection details returned through connectionInfos.
        /// </summary>
        bool CheckWorkflowMultiuserLicence(out IList<string> connectionInfos);
        /// <summary>
        /// The out message carries text alongside the boolean result.
        /// </summary>
        bool CheckCalculationToolLicence(ICalculation calc, out string message);
        bool CheckCalculationToolLicence(XmlElement calc, out string message);
        void ReleaseCalculationToolLicence(ICalculation calc);
        void ReleaseCalculationToolLicence(XmlElement xmlcalc);
        /// <summary>
        /// Each query is keyed by the calculation's Guid rather than by the calculation object.
        /// </summary>
        bool HasTorsionalVibrationLicense(Guid calcOid);
        bool HasTorsionalVibrationHighSpeedLicense(Guid calcOid);
        bool HasShaftAlignmentLicense(Guid calcOid);
        bool HasShaftAlignmentHighSpeedLicense(Guid calcOid);
        bool HasWhirlingAndAxialLicense(Guid calcOid);
        bool HasGearRatingLicense(Guid calcOid);
        bool HasGearRatingIceLicense(Guid calcOid);
        bool HasShaftFatigueIceLicense(Guid calcOid);
        bool HasTransientVibrationLicense(Guid calcOid);
    }
}
