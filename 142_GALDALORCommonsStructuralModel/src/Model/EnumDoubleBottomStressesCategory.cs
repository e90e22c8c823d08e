namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum EnumDoubleBottomStressesCategory
    {
        /// <summary>
        /// General is the default category when neither bottom applies.
        /// </summary>
        General,
        InnerBottom,
        OuterBottom,
        // the classic 3D model import (291's Model3DBuilder and HullModel3D) uses these
        Hull,
        HullSupporting,
        Primary,
    }
}
