/*
 * Resolves a type name string to a Type when serialized data names its type.
 */
namespace GALDALOR.Sesam.Commons
{
    using System;

    public interface ITypeLookup
    {
        Type GetType(string typeId);
    }
}
