/*
 * Holds one result record per pretightening calculation method: force, shank stress and thread
 * stress. The records are kept in a collection keyed by method. The collection fills itself on
 * first use with empty records for FromTorque, SimplifiedMethod and FromChordOrAngle. Because of
 * that, reading those three keys through the indexer always finds a record. Other code in the same
 * assembly then fills in the values through the internal setters.
 */
using GALDALOR.NMCP.Common.MVVM;
using System.Collections.Generic;

namespace GALDALOR.NMCP.PretightenedBoltConnection
{
    public class CalculatedPretighteningDataItem
    {
        public CalculatedPretighteningDataItem(CalculationMethods calculationMethod)
        {
            CalculationMethod = calculationMethod;
        }

        [ParameterDescription(DisplayName = "Calculation method", IsReadOnly = true)]
        public CalculationMethods CalculationMethod { get; internal set; }
        [ParameterDescription]
        public Brix.Units.Force Force { get; internal set; }
        [ParameterDescription(DisplayName = "Stress on shank")]
        public Brix.Units.ForcePerUnitArea StressOnShank { get; internal set; }
        [ParameterDescription(DisplayName = "Stress on thread")]
        public Brix.Units.ForcePerUnitArea StressOnThread { get; internal set; }
    }

    public class CalculatedPretighteningData : IEnumerable<CalculatedPretighteningDataItem>
    {
        /// <summary>
        /// Lazily creates the dictionary on first access and seeds the three method records, so the
        /// indexer, Add and enumeration all work without any explicit setup call.
        /// </summary>
        internal Dictionary<CalculationMethods, CalculatedPretighteningDataItem> InternalData
        {
            get
            {
                if (data == null)
                {
                    data = new Dictionary<CalculationMethods, CalculatedPretighteningDataItem>();
                    // The field is assigned before these Add calls, so Add's own read of
                    // InternalData sees a non-null dictionary and does not re-enter the seeding
                    // branch.
                    Add(new CalculatedPretighteningDataItem(CalculationMethods.FromTorque));
                    Add(new CalculatedPretighteningDataItem(CalculationMethods.SimplifiedMethod));
                    Add(new CalculatedPretighteningDataItem(CalculationMethods.FromChordOrAngle));
                }
                return data;
            }
        }

        private Dictionary<CalculationMethods, CalculatedPretighteningDataItem> data;
        /// <summary>
        /// The lookup throws if the dictionary holds no record for the given method.
        /// </summary>
        public CalculatedPretighteningDataItem this[CalculationMethods calculationMethods]
        {
            get { return InternalData[calculationMethods]; }
        }
        /// <summary>
        /// Keys come from the item's method, so adding a second item for an already seeded method
        /// throws the dictionary's duplicate-key exception instead of replacing the record.
        /// </summary>
        public void Add(CalculatedPretighteningDataItem item)
        {
            InternalData.Add(item.CalculationMethod, item);
        }

        public IEnumerator<CalculatedPretighteningDataItem> GetEnumerator()
        {
            return InternalData.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
