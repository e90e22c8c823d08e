/*
 * Narrows SoftwareProtocol to item-based matching. AppliesTo accepts only Item records whose type
 * matches an applicable type, and PartPredicate also requires every applicable concept to be
 * present. MaxSeverity and MinSeverity scan the severities of the applicable concepts. The two
 * ExecuteMethod properties call Load before touching their fields and report changes through
 * markDirty.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
    public class PlaceholderSoftwareProtocol : SoftwareProtocol
    {
        #region Fields
        private ExecuteMethod setExecuteMethod;
        private ExecuteMethod getExecuteMethod;
        #endregion
        #region Constructors
        public PlaceholderSoftwareProtocol(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork) { }
        public PlaceholderSoftwareProtocol(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork) { }
        public PlaceholderSoftwareProtocol(string aName, string aCode, string aDescription, IUnitOfWork unitOfWork)
            : base(aName, aCode, aDescription, unitOfWork) { }

        public PlaceholderSoftwareProtocol(string aName, string aCode, string aDescription,
            SoftwareProtocol extends, IUnitOfWork unitOfWork) : base(aName, aCode, aDescription, extends, unitOfWork) { }
        #endregion

        #region Methods
        /// <summary>
        /// A recordable that is not an Item returns false, and so does an empty ApplicableTypes
        /// collection, unlike the base rule, which accepts everything when nothing is configured.
        /// The first type for which IsType holds ends the scan with true.
        /// </summary>
        public override bool AppliesTo(IRecordable recordable)
        {

            if (recordable is Item)
            {
                Item item = recordable as Item;
                foreach (ItemType itemType in ApplicableTypes)
                    if (item.Type.IsType(itemType)) 
                        return true;
            }
            return false;
        }
        public double MaxSeverity
        {
            get
            {
                // Because the scan starts at negative infinity, an empty concept set returns
                // double.NegativeInfinity, and severities 2 and 5 give 5.
                double result = double.NegativeInfinity;
                foreach (RecordingConcept rc in ApplicableConcepts.Data.Values)
                    if (result < rc.Severity) result = rc.Severity;

                return result;
            }
        }
        public double MinSeverity
        {
            get
            {
                // Mirror of MaxSeverity: an empty concept set returns double.PositiveInfinity, and
                // severities 2 and 5 give 2.
                double result = double.PositiveInfinity;
                foreach (RecordingConcept rc in ApplicableConcepts.Data.Values)
                    if (result > rc.Severity) result = rc.Severity;

                return result;
            }
        }

        #endregion

        #region Properties

        public ExecuteMethod SetExecuteMethod 
        {
            get { Load(); return setExecuteMethod; }
            set { Load(); markDirty(setExecuteMethod == value); setExecuteMethod= value;  }
        }
        public ExecuteMethod GetExecuteMethod 
        {
            get { Load(); return getExecuteMethod; }
            set { Load(); markDirty(getExecuteMethod == value); getExecuteMethod = value; }
        }

        #endregion

        #region Part processing delegates

        public bool PartPredicate(Item item)
        {
            // The type check passes outright when no applicable types are configured; otherwise
            // one matching type is enough.
            bool result = ApplicableTypes.Data.Count == 0;
            foreach (ItemType it in ApplicableTypes.Data.Values)
                if (item.Type.IsType(it)) { result = true; break; }
            if (!result) return false;

            bool cr = true;
            // Every applicable concept must be present: cr stays false once any concept is
            // missing, and an empty concept set leaves it true.
            foreach (RecordingConcept rc in ApplicableConcepts.Data.Values)
                cr = cr && item.IsPresent(rc);
            return result && cr;
        }
        #endregion
    }
}
