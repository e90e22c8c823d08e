/*
 * Lists the binary operators an expression can use, covering arithmetic, power, modulo, Like,
 * logical And/Or, comparisons, and an Implicit member.
 */
namespace GALDALOR.BRIX.Rules.Expressions{
    internal enum BinaryOperator
    {
        Plus,
        Minus,
        Times,
        Division,
        Power,
        Mod,
        Like,
        And,
        Or,
        GT,
        LT,
        LE,
        GE,
        Eq,
        NEq,
        Implicit
    }
}
