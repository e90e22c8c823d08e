/*
 * Describes a numbered, dated revision holding an editable description and its revision objects.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.Rules
{
    public interface IRevision<T>
    {
        int Id { get; }
        string Description { get; set; }
        IEnumerable<RevisionObject<T>> RevisionObjects { get; }
        DateTime Date { get; }
    }
}
