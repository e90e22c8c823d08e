namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum EnumDistRefDirection
    {
        /// <summary>
        /// Forward is the default direction.
        /// </summary>
        Forward,
        Backward
    }
}
