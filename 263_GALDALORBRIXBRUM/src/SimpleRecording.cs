/*
 * Recording role that carries one untyped value in RecordedValue; it calls Load before each access
 * and markDirty after each write.
 */
using System;

namespace GALDALOR.BRIX.BRUM {
    public class SimpleRecording: RecordingRole, ISimpleRecording {
        
        Object _recordedValue;
        
        public SimpleRecording(IUnitOfWork unitOfWork) : base(unitOfWork) {
        }

        internal SimpleRecording(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {
        }

        internal SimpleRecording(Guid oid, RecordingCore core, IUnitOfWork unitOfWork) : base(oid, core, unitOfWork) {
        }
        
        public Object RecordedValue {
            get {
                Load();
                return _recordedValue;
            }
            set {
                Load();
                _recordedValue = value;
                markDirty();
            }
        }

        /// <summary>
        /// Always throws NotSupportedException, so simple recordings cannot be copied as roles.
        /// </summary>
        public override RecordingRole CopyRole(Guid oid) {
            throw new System.NotSupportedException();
        }


    }
}
