/*
 * Describes a declared variable: its name, type name, visibility, parameter attributes, symbolic
 * and default values, comment, and array shape details.
 */
using System.Reflection;

namespace GALDALOR.BRIX.Rules
{
    public interface IVariable
    {
        bool IsPublic { get; set; }
        ParameterAttributes Attributes { get; set; }

        string VarName { get; }
        string VarTypeName { get; }

        string SymbolicValue { get; set; }
        object DefaultValue { get; set; }
        string Comment { get; set; }

        bool IsArray { get; }
        int[] ArrayDimensions { get; }
        int ArrayRank { get; }
        bool DefinedArray { get; }
        string ElementTypeName { get; }
    }
}
