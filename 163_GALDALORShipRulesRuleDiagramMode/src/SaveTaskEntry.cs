/*
 * Holds the state of one save operation. SaveCompleted is read and written under a private lock,
 * so a thread polling it sees the latest value. SaveResult, ErrorMessage and TaskModelChanged are
 * plain auto-properties with no locking.
 */
namespace GALDALOR.ShipRules.RuleDiagram.Model
{
    public class SaveTaskEntry
    {
        private bool _saveComplete;
        /// <summary>
        /// The lock guards only _saveComplete; the other properties are not covered by it.
        /// </summary>
        private object _saveCompleteLock = new object();

        //=============================================================================================
        // properties
        //
        public bool SaveCompleted
        {
            get
            {
                lock (_saveCompleteLock)
                {
                    return _saveComplete;
                }
            }
            set
            {
                lock (_saveCompleteLock)
                {
                    _saveComplete = value;
                }
            }
        }
        public bool SaveResult { get; set; }
        public string ErrorMessage { get; set; }
        public bool TaskModelChanged { get; set; }
        //=============================================================================================
        // constructor
        //
        public SaveTaskEntry()
        {
            // A new entry reads as not completed, not successful and with a changed task model
            // until a caller sets otherwise.
            SaveResult = false;
            TaskModelChanged = true;
        }
    }

}
