/*
 * Holds one bilge point as a pair of x and z lengths on a workspace object. Both property setters
 * go through the base SetValue, while the two-argument constructor writes the fields directly.
 */
using System.Runtime.Serialization;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public class BilgeItem : WorkspaceObject
    {
        #region fields

        private Length x;
        private Length z;

        #endregion

        #region constructor

        /// <summary>
        /// Leaves both coordinates at the default Length value.
        /// </summary>
        public BilgeItem()
        { }

        /// <summary>
        /// Assigns the backing fields without SetValue, so constructing an item goes through none
        /// of the setter logic.
        /// </summary>
        public BilgeItem(Length x, Length z)
        {
            this.x = x;
            this.z = z;
        }

        #endregion

        #region properties

        /// <summary>
        /// x-coordinate of bilge point
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidNumber]
        public Length X
        {
            get
            {
                return this.x;
            }
            set
            {
                this.SetValue(ref this.x, value);
            }
        }

        /// <summary>
        /// z-coordinate of bilge point
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidNumber]
        public Length Z
        {
            get
            {
                return this.z;
            }
            set
            {
                this.SetValue(ref this.z, value);
            }
        }
        #endregion
    }
}
