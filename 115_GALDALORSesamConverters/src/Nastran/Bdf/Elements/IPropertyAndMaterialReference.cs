namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements
{
    /// <summary>
    /// A property card with its own id that also refers to a material card by id.
    /// </summary>
    public interface IPropertyAndMaterialReference : IPropertyReference, IMaterialReference, INamedProperty
    {
    }
}
