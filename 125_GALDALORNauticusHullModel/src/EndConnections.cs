/*
 * Builds an in-memory list of end connections, one per row of the ship data set's CEndConnections
 * table, and looks them up by Id.
 */
using System.Collections.Generic;
using System.Data;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [RuleInterfaceVisible("EndConnections", "object", false, "List of End Connections")]
    public class EndConnections
    {
        private readonly Ship _ship;
        private List<EndConnection> _endConnections;

        public EndConnections(Ship ship)
        {
            _ship = ship;
            Init();
        }

        /// <summary>
        /// Replaces the list instead of appending, so a repeat call reloads from the current table
        /// without duplicates. The constructor calls it, so the list is never null.
        /// </summary>
        public void Init()
        {
            _endConnections = new List<EndConnection>();

            foreach (DataRow row in _ship.CsisShip.ShipData.DataSet.CEndConnections.Select())
            {
                var r = (ShipDataDS.CEndConnectionsRow) row;
                _endConnections.Add(new EndConnection(_ship, r));
            }
        }

        public EndConnection GetEndConnectionById(int endConnectionId)
        {
            // With duplicate Ids the first in load order wins. With no match, Find returns the
            // default value.
            return _endConnections.Find(ec => ec.Id == endConnectionId);
        }
    }
}
