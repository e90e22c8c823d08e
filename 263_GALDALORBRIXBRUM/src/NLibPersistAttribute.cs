using System;

namespace GALDALOR.BRIX.Common.Util
{
    /// <summary>
    /// Marks whether a property is persisted by the object store (false: left out).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class NLibPersistAttribute : Attribute
    {
        public NLibPersistAttribute(bool persist)
        {
            Persist = persist;
        }

        public bool Persist { get; }
    }
}
