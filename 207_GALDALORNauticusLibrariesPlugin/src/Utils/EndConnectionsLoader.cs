/*
 * Rebuilds an EndConnections list from the CEndConnections table: it empties the list, then wraps
 * each row that Select() returns in a new EndConnection.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.Utils
{
    public class EndConnectionsLoader
    {
        public void LoadData(EndConnections _endConnections, ShipDataDS shipDataSet)
        {
            try
            {
                if (_endConnections.EndConnectionList.Count > 0) { _endConnections.EndConnectionList.Clear(); }

                // The cast assumes every row is a typed CEndConnectionsRow, which the typed table
                // supplies.
                foreach (System.Data.DataRow rowEL in shipDataSet.CEndConnections.Select())
                {

                    ShipData.Plugin.Model.EndConnection endConnection = new ShipData.Plugin.Model.EndConnection(
                        (ShipDataDS.CEndConnectionsRow)rowEL);
                    _endConnections.EndConnectionList.Add(endConnection);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the load part way, leaving the list with only the rows read
                // so far. The exception is only written to the console.
                Console.Write(ex.Message);
            }


        }

    }
}
