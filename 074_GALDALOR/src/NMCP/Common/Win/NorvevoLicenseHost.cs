/*
 * Keeps the checked-out features for the licence consumer, each entry holding the feature name,
 * its LicenseInfo with the login session handle, and the OIDs of the calculations using it. Adding
 * a calculation creates the entry on first use; removing an entry's last calculation logs its
 * session out through the shared service and drops the entry, so a session stays open while any
 * calculation uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.Common.Win
{
    public class NorvevoLicenseHost
    {
        public IList<NorvevoLicenseItem> Items { get; set; }
        private readonly LicensingServiceInterface _service;

        public NorvevoLicenseHost(LicensingServiceInterface service)
        {
            Items = new List<NorvevoLicenseItem>();
            _service = service;
        }

        /// <summary>
        /// Entries are found by exact, case-sensitive name; licenseInfo is stored only when the
        /// entry is created, and a calculation is listed at most once.
        /// </summary>
        public void AddItem(string featureName, Guid calcOid, LicenseInfo licenseInfo = null)
        {
            var item = Items.FirstOrDefault(i => i.FeatureName == featureName);
            if (item == null)
            {
                item = new NorvevoLicenseItem()
                {
                    FeatureName = featureName,
                    LicenseInfo = licenseInfo,
                    Calculations = new List<Guid>()
                };
                Items.Add(item);
            }
            if (!item.Calculations.Contains(calcOid))
                item.Calculations.Add(calcOid);
        }

        /// <summary>
        /// Does nothing unless the calculation is listed under that feature.
        /// </summary>
        public void RemoveItem(string featureName, Guid calcOid)
        {
            var item = Items.FirstOrDefault(i => i.FeatureName == featureName);
            if (item != null && item.Calculations.Contains(calcOid))
            {
                item.Calculations.Remove(calcOid);
                if (item.Calculations.Count == 0)
                {
                    _service?.LogOut((LicensingLoginSession)item.LicenseInfo.Handle);
                    Items.Remove(item);
                }
            }
        }

        public void RemoveItems(Guid calcOid)
        {
            var removeList = new List<int>();
            // Walking from the end collects indices in descending order, so RemoveAt below never
            // shifts an index still waiting; e.g. indices 3 then 1.
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                var item = Items[i];
                if (item.Calculations.Contains(calcOid))
                {
                    item.Calculations.Remove(calcOid);
                    if (item.Calculations.Count == 0)
                    {
                        _service?.LogOut((LicensingLoginSession)item.LicenseInfo.Handle);
                        removeList.Add(i);
                    }
                }
            }

            foreach (var i in removeList)
            {
                Items.RemoveAt(i);
            }
        }

        public bool HasLicense(string featureName)
        {
            var item = Items.FirstOrDefault(i => i.FeatureName == featureName);
            return item != null;
        }

        public bool HasLicense(FeatureNameEnums featureNameEnums)
        {
            return HasLicense(featureNameEnums.ToString());
        }

        public void Clear()
        {
            // Logs out every entry's session before emptying the list, whatever calculations still
            // use it.
            foreach (var item in Items) _service.LogOut((LicensingLoginSession)item.LicenseInfo.Handle);
            Items.Clear();
        }
    }

    public class NorvevoLicenseItem
    {
        public LicenseInfo LicenseInfo { get; set; }
        public string FeatureName { get; set; } = string.Empty;
        public IList<Guid> Calculations { get; set; } = new List<Guid>();

        public NorvevoLicenseItem()
        {
        }
    }
}
