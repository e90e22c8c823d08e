/*
 * Codes for whether a set holds nodes (1) or elements (2).
 */
namespace GALDALOR.Sesam.Converters.SesamToNastran;

public enum SetType
{
    Node = 1,
    Element = 2
}
