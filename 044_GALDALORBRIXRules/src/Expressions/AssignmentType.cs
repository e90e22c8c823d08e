/*
 * Names the assignment operators: plain assignment and the four compound arithmetic forms.
 */
namespace GALDALOR.BRIX.Rules.Expressions{
    public enum AssignmentType
    {
        Equals,
        Plus_Equals,
        Minus_Equals,
        Multiply_Equals,
        Divide_Equals
    }
}
