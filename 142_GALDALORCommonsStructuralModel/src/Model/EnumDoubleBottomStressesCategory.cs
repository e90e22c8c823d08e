namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum EnumDoubleBottomStressesCategory
    {
        /// <summary>
        /// General is the default category when neither bottom applies.
        /// </summary>
        General,
        InnerBottom,
        OuterBottom
    }
}
