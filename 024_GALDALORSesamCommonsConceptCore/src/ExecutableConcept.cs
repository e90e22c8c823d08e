using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using OBBEBEX.One.TaskExecution.ExecutionModel;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using ApplicationCore;

    using GALDALOR.Commons.ModelCore;

    /// <summary>
    ///     Represents an executable concept. An executable concept is
    ///     capable of executing and tracking results of the execution.
    /// </summary>
    /// <remarks>
    ///     <para>
    ///         This concept is a base for executable concepts, however any inherited concept must be registered as 
    ///         a known type in the model. The known type must be registered in dotSesam.
    ///     </para>
    /// </remarks>
    public abstract class ExecutableConcept : Concept, IExecutable, IContainsResults, ConceptModel.ICompositeExecutablePart
    {
        /// <summary>
        /// Raw bytes of the last serialized or deserialized results; they feed the results part of
        /// the execution model hash.
        /// </summary>
        private byte[] resultsContent;

        /// <summary>
        /// Hash of the model state when results were last produced; null until the first completed
        /// execution.
        /// </summary>
        private long? executionModelHashCode;

        /// <summary>
        /// Cached hash of the current model state; cleared by Invalidate and recomputed lazily or
        /// on Update.
        /// </summary>
        private long? currentHashCode;

        private bool executed;

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExecutableConcept"/> class.
        /// </summary>
        protected ExecutableConcept()
        {
            this.executed = false;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ExecutableConcept"/> class.
        /// </summary>
        /// <param name="parent">The parent that the created object is attached to.</param>
        /// <param name="name">The name of the concept.</param>
        protected ExecutableConcept(CompositeConcept parent, string name)
            : base(parent, name)
        {
            this.executed = false;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets a shorthand value indicating whether or not the concepts calculations are up to date.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool AreResultsUpToDate
        {
            get
            {
                // A null cache means the model changed since the last update, so the hash is
                // recomputed on demand here.
                if (this.currentHashCode == null)
                {
                    this.currentHashCode = this.ComputeExecutionModelHashCode();
                }

                // Results count as current only when the live model hash equals the one stored at
                // execution time; a never-executed concept has a null stored hash and so is never
                // current.
                return this.currentHashCode == this.ExecutionModelHashCode;
            }
        }

        /// <summary>
        ///     Gets or sets a hashCode that represents the state of the model used by the results on this concept.
        /// </summary>
        [DataMember]
        [System.ComponentModel.Browsable(false)]
        public long? ExecutionModelHashCode
        {
            get
            {
                return this.executionModelHashCode;
            }

            set
            {
                // Only a real change raises the notification, because the up-to-date state is
                // derived from this value.
                if (this.SetValue(ref this.executionModelHashCode, value))
                {
                    this.RaisePropertyChanged("AreResultsUpToDate");
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether or not this concept has been executed.
        /// </summary>
        [DataMember]
        [System.ComponentModel.Browsable(false)]
        public bool Executed
        {
            get
            {
                return this.executed;
            }

            set
            {
                // Flagged NonSerializable, so changing Executed alone does not mark the model as
                // needing to be saved.
                if (this.SetValue(ref this.executed, value, PropertyChangedFlags.NonSerializable, "Executed"))
                {
                    this.RaisePropertyChanged("Executed");
                }
            }
        }

        #endregion Properties

        #region IExecutable members

        /// <summary>
        ///     Returns a value indicating whether or not this concept can execute at this point in time.
        /// </summary>
        /// <returns>True if the concept can execute, false otherwise.</returns>
        /// <remarks>
        ///     <para>If there is another activity already running with the concept as the owner, CanExecute will
        ///     return false.</para>
        /// </remarks>
        public virtual bool CanExecute()
        {
            // Blocks execution while an activity owned by this concept exists or while an update
            // is still pending.
            if (this.IsInActiveStatus() || this.IsUpdatePending())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Checks if there is currently an active activity that is using this concept as its owner. The activity can
        ///     either be running or pending.
        /// </summary>
        /// <returns>
        ///     True if there is currently an active activity cover by this concept, otherwise false.
        /// </returns>
        private bool IsInActiveStatus()
        {
            if (this.TaskExecutionService == null)
            {
                return false;
            }

            // Completed activities also count as active, so once an activity has completed, this
            // check keeps returning true for as long as the service still lists it.
            return this.TaskExecutionService.GetActivities().ToList().Exists(
                x => x.Owner == this &&
                     (x.Status == ActivityStatus.Running || x.Status == ActivityStatus.Completed || x.Status == ActivityStatus.Pending));
        }

        /// <summary>
        ///     Executes the concept synchronously. The call of this method returns after the execution
        ///     has completed.
        /// </summary>
        /// <returns>
        ///     Returns true if the execution was successful, false otherwise.
        /// </returns>
        /// <remarks>
        ///     <para>If the concept was executed prior to a call to CanExecute returning false, it
        ///     would correspond to blindly executing the concept.</para>
        /// </remarks>
        public virtual bool Execute()
        {
            if (this.IsInActiveStatus())
            {
                this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.SameActivityRunningMessage, this.Name);
                return false;
            }

            // The model must finish updating before the execution model is built, or the task
            // would run against stale state.
            this.WaitForUpdate();

            // An empty completed scope records the Execute call in the undo history without
            // changing any state.
            using (var scope = this.BeginInvokeMethodUndoScope(null, this, "Execute"))
            {
                scope.Complete();
            }

            // Results of dependencies must also be current before the execution model is taken.
            this.WaitForDependenciesToUpdate();

            try
            {
                IExecutableTask task;
                object context;

                // Throws when the model cannot be built; the catch below turns that into a false
                // return.
                this.GetExecutionModel(out task, out context);

                var scope = new Scope(task, context);

                this.ExecutionStarting(context);
                task.Execute(scope, context);

                // Runs on the calling thread, so Executed and the stored hash are set before this
                // method returns true.
                this.HandleExecutionCompleted(context);

                return true;
            }
            catch (Exception ex)
            {
                // Every failure, including one in task.Execute, is traced and reported as false
                // instead of being thrown.
                this.TraceException(ex);
                return false;
            }
        }

        /// <summary>
        ///     Executes the concept asynchronously. The call of this method returns immediately.
        /// </summary>
        /// <returns>
        ///     Returns an instance of the <see cref="IActivity"/> interface the handles
        ///     overall management of the execution.
        /// </returns>
        public virtual IActivity ExecuteAsync()
        {
            if (this.IsInActiveStatus())
            {
                this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.SameActivityRunningMessage, this.Name);
                return null;
            }

            // Unlike Execute, this path also refuses while an update is pending instead of waiting
            // for it.
            if (!this.CanExecute())
            {
                return null;
            }

            using (var scope = this.BeginInvokeMethodUndoScope(null, this, "Execute"))
            {
                scope.Complete();
            }

            try
            {
                IExecutableTask task;
                object context;

                this.GetExecutionModel(out task, out context);

                this.ExecutionStarting(context);

                // Completion, fault and abort callbacks run when the service reports them, which
                // is after this method has returned.
                var activity = this.TaskExecutionService.ExecuteTask(this, task, context, this.HandleExecutionCompleted, this.HandleExecutionFaulted, this.HandleExecutionAborted);

                return activity;
            }
            catch (Exception ex)
            {
                this.TraceException(ex);
                return null;
            }
        }

        void ConceptModel.ICompositeExecutablePart.GetExecutionModel(out IExecutableTask task, out object context, bool throwException)
        {
            this.GetExecutionModel(out task, out context, throwException);
        }

        void ConceptModel.ICompositeExecutablePart.HandleExecutionCompleted(object context)
        {
            this.HandleExecutionCompleted(context);
        }

        #endregion IExecutable members

        #region ValidatableObject members

        /// <summary>
        /// Only drops the cached hash; the stored execution hash is kept, so results become stale
        /// until they match again.
        /// </summary>
        protected override void Invalidate()
        {
            this.currentHashCode = null;
        }

        protected sealed override void Update(CancellationToken ct)
        {
            base.Update(ct);
            this.UpdateCore(ct);

            // A detached concept skips validation and hash refresh, so its cache stays null until
            // the next read.
            if (!this.IsDetached())
            {
                this.Validate();
                // The hash is recomputed after Validate so that it reflects the validated model
                // state.
                this.currentHashCode = this.ComputeExecutionModelHashCode();
                this.RaisePropertyChanged("AreResultsUpToDate");
            }
        }

        #endregion

        #region 

        /// <summary>
        /// Method used to inspect whether or not the files in the concepts working directory
        /// should be deleted prior to execution. The default behavior for executable concepts
        /// is to delete files.
        /// </summary>
        /// <returns>Returns true if the concept should delete its working directory files.</returns>
        protected virtual bool IsDeleteFilesBeforeExecution()
        {
            return true;
        }

        #endregion

        #region Execution events

        protected virtual void ExecutionStarting(object context)
        {
            if (this.IsDeleteFilesBeforeExecution())
            {
                // Clears every file in the working directory so earlier outputs cannot be mistaken
                // for new results.
                this.DeleteFiles("*.*");
            }

            this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.ExecutionStartedFormatString, this.Name);
        }

        protected virtual void ExecutionCompleted(object context)
        {
            this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.ExecutionCompletedFormatString, this.Name);
        }

        protected virtual void ExecutionFaulted(FaultedEventArgs args)
        {
            args.DisplayableMessage = this.GetLocalizedString(LocalizationKeys.ExecutionFaultedMessage);

            // The inner exception usually carries the real cause, so its message is preferred when
            // present.
            var innerException = args.Exception.InnerException ?? args.Exception;
            this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.ExecutionFaultedFormatString, this.Name, innerException.Message);
        }

        protected virtual void ExecutionAborted()
        {
            this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.ExecutionAbortedFormatString, this.Name);
        }

        #endregion ExecutableConcept members

        #region Helpers

        protected long ComputeExecutionModelHashCode()
        {
            IExecutableTask task;
            object context;

            // Passes false so a model that cannot be built yields a null context instead of an
            // exception.
            this.GetExecutionModel(out task, out context, false);

            if (context == null)
            {
                // With no context the hash is 0, so it matches only a stored hash that was also
                // computed as 0.
                return 0;
            }

            var contextHashCode = this.ComputeContextHashCode(context);
            var resultsHashCode = this.ComputeResultsHashCode();

            // XOR mixes input and results, so a change to either one changes the hash.
            return contextHashCode ^ resultsHashCode;
        }

        protected virtual long ComputeResultsHashCode()
        {
            return CalculateHashCodeOfByteArray(this.resultsContent);
        }

        protected virtual long ComputeContextHashCode(object context)
        {
            // Default relies on the context's own GetHashCode; override it when that hash is not
            // stable across equal contexts.
            return context.GetHashCode();
        }

        protected void SerializeResults(object results, string resultsFilePath)
        {
            var memoryStream = new System.IO.MemoryStream();

            this.SaveJson(results, memoryStream);

            memoryStream.Flush();

            // Keeps the bytes in memory so the results hash can be computed later without reading
            // the file again.
            this.resultsContent = memoryStream.ToArray();
            System.IO.File.WriteAllBytes(resultsFilePath, this.resultsContent);
        }

        protected T DeserializeResults<T>(string resultsFilePath) where T : class
        {
            if (!System.IO.File.Exists(resultsFilePath))
            {
                // A missing file gives null, which is default(T) for reference types, and
                // resultsContent is left unchanged.
                return default(T);
            }

            var results = default(T);
            try
            {
                // resultsContent is set before parsing, so bytes that fail to parse still affect
                // the results hash.
                this.resultsContent = System.IO.File.ReadAllBytes(resultsFilePath);

                // Convert results file to Stream for generic deserialization
                using (var memoryStream = new System.IO.MemoryStream(this.resultsContent))
                {
                    results = this.LoadJson<T>(memoryStream);
                }
            }
            catch (Exception ex)
            {
                // Parse failures are traced and produce null instead of an exception.
                this.TraceException(ex);
            }

            return results;
        }

        protected override void OnAttachedOverride()
        {
            // Restores persisted results when the concept is attached to a parent.
            this.LoadResultsFromFile();
        }

        protected virtual void LoadResultsFromFile()
        {
        }

        #endregion Methods

        #region Private Methods

        private static long CalculateHashCodeOfByteArray(byte[] bytes)
        {
            if (bytes == null)
            {
                return 0;
            }

            // Bytes are decoded as ASCII text before hashing, so any byte above 127 is replaced by
            // '?' and different bytes in that range hash alike.
            return Encoding.ASCII.GetString(bytes).GetHashCode();
        }

        private void HandleExecutionCompleted(object context)
        {
            this.ExecutionCompleted(context);

            // Executed is set before the hash is stored, and RequestUpdate follows so the cached
            // current hash is refreshed.
            this.Executed = true;
            this.ExecutionModelHashCode = this.ComputeExecutionModelHashCode();

            this.RequestUpdate();
        }

        private void HandleExecutionFaulted(FaultedEventArgs args)
        {
            this.ExecutionFaulted(args);
        }

        private void HandleExecutionAborted()
        {
            this.ExecutionAborted();
        }

        private void WaitForDependenciesToUpdate()
        {
            this.WaitForResultsToUpdate();
        }
        #endregion Private Methods

        #region Abstract Methods

        /// <summary>
        /// Subclasses recompute derived values here; it is called inside the sealed Update before
        /// validation.
        /// </summary>
        protected abstract void UpdateCore(CancellationToken ct);

        /// <summary>
        /// Must return a null context, not throw, when throwException is false.
        /// </summary>
        protected abstract void GetExecutionModel(out IExecutableTask task, out object context, bool throwException = true);

        #endregion Abstract Methods

        internal enum LocalizationKeys
        {
            // ReSharper disable once InconsistentNaming
            ExecutionStartedFormatString,
            SameActivityRunningMessage,
            ExecutionCompletedFormatString,
            ExecutionFaultedFormatString,
            ExecutionAbortedFormatString,
            ExecutionFaultedMessage
        }
    }
}
