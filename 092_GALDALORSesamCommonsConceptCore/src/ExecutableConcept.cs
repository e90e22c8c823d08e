using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Base for concepts that run an analysis task and keep their last results; results count as
    /// current while a hash of the execution context and stored results equals the hash recorded at
    /// the last completed run.
    /// </summary>
    public abstract class ExecutableConcept : Concept, IExecutable, IContainsResults
    {
        private byte[] resultsContent;
        private long? executionModelHashCode;
        private long? currentHashCode;
        private bool executed;

        #region Lifecycle

        protected ExecutableConcept()
        {
            this.executed = false;
        }

        protected ExecutableConcept(CompositeConcept parent, string name)
            : base(parent, name)
        {
            this.executed = false;
        }

        #endregion

        #region Properties

        [Browsable(false)]
        [XmlIgnore]
        public bool AreResultsUpToDate
        {
            get
            {
                // The hash is computed lazily and cached; Invalidate clears it so the next read
                // recomputes it.
                if (!this.currentHashCode.HasValue)
                {
                    this.currentHashCode = this.ComputeExecutionModelHashCode();
                }

                // A concept never executed has a null stored hash, so this is false until the
                // first completed run.
                return this.currentHashCode == this.ExecutionModelHashCode;
            }
        }

        [DataMember]
        [Browsable(false)]
        public long? ExecutionModelHashCode
        {
            get
            {
                return this.executionModelHashCode;
            }
            set
            {
                // Raises AreResultsUpToDate as well, because the comparison depends on this value.
                if (this.SetValue(ref this.executionModelHashCode, value, () => this.ExecutionModelHashCode))
                {
                    this.RaisePropertyChanged(() => this.AreResultsUpToDate);
                }
            }
        }

        [DataMember]
        [Browsable(false)]
        public bool Executed
        {
            get
            {
                return this.executed;
            }
            set
            {
                // Set with no flags and raised by hand, so the change is notified without the
                // default handling SetValue would apply.
                if (this.SetValue(ref this.executed, value, () => this.Executed, flags: PropertyChangedFlags.None))
                {
                    this.RaisePropertyChanged(() => this.Executed);
                }
            }
        }

        #endregion

        #region Methods

        protected virtual void UpdateCore(IEnumerable<IChangeable> sources, CancellationToken ct)
        {
            UpdateCore(ct);
        }

        /// <summary>
        /// Updates the concept's own state when its inputs have changed.
        /// </summary>
        protected virtual void UpdateCore(CancellationToken ct)
        {
        }

        /// <summary>
        /// Whether the files of the working directory are deleted before the concept executes (they are by default).
        /// </summary>
        protected virtual bool IsDeleteFilesBeforeExecution()
        {
            return true;
        }

        protected abstract void GetExecutionModel(out IExecutableTask task, out object context, bool throwException = true);

        public virtual bool CanExecute()
        {
            return true;
        }

        public bool Execute()
        {
            // Records the call in the script and undo history before running, so the execution can
            // be replayed.
            var action = this.GetScriptBuilder().InvokeMethod(null, this, ExpressionUtilities.GetName(() => this.Execute()));
            using (var undoScope = this.BeginUndoScope(action))
            {
                // We don't have any state changes yet. That will happen when the execution is
                // done.
                // Hence we can commit the transaction right here.
                undoScope.Complete();
            }

            // Make sure the dependencies are done executing first.
            this.WaitForDependenciesToUpdate();

            try
            {
                // We do not want to wait for any dependencies to be updated.
                // That should be the responsibility of the ExecuteTask method
                // or the like.
                ExecutionRequiresLicenceAttribute.Demand(this);
                object context;
                IExecutableTask task;
                // Throws if the model cannot be built; the catch below traces it and returns
                // false.
                this.GetExecutionModel(out task, out context);

                var scope = new Scope(task, context);

                this.ExecutionStarting(context);
                task.Execute(scope, context);
                // Runs synchronously here, so completion handling happens on the calling thread
                // before returning true.
                this.HandleExecutionCompleted(context);
                return true;
            }
            catch (Exception e)
            {
                this.TraceException(e);
                return false;
            }
        }

        public IActivity ExecuteAsync()
        {
            var action = this.GetScriptBuilder().InvokeMethod(null, this, ExpressionUtilities.GetName(() => this.Execute()));
            using (var undoScope = this.BeginUndoScope(action))
            {
                // We don't have any state changes yet. That will happen when the execution is
                // done.
                // Hence we can commit the transaction right here.
                undoScope.Complete();
            }

            try
            {
                ExecutionRequiresLicenceAttribute.Demand(this);
                IExecutableTask task;
                object context;
                // Failures while building the model are caught and yield null instead of an
                // activity; faults during the task go to HandleExecutionFaulted.
                this.GetExecutionModel(out task, out context);
                this.ExecutionStarting(context);

                return TaskExecutionService.ExecuteTask(
                    this,
                    task,
                    context,
                    this.HandleExecutionCompleted,
                    this.HandleExecutionFaulted,
                    this.HandleExecutionAborted);
            }
            catch (Exception e)
            {
                this.TraceException(e);

                return null;
            }
        }

        public IEnumerable<IExecutable> GetDependencies()
        {
            yield break;
        }

        public override void WaitForResultsToUpdate()
        {
            var changeNotificationService = this.GetChangeNotificationService();
            if (changeNotificationService != null)
            {
                changeNotificationService.WaitOnUpdate();
            }
        }

        /// <summary>
        /// Invalidates our calculated hashcode to make sure it gets recomputed next time it is requested.
        /// </summary>
        protected override void Invalidate()
        {
            this.currentHashCode = null;
        }

        /// <summary>
        /// Recomputes our calculated HashCode, and raises
        /// a new PropertyChanged event for "AreResultsUpToDate" whenever our inputs change.
        /// </summary>
        /// <param name="sources"></param>
        /// <param name="ct"></param>
        protected sealed override void Update(IEnumerable<IChangeable> sources, CancellationToken ct)
        {
            // The subclass updates its state before the hash is recomputed, so the hash reflects
            // the new inputs.
            base.Update(sources, ct);

            this.UpdateCore(sources, ct);

            // Detached concepts keep their old cached hash and raise no change.
            if (this.IsDetached())
            {
                // If we don't have a workspace, we don't do change tracking.
                return;
            }

            this.currentHashCode = this.ComputeExecutionModelHashCode();
            this.RaisePropertyChanged(() => this.AreResultsUpToDate);
        }

        protected virtual void ExecutionStarting(object context)
        {
            // Removes every file left by an earlier run before the new run writes its results.
            if (this.IsDeleteFilesBeforeExecution())
                this.DeleteFiles("*.*");
            this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.ExecutionStartedFormatString, this.Name);
        }

        protected virtual void ExecutionCompleted(object context)
        {
            this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.ExecutionCompletedFormatString, this.Name);
        }

        protected virtual void ExecutionFaulted(FaultedEventArgs args)
        {
            args.DisplayableMessage = this.GetLocalizedString(LocalizationKeys.ExecutionFaultedMessage);
            // If the exception had an inner it's more informative to show (it usually
            // details what exactly went wrong).
            var message = (args.Exception.InnerException ?? args.Exception).Message;
            this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.ExecutionFaultedFormatString, this.Name, message);
        }

        protected virtual void ExecutionAborted()
        {
            this.TraceLocalizedLine(typeof(ExecutableConcept), LocalizationKeys.ExecutionAbortedFormatString, this.Name);
        }

        /// <summary>
        /// Computes a hash code from the state of the concept and the inputs fetched
        /// by calling GetExecutionModel on the inheritor. 
        /// </summary>
        /// <returns></returns>
        protected long ComputeExecutionModelHashCode()
        {
            IExecutableTask task;
            object context;
            // Passes false so building the model does not throw during hashing.
            this.GetExecutionModel(out task, out context, false);

            if (context == null)
            {
                return 0;
            }

            var contextHashCode = this.ComputeContextHashCode(context);
            var resultsHashCode = this.ComputeResultsHashCode();

            // XOR combines the two parts; for example context 6 and results 3 give 5, and equal
            // parts cancel to 0.
            var hashCode = contextHashCode ^ resultsHashCode;
            return hashCode;
        }

        /// <summary>
        /// Computes the hash code of the concepts results.
        /// </summary>
        /// <returns></returns>
        protected virtual long ComputeResultsHashCode()
        {
            // Null content, meaning nothing serialized or loaded yet, hashes to 0.
            return CalculateHashCodeOfByteArray(this.resultsContent);
        }

        /// <summary>
        /// Computes the hash code of the concepts context, ignoring the concepts results.
        /// This is also the place where the concept will be notified when it's configuration has changed, etc.
        /// </summary>
        /// <param name="context">The context to calculate hash codes for</param>
        /// <returns></returns>
        protected virtual long ComputeContextHashCode(object context)
        {
            return context.GetHashCode();
        }

        /// <summary>
        /// Keeps the serialized bytes in memory so the results hash matches what was written to
        /// disk.
        /// </summary>
        protected void SerializeResults(object results, string resultsFilePath)
        {
            var ms = new MemoryStream();
            this.SaveJson(results, ms);
            ms.Flush();
            this.resultsContent = ms.ToArray();
            File.WriteAllBytes(resultsFilePath, this.resultsContent);
        }

        protected T DeserializeResults<T>(string resultsFilePath)
            where T : class
        {
            // A missing file gives null without tracing; a read or parse failure is traced and
            // also gives null.
            if (!File.Exists(resultsFilePath))
            {
                return null;
            }

            var results = default(T);
            try
            {
                this.resultsContent = File.ReadAllBytes(resultsFilePath);
                var memoryStream = new MemoryStream(this.resultsContent);

                using (memoryStream)
                {
                    results = this.LoadJson<T>(memoryStream);
                }
            }
            catch (Exception e)
            {
                this.TraceException(e);
            }

            return results;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Results are reloaded whenever the concept joins a tree, so the results hash reflects
            // the stored file.
            this.LoadResultsFromFile();
        }

        protected virtual void LoadResultsFromFile() { }

        private static long CalculateHashCodeOfByteArray(byte[] bytes)
        {
            if (bytes == null)
            {
                return 0;
            }

            // Hashes the bytes through an ASCII string; string hash codes may differ between
            // processes.
            var myString = Encoding.ASCII.GetString(bytes);
            return myString.GetHashCode();
        }

        private void HandleExecutionCompleted(object context)
        {
            this.ExecutionCompleted(context);
            // Executed and the stored hash are set only after the subclass completion hook has
            // run.
            this.Executed = true;
            // Records the hash at completion; later input changes make it differ from the current
            // hash.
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

        #endregion

        internal enum LocalizationKeys
        {
            ExecutionStartedFormatString,
            ExecutionCompletedFormatString,
            ExecutionFaultedFormatString,
            ExecutionAbortedFormatString,
            ExecutionFaultedMessage,
        }
    }
}
