namespace GALDALOR.Commons.ModelCore
{
    using System.Collections.Generic;

    /// <summary>
    ///   Describes an object that provides access to relational information (relating instances to instances). This interface is applied against value variants and view model variants.
    /// </summary>
    public interface IRelationalObject
    {
        #region Methods

        /// <summary>
        /// Children and referrers are kept apart: children form the tree that GetParent walks, and
        /// referrers are only references to this object.
        /// </summary>
        void AddChild(IRelationalObject child);

        void AddReferrer(IRelationalObject referrer);

        /// <summary>
        ///   Gets the related children.
        /// </summary>
        /// <returns></returns>
        IEnumerable<IRelationalObject> GetChildren();

        /// <summary>
        /// Gets the relationship to the parent.
        /// </summary>
        /// <returns></returns>
        Relation GetParentRelation();

        /// <summary>
        /// Objects that refer to this one; these are followed by GetAllReferrers.
        /// </summary>
        IEnumerable<IRelationalObject> GetReferrers();

        void RemoveChild(IRelationalObject child);

        void RemoveReferrer(IRelationalObject referrer);

        /// <summary>
        ///  Sets the relationship to the parent.
        /// </summary>
        /// <param name="relation">The relation.</param>
        void SetParentRelation(Relation relation);

        /// <summary>
        /// Serialization hooks for rebuilding or preparing relations around a save and load.
        /// </summary>
        void OnDeserialized();

        void OnSerializing();
        /// <summary>
        /// Looks up an object by a path such as the one GetPath produces.
        /// </summary>
        IRelationalObject Find(string path);
        #endregion Methods
    }
}
