namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// How many context items a result needs chosen: none, one, or several.
    /// </summary>
    public enum ResultNeedContextEnum
    {
        No,
        One,
        Multiple
    }
}
