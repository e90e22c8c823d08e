/*
 * Tracks, for interfaces, tables and rules, whether anything changed and the latest change time
 * seen, along with flags for compiled interfaces and loaded rules. The Update methods only ever
 * set a modified flag and move its timestamp forward; flags are cleared only through the setters
 * or Reset. Reset clears the modified and compiled flags but keeps RulesLoaded and all three
 * timestamps. Being Serializable, the whole status can be stored or passed with binary
 * serialization.
 */
using System;

namespace GALDALOR.ShipRules.Common
{
    [Serializable()]
    public class CompilerStatus
    {
        /// <summary>
        /// DateTime(0) equals DateTime.MinValue, so any real timestamp passed to an Update method
        /// replaces it.
        /// </summary>
        private DateTime _interfacesLastModified = new DateTime(0);
        private DateTime _tablesLastModified = new DateTime(0);
        private DateTime _rulesLastModified = new DateTime(0);

        private bool _interfacesModified;
        public bool InterfacesModified
        {
            get
            {
                return _interfacesModified;
            }
            set
            {
                _interfacesModified = value;
            }
        }

        /// <summary>
        /// A false argument is ignored entirely, so the flag is not cleared and the time is left
        /// alone. Example: calls with 10:00 and then 09:00 leave the time at 10:00, because only a
        /// later time replaces the stored one.
        /// </summary>
        public void UpdateInterfacesModified(bool interfacesModified, DateTime lastModified)
        {
            if (interfacesModified)
            {
                _interfacesModified = true;
                if (lastModified > _interfacesLastModified)
                    _interfacesLastModified = lastModified;
            }
        }

        public DateTime InterfacesLastModified
        {
            get
            {
                return _interfacesLastModified;
            }
        }


        private bool _interfacesCompiled;
        public bool InterfacesCompiled
        {
            get
            {
                return _interfacesCompiled;
            }
            set
            {
                _interfacesCompiled = value;
            }
        }


        private bool _tablesModified;
        public bool TablesModified
        {
            get
            {
                return _tablesModified;
            }
            set
            {
                _tablesModified = value;
            }
        }

        public void UpdateTablesModified(bool tablesModified, DateTime lastModified)
        {
            if (tablesModified)
            {
                _tablesModified = true;
                if (lastModified > _tablesLastModified)
                    _tablesLastModified = lastModified;
            }
        }


        private bool _rulesModified;
        public bool RulesModified
        {
            get
            {
                return _rulesModified;
            }
            set
            {
                _rulesModified = value;
            }
        }

        public void UpdateRulesModified(bool rulesModified, DateTime lastModified)
        {
            if (rulesModified)
            {
                _rulesModified = true;
                if (lastModified > _rulesLastModified)
                    _rulesLastModified = lastModified;
            }
        }


        private bool _rulesLoaded;
        public bool RulesLoaded
        {
            get
            {
                return _rulesLoaded;
            }
            set
            {
                _rulesLoaded = value;
            }
        }

        /// <summary>
        /// RulesLoaded survives a reset, and the last-modified times are not rewound, so a later
        /// Update must pass a newer time to move them.
        /// </summary>
        public void Reset()
        {
            _interfacesModified = false;
            _interfacesCompiled = false;
            _tablesModified     = false;
            _rulesModified      = false;
        }
    }
}
