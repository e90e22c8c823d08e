/*
 * Pairs each vessel type enumeration value with a localized display name and keeps one shared list
 * of these objects, built the first time it is read; GetVesselTypeFromList returns the list's own
 * instance for a value, or null if none matches.
 */
using System.Collections.ObjectModel;
namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers
{
    /// <summary>
    /// Helper class that provides all the VesselType information
    /// </summary>
    public class VesselType
    {
        // Enumeration Vessel Type
        public enum EVesselType
        {
            /// <summary>
            /// Starting at 1 keeps 0 outside the defined members.
            /// </summary>
            PassengerVessel = 1,
            CargoVessel = 2,
        }

        private static ObservableCollection<VesselType> _vesselTypeList;
        public static ObservableCollection<VesselType> VesselTypeList
        {
            get
            {
                if (_vesselTypeList == null)
                {
                    _vesselTypeList = new ObservableCollection<VesselType>();
                    // The list ends up with two entries, PassengerVessel then CargoVessel.
                    foreach (EVesselType e in System.Enum.GetValues(typeof(EVesselType)))
                    {
                        _vesselTypeList.Add(new VesselType(e));
                    }
                }
                return _vesselTypeList;
            }
        }

        public static VesselType GetVesselTypeFromList(EVesselType eVesselTypeType)
        {
            foreach (VesselType vesselType in VesselTypeList)
            {
                if (vesselType.Value == eVesselTypeType)
                    return vesselType;
            }

            // Only a value other than 1 or 2, such as a cast 0, misses every entry and gets null.
            return null;
        }

        public VesselType(EVesselType vesselType)
        {
            Value = vesselType;
            // Values under 1 become PassengerVessel, so (EVesselType)0 is stored as
            // PassengerVessel, while 3 is kept as 3 and its Name is null.
            if (Value < EVesselType.PassengerVessel)
            {
                Value = EVesselType.PassengerVessel;
            }
        }

        public EVesselType Value { get; set; }

        public string Name
        {
            get
            {
                switch (Value)
                {
                    case EVesselType.PassengerVessel:
                        return Properties.Resources.TX_PassengerVessel;

                    case EVesselType.CargoVessel:
                        return Properties.Resources.TX_CargoVessel;
                }

                return null;
            }
        }
    }
}
