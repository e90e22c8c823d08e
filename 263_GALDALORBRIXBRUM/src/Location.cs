using System;
using log4net;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Has no fields of its own; only identity and the unit of work come from BusinessObject.
    /// </summary>
    public class Location : BusinessObject
    {
        /// <summary>
        /// Constructor which creates a new instance of this subclass
        /// given an OID and the unit of work in which state is being
        /// managed.  This should only be called by the persistence layer.
        /// </summary>
        /// <param name="oid">The unique OID of this instance</param>
        /// <param name="unitOfWork">The unit of work in which state is
        /// being managed</param>
        internal Location(Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
        }
        /// <summary>
        /// Regular constructor
        /// </summary>
        public Location(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }
    }
}
