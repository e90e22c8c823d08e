using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    // The members of the later concept base that the run is written against, over the built concept core: setters that
    // mark the run out of date, its parents, its run directory and files, and its result items.
    public partial class WasimRun
    {
        private readonly HashSet<string> locallySetProperties = new HashSet<string>();

        /// <summary>
        /// The result files the run has shown since its last execution.
        /// </summary>
        public List<string> DataItems { get; } = new List<string>();

        /// <summary>
        /// The result files the run's directory holds.
        /// </summary>
        private IEnumerable<string> SubDataItems => new[] { MotionResultFilePath, LoadTransferFileName }.Where(File.Exists);

        private CompositeConcept Parent => GetParent();

        public string DirectoryPath => GetRunDirectory();

        private bool HasValidResults => MotionResultsFileExists;

        public string GetRunDirectory() => GetPhysicalPath();

        public string GetInputFilePath() => Path.Combine(GetRunDirectory(), WasimFileNames.InputFile);

        // The run's task and context, as its solve analysis runs it among its runs.
        internal void GetRunExecutionModel(out IExecutableTask task, out object context, bool throwException) => GetExecutionModel(out task, out context, throwException);

        private string GetDatabasePath() => Path.Combine(GetRunDirectory(), WasimFileNames.DatabaseFile);

        private bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            locallySetProperties.Add(propertyName);
            return SetValue(ref field, value, false, propertyName);
        }

        private static void Check(bool changed, Action requirement)
        {
            if (changed)
                requirement();
        }

        // A changed run setting leaves its results behind it.
        private void RequiresReferenceAnalysisMode() => Invalidate();

        private bool IsLocallyOverridden(string propertyName) => locallySetProperties.Contains(propertyName);

        private void OnPropertyChanged(string propertyName) => OnPropertyChanged(new PropertyChangedEventArgsEx(propertyName, null, null, PropertyChangedFlags.None));

        private T FirstParent<T>(string message = null, bool includeThis = false) where T : Concept
            => (includeThis ? this as T : null) ?? FindParent<T>() ?? (message == null ? null : throw new ConceptException(message));

        private static T ThrowsIfNull<T>(T value) where T : class => value ?? throw new ConceptException($"No {typeof(T).Name} is found.");

        // The context is the run's current one when its hash is the one the run's settings give now.
        private bool CheckHashcode(object context, bool throwException)
            => ComputeContextHashCode(context) == ComputeWasimRunContextHashCode(GetWasimRunContext())
               || (throwException ? throw new NonExecutableException(this, "The execution context is out of date.") : false);

        private string InfoLogFormat(string format, string[] args, string[] localizedArgs) => string.Format(format, args);

        private string InfoLogFormat(string format, params object[] args) => $"{Name}: {string.Format(format, args)}";

        private void TraceLineContext(System.Diagnostics.TraceLevel level, string source, TextReader message)
            => WasimLogging.Write(level, $"{source}: {message.ReadToEnd()}");

        private ValidationResult ValidateRudderWithLocalizedMessage(object value, string message)
            => IsUsingLocalRudder && ((Reference<Rudder>)value).Value == null ? new ValidationResult(message) : ValidationResult.Success;

        private ValidationResult ValidateMotionControlSpringsWithLocalizedMessage(object value, string message)
            => IsUsingLocalSprings && ((Reference<MotionControlSprings>)value).Value == null ? new ValidationResult(message) : ValidationResult.Success;
    }
}
