/*
 * Batches axis regeneration. Change events from the source's list observer only set a flag. A
 * background-priority dispatcher timer checks that flag every half second and starts the generator
 * when no earlier generation task is still unfinished. Generation is scheduled on the
 * synchronization context current at start. For timer ticks that is the dispatcher's thread, so a
 * burst of edits becomes at most one run per tick. The constructor starts the timer and subscribes
 * at once. Dispose removes both handlers and stops the timer, which is what ends the polling.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    public class AxisChangeWatcher : IDisposable
    {
        private readonly IAxisGenerator _axisGenerator;
        private readonly IAxisGeneratorSource _axisGeneratorSource;
        private bool _disposed;

        private Task _generateAxisTask;
        private DispatcherTimer _timer;
        private bool _regenerateNextTime;
        /// <summary>
        /// Names of the properties declared on IAxisElement, read once per type. Reflection on an
        /// interface does not include members of interfaces it inherits, so only these names count
        /// as axis-relevant changes.
        /// </summary>
        private static readonly PropertyInfo[] AxisElementProperties = typeof(IAxisElement).GetProperties();

        public AxisChangeWatcher(IAxisGenerator axisGenerator, IAxisGeneratorSource axisGeneratorSource)
        {
            _axisGenerator = axisGenerator;
            _axisGeneratorSource = axisGeneratorSource;
            InitializeTimer();

            _axisGeneratorSource.ListObserver.ElementListChanged += ListObserver_ElementListChanged;
            _axisGeneratorSource.ListObserver.ElementChanged += ListObserver_ElementChanged;
        }

        private void InitializeTimer()
        {
            // The timer is stopped on dispose, together with removing the event handlers.
            var dt = new DispatcherTimer(DispatcherPriority.Background) {Interval = TimeSpan.FromSeconds(0.5)};
            dt.Tick += AxisGenerationTimerTick;
            _timer = dt;
            dt.Start();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void AxisGenerationTimerTick(object sender, EventArgs e)
        {
            // A faulted or canceled task counts as completed, so a failed generation does not
            // block later runs.
            bool isTaskRunning = _generateAxisTask != null && !_generateAxisTask.IsCompleted;
            if (_regenerateNextTime && !isTaskRunning)
            {
                GenerateAxisAsTask();
            }
        }

        private void ListObserver_ElementListChanged(object sender, EventArgs eventArgs)
        {
            _regenerateNextTime = true;
        }

        private void ListObserver_ElementChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty PropertyName matches no name here, so such notifications never
            // trigger regeneration.
            if ( AxisElementProperties.Any(x => string.Equals(x.Name, e.PropertyName, StringComparison.InvariantCulture)))
            {
                _regenerateNextTime = true;
            }
        }

        private async void GenerateAxisAsTask()
        {
            if (_generateAxisTask != null && _generateAxisTask.Status == TaskStatus.Running)
            {
                // If the task is running, then we know that the axis generation is running, and should let it finish before re-running it
                await _generateAxisTask.ContinueWith(x => _axisGenerator.Generate(), TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // The flag is cleared before starting, so changes that arrive while Generate runs
                // set it again and cause one more run on a later tick.
                _regenerateNextTime = false;
                StartAxisGenerationTask();
            }
        }

        private void StartAxisGenerationTask()
        {
            _generateAxisTask = Task.Factory.StartNew(_axisGenerator.Generate, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Repeated calls return early; with disposing false only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _axisGeneratorSource.ListObserver.ElementListChanged -= ListObserver_ElementListChanged;
                _axisGeneratorSource.ListObserver.ElementChanged -= ListObserver_ElementChanged;
                _timer.Stop();
                _timer.Tick -= AxisGenerationTimerTick;
            }

            _disposed = true;
        }
    }
}
