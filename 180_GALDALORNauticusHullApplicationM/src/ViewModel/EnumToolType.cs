/*
 * Enumerates ten tool kinds, whose implicit integer values run from 0, GeneralShipData, to 9,
 * CompartmentsAndLoads.
 */
namespace GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel
{
    enum EnumToolType
    {
        GeneralShipData,
        FrameTable,
        YZGrid,
        MainStructuralArrangement,
        Materials,
        Profiles,
        EndConnections,
        ShearConnections,
        Scantlings,
        CompartmentsAndLoads
    }
}
