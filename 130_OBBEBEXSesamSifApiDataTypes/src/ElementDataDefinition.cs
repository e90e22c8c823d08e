/*
 * Wraps a raw element definition record so its fields can be read under descriptive names. The
 * factory passes the array and the format flag straight to the constructor, which hands both to
 * the Gelmnt1 base with an empty body, so every property here only reads a member that the base
 * has already parsed.
 */
namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    using System.Diagnostics;

    public static class ElementDataDefinitionFactory
    {
        /// <summary>
        /// isSifData tells the base which array layout to expect; SifElementData always passes
        /// false here.
        /// </summary>
        public static IElementDataDefinition Create(double[] data, bool isSifData)
        {
            return new ElementDataDefinition(data, isSifData);
        }
    }

    [DebuggerDisplay("Nfield = {Nfield}   ExternalElementNumber = {ExternalElementNumber}   ElementNumber = {ElementNumber}   ElementType = {ElementType}   SesamFiniteElementType = {SesamFiniteElementType}   NumberOfNodes = {NumberOfNodes}   Eltyad = {Eltyad}   ModelNode = {ModelNode}   AddedMass = {AddedMass}")]
    public class ElementDataDefinition : Gelmnt1, IElementDataDefinition
    {
        public ElementDataDefinition(double[] data, bool isSifData) : base(data, isSifData)
        {
        }

        public int ElementNumber => Elno;

        public int ExternalElementNumber => Elnox;

        public int ElementType => Eltyp;

        public int[] ElementNodes => Nodin;
    }
}
