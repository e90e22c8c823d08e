namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// Chooses how transverse stiffeners behave. Default is the normal case.
    /// </summary>
    public enum TrvStiffenerBehaviorMode
    {
        Default,

        MainFrame,
        // names the hull geometry figures (176) use
        Stiffener,
        // the scantlings 2D editor (189): transverse stiffeners through bulkheads and girders
        BulkThGdrTrvMode,
    }
}
