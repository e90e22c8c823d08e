/*
 * Progress sink for one task: StartTask sets the message and maximum, UpdateProgress reports
 * values with or without a message, FinishTask or AbortTask ends the task, and CancelRequested
 * lets the listener ask the worker to stop.
 */
namespace GALDALOR.Sesam.Converters.SNS.ProgressReporting
{
    public interface IProgressListener
    {
        bool CancelRequested { get; }

        void StartTask(string taskMessage, int maxProgress);
        void AbortTask();
        void FinishTask();
        void UpdateProgress(string suplementaryMessage, int progressValue);
        void UpdateProgress(int progressValue);
    }
}
