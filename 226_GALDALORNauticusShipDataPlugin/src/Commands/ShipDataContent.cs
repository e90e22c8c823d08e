/*
 * Flags picking which sections of a ship data file a scoped import replaces: each section is one
 * bit, bits combine with OR, and All sets all thirteen, 0x1FFF.
 */
using System;

namespace GALDALOR.Nauticus.ShipData.Plugin.Commands
{
    [Flags]
    public enum ShipDataContent
    {
        /// <summary>
        /// None makes a scoped import return without reading the file.
        /// </summary>
        None = 0x0,
        IdentificationData = 0x1,
        ApplicableRules = 0x2,
        GeneralShipData = 0x4,
        IceClass = 0x8,
        HullGirderLoads = 0x10,
        Materials = 0x20,
        EndConnections = 0x40,
        SlotsAndLugs = 0x80,
        Welding = 0x100,
        TugContactZones = 0x200,
        Openings = 0x400,
        Brackets = 0x800,
        Slots = 0x1000,
        All = IdentificationData | ApplicableRules | GeneralShipData | IceClass | HullGirderLoads | Materials | EndConnections | SlotsAndLugs | Welding | TugContactZones | Openings | Brackets | Slots
    }
}
