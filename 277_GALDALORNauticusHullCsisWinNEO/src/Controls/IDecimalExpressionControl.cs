namespace GALDALOR.Nauticus.Hull.CsisWinNEO.Controls
{
    /// <summary>
    /// A number text box that may show its value as a factor of a named constant.
    /// </summary>
    public interface IDecimalExpressionControl : IDecimalControl
    {
        void SetConstant(double constant, string constantSymbol);
    }
}
