/*
 * Declares a migration of job data held in a DSWorkflow, reporting success as a bool.
 */
namespace GALDALOR.BRIX.Workflow
{
    public interface IMigrateJobData
    {
        bool MigrateJobData(DSWorkflow ds);
    }
}
