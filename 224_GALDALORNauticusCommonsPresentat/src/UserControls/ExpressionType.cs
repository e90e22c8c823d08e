namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    /// <summary>
    /// What kind of text the user typed into a GlobalParameterEditor; the converters recognize it and ConvertBack reads it.
    /// </summary>
    public enum ExpressionType
    {
        Unknown,
        Double,
        Int,
        LargeInt,
        String,
        Expression,
        XPosition
    }
}
