using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

using OBBEBEX.One.TaskExecution.ExecutionModel;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>Base class for composite concepts that can be executed.</summary>
    public abstract class CompositeExecutableConcept : CompositeConcept, IExecutable, ICompositeExecutablePart, IInputFileProvider
    {
        private byte[] resultsContent;
        private long? executionModelHashCode;
        /// <summary>
        /// Cached hash of the current inputs and results; null means it must be recomputed on the
        /// next up-to-date check.
        /// </summary>
        private long? currentHashCode;

        private bool executed;

        internal enum LocalizationKeys
        {
            ExecutionStartedFormatString,
            SameActivityRunningMessage,

            ExecutionCompletedFormatString,
            ExecutionFaultedFormatString,
            ExecutionAbortedFormatString,

            ExecutionFaultedMessage,
        }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeExecutableConcept"/> class. 
        /// </summary>
        protected CompositeExecutableConcept()
        {
            executed = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeExecutableConcept"/> class with specified properties.
        /// </summary>
        /// <param name="parent">
        /// The parent of this task.
        /// </param>
        /// <param name="name">
        /// Parameter 'name'.
        /// </param>
        protected CompositeExecutableConcept(CompositeConcept parent, string name) : base(parent, name)
        {
            executed = false;
        } 
        #endregion

        /// <summary>
        /// Checks if the current results are up to date as determined by IsUpdated.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool AreResultsUpToDate
        {
            get { return GetAreResultsUpToDate(); }
        }

        /// <summary>
        /// Gets or sets the hash code of the <see cref="IExecutionModel"/> at the time of last execution.
        /// </summary>
        [DataMember]
        [Browsable(false)]
        public long? ExecutionModelHashCode
        {
            get { return executionModelHashCode; }
            // The up-to-date flag is derived from this value, so its change is announced as well.
            set { if (SetValue(ref executionModelHashCode, value)) RaisePropertyChanged("AreResultsUpToDate"); }
        }

        /// <summary>
        /// Gets or sets whether this concept is executed
        /// </summary>
        [DataMember]
        [Browsable(false)]
        public bool Executed
        {
            get { return executed; }
            set { if (SetValue(ref executed, value)) RaisePropertyChanged("Executed"); }
        }

        /// <summary>
        /// Returns a boolean indicating whether the specified type can be added as a child.
        /// If <paramref name="throwException"/> is true, an exception is thrown when <paramref name="childType"/> is not a valid child type (instead of just returning false).
        /// </summary>
        /// <param name="childType">The type of the child which to check if is able to be added.</param>
        /// <param name="throwException">Whether to throw an exception if <see cref="CompositeExecutableConcept"/> cannot be added as a child.</param>
        /// <param name="includeMultiplicityCheck">
        /// Whether the max child multiplicity should be checked for being aligned with the child type.
        /// </param>
        /// <returns>True or false indicating whether the task can be added as a child.</returns>
        public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            // Only executable children are accepted, on top of the base class rules.
            bool canAdd = base.CanAdd(childType, throwException, includeMultiplicityCheck)
                          && (childType.IsSubclassOf(typeof(ExecutableConcept)) || childType.IsSubclassOf(typeof(CompositeExecutableConcept)));

            if (!canAdd && throwException)
            {
                throw new Exception(string.Format("Can not add type {0} to a CompositeTask", childType.Name));
            }

            return canAdd;
        }

        private bool IsInActiveStatus()
          {
            // Pending and Starting count as active alongside Running, so a run that has been
            // queued but not begun still blocks a second one.
            return (TaskExecutionService != null) &&
                   TaskExecutionService.GetActivities().ToList().Exists(
                     x => x.Owner == this && (
                         x.Status == ActivityStatus.Pending ||
                         x.Status == ActivityStatus.Running ||
                         x.Status == ActivityStatus.Starting));            
        }

        /// <summary>
        /// Returns a boolean indicating whether the concept can be executed.
        /// </summary>
        /// <returns>True or false indicating whether the concept can be executed.</returns>
        public virtual bool CanExecute()
        {
            // Execution is refused while an activity is active or an update is still
            // pending.
            if (IsInActiveStatus() || IsUpdatePending())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Executes the concept synchronously.
        /// </summary>
        public bool Execute()
        {
            if (IsInActiveStatus())
            {
                this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.SameActivityRunningMessage, Name);
                return false;
            }

            // Pending updates are finished first so the execution model reflects current inputs.
            WaitForUpdate();

            // The empty, completed scope records the execution as an undoable method call before
            // anything runs.
            using (var scope = BeginInvokeMethodUndoScope(null, this, "Execute"))
            {
                scope.Complete();
            }

            // Wait for dependencies to update
            WaitForDependenciesToUpdate();

            try
            {
                IExecutableTask executionTask;
                object executionContext;
                // The model is obtained with exceptions enabled, so a concept that cannot build it
                // ends in the catch below and returns false.
                GetExecutionModel(out executionTask, out executionContext);
                var executionScope = new Scope(executionTask, executionContext);

                ExecutionStarting(executionContext);
                executionTask.Execute(executionScope, executionContext);
                // Completion handling runs on the calling thread here, whereas the asynchronous
                // path passes it as a callback.
                HandleExecutionCompleted(executionContext);

                return true;
            }
            catch (Exception e)
            {
                TraceException(e);
                return false;
            }
        }

        /// <summary>
        /// Starts an execution activity asynchronously.
        /// </summary>
        /// <returns>
        /// The execution activity that represents the execution task.
        /// This activity can be used to track the progress of the task (<see cref="IActivity.Progress"/>)
        /// and cancel it (<see cref="IActivity.Abort"/>).
        /// </returns>
        public IActivity ExecuteAsync()
        {
            if (IsInActiveStatus())
            {
                this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.SameActivityRunningMessage, Name);
                return null;
            }

            // Unlike the synchronous path, this path checks CanExecute and does not wait for
            // pending updates.
            if (!CanExecute())
            {
                return null;
            }

            using (var scope = BeginInvokeMethodUndoScope(null, this, "Execute"))
            {
                scope.Complete();
            }

            try
            {
                IExecutableTask executionTask;
                object executionContext;
                GetExecutionModel(out executionTask, out executionContext);

                // Starting runs before the task is queued, so old output files are deleted even if
                // scheduling then fails.
                ExecutionStarting(executionContext);

                return TaskExecutionService.ExecuteTask(
                    this,
                    executionTask,
                    executionContext,
                    HandleExecutionCompleted,
                    HandleExecutionFaulted,
                    HandleExecutionAborted);
            }
            catch (Exception e)
            {
                TraceException(e);
                return null;
            }
        }

        #region Execution entry points called by superclasses (can be moved to a mediator object)

        void ICompositeExecutablePart.GetExecutionModel(out IExecutableTask task, out object context, bool throwException)
        {
            GetExecutionModel(out task, out context, throwException);
        }

        void ICompositeExecutablePart.HandleExecutionCompleted(object context)
        {
            HandleExecutionCompleted(context);
        }

        #endregion

        #region Validation of no-change policy

        /// <summary>
        /// Determines if the current results are up to date.
        /// </summary>
        protected virtual bool GetAreResultsUpToDate()
        {
            if (!currentHashCode.HasValue)
            {
                // Computed lazily and cached until Invalidate clears it.
                currentHashCode = ComputeExecutionModelHashCode();
            }

            // Equal only when the inputs and results hash the same as at the end of the last run;
            // a concept never run compares against null and is never up to date.
            return currentHashCode == ExecutionModelHashCode;
        }

        /// <summary>
        /// Clears the current execution model hash code.
        /// </summary>
        protected override void Invalidate()
        {
            // Only the cached hash is cleared; the hash stored at execution time stays for
            // comparison.
            currentHashCode = null;
        }

        #endregion

        #region IUpdatable template methods

        /// <summary>
        /// Sealed this method is final as we want to guarantee a consistent file structure when executing.
        /// </summary>
        /// <param name="ct"> A cancellation token signaling if the update should be cancelled.</param>
        protected sealed override void Update(CancellationToken ct)
        {
            base.Update(ct);
              UpdateCore(ct);

            if (!this.IsDetached())
            {
                // Update execution hash code if a valid workspace is set
                currentHashCode = ComputeExecutionModelHashCode();
                RaisePropertyChanged("AreResultsUpToDate");
            }
        }

        /// <summary>
        /// Performs the concept specific part of the update.
        /// </summary>
        /// <param name="ct"> A cancellation token signaling if the update should be cancelled.</param>
        protected abstract void UpdateCore(CancellationToken ct);

        #endregion

        #region Hook methods for state changes of execution

        /// <summary>
        /// Invoked before the execution starts.
        /// </summary>
        /// <param name="context">The execution context.</param>
        protected virtual void ExecutionStarting(object context)
        {
            // All files matching the pattern are deleted before every run so results from an
            // earlier run cannot be mixed with new ones.
            DeleteFiles("*.*");
            this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.ExecutionStartedFormatString, Name);
        }

        /// <summary>
        /// Invoked when the execution completes.
        /// </summary>
        /// <param name="context">The execution context.</param>
        protected virtual void ExecutionCompleted(object context)
        {
            this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.ExecutionCompletedFormatString, Name);
        }

        /// <summary>
        /// Invoked when the execution faults.
        /// </summary>
        /// <param name="args">The execution error.</param>
        protected virtual void ExecutionFaulted(FaultedEventArgs args)
        {
            args.DisplayableMessage = this.GetLocalizedString(LocalizationKeys.ExecutionFaultedMessage);
            // The inner exception is preferred because its message usually names the real cause
            // when the task wraps errors.
            string message = (args.Exception.InnerException ?? args.Exception).Message;
            this.TraceLocalizedLine(typeof(CompositeExecutableConcept), LocalizationKeys.ExecutionFaultedFormatString, Name, message);
        }

        /// <summary>
        /// Invoked when the execution is aborted.
        /// </summary>
        protected virtual void ExecutionAborted()
        {
            this.TraceLocalizedLine(typeof(CompositeExecutableConcept), LocalizationKeys.ExecutionAbortedFormatString, Name);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Compute hash code of execution model, to determine within the context where it is called
        /// whether some input has been changed since last execution.
        /// </summary>
        /// <returns>The hash code.</returns>
        protected long ComputeExecutionModelHashCode()
        {
            IExecutableTask executionTask;
            object executionContext;
            // Exceptions are suppressed so hashing can run while the model is incomplete.
            GetExecutionModel(out executionTask, out executionContext, false);

            if (executionContext == null)
            {
                // A missing context hashes to zero, which differs from a stored null but can match
                // a stored zero.
                return 0;
            }

            var contextHashCode = ComputeContextHashCode(executionContext);
            var resultsHashCode = ComputeResultsHashCode();

            // XOR combines the parts, so a change to either input or results changes the value,
            // though equal parts cancel out to zero.
            return contextHashCode ^ resultsHashCode;
        }

        /// <summary>
        /// Gets the context-independent part of execution model from which an executable object can be created.
        /// </summary>
        /// <param name="task">The executable task.</param>
        /// <param name="context">The execution context.</param>
        /// <param name="throwException">Indicates whether to throw exception.</param>
        protected abstract void GetExecutionModel(out IExecutableTask task, out object context, bool throwException = true);

        /// <summary>
        /// Compute hash code of the results.
        /// </summary>
        /// <returns>The hash code.</returns>
        protected virtual long ComputeResultsHashCode()
        {
            // A concept that has neither saved nor loaded results contributes zero here.
            return CalculateHashCodeOfByteArray(resultsContent);
        }

        /// <summary>
        /// Compute hash code of the context.
        /// </summary>
        /// <param name="context">The execution context.</param>
        /// <returns>The hash code.</returns>
        protected virtual long ComputeContextHashCode(object context)
        {
            // The default relies on the context type overriding GetHashCode; otherwise the hash
            // follows object identity, so each newly built context compares as changed.
            return context.GetHashCode();
        }

        /// <summary>
        /// Serialize the results and keep the serialized content for computing the results hash code. 
        /// </summary>
        /// <param name="results">The results to be serialized.</param>
        /// <param name="resultsFilePath">Path of the serialized results.</param>
        protected void SerializeResults(object results, string resultsFilePath)
        {
            var stream = new MemoryStream();
            SaveJson(results, stream);
            stream.Flush();
            // The bytes are kept in memory so the results hash matches exactly what was written to
            // disk.
            resultsContent = stream.ToArray();

            File.WriteAllBytes(resultsFilePath, resultsContent);
        }

        /// <summary>
        /// Deserialize the results.
        /// </summary>
        /// <typeparam name="T">The serialization type.</typeparam>
        /// <param name="resultsFilePath">Path of the serialized results.</param>
        /// <returns>Deserialized results if <paramref name="resultsFilePath"/> exists, null otherwise.</returns>
        protected T DeserializeResults<T>(string resultsFilePath) where T : class
        {
            if (!File.Exists(resultsFilePath))
            {
                return null;
            }

            T results = null;

            try
            {
                // The content is stored before parsing, so the hash reflects the file even when
                // deserialization then fails and null is returned.
                resultsContent = File.ReadAllBytes(resultsFilePath);

                using (var stream = new MemoryStream(resultsContent))
                {
                    results = LoadJson<T>(stream);
                }
            }
            catch (Exception e)
            {
                TraceException(e);
            }

            return results;
        }

        /// <summary>
        /// Loads the results from file when the concept is attached.
        /// </summary>
        protected override void OnAttachedOverride()
        {
            LoadResultsFromFile();
        }

        /// <summary>
        /// Gets the input file trackers of this task.
        /// </summary>
        /// <returns>The input file trackers.</returns>
        public virtual IEnumerable<FileConceptInfo> GetInputFiles()
        {
            return GetChildren()
              .Where(c => c is IInputFileProvider)
              .Cast<IInputFileProvider>()
              .SelectMany(s => s.GetInputFiles())
              .Distinct();
        }

        /// <summary>
        /// Loads results of this task from the result files 
        /// and update them into this task or its descendants,
        /// and notify their clients.
        /// </summary>
        protected virtual void LoadResultsFromFile()
        {
        }
        #endregion

        #region Calculate Hash Code

        /// <summary>
        /// Calculates the hash code of the passed byte array
        /// </summary>
        /// <param name="bytes">The array of bytes to compute hash code</param>
        /// <returns>The calculated hash code</returns>
        private static long CalculateHashCodeOfByteArray(byte[] bytes)
        {
            // Hashes the bytes as ASCII text, so two different byte arrays can map to the same
            // string and the same hash.
            return bytes == null ? 0 : Encoding.ASCII.GetString(bytes).GetHashCode();
        }
        #endregion

        #region Execution event callbacks
        private void HandleExecutionCompleted(object context)
        {
            ExecutionCompleted(context);

            Executed = true;

            // Stored after results are written during completion, so the hash includes the new
            // results and the concept then reads as up to date.
            ExecutionModelHashCode = ComputeExecutionModelHashCode();

            // The update recomputes the current hash and notifies listeners of the new state.
            RequestUpdate();
        }

        private void HandleExecutionFaulted(FaultedEventArgs args)
        {
            ExecutionFaulted(args);
        }

        private void HandleExecutionAborted()
        {
            ExecutionAborted();
        }
        #endregion

        #region Wait for results
        private void WaitForDependenciesToUpdate()
        {
            WaitForResultsToUpdate();
        }
        #endregion
    }
}
