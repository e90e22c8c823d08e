namespace GALDALOR.BRIX.Rules.Expressions{
    /// <summary>
    /// Operator kinds for unary expressions. Unary plus has grammar productions but no entry here.
    /// </summary>
    internal enum UnaryOperator
    {
        Not,
        Minus
    }
}
