/*
 * Lists the hull structure kinds, covering bottom, decks, sides, bulkheads, stools, girders,
 * frames and coamings, with stOther as the final catch-all. The values are implicit and run from 0
 * in declaration order, so inserting or reordering a member shifts every later value and changes
 * what any stored or cast integer refers to.
 */
namespace GALDALOR.Nauticus.Hull.FEAPlugin.FeaTopology
{
    public enum FeaStructureTypeEnum
    {
        stBilge,
        stBottom,
        stCrossTie,
        stFacePlateOfPSM,
        stFloor,
        stForecastleDeck,
        stHatchEndCoaming,
        stHatchSideCoaming,
        stHopperTankTop,
        stInnerBottom,
        stInnerDeck,
        stInnerSide,
        stLongitudinalBulkhead,
        stLongitudinalGirder,
        stLongitudinalWashBulkhead,
        stLowerStoolLongitudinalBulkhead,
        stLowerStoolTransverseBulkhead,
        stPlatformEngineDeck,
        stSide,
        stSideFrame,
        stStoolBottomLongitudinalBulkhead,
        stStoolBottomTransverseBulkhead,
        stStoolTopLongitudinalBulkhead,
        stStoolTopTransverseBulkhead,
        stStrengthDeck,
        stStringer,
        stTopSideTankBottom,
        stTransverseBulkhead,
        stTransverseGirder,
        stTransverseWashBulkhead,
        stTransverseWebFrame,
        stUpperStoolLongitudinalBulkhead,
        stUpperStoolTransverseBulkhead,
        stWeatherDeck,
        stVerticalGirder,
        stOther
    }

}
