/*
 * Bit flags that choose which services a property takes part in; combine them with bitwise OR.
 */
using System;

namespace GALDALOR.Commons.ObservableModel
{
    [Flags]
    public enum PropertyMetadataOptions
    {
        None = 0,
        Serializable = 1,
        Scriptable = 1 << 1,
        NotifyPropertyChange = 1 << 2,
        NotifyPropertyDirty = 1 << 3,
        Validatable = 1 << 4,
        Undoable = 1 << 5,
        SupportsEnability = 1 << 7,
        CommitValueOnError = 1 << 8,
        AlwaysSerialized = 1 << 9,
        /// <summary>
        /// Includes every flag except SupportsEnability and AlwaysSerialized, so its value is
        /// 1+2+4+8+16+32+256 = 319. EnabledDefaultProperty adds 128, giving 447.
        /// </summary>
        DefaultProperty = Serializable | Scriptable | Validatable | NotifyPropertyChange | NotifyPropertyDirty | Undoable | CommitValueOnError,
        EnabledDefaultProperty = DefaultProperty | SupportsEnability
    }
}
