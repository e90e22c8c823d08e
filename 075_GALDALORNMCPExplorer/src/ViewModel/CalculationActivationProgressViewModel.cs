/*
 * Holds the state of a calculation being opened for a bound window: callers push percent and text
 * through ReportProgress, details and an error flag through ReportDetail, and mark the end with
 * Complete, and each private setter raises its own change notification.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.Explorer.ViewModel
{
    /// <summary>
    /// The progress window of a calculation being opened: percent and status text, failure details, and whether it has ended
    /// (until then the window cannot be closed but by its button).
    /// </summary>
    public class CalculationActivationProgressViewModel : NotifyPropertyChangedBase
    {
        private int _progress;
        private string _releaseStatusMessage;
        private string _detail;
        private bool _isError;
        private bool _isCompleted;

        public string ProjectName { get; set; }

        public string CalculationName { get; set; }

        public int Progress { get => _progress; private set { _progress = value; OnPropertyChanged(nameof(Progress), false); } }

        public string ReleaseStatusMessage
        {
            get => _releaseStatusMessage;
            set { _releaseStatusMessage = value; OnPropertyChanged(nameof(ReleaseStatusMessage), false); }
        }

        public string Detail { get => _detail; private set { _detail = value; OnPropertyChanged(nameof(Detail), false); } }

        public bool IsError { get => _isError; private set { _isError = value; OnPropertyChanged(nameof(IsError), false); } }

        public bool IsCompleted { get => _isCompleted; private set { _isCompleted = value; OnPropertyChanged(nameof(IsCompleted), false); } }

        /// <summary>
        /// Progress is updated before the status text, and the percent is stored exactly as passed,
        /// with no limit to 0–100.
        /// </summary>
        public void ReportProgress(int percent, string message)
        {
            Progress = percent;
            ReleaseStatusMessage = message;
        }

        /// <summary>
        /// Because isError defaults to false, calling this without it clears any error flag set by
        /// an earlier call.
        /// </summary>
        public void ReportDetail(string detail, bool isError = false)
        {
            Detail = detail;
            IsError = isError;
        }

        /// <summary>
        /// Nothing in this class sets IsCompleted back to false once this has run.
        /// </summary>
        public void Complete() => IsCompleted = true;
    }
}
