/*
 * Lists the four states a notification worker can report.
 */
namespace GALDALOR.Commons.ModelCore
{
    public enum NotificationWorkerState
    {
        Inactive,
        Active,
        Stopping,
        Suspended,
    }
}
