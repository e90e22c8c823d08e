/*
 * Gets an external element id, either from an element card or from a plain element id.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran;

public interface IElementsNumbering
{
    int GetExternalElementId (IElementCard elementCard);
    int GetExternalElementId (int elementId);
}
