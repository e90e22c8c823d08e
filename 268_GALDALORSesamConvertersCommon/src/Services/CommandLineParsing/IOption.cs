/*
 * Defines a key/value callback for options and whether an option takes no value, an optional value
 * or a required one.
 */
namespace GALDALOR.Sesam.Converters.Common.Services.CommandLineParsing;

public delegate void OptionAction<TKey, TValue>(TKey key, TValue value);

public enum OptionValueType
{   None, Optional, Required }
