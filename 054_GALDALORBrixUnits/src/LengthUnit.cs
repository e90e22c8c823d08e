namespace GALDALOR.Brix.Units
{
    /// <summary>
    /// Length units an editor can display a length in.
    /// </summary>
    public enum LengthUnit
    {
        Meter,
        Millimeter
    }
}
