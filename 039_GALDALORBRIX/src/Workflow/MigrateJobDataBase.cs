/*
 * Default IMigrateJobData: MigrateJobData leaves the dataset alone and returns false, and the
 * protected constructor allows creation only through a subclass.
 */
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.BRIX.Workflow
{
    public class MigrateJobDataBase : IMigrateJobData
    {
        protected MigrateJobDataBase()
        {
        }

        public virtual bool MigrateJobData(DSWorkflow ds)
        {
            return false;
        }
    }
}
