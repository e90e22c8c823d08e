using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Represents a collection of relations.
    /// </summary>
    public sealed class ReferentialRelations : IEnumerable<Relation>
    {
        ///<summary>
        ///Represents an empty <see cref="T:GALDALOR.Commons.ModelCore.ReferentialRelations"/> object. This field is read-only.
        ///</summary>
        public static readonly ReferentialRelations Empty = new ReferentialRelations();

        /// <summary>
        /// Created on first use, so the shared Empty instance and objects with no relations hold no
        /// set until something is added.
        /// </summary>
        private HashSet<Relation> relations;

        internal ReferentialRelations()
        {
        }

        private HashSet<Relation> Relations
        {
            get { return relations ?? (relations = new HashSet<Relation>()); }
        }

        /// <summary>
        /// Adds the specified relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        public void AddRelation(Relation relation)
        {
            // Duplicates are ignored only as far as Relation equality allows; two Relation objects
            // for the same target may both be kept.
            Relations.Add(relation);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<Relation> GetEnumerator()
        {
            return Relations.GetEnumerator();
        }

        /// <summary>
        /// Removes the relation.
        /// </summary>
        /// <param name="relation">The relation.</param>
        public void RemoveRelation(Relation relation)
        {
            // Removing a relation that is absent, including null, leaves the set unchanged.
            Relations.Remove(relation);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Relations.GetEnumerator();
        }
    }
}
