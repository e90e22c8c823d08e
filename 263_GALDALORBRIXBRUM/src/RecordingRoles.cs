/*
 * Maps each RecordingRoleSpec to at most one RecordingRole and can remember an owning business
 * object.
 */
using System.Data.Common;
using System.Collections.Generic;

using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM {
    public class RecordingRoles : Dictionary <RecordingRoleSpec, RecordingRole> {
        protected IBusinessObject reference;
        
        public RecordingRoles(IBusinessObject reference) {
            this.reference = reference;
        }
        
        public RecordingRoles() {
        }
        
        /// <summary>
        /// Uses Dictionary.Add, so adding a second role under an existing spec throws
        /// ArgumentException instead of replacing the first.
        /// </summary>
        public void AddRole(RecordingRoleSpec key, RecordingRole role) {
            Add(key, role);
        }
        
    }
}
