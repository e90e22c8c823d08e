#region

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// 	Class used to link an <see cref = "IRelationalObject" /> to its parent.
    /// </summary>
    [Serializable]
    public sealed class Relation : IEquatable<Relation>
    {
 #region Fields

        /// <summary>
        /// 	The parent <see cref = "IRelationalObject" /> to this <see cref = "ObservableProperty" />
        /// 	The relational parent.
        /// </summary>
        private WeakReference relationalParent;

 #endregion

 #region Constructors

        /// <summary>
        /// 	Initializes a new instance of the <see cref = "Relation" /> class.
        /// </summary>
        internal Relation() : this(null, null, -1)
        {
        }

        /// <summary>
        /// 	Initializes a new instance of the <see cref = "Relation" /> class.
        /// </summary>
        /// <param name = "parent">The parent.</param>
        /// <param name = "property">The property.</param>
        /// <param name = "index">The index.</param>
        internal Relation(IRelationalObject parent, ObservableProperty property, int index = -1)
        {
            // The parent is held weakly, so this link never keeps the parent alive; once the
            // parent is collected, Parent returns null.
            relationalParent = new WeakReference(parent);
            Property = property;
            Index = index;
        }

 #endregion

 #region Properties

        /// <summary>
        /// 	Gets the associated <see cref = "ObservableProperty" />
        /// </summary>
        /// <value>The property.</value>
        public ObservableProperty Property { get; private set; }

        /// <summary>
        /// 	If the parent of this <see cref = "IRelationalObject" /> is an <see 
        /// 	cref = "IRelationalList" />, this property will have an index of the position in the <see 
        /// 	cref = "IRelationalList" /> the <see cref = "IRelationalObject" /> is being held.
        /// 	<para />
        /// 	This property is <c>Zero (0)</c> based indexing, <c>-1</c> is not an index.
        /// </summary>
        /// <value>The index.</value>
        public int Index { get; internal set; }

        /// <summary>
        /// 	Gets the parent <see cref = "IRelationalObject" /> of this linking <see cref = "Relation" />
        /// </summary>
        /// <value>The parent.</value>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public IRelationalObject Parent
        {
            get
            {
                if (relationalParent == null)
                {
                    return null;
                }
                // Target is null once the parent is collected or when it was built with a null
                // parent, so callers must allow for a null Parent.
                return relationalParent.Target as IRelationalObject;
            }
        }

 #endregion

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (obj.GetType() != typeof (Relation))
            {
                return false;
            }
            return Equals((Relation) obj);
        }

        public bool Equals(Relation other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            // Index is left out of equality, so two relations to the same parent and property are
            // equal even at different list positions.
            return other.Parent == Parent && other.Property == Property;
        }

        public override int GetHashCode()
        {
            // Hashes only Property and Parent, matching Equals; a collected parent hashes as 0, so
            // the hash of a stored Relation can change.
            return (Property != null ? Property.GetHashCode() : 0)
                   ^ (Parent != null ? Parent.GetHashCode() : 0);
        }

        #region Internal Members

        internal void Set(IRelationalObject parent, ObservableProperty property, int index = -1)
        {
            relationalParent = new WeakReference(parent);
            Property = property;
            Index = index;
        }

        internal void Clear()
        {
            // Dropping the weak reference makes Parent return null without waiting for collection.
            relationalParent = null;
            Property = null;
            // -1 marks "not in a list", matching the constructor default.
            Index = -1;
        }

        #endregion
    }
}
