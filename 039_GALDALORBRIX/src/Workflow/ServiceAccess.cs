using System;

namespace GALDALOR.BRIX.Workflow
{
    /// <summary>
    /// Class that encapsulates the relationship between a service and whether it is
    /// enabled or not. The availablity of services is used to enable or disable the
    /// buttons in the workbation part.
    /// </summary>
    [Serializable]
    public class ServiceAccess
    {
        private string _serviceId;
        private bool _hasAccess;

        public ServiceAccess()
        {
        }

        public ServiceAccess(string serviceId, bool hasAccess)
        {
            _serviceId = serviceId;
            _hasAccess = hasAccess;
        }

        public string ServiceId
        {
            get
            {
                return _serviceId;
            }
            set
            {
                _serviceId = value;
            }
        }

        public bool HasAccess
        {
            get
            {
                return _hasAccess;
            }
            set
            {
                _hasAccess = value;
            }
        }
    }
}
