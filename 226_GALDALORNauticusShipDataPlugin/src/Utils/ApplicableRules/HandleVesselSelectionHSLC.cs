/*
 * Rewrites the HSLC notation on a rules object, in place, to a key taken from one of five
 * caller-supplied notation lists, chosen by the object's craft-type flags. The flag blocks run in
 * a fixed order: passenger or ferry, cargo, patrol, service, crew. Each true flag overwrites the
 * notation, so when several flags are set the last one wins. Each list is read only by position,
 * so the order of each list must match the indexes used here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class HandleVesselSelectionHSLC
    {
        /// <summary>
        /// Nothing is returned. If a list is shorter than the index read from it, ElementAt throws
        /// and the catch below swallows the error. Any assignments made before that point stay in
        /// effect.
        /// </summary>
        public static void HandleHSLC(Model.ApplicableRules obbeBexHSLCRules,
            IEnumerable<KeyValuePair<NotationHSLC, string>> passengerList,
            IEnumerable<KeyValuePair<NotationHSLC, string>> cargoList,
            IEnumerable<KeyValuePair<NotationHSLC, string>> patrolList,
            IEnumerable<KeyValuePair<NotationHSLC, string>> serviceList,
            IEnumerable<KeyValuePair<NotationHSLC, string>> crewList)
        {
            try
            {
                if (obbeBexHSLCRules.IsPassengerOrFerryCraft)
                {
                    // FerryCraft takes the second passenger entry, while PassengerCraft and every
                    // other current value take the first. For example, a ferry ends up with
                    // passengerList.ElementAt(1).Key.
                    switch (obbeBexHSLCRules.NotationHSLC)
                    {
                        case NotationHSLC.PassengerCraft:
                            obbeBexHSLCRules.NotationHSLC = passengerList.ElementAt(0).Key;
                            break;
                        case NotationHSLC.FerryCraft:
                            obbeBexHSLCRules.NotationHSLC = passengerList.ElementAt(1).Key;
                            break;
                        default:
                            obbeBexHSLCRules.NotationHSLC = passengerList.ElementAt(0).Key;
                            break;
                    }
                }

                if (obbeBexHSLCRules.IsCargoCraft)
                {
                    // Both branches assign the first cargo key, so the notation becomes that key
                    // whatever it held before.
                    if (obbeBexHSLCRules.NotationHSLC == NotationHSLC.CargoCraft)
                        obbeBexHSLCRules.NotationHSLC = cargoList.ElementAt(0).Key;
                    else
                        obbeBexHSLCRules.NotationHSLC = cargoList.ElementAt(0).Key;
                }

                if (obbeBexHSLCRules.IsPatrolCraft)
                {
                    // PatrolS takes the second patrol entry, while PatrolM and every other value
                    // take the first.
                    switch(obbeBexHSLCRules.NotationHSLC)
                    {
                        case NotationHSLC.PatrolS:
                            obbeBexHSLCRules.NotationHSLC = patrolList.ElementAt(1).Key;
                            break;
                        case NotationHSLC.PatrolM:
                            obbeBexHSLCRules.NotationHSLC = patrolList.ElementAt(0).Key;
                            break;
                        default:
                            obbeBexHSLCRules.NotationHSLC = patrolList.ElementAt(0).Key;
                            break;
                    }
                }
                
                // As with cargo, the service block and the crew block below always set the first
                // key of their list, whatever the current notation is.
                if (obbeBexHSLCRules.IsService)
                {
                    if (obbeBexHSLCRules.NotationHSLC == NotationHSLC.Service)
                       obbeBexHSLCRules.NotationHSLC = serviceList.ElementAt(0).Key;
                    else
                        obbeBexHSLCRules.NotationHSLC = serviceList.ElementAt(0).Key;
                }

                if (obbeBexHSLCRules.IsCrew)
                {
                    if (obbeBexHSLCRules.NotationHSLC == NotationHSLC.Crew)
                        obbeBexHSLCRules.NotationHSLC = crewList.ElementAt(0).Key;
                    else
                        obbeBexHSLCRules.NotationHSLC = crewList.ElementAt(0).Key;
                }
            }
            catch (Exception ex)
            {
                // Only the message is printed. The caller is not told that the update failed or
                // was only partly done.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
