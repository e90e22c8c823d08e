namespace GALDALOR.Commons.ModelCore
{
    using System;

    /// <summary>
    /// Indicate a relation between two <see cref="IRelationalObject"/>.
    /// </summary>
    public class Relation : IEquatable<Relation>
    {
        /// <summary>
        /// The relation holds its target weakly, so it does not keep the target alive. After the
        /// target is collected, Target returns null.
        /// </summary>
        private readonly WeakReference reference;

        /// <summary>
        /// Initialize an instance of the <see cref="Relation"/> class.
        /// </summary>
        /// <param name="target">The target object of the relation.</param>
        public Relation(IRelationalObject target)
        {
            this.reference = new WeakReference(target);
        }

        /// <summary>
        /// The target of the relation.
        /// </summary>
        public IRelationalObject Target
        {
            get
            {
                if (this.reference == null)
                {
                    return null;
                }

                return this.reference.Target as IRelationalObject;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // The type must match Relation exactly, so a subclass such as PropertyRelation is
            // never equal through this overload.
            if (ReferenceEquals(null, obj) || obj.GetType() != typeof(Relation))
            {
                return false;
            }

            return Equals((Relation)obj);
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(Relation other)
        {
            // Equality compares target identity only, and ignores any subclass data such as the
            // property name. Two relations whose targets are both collected compare equal.
            if (ReferenceEquals(null, other) || !ReferenceEquals(other.Target, this.Target))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type. 
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // The hash follows the current target, so it falls to 0 after collection. A relation
            // stored in a hashed collection may then no longer be found.
            if (this.Target == null)
            {
                return 0;
            }

            return this.Target.GetHashCode();
        }
    }
}
