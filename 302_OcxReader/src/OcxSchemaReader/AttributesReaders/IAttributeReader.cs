/*
 * Attribute readers run through one parameterless Read; since it returns nothing, results stay in
 * the implementer.
 */
namespace OcxReader.OcxSchemaReader.AttributesReaders
{
    public interface IAttributeReader
    {
        void Read();
    }
}
