/*
 * Keeps two static tables of bolt property entries and returns one of them by material type: one
 * table for carbon and alloy steel, one for stainless steel. Both tables are filled once in the
 * static constructor. The stainless table pairs five group names with three shared template
 * entries, giving 15 entries, and then adds eight entries that are listed one by one, for 23 in
 * all. The carbon table has nine entries. Callers get a lazy sequence over a table, or null for
 * any other material type.
 */
using GALDALOR.Brix.Units;
using System.Collections.Generic;

namespace GALDALOR.NMCP.TorsionalStrengthBoltConnection
{
    public class BoltMechanicalPropertyData
    {
        /// <summary>
        /// Each list is filled only by the static constructor, through the Add helpers. Entries
        /// come back in the order they were added.
        /// </summary>
        private static IList<BoltMechanicalPropertyDataItem> carbonSteels;
        private static IList<BoltMechanicalPropertyDataItem> stainlessSteels;

        /// <summary>
        /// Runs before the class is first used, so GetMechanicalProperties never sees an empty or
        /// half-built table.
        /// </summary>
        static BoltMechanicalPropertyData()
        {
            carbonSteels = new List<BoltMechanicalPropertyDataItem>();
            stainlessSteels = new List<BoltMechanicalPropertyDataItem>();

            //碳素钢，合金钢螺栓
            AddCarbonSteel(new BoltMechanicalPropertyDataItem(4.6, 400 * ForcePerUnitArea.Megapascal, 240 * ForcePerUnitArea.Megapascal));
            AddCarbonSteel(new BoltMechanicalPropertyDataItem(4.8, 400 * ForcePerUnitArea.Megapascal, 320 * ForcePerUnitArea.Megapascal));
            AddCarbonSteel(new BoltMechanicalPropertyDataItem(5.6, 500 * ForcePerUnitArea.Megapascal, 300 * ForcePerUnitArea.Megapascal));
            AddCarbonSteel(new BoltMechanicalPropertyDataItem(5.8, 500 * ForcePerUnitArea.Megapascal, 400 * ForcePerUnitArea.Megapascal));
            AddCarbonSteel(new BoltMechanicalPropertyDataItem(6.8, 600 * ForcePerUnitArea.Megapascal, 480 * ForcePerUnitArea.Megapascal));
            AddCarbonSteel(new BoltMechanicalPropertyDataItem(8.8, 800 * ForcePerUnitArea.Megapascal, 640 * ForcePerUnitArea.Megapascal));
            AddCarbonSteel(new BoltMechanicalPropertyDataItem(9.8, 900 * ForcePerUnitArea.Megapascal, 720 * ForcePerUnitArea.Megapascal));
            AddCarbonSteel(new BoltMechanicalPropertyDataItem(10.9, 1000 * ForcePerUnitArea.Megapascal, 900 * ForcePerUnitArea.Megapascal));
            AddCarbonSteel(new BoltMechanicalPropertyDataItem(12.9, 1200 * ForcePerUnitArea.Megapascal, 1080 * ForcePerUnitArea.Megapascal));

            //不锈钢螺栓
            var groups = new string[] { "A1", "A2", "A3", "A4", "A5" };
            // Templates only: they are never added themselves. Their class and strength values are
            // copied into every named group entry below.
            var items = new BoltMechanicalPropertyDataItem[]
            {
                new BoltMechanicalPropertyDataItem(50, 500 * ForcePerUnitArea.Megapascal, 210 * ForcePerUnitArea.Megapascal),
                new BoltMechanicalPropertyDataItem(70, 700 * ForcePerUnitArea.Megapascal, 450 * ForcePerUnitArea.Megapascal),
                new BoltMechanicalPropertyDataItem(80, 800 * ForcePerUnitArea.Megapascal, 600 * ForcePerUnitArea.Megapascal),
            };

            // Group names form the outer loop, so the table holds the three A1 entries, then the
            // three A2 entries, and so on.
            foreach (var group in groups)
            {
                foreach (var item in items)
                {
                    // For group "A4" and the template with class 70, this builds "A4-70" with 700
                    // MPa and 450 MPa, the same values the template holds.
                    AddStainlessSteel(new BoltMechanicalPropertyDataItem($"{group}-{item.MechanicalPropertyClass}", item.MechanicalPropertyClass, item.TensileStrength, item.YieldStrength));
                }
            }

            // These entries get their names and strengths given directly, because their values
            // differ from the group templates. For example, C1-70 uses 410 MPa where the templates
            // use 450 MPa.
            AddStainlessSteel(new BoltMechanicalPropertyDataItem($"C1-50", 50, 500 * ForcePerUnitArea.Megapascal, 250 * ForcePerUnitArea.Megapascal));
            AddStainlessSteel(new BoltMechanicalPropertyDataItem($"C1-70", 70, 700 * ForcePerUnitArea.Megapascal, 410 * ForcePerUnitArea.Megapascal));
            AddStainlessSteel(new BoltMechanicalPropertyDataItem($"C1-110", 110, 1100 * ForcePerUnitArea.Megapascal, 820 * ForcePerUnitArea.Megapascal));
            AddStainlessSteel(new BoltMechanicalPropertyDataItem($"C3-80", 80, 800 * ForcePerUnitArea.Megapascal, 640 * ForcePerUnitArea.Megapascal));
            AddStainlessSteel(new BoltMechanicalPropertyDataItem($"C4-50", 50, 500 * ForcePerUnitArea.Megapascal, 250 * ForcePerUnitArea.Megapascal));
            AddStainlessSteel(new BoltMechanicalPropertyDataItem($"C4-70", 70, 700 * ForcePerUnitArea.Megapascal, 410 * ForcePerUnitArea.Megapascal));
            AddStainlessSteel(new BoltMechanicalPropertyDataItem($"F1-45", 45, 450 * ForcePerUnitArea.Megapascal, 250 * ForcePerUnitArea.Megapascal));
            AddStainlessSteel(new BoltMechanicalPropertyDataItem($"F1-60", 60, 600 * ForcePerUnitArea.Megapascal, 410 * ForcePerUnitArea.Megapascal));
        }

        /// <summary>
        /// Any value other than the two handled cases returns null rather than an empty sequence,
        /// so callers must check for null before enumerating.
        /// </summary>
        public static IEnumerable<BoltMechanicalPropertyDataItem> GetMechanicalProperties(MaterialType materialType)
        {
            switch (materialType)
            {
                case MaterialType.CarbonSteelOrAlloySteel:
                    return GetCarbonSteelMechanicalProperties();
                case MaterialType.StainlessSteel:
                    return GetStainlessSteelMechanicalProperties();
                default:
                    return null;
            }
        }

        private static void AddCarbonSteel(BoltMechanicalPropertyDataItem dataItem)
        {
            carbonSteels.Add(dataItem);
        }

        private static void AddStainlessSteel(BoltMechanicalPropertyDataItem dataItem)
        {
            stainlessSteels.Add(dataItem);
        }

        /// <summary>
        /// Yielding item by item gives callers a lazy sequence rather than the list itself, so they
        /// cannot add to the shared table through it.
        /// </summary>
        private static IEnumerable<BoltMechanicalPropertyDataItem> GetCarbonSteelMechanicalProperties()
        {
            foreach (var item in carbonSteels)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Works the same way as the carbon steel version, over the stainless steel table.
        /// </summary>
        private static IEnumerable<BoltMechanicalPropertyDataItem> GetStainlessSteelMechanicalProperties()
        {
            foreach (var item in stainlessSteels)
            {
                yield return item;
            }
        }
    }
}
