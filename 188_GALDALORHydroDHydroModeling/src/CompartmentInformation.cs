/*
 * Pairs a nullable load case number with a compartment display name so that it can serve as a
 * selectable item. Identity rests only on the load case number, so two instances with the same
 * number but different names are equal. The shared Empty instance has a null number and stands for
 * no connected compartment.
 */
using System;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Class that identifies the load case in the compartment model
    /// </summary>
    public class CompartmentInformation : IEquatable<CompartmentInformation>
    {
        private readonly string compartmentName;

        /// <summary>
        /// Leaves both LoadCaseNumber and the name unset; used only to build Empty.
        /// </summary>
        private CompartmentInformation()
        {
        }

        public CompartmentInformation(int loadCaseNumber, string compartmentName)
        {
            LoadCaseNumber = loadCaseNumber;
            this.compartmentName = compartmentName;
        }

        public static readonly CompartmentInformation Empty = new CompartmentInformation();

        public int? LoadCaseNumber { get; private set; }
        
        public override bool Equals(object other)
        {
            if (other == null || GetType() != other.GetType())
            {
                return false;
            }

            return Equals((CompartmentInformation) other);
        }

        public override int GetHashCode()
        {
            // A null LoadCaseNumber hashes to 0, which keeps the hash consistent with Equals
            // treating two nulls as equal.
            return LoadCaseNumber.GetHashCode();
        }

        #region Implementation of IEquatable<CompartmentInformation>

        public bool Equals(CompartmentInformation other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Lifted nullable comparison: null equals null, but null never equals a number, so
            // Empty matches only other null-numbered instances.
            return LoadCaseNumber == other.LoadCaseNumber;
        }

        #endregion

        public override string ToString()
        {
            if (LoadCaseNumber.HasValue)
            {
                return compartmentName;
            }

            // Instances without a load case number display as blank, whatever name they hold.
            return string.Empty;
        }
    }
}
