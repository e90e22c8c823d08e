using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace GALDALOR.Sesam.Commons.IO
{
    /// <summary>
    /// Writes a .lis listing file: a header naming the program and the run, then the program's text.
    /// </summary>
    public class LisWriter : StreamWriter
    {
        private readonly DateTime started = DateTime.Now;

        public LisWriter(string fileName) : base(fileName)
        {
        }

        /// <summary>
        /// If set, the time from the writer's creation to its closing is written last.
        /// </summary>
        public bool WriteTotalExecutionTime { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && WriteTotalExecutionTime && BaseStream != null)
            {
                WriteLine();
                WriteLine("Total execution time: " + (DateTime.Now - started).TotalSeconds.ToString("0.00", CultureInfo.InvariantCulture) + " s");
                WriteTotalExecutionTime = false;
            }

            base.Dispose(disposing);
        }

        private int indentLevel;

        /// <summary>
        /// Lines written after this are indented one step (two spaces) further.
        /// </summary>
        public void Indent()
        {
            indentLevel++;
        }

        public void Unindent()
        {
            indentLevel = Math.Max(0, indentLevel - 1);
        }

        /// <summary>
        /// Writes a blank line and the header underlined, indented by the given number of steps.
        /// </summary>
        public void WriteHeader(string header, int indent = 0)
        {
            var margin = new string(' ', 2 * indent);
            base.WriteLine();
            base.WriteLine(margin + header);
            base.WriteLine(margin + new string('-', header.Length));
        }

        public override void WriteLine(string value)
        {
            base.WriteLine(indentLevel > 0 ? new string(' ', 2 * indentLevel) + value : value);
        }

        /// <summary>
        /// Writes the program's name, version and build number underlined, the description when one
        /// is given, the date and time of the run, and a blank line.
        /// </summary>
        public void WriteSesamHeader(Assembly assembly, string description)
        {
            var title = string.Format(CultureInfo.InvariantCulture, "{0} {1}, #{2}",
                assembly.GetProductName(), assembly.GetSesamVersionString(), assembly.GetName().Version.Revision);
            WriteLine(title);
            WriteLine(new string('=', title.Length));
            if (description != null)
            {
                WriteLine(description);
            }

            WriteLine("Run started " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            WriteLine();
        }
    }
}
