using OBBEBEX.One;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    ///     Model used to link the file name with the creating concept
    /// </summary>
    public class FileConceptInfo
    {
        #region Public Properties

        /// <summary>
        ///     Gets or sets the name of the file.
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        ///     Gets or sets the concept the file is linked to.
        /// </summary>
        public IConcept SourceConcept { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var other = obj as FileConceptInfo;
            if (other == null)
            {
                return false;
            }

            return this.Equals(other);
        }

        /// <summary>
        ///     Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        ///     A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Lower-casing keeps the hash consistent with the case-insensitive path comparison
                // in Equals.
                var hashCode = ((FilePath != null) ? FilePath.ToLower().GetHashCode() : 0);
                // Unlike Equals, this does not guard SourceConcept; a null SourceConcept throws
                // here.
                var sourceConceptId = SourceConcept.Id;
                // The factor 397 spreads the path hash before it is XORed with the concept id
                // hash.
                hashCode = (hashCode * 397) ^ SourceConcept.Id.GetHashCode();
                return hashCode; 
            }
        }

        #endregion

        #region Methods

        protected bool Equals(FileConceptInfo other)
        {
            // Two entries are equal when they have the same path, ignoring case, and the same
            // source concept id; a null SourceConcept throws.
            return string.Equals(this.FilePath?.ToLower(), other.FilePath?.ToLower()) && Equals(this.SourceConcept.Id, other.SourceConcept.Id);
        }
        #endregion
    }
}
