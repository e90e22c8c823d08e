using System;
using System.IO;
using System.Threading;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator
{
    /// <summary>
    /// Sorts the vessels of the ships folder, on a worker thread, by the rules their ship data names: CSR-H, RV5 (GALRETO),
    /// or other (which the rule calculator can't check); each vessel is told as it is read, then the end.
    /// </summary>
    public class GetCsrhAndRv5Vessels
    {
        public event Action<string> NotifyCsrhVesselEvent;
        public event Action<string> NotifyRv5VesselEvent;
        public event Action<string> NotifyOtherVesselEvent;
        public event Action NotifyCompleteEvent;

        public void Start()
        {
            new Thread(Run) { IsBackground = true }.Start();
        }

        internal void Run()
        {
            string shipDir = HullPath.ShipDir();
            if (Directory.Exists(shipDir))
            {
                foreach (string vesselDir in Directory.GetDirectories(shipDir))
                {
                    string vesselId = Path.GetFileName(vesselDir);
                    var shipData = new CsisShipData();
                    bool loaded;
                    try { loaded = shipData.LoadData(vesselId); }
                    catch { loaded = false; }
                    if (loaded && shipData.IsCSR_H())
                        NotifyCsrhVesselEvent?.Invoke(vesselId);
                    else if (loaded && shipData.IsGALRETO())
                        NotifyRv5VesselEvent?.Invoke(vesselId);
                    else
                        NotifyOtherVesselEvent?.Invoke(vesselId);
                }
            }
            NotifyCompleteEvent?.Invoke();
        }
    }
}
