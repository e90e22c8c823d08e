/*
 * Pairs log text with its category; both are set only by the constructor, since the setters are
 * private.
 */
namespace GALDALOR.NMCP.ShaftAlignment.SolverCommon
{
    public class LogMessage
    {
        LogCategory _category;
        /// <summary>
        /// Starts empty, but the constructor overwrites it with whatever text is passed, null
        /// included.
        /// </summary>
        string _log = string.Empty;

        public LogMessage(string log, LogCategory category)
        {
            Log = log;
            Category = category;
        }


        public string Log
        {
            get { return _log; }
            private set { _log = value; }
        }

        public LogCategory Category
        {
            get { return _category; }
            private set { _category = value; }
        }


    }
}
