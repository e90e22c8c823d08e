/*
 * Maps each role spec to its role, optionally tied to a business object. AddRole keeps the first
 * role added for a key and silently ignores later ones.
 */
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
    public class TaskRoles : System.Collections.Generic.Dictionary<TaskRoleSpec, TaskRole>
    {
        
        protected IBusinessObject reference;

        public TaskRoles(IBusinessObject reference)
		{
            this.reference = reference;
        }

        public TaskRoles()
		{
        }

        public void AddRole(TaskRoleSpec key, TaskRole value)
        {
            if (!ContainsKey(key))
            {
                Add(key, value);
            }
        }
    }

}
