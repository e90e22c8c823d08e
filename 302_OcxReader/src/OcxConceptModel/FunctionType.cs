/*
 * Pairs a schema function enum with a string value. The parameterless constructor sets Invalid and
 * an empty string, so neither member starts as null.
 */
using OCX_Schema.ocx;

namespace OcxReader.OcxConceptModel;

public class FunctionType
{
    public FunctionType()
    {
        EnumValue = functionTypeType.EnumValues.Invalid;
        Value = string.Empty;
    }

    public FunctionType(functionTypeType.EnumValues enumValue, string value)
    {
        EnumValue = enumValue;
        Value = value;
    }

    public functionTypeType.EnumValues EnumValue { get; set; }      // functionTypeType Enum 1..1
    public string Value { get; set; }      // string 1.1
}
