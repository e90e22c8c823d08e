/*
 * Distinguishes three bracket kinds: Conventional, EndBracket and Tripping.
 */
namespace OcxReader.OcxConceptModel.ConnectionConfigurations
{
    public enum EnumOcxBracketType
    {
        Conventional,
        EndBracket,
        Tripping
    }
}
