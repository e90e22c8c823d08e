/*
 * Holds one element's values that vary by operating mode, keyed by the mode's Oid, and finds or
 * creates the entry for a given or current mode in an element's list. GetProperties resolves the
 * mode, looks up the first entry with a matching Oid, and appends a new entry when none exists, so
 * a lookup can grow the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    public class OperatingModeDependentProperties
    {
        public OperatingModeDependentProperties()
        {
            // Used for xml serializer
        }

        /// <summary>
        /// A new entry starts at a PowerSetting of 1, meaning full rated power; the lists, curve
        /// data and TuningModeSetting stay null.
        /// </summary>
        public OperatingModeDependentProperties(OperatingMode om)
        {
            OperatingModeOid = om.Oid;
            PowerSetting = 1;
        }

        public System.Guid OperatingModeOid { get; set; }
        public double PowerSetting { get; set; }
        public EngageState EngageSetting { get; set; }
        public bool IsCustomLoad { get; set; }
        public byte[] PowerSpeedCurveData { get; set; }
        public string PowerSpeedCurvePath { get; set; }

        public List<double> Speeds { get; set; }
        public List<double> Powers { get; set; }

        public List<double> PitchRatios { get; set; }
        public List<List<double>> EntrainedWaters { get; set; }

        /// <summary>
        /// Fuel tuning of a dual-fuel engine in this mode; null for other engines.
        /// </summary>
        public EngineTuningModeSetting TuningModeSetting { get; set; }

        /// <summary>
        /// Returns null only when om is null and there is no current model or current mode;
        /// otherwise it always returns an entry, adding one to list if needed.
        /// </summary>
        public static OperatingModeDependentProperties GetProperties(IList<OperatingModeDependentProperties> list, OperatingMode om = null)
        {
            OperatingModeDependentProperties operatingModeDependentProperties = null;
            if (om == null)
            {
                om = TvcDataModel.Current != null ? TvcDataModel.Current.CurrentOperatingMode : null;
            }

            if (om != null)
            {
                operatingModeDependentProperties = GetProperties(om, list);
                if (operatingModeDependentProperties == null)
                {
                    operatingModeDependentProperties = new OperatingModeDependentProperties(om);
                    list.Add(operatingModeDependentProperties);
                }
            }

            return operatingModeDependentProperties;
        }

        private static OperatingModeDependentProperties GetProperties(OperatingMode om, IEnumerable<OperatingModeDependentProperties> list)
        {
            return list.FirstOrDefault(omdp => omdp.OperatingModeOid == om.Oid);
        }
    }
}
