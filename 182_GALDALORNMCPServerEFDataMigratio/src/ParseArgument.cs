/*
 * Turns command-line input into read-only flags for the migration tool. Given one string, it
 * treats a leading - or / as a switch, lowercases the rest and sets the flag of the first alias
 * list that contains it, or takes an unprefixed string as a project name. Given an array of
 * exactly two integers, it records them as a start and end index. Each constructor fills only one
 * of the two inputs, so one instance yields a switch, a project name or a range, never more than
 * one.
 */
using System.Linq;

namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    internal class ParseArgument
    {
        /// <summary>
        /// _arg holds the single-string input and _args the two-number input; which one is set
        /// depends on the constructor used.
        /// </summary>
        private string _arg;
        private string[] _args;
        private bool _help;
        private bool _brumStatistics;
        private bool _brumFullStatistics;
        private bool _efStatistics;
        private bool _efFullStatistics;
        private bool _diff;
        private string _projectName;

        private bool _engineLibraryOnly;
        private bool _toolLibraryOnly;
        private bool _employeesOnly;
        private bool _iconsOnly;

        /// <summary>
        /// These stay 0 unless _startend is set by a successful parse of both numbers.
        /// </summary>
        private int _startindex;
        private int _endindex;
        private bool _startend;

        /// <summary>
        /// Every alias is lowercase and is matched against the lowercased switch, so /ICONS and -i
        /// both set the icon flag. Matching is exact, so a partial name such as -emp matches
        /// nothing.
        /// </summary>
        private readonly string[] _iconArgs = new string[] { "icon", "icons", "i" };
        private readonly string[] _employeeArgs = new string[] { "employee", "employees", "e" };
        private readonly string[] _helpArgs = new string[] { "help", "?", "h" };
        private readonly string[] _enginelibraryArgs = new string[] { "engine", "engines", "enginelibrary", "el" };
        private readonly string[] _toollibraryArgs = new string[] { "tools", "toollibrary", "tl" };
        private readonly string[] _brumstatisticsArgs = new string[] { "brumstatistics", "bs" };
        private readonly string[] _fullbrumstatisticsArgs = new string[] { "fullbrumstatistics", "brumfullstatistics", "bfs", "fbs" };
        private readonly string[] _efstatisticsArgs = new string[] { "efstatistics", "es" };
        private readonly string[] _effullstatisticsArgs = new string[] { "fullefstatistics", "effullstatistics", "efs", "fes" };
        private readonly string[] _diffArgs = new string[] { "diff", "difference", "compare", "comparison", "d" };

        internal ParseArgument(string arg)
        {
            _arg = arg;
            Parse();
        }

        internal ParseArgument(string[] args)
        {
            _args = args;
            Parse();
        }

        #region Properties
        public bool Help
        {
            get { return _help; }
        }

        /// <summary>
        /// Checks the single string first and then the pair; each branch does nothing for the
        /// constructor that did not supply its input.
        /// </summary>
        private void Parse()
        {
            if (!string.IsNullOrEmpty(_arg))
            {
                _arg = _arg.Trim();
                // One-character input such as - or x is ignored, so a one-letter project name
                // cannot be given.
                if (_arg.Length > 1)
                {
                    if (_arg[0] == '-' || _arg[0] == '/')
                    {
                        // Only switches are lowercased. The checks below run in a fixed order,
                        // with help first, and the first hit sets one flag and returns, so at most
                        // one flag is ever true; an unknown switch sets nothing.
                        _arg = _arg.Substring(1, _arg.Length - 1).ToLower();
                        if (_helpArgs.Contains(_arg))
                        {
                            _help = true;
                            return;
                        }
                        if (_brumstatisticsArgs.Contains(_arg))
                        {
                            _brumStatistics = true;
                            return;
                        }
                        if (_fullbrumstatisticsArgs.Contains(_arg))
                        {
                            _brumFullStatistics = true;
                            return;
                        }
                        if (_efstatisticsArgs.Contains(_arg))
                        {
                            _efStatistics = true;
                            return;
                        }
                        if (_effullstatisticsArgs.Contains(_arg))
                        {
                            _efFullStatistics = true;
                            return;
                        }
                        if (_diffArgs.Contains(_arg))
                        {
                            _diff = true;
                            return;
                        }
                        if (_employeeArgs.Contains(_arg))
                        {
                            _employeesOnly = true;
                            return;
                        }
                        if (_iconArgs.Contains(_arg))
                        {
                            _iconsOnly = true;
                            return;
                        }
                        if (_enginelibraryArgs.Contains(_arg))
                        {
                            _engineLibraryOnly = true;
                            return;
                        }
                        if (_toollibraryArgs.Contains(_arg))
                        {
                            _toolLibraryOnly = true;
                            return;
                        }
                    }
                    else
                    {
                        // The project name keeps its case and is only trimmed of surrounding
                        // whitespace.
                        _projectName = _arg;
                    }
                }
            }

            // Both values must parse as int: for 10 and 25, Start is 10, End is 25 and StartEnd is
            // true, while 10 and abc leave all three at their defaults. Start is not checked
            // against End, and an array of any length other than two is ignored.
            if (_args != null && _args.Length == 2)
            {
                string start = _args[0];
                string end = _args[1];
                int sIndex;
                int eIndex;
                if (int.TryParse(start, out sIndex) && int.TryParse(end, out eIndex))
                {
                    _startindex = sIndex;
                    _endindex = eIndex;
                    _startend = true;
                }
            }
            
        }

        /// <summary>
        /// Start and End are meaningful only when StartEnd is true; otherwise they read 0.
        /// </summary>
        public int Start
        {
            get{return _startindex;}
        }
        public int End
        {
            get { return _endindex; }
        }
        public bool StartEnd
        {
            get { return _startend; }
        }
        public bool EmployeesOnly
        {
            get { return _employeesOnly; }
        }

        public bool IconsOnly
        {
            get { return _iconsOnly; }
        }

        public bool BrumStatistics
        {
            get { return _brumStatistics; }
        }

        public bool BrumFullStatistics
        {
            get { return _brumFullStatistics; }
        }

        public bool EfStatistics
        {
            get { return _efStatistics; }
        }

        public bool EfFullStatistics
        {
            get { return _efFullStatistics; }
        }

        public bool Diff
        {
            get { return _diff; }
        }

        public bool EngineLibraryOnly
        {
            get { return _engineLibraryOnly; }
        }

        public bool ToolLibraryOnly
        {
            get { return _toolLibraryOnly; }
        }

        /// <summary>
        /// Null unless a single unprefixed argument of two or more characters was given.
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
        }

        #endregion

    }
}
