/*
 * Wraps each member of RestrictedServiceType in an object whose Name is the member's identifier
 * text, and keeps one shared list of them, created on first access; GetServiceCodeFromList returns
 * the matching instance from that list, or null.
 */
using System;
using System.Collections.ObjectModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;


namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers
{
    /// <summary>
    /// Helper class that provides all the ServiceCode information
    /// </summary>
    public class ServiceCode
    {
        private static ObservableCollection<ServiceCode> _serviceCodeList;
        public static ObservableCollection<ServiceCode> ServiceCodeList
        {
            get
            {
                if (_serviceCodeList == null)
                {
                    _serviceCodeList = new ObservableCollection<ServiceCode>();
                    // Members are added in ascending order of their underlying values.
                    foreach (RestrictedServiceType serviceType in System.Enum.GetValues(typeof(RestrictedServiceType)))
                    {
                        _serviceCodeList.Add(new ServiceCode(serviceType));
                    }
                }
                return _serviceCodeList;
            }
        }

        public static ServiceCode GetServiceCodeFromList(RestrictedServiceType eServiceCodeType)
        {
            foreach (ServiceCode serviceCode in ServiceCodeList)
            {
                if (serviceCode.Value == eServiceCodeType)
                    return serviceCode;
            }

            return null;
        }

        public ServiceCode(RestrictedServiceType serviceCode)
        {
            Value = serviceCode;
            // A negative value, such as a cast -1, becomes 0 whether or not 0 is a defined member.
            if (Value < 0)
            {
                Value = 0;
            }
        }

        public RestrictedServiceType Value { get; set; }

        public string Name
        {
            get
            {
                // ToString gives the member's identifier, not localized text; an undefined value
                // prints as its number.
                return Value.ToString();
            }
        }

    }
}
