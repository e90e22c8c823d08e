using System;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Makes the change notification service update dependents synchronously until disposed, then restores
    /// its previous mode. A service that is no ChangeNotificationService is left as it is.
    /// </summary>
    public sealed class SettingChangeNotificationServiceToSyncScope : IDisposable
    {
        private readonly ChangeNotificationService service;
        private readonly bool previousSyncUpdate;

        public SettingChangeNotificationServiceToSyncScope(IChangeNotificationService changeNotificationService)
        {
            service = changeNotificationService as ChangeNotificationService;
            if (service != null)
            {
                previousSyncUpdate = service.SyncUpdate;
                service.SyncUpdate = true;
            }
        }

        public void Dispose()
        {
            if (service != null)
            {
                service.SyncUpdate = previousSyncUpdate;
            }
        }
    }
}
