/*
 * A relational list that also supports batch initialization and stores or returns its entries as
 * references.
 */
using System;

namespace GALDALOR.Commons.ObservableModel
{
    public interface IReferentialList : IRelationalList, System.ComponentModel.ISupportInitialize
    {
        Boolean AddReference(Object reference);

        Object GetReference(Int32 index);
    }
}
