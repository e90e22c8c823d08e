namespace GALDALOR.Nauticus.Hull.CsisWinNEO.Controls
{
    /// <summary>
    /// A text box read and written as a number.
    /// </summary>
    public interface IDecimalControl
    {
        double Value { get; set; }
    }
}
