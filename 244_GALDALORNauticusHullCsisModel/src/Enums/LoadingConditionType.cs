namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// The kinds of loading condition set the load-condition editor (218) shows; its commands take them as
    /// the loading conditions' type (mType), so they are numbered on from LoadConditionTypeEnum's last code.
    /// </summary>
    public enum LoadingConditionType
    {
        MaxStillWater = 123,
        Fatigue = 124,
        CargoHold = 125,
        FatigueCargo = 126,
        FloodingCargo = 127,
        CargoHoldCargo = 128,
        DockingContainer = 129,
        DwtBulkCarrier = 130,
        DwtEmptyHoldContainer = 131,
        DwtOilTanker = 132,
        FatigueContainer = 133,
        FloodingBulkCarrier = 134,
        FloodingContainer = 135,
        FloodingOilTanker = 136,
        Transit = 137,
        WeightData = 138
    }
}
