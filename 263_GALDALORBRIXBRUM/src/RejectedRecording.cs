/*
 * Recording role that holds a Rejection recording and a RejectedOn time. Both properties call Load
 * before any read or write, and the setters then call markDirty so the change is tracked.
 */
using System;

namespace GALDALOR.BRIX.BRUM {
    /// <summary>
    /// Defines a recording that has been rejected.
    /// </summary>
    public class RejectedRecording: RecordingRole, IRejected {
        
        IRecording rejection;
        DateTime rejectedOn;

        public RejectedRecording(IUnitOfWork unitOfWork) : base(unitOfWork) {
        }

        internal RejectedRecording(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {
        }

        public RejectedRecording(Guid oid, RecordingCore core, IUnitOfWork unitOfWork) : base(oid, core, unitOfWork) {
        }

        public IRecording Rejection {
            get {
                Load();
                return rejection;
            }
            set {
                Load();
                rejection = value;
                markDirty();
            }
        }
        
        public DateTime RejectedOn { 
            get {
                Load();
                return rejectedOn;
            }
            set {
                Load();
                rejectedOn = value;
                markDirty();
            }
        }


        /// <summary>
        /// Always throws a plain Exception, so a rejected role cannot be duplicated through
        /// CopyRole.
        /// </summary>
        public override RecordingRole CopyRole(Guid oid) {
        	throw new Exception("Can't copy rejected recordings");
        }
    }
}
