/*
 * Wraps each tier enumeration value in an object with a localized name and keeps one shared list
 * of these objects, built the first time TierList is read. GetTierFromList returns the list's own
 * instance, so it matches items bound from the list by reference.
 */
using System.Collections.ObjectModel;
namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers
{
    /// <summary>
    /// Helper class that provides all the Tier information
    /// </summary>
    public class Tier
    {
        // Enumaration Tier
        public enum ETier
        {
            /// <summary>
            /// Numbering starts at 1, leaving 0 unused.
            /// </summary>
            Tier1 = 1,
            Tier2 = 2,
            Tier3 = 3,
            Tier4 = 4,
            Tier5More = 5
        }

        private static ObservableCollection<Tier> _tierList;
        public static ObservableCollection<Tier> TierList
        {
            get
            {
                if (_tierList == null)
                {
                    _tierList = new ObservableCollection<Tier>();
                    // Ascending value order gives five entries, Tier1 through Tier5More.
                    foreach (ETier e in System.Enum.GetValues(typeof(ETier)))
                    {
                        _tierList.Add(new Tier(e));
                    }
                }
                return _tierList;
            }
        }

        public static Tier GetTierFromList(ETier eTierType)
        {
            foreach (Tier tier in TierList)
            {
                if (tier.Value == eTierType)
                    return tier;
            }

            return null;
        }

        public Tier(ETier tier)
        {
            Value = tier;
            // Anything below 1 is raised to Tier1, so new Tier((ETier)0) reads as Tier1; values
            // above 5 are kept as given.
            if (Value < ETier.Tier1)
            {
                Value = ETier.Tier1;
            }
        }

        public ETier Value { get; set; }

        public string Name
        {
            get
            {
                switch (Value)
                {
                    case ETier.Tier1:
                        return Properties.Resources.TX_Tier1;

                    case ETier.Tier2:
                        return Properties.Resources.TX_Tier2;

                    case ETier.Tier3:
                        return Properties.Resources.TX_Tier3;

                    case ETier.Tier4:
                        return Properties.Resources.TX_Tier4;

                    case ETier.Tier5More:
                        return Properties.Resources.TX_Tier5More;
                }

                // Reached only for a value outside 1 to 5, which no list entry has.
                return null;
            }
        }
    }
}
