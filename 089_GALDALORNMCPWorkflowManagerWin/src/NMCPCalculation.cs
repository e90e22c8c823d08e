/*
 * Holds the data for one calculation record. The constructor fills six string fields, which the
 * lower properties then read and replace. Four further properties are set only by assignment after
 * construction.
 */
namespace GALDALOR.NMCP.WorkflowManager.Win
{
    internal class NMCPCalculation
    {
        /// <summary>
        /// The constructor overwrites these empty-string initializers with its arguments as given,
        /// so a null argument leaves a null field.
        /// </summary>
        private string _file = "";
        private string _project = "";
        private string _ref = "";
        private string _toolname = "";
        private string _resp = "";
        private string _date = "";

        /// <summary>
        /// Arguments map by position: program becomes ToolName, projname becomes Project and resp
        /// becomes Responsible.
        /// </summary>
        public NMCPCalculation(string file, string projname, string reference, string program, string resp, string date)
        {
            _file = file;
            _project = projname;
            _ref = reference;
            _toolname = program;
            _resp = resp;
            _date = date;
        }

        /// <summary>
        /// The constructor does not set these, so they start as false, 0 and null.
        /// </summary>
        public bool NewVersion { get; set; }
        public int Id { get; set; }
        public string Status { get; set; }
        public string Unit { get; set; }

        public string File { get { return _file; } set { _file = value; } }
        public string Project { get { return _project; } set { _project = value; } }
        public string Reference { get { return _ref; } set { _ref = value; } }
        public string ToolName { get { return _toolname; } set { _toolname = value; } }
        public string Responsible { get { return _resp; } set { _resp = value; } }
        public string Date { get { return _date; } set { _date = value; } }
    }
}
