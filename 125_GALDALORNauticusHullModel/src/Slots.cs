/*
 * Builds one Slot wrapper per row returned from the ship's slot table and finds them by id.
 */
using System.Collections.Generic;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using System.Linq;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [RuleInterfaceVisible("Slots", "object", false, "List of Slot & Lugs data")]
    public class Slots
    {
        private readonly Ship _ship;

        private List<Slot> _slots;

        public Slots(Ship ship)
        {
            _ship = ship;

            Init();
        }

        /// <summary>
        /// Clears and repopulates all slots data
        /// </summary>
        public void Init()
        {
            // Replacing the list discards earlier Slot objects and their cached values, so calling
            // Init again picks up edits to the slot rows.
            _slots = new List<Slot>();

            foreach (var slRow in _ship.CsisShip.ShipData.DataSet.CSlots.Select())
            {
                CSlotsRow row = (CSlotsRow)slRow;
                _slots.Add(new Slot(_ship, row));
            }
        }

        public Slot GetSlotById(int slotId)
        {
            // A linear scan that returns the first slot with a matching Id, or null when none
            // matches.
            return _slots.Find(sl => sl.Id == slotId);
        }
    }
}
