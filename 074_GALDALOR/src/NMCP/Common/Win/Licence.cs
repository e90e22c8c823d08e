using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// Specify the licence feature by an value. If the attribute was specified.
    /// Then the value will be used, otherwise its name.
    /// </summary>
    /// <remarks>
    /// NOTE: There are product names in the licencing system.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class ProductNameAttribute : Attribute
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Constructs a new instance of the <see cref="ProductNameAttribute"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public ProductNameAttribute(string name)
        {
            // Stored as given. No check is made for null or empty.
            this.Name = name;
        }
    }

    /// <summary>
    /// Explicity methods for doing licence checks in NMCP.
    /// </summary>
    public static class Licence
    {
        /// <summary>
        /// Reports through connectionInfos the details returned by the multi-user workflow licence
        /// check, along with the result.
        /// </summary>
        public static bool CheckWorkflowMultiuserLicence(out IList<string> connectionInfos)
        {
            return NorvevoLicenseConsumer.Singleton.CheckWorkflowMultiuserLicence(out connectionInfos);
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="calc">The calculation.</param>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        public static bool CheckCalculationToolLicence(ICalculation calc, out string message)
        {
            // All checks go through the single consumer instance, so licences taken here are
            // shared across the whole process.
            return NorvevoLicenseConsumer.Singleton.CheckCalculationToolLicence(calc, out message);
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="xmlcalc">The calculation.</param>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        public static bool CheckCalculationToolLicence(XmlElement xmlcalc,out string message)
        {
            // The feature is taken from the "Tool" attribute of the element. A tool that cannot be
            // mapped resolves to the Unknown feature.
            return NorvevoLicenseConsumer.Singleton.CheckCalculationToolLicence(xmlcalc,out message);
        }

        /// <summary>
        /// The same check; a refusal is shown to the user.
        /// </summary>
        public static bool CheckCalculationToolLicence(XmlElement xmlcalc)
        {
            string message;
            bool ok = CheckCalculationToolLicence(xmlcalc, out message);
            if (!ok && !string.IsNullOrEmpty(message))
                System.Windows.Forms.MessageBox.Show(message, "Licence", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            return ok;
        }

        /// <summary>
        /// Releases the license for this calculation.
        /// </summary>
        /// <param name="calc">The calculation.</param>
        public static void ReleaseCalculationToolLicense(ICalculation calc)
        {
            // Releases by calculation and should pair with CheckCalculationToolLicence for the
            // same calculation.
            NorvevoLicenseConsumer.Singleton.ReleaseCalculationToolLicence(calc);
        }

        /// <summary>
        /// Releases the license for this calculation.
        /// </summary>
        /// <param name="xmlcalc">The calculation.</param>
        public static void ReleaseCalculationToolLicense(XmlElement xmlcalc)
        {
            NorvevoLicenseConsumer.Singleton.ReleaseCalculationToolLicence(xmlcalc);
        }

        /// <summary>
        /// Releases all licences.
        /// </summary>
        public static void ReleaseAllLicenses()
        {
            // Releases every licence held by the shared consumer, including those taken through
            // other calls.
            NorvevoLicenseConsumer.Singleton.ReleaseAllLicenses();
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="calcOid">the guid od the calculation.</param>
        /// <returns></returns>
        public static bool HasTorsionalVibrationLicense(Guid calcOid)
        {
            // These checks are keyed by calculation id rather than by tool name.
            return NorvevoLicenseConsumer.Singleton.HasTorsionalVibrationLicense(calcOid);
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="calcOid">the guid od the calculation.</param>
        /// <returns></returns>
        public static bool HasTorsionalVibrationHighSpeedLicence(Guid calcOid)
        {
            return NorvevoLicenseConsumer.Singleton.HasTorsionalVibrationHighSpeedLicense(calcOid);
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="calcOid">the guid od the calculation.</param>
        /// <returns></returns>
        public static bool HasShaftAlignmentLicense(Guid calcOid)
        {
            return NorvevoLicenseConsumer.Singleton.HasShaftAlignmentLicense(calcOid);
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="calcOid">the guid od the calculation.</param>
        /// <returns></returns>
        public static bool HasShaftAlignmentHighSpeedLicence(Guid calcOid)
        {
            return NorvevoLicenseConsumer.Singleton.HasShaftAlignmentHighSpeedLicense(calcOid);
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="calcOid">the guid od the calculation.</param>
        /// <returns></returns>
        public static bool HasWhirlingAndAxialLicence(Guid calcOid)
        {
            return NorvevoLicenseConsumer.Singleton.HasWhirlingAndAxialLicense(calcOid);
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="calcOid">the guid od the calculation.</param>
        /// <returns></returns>
        public static bool HasGearRatingLicence(Guid calcOid)
        {
            return NorvevoLicenseConsumer.Singleton.HasGearRatingLicense(calcOid);
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="calcOid">the guid od the calculation.</param>
        /// <returns></returns>
        public static bool HasGearRatingIceLicence(Guid calcOid)
        {
            return NorvevoLicenseConsumer.Singleton.HasGearRatingIceLicense(calcOid);
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="calcOid">the guid od the calculation.</param>
        /// <returns></returns>
        public static bool HasShaftFatigueIceLicence(Guid calcOid)
        {
            return NorvevoLicenseConsumer.Singleton.HasShaftFatigueIceLicense(calcOid);
        }

        /// <summary>
        /// Check if calculation has a license.
        /// </summary>
        /// <param name="calcOid">the guid od the calculation.</param>
        /// <returns></returns>
        public static bool HasTransientVibrationLicense(Guid calcOid)
        {
            return NorvevoLicenseConsumer.Singleton.HasTransientVibrationLicense(calcOid);
        }
    }

    /// <summary>
    /// Licence helper class.
    /// </summary>
    static class LicenceHelper
    {
        /// <summary>
        /// Returns the enum for featurename.
        /// </summary>
        /// <param name="featurename">The featurename.</param>
        /// <returns></returns>
        internal static FeatureNameEnums GetFeatureNameEnums(string featurename)
        {
            // The incoming name is mapped again even when it is already a feature name, because
            // every feature name is also one of its own cases in the switch. For example,
            // "GearRating" stays "GearRating". Any name added to the switch must keep this
            // property.
            featurename = GetFeatureName(featurename);

            FeatureNameEnums feature;
            // The parse ignores case. An unmapped name becomes the empty string, which never
            // parses, so it ends as Unknown and does not throw.
            if (Enum.TryParse(featurename, true, out feature))
            {
                return feature;
            }

            return FeatureNameEnums.Unknown;
        }

        /// <summary>
        /// Returns the enum for featurename from the calculation.
        /// </summary>
        /// <param name="xmlCalc">The XML calc.</param>
        /// <returns></returns>
        internal static FeatureNameEnums GetFeatureNameEnums(XmlElement xmlCalc)
        {
            // A missing "Tool" attribute gives an empty string from GetAttribute, which resolves
            // to Unknown.
            return GetFeatureNameEnums(GetFeatureName(xmlCalc));
        }

        /// <summary>
        /// Returns the enum for featurename from the calculation.
        /// </summary>
        /// <param name="calc">The calculation.</param>
        /// <returns></returns>
        internal static FeatureNameEnums GetFeatureNameEnums(ICalculation calc)
        {
            // The calculation must not be null, because its Tool is read without a check.
            return GetFeatureNameEnums(GetFeatureName(calc));
        }

        internal static string GetFeatureName(ICalculation calc)
        {
            return GetFeatureName(calc.Tool);
        }

        internal static string GetFeatureName(XmlElement xmlCalc)
        {
            return GetFeatureName(xmlCalc.GetAttribute("Tool"));
        }

        /// <summary>
        /// Maps both display names and feature names to the feature name. An unlisted or null name
        /// returns the empty string, never null, so callers can parse the result without a null
        /// check.
        /// </summary>
        internal static string GetFeatureName(string toolName)
        {
            string result = "";

            // Each result must match a FeatureNameEnums member name, ignoring case, or lookups by
            // tool fall back to Unknown.
            switch (toolName)
            {
                case "Gear Rating":
                case "GearRating":
                    result = "GearRating";
                    break;
                case "Gear Rating Ice":
                case "GearRatingIce":
                    result = "GearRatingIce";
                    break;
                case "Gear Faceload":
                case "GearFaceload":
                    result = "GearFaceload";
                    break;
                case "Torsional Vibrations":
                case "TorsionalVibration":
                    result = "TorsionalVibration";
                    break;
                case "Torsional Vibrations High Speed":
                case "TorsVibHighspeed":
                    result = "TorsVibHighspeed";
                    break;
                case "TransientVib":
                case "Transient Vibrations":
                    result = "TransientVib";
                    break;
                case "Shaft Alignment":
                case "ShaftalignmentFEA":
                    result = "ShaftalignmentFEA";
                    break;
                case "Shaft Alignment High Speed":
                case "ShaftAlignmentHighspeed":
                    result = "ShaftAlignmentHighspeed";
                    break;
                case "Shaft Fatigue":
                case "ShaftCapacity":
                case "ShaftFatigue":
                    result = "ShaftCapacity";
                    break;
                case "ShaftCapacityIce":
                case "Shaft Fatigue Ice":
                    result = "ShaftCapacityIce";
                    break;
                case "WhirlingVib":
                case "Shaft Alignment Whirling":
                    result = "WhirlingVib";
                    break;
                case "Shaft Alignment Axial":
                case "AxialVib":
                    result = "AxialVib";
                    break;
                case "Crankshaft Fatigue":
                case "CrankshaftFatigue":
                    result = "CrankshaftFatigue";
                    break;
                case "PropellerBlade":
                case "Propeller Blade":
                    result = "PropellerBlade";
                    break;
                // The beta display name shares the licence feature of "Crankshaft Fatigue", so
                // both tools use the same licence.
                case "Crankshaft Fatigue (beta)":
                    result = "CrankshaftFatigue";
                    break;
                // Three spellings map to the shortened feature name; the longer one here is only
                // an accepted input.
                case "ControllablePitchMech":
                case "ControllablePitchMechanism":
                case "Controllable Pitch Mechanism":
                    result = "ControllablePitchMech";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the public name of the product.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns></returns>
        internal static string GetProductName(FeatureNameEnums feature)
        {
            // Failures while reading the attribute are swallowed on purpose, so a product name is
            // always returned and the licence dialogs never fail on a lookup.
            try
            {
                // GetMember(...)[0] throws if the value is not a named member, for example a cast
                // number. That case goes to the catch and falls back to the numeric text.
                var attributes = typeof(FeatureNameEnums)
                    .GetMember(feature.ToString())[0]
                    .GetCustomAttributes(typeof(ProductNameAttribute), false);
                // A member without ProductNameAttribute uses its enum name as the public name.
                if (attributes.Length > 0)
                {
                    return ((ProductNameAttribute)attributes[0]).Name;
                }
            }
            catch
            {
                //ignore
            }

            // Reached when there is no attribute or the lookup failed.
            return feature.ToString();
        }

        /// <summary>
        /// Gets the public name of the product.
        /// </summary>
        /// <param name="toolName">The tool name.</param>
        /// <returns></returns>
        internal static string GetProductName(string toolName)
        {
            // An unknown tool name resolves to the product name of Unknown, not to the tool name
            // that was passed in.
            return GetProductName(GetFeatureNameEnums(toolName));
        }
    }
}
