/*
 * Declares a reference keyed by a Guid that exposes its value and referenced type and resolves
 * against a relational object.
 */
namespace GALDALOR.Commons.ModelCore
{
    using System;

    public interface IReference
    {
        #region Properties

        Guid Id { get; set; }

        object Value { get; }

        #endregion Properties

        #region Methods

        Type GetReferencedType();
        bool Resolve(IRelationalObject source);
        #endregion Methods
    }
}
