using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules.Runtime
{
    /// <summary>
    /// Implements basic services that help management of building and extending projects, 
    /// rulebases as well as the tables that are built on top of these rulebases.
    /// 
    /// This repository returns objects associated with a given service id. The object is NOT
    /// typed, but can be cast to target base classes such as IProjectServices, IRuleBaseServices
    /// and ITableServices.
    /// </summary>
    /// 
    public sealed class RuleServiceManager: IRuleServices
    {
        /// <summary>
        /// Rule engine and compiler service...
        /// </summary>
        public const string SID_RuleEngine = "RuleEngine";
        /// <summary>
        /// Rule interface manager...
        /// </summary>
        public const string SID_RuleInterfaceManager = "RuleInterfaceManager";
        /// <summary>
        /// Rule table manager...
        /// </summary>
        public const string SID_RuleTableManager = "RuleTableManager";
        public const string SID_RuleProjectManager = "RuleProjectManager";
        public const string SID_RuntimeServices = "RuntimeServices";

        /// <summary>
        /// Volatile, so that the double-checked creation in _InitCheck never exposes a half-built
        /// instance to another thread.
        /// </summary>
        private static volatile RuleServiceManager _Instance = null;
        private static Object _SyncRoot = new Object();
        private Dictionary<string,object> _services;

        private RuleServiceManager()
        {
            _services = new Dictionary<string, object>();
        }

        public static IRuleServices Services
        {
            get
            {
                _InitCheck();
                return _Instance;
            }
        }

        private static void _InitCheck()
        {
            if (_Instance == null)
            {
                lock (_SyncRoot)
                {
                    // The null check is repeated under the lock so that two racing threads cannot
                    // both create an instance.
                    if (_Instance == null) _Instance = new RuleServiceManager();
                }
            }
        }

        /// <summary>
        /// Returns a service with the given ID
        /// </summary>
        /// <param name="serviceId"></param>
        /// <returns>Requested service or null</returns>
        /// <remarks>This is thread-safe</remarks>
        public object GetService(string serviceId)
        {
            object s = null;

            // The first check runs without the lock and can race with Add or Remove on the
            // non-thread-safe dictionary; the second check under the lock decides the result.
            if (_services.ContainsKey(serviceId))
            {
                lock (_SyncRoot)
                {
                    if (_services.ContainsKey(serviceId)) s = _services[serviceId];
                }
            }

            return s;
        }

        /// <summary>
        /// Check if a given service exists
        /// </summary>
        /// 
        /// <param name="serviceId"></param>
        /// 
        /// <returns>T/F</returns>
        /// 
        public bool HasService(string serviceId)
        {
            bool hasService = false;

            // This check is not locked, so the answer can be stale by the time the caller acts on
            // it.
            if (_services.ContainsKey(serviceId)) hasService = true;

            return hasService;
        }

        /// <summary>
        /// Add a type oriented service
        /// </summary>
        /// 
        /// <param name="serviceId"></param>
        /// <param name="service"></param>
        /// 
        public void AddService(string serviceId, object service)
        {
            // A duplicate id always throws, whether it is caught by the check before the lock or
            // the one inside it.
            bool isDuplicate = false;
            if (!_services.ContainsKey(serviceId))
            {
                lock(_SyncRoot)
                {
                    if (!_services.ContainsKey(serviceId))
                    {
                        _services.Add(serviceId, service);
                    }
                    else isDuplicate = true;
                }
            }
            else isDuplicate = true;

            if (isDuplicate) 
                throw new ApplicationException(string.Format("Duplicate service with id {0} found", serviceId));
        }

        /// <summary>
        /// Remove a service
        /// </summary>
        /// 
        /// <param name="serviceId"></param>
        /// 
        public void RemoveService(string serviceId)
        {
            // Removing an id that is not present does nothing.
            if (_services.ContainsKey(serviceId))
            {
                lock(_SyncRoot)
                {
                    if (_services.ContainsKey(serviceId))
                    {
                        _services.Remove(serviceId);
                    }
                }
            }
        }

        public IRuleRuntimeServices RuntimeServices
        {
            get
            {
                return this.GetService(SID_RuntimeServices) as IRuleRuntimeServices;
            }

            // The setter goes through AddService, so a second assignment throws as a duplicate
            // instead of replacing the service.
            set
            {
                this.AddService(SID_RuntimeServices, value);
            }
        }

        public RuleEngine RuleEngine
        {
            get
            {
                return this.GetService(SID_RuleEngine) as RuleEngine;
            }

            set
            {
                this.AddService(SID_RuleEngine, value);
            }
        }
    }
}
