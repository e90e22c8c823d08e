using System;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework.Adapters
{
    /// <summary>
    /// Exposes BackgroundSaving through IBackgroundSaving. Each Save overload passes straight
    /// through to it.
    /// </summary>
    public class BackgroundSavingAdapter : IBackgroundSaving
    {
        #region Constructors

        /// <summary>
        /// Constructor with default callback set to null.
        /// </summary>
        public BackgroundSavingAdapter()
        {
            _saving = new BackgroundSaving();
        }

        #endregion

        #region Non-public members

        #region (Fields)

        private BackgroundSaving _saving;

        #endregion

        #endregion

        #region Public members

        #region (Properties)

        /// <summary>
        /// A callback action, which will be executed if a database update operation has been finished. For example, one can refresh the business model here.
        /// </summary>
        public Action CallBack
        {
            get
            {
                // The null check only guards against _saving being cleared, since the constructor
                // always sets it.
                if (_saving != null)
                    return _saving.CallBack;
                else
                    return null;
            }
            set
            {
                // The setter recreates the saver if it is missing, so a callback is never set on a
                // null object.
                if (_saving == null)
                    _saving = new BackgroundSaving();
                _saving.CallBack = value;
            }
        }

        #endregion

        #region (Methods)

        /// <summary>
        /// Do nothing, only add into winform log message queue.
        /// </summary>
        /// <param name="logmessage">The message to be logged.</param>
        public void Save(string logmessage)
        {
            // Unlike the CallBack setter, the Save methods do not guard against a null _saving.
            _saving.Save(logmessage);
        }

        /// <summary>
        /// Save the calculation asynchronous in background as well as adding information into winform log message queue. The number of threads running in parallel will be limited.
        /// </summary>
        /// <param name="logmessage">The message to be logged.</param>
        /// <param name="savingType">The savingtype tells how the calculation needs to be saved.</param>
        public void Save(string logmessage, ICalculation calculation, SavingType savingType)
        {
            // Returns as soon as the work is handed over. Use CallBack to react when the database
            // update has finished.
            _saving.Save(logmessage, calculation, savingType);
        }

        /// <summary>
        /// Save the attachment asynchronous in background as well as adding information into winform log message queue. The number of threads running in parallel will be limited.
        /// </summary>
        /// <param name="logmessage">The message to be logged.</param>
        public void Save(string logmessage, IAttachment attachment)
        {
            _saving.Save(logmessage, attachment);
        }

        /// <summary>
        /// Save the project itself asynchronous in background as well as adding information into winform log message queue. The number of threads running in parallel will be limited.
        /// </summary>
        /// <param name="logmessage">The message to be logged.</param>
        /// <param name="savingType">The savingtype tells how the project needs to be saved.</param>
        public void Save(string logmessage, ILightProjectProxy project, SavingType savingType)
        {
            _saving.Save(logmessage, project, savingType);
        }

        /// <summary>
        /// Save the drawing asynchronous in background as well as adding information into winform log message queue. The number of threads running in parallel will be limited.
        /// </summary>
        /// <param name="logmessage">The message to be logged.</param>
        public void Save(string logmessage, ITreeObject treeObject, IDrawing drawing, SavingType savingType)
        {
            _saving.Save(logmessage, treeObject, drawing, savingType);
        }

        /// <summary>
        /// Save the tool asynchronous in background as well as adding information into winform log message queue. The number of threads running in parallel will be limited.
        /// </summary>
        /// <param name="logmessage">The message to be logged.</param>
        /// <param name="tool">tool to be saved</param>
        public void Save(string logmessage, ICalculationTool tool, SavingType savingType)
        {
            _saving.Save(logmessage, tool, savingType);
        }
        /// <summary>
        /// Save the csv data asynchronous in background as well as adding information into winform log message queue. The number of threads running in parallel will be limited.
        /// </summary>
        /// <param name="logmessage">The message to be logged.</param>
        /// <param name="excitation">The file to be saved.</param>
        public void Save(string logmessage, IToolFile excitation, SavingType savingType)
        {
            _saving.Save(logmessage, excitation, savingType);
        }
        #endregion

        #endregion
    }
}
