/*
 * When the rules object is flagged as a service vessel, sets its RUNAV notation to the first key
 * of the given service list; otherwise the notation is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class HandleVesselSelectionRUNAV
    {
        public static void HandleRUNAV(Model.ApplicableRules obbeBexRUNAVRules,
            IEnumerable<KeyValuePair<NotationRUNAV, string>> serviceList)
        {
            try
            {
                if (obbeBexRUNAVRules.IsService)
                {
                    // Both branches assign the same first key, so the earlier notation does not
                    // affect the result.
                    if (obbeBexRUNAVRules.NotationRUNAV == NotationRUNAV.Service)
                        obbeBexRUNAVRules.NotationRUNAV = serviceList.ElementAt(0).Key;
                    else
                        obbeBexRUNAVRules.NotationRUNAV = serviceList.ElementAt(0).Key;
                }
            }
            catch (Exception ex)
            {
                // An empty serviceList makes ElementAt throw; the error is only printed and the
                // notation keeps its old value.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
