/*
 * Supplies six lazily created tables for the user defined wind heeling force table: a force table
 * and a force-centre height table for each of azimuth, waterline Z and heel angle. The backing
 * fields are declared in the other part of the class.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// The stored force and force centre tables, one per lookup type, created when first read.
    /// </summary>
    public partial class UserDefinedWindHeelingForceTable
    {
        /// <summary>
        /// ??= makes the first read create an empty table with zero rows and zero columns, owned by
        /// this object and given the property name. Every later read returns that same instance, so
        /// the getter never returns null.
        /// </summary>
        [DataMember]
        public ObservableTable<Force> HeelingForceItemsAzimuth => heelingForceItemsAzimuth ??= new ObservableTable<Force>(0, 0, this, nameof(HeelingForceItemsAzimuth));

        [DataMember]
        public ObservableTable<Force> HeelingForceItemsWaterlineZ => heelingForceItemsWaterlineZ ??= new ObservableTable<Force>(0, 0, this, nameof(HeelingForceItemsWaterlineZ));

        [DataMember]
        public ObservableTable<Force> HeelingForceItemsHeelAngle => heelingForceItemsHeelAngle ??= new ObservableTable<Force>(0, 0, this, nameof(HeelingForceItemsHeelAngle));

        [DataMember]
        public ObservableTable<Length> HeelingForceCenterZItemsAzimuth => heelingForceCenterZItemsAzimuth ??= new ObservableTable<Length>(0, 0, this, nameof(HeelingForceCenterZItemsAzimuth));

        [DataMember]
        public ObservableTable<Length> HeelingForceCenterZItemsWaterlineZ => heelingForceCenterZItemsWaterlineZ ??= new ObservableTable<Length>(0, 0, this, nameof(HeelingForceCenterZItemsWaterlineZ));

        [DataMember]
        public ObservableTable<Length> HeelingForceCenterZItemsHeelAngle => heelingForceCenterZItemsHeelAngle ??= new ObservableTable<Length>(0, 0, this, nameof(HeelingForceCenterZItemsHeelAngle));
    }
}
