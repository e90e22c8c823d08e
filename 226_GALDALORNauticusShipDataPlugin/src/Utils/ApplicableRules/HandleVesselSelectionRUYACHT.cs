/*
 * When the rules object is flagged as a service vessel, sets its RUYACHT notation to the first key
 * of the supplied service list; otherwise the notation is untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class HandleVesselSelectionRUYACHT
    {
        public static void HandleRUYACHT(Model.ApplicableRules obbeBexRUYACHTRules,
            IEnumerable<KeyValuePair<NotationRUYACHT, string>> serviceList)
        {
            try
            {
                if (obbeBexRUYACHTRules.IsService)
                {
                    // Either branch assigns serviceList's first key, so the notation's earlier
                    // value makes no difference.
                    if (obbeBexRUYACHTRules.NotationRUYACHT == Plugin.Model.Enums.NotationRUYACHT.Service)
                        obbeBexRUYACHTRules.NotationRUYACHT = serviceList.ElementAt(0).Key;
                    else
                        obbeBexRUYACHTRules.NotationRUYACHT = serviceList.ElementAt(0).Key;
                }
            }
            catch (Exception ex)
            {
                // An empty serviceList makes ElementAt throw; only the message is printed and the
                // notation stays as it was.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
