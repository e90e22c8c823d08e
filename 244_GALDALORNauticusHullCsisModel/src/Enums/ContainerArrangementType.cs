namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Where a container arrangement stands: in a hold, on a hatch cover or on deck.
    /// </summary>
    public enum ContainerArrangementTypeEnum
    {
        InHold,
        OnHatch,
        OnDeck
    }
}
