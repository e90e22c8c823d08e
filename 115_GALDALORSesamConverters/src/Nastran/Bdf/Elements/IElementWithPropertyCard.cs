/*
 * Combines the element card and property reference contracts and adds no members.
 */
namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements
{
    public interface IElementWithPropertyCard : IElementCard, IPropertyReference
    {
    }
}
