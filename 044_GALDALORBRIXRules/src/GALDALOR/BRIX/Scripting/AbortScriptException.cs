/*
 * Exception for aborting script execution; the second constructor also records the script line and
 * column where it stopped.
 */
using System;

namespace GALDALOR.BRIX.Scripting
{

    /// <summary>
    /// Script Exceptions when executing Javascript 
    /// </summary>
    public class AbortScriptException : ApplicationException
    {
        public AbortScriptException(string msg)
            : base(msg)
        { }

        public AbortScriptException(string msg, int line, int column)
            : base(msg)
        {
            Line = line;
            Column = column;
        }

        /// <summary>
        /// With the message-only constructor, Line and Column keep their default value of zero.
        /// </summary>
        public int Line { get; private set; }
        public int Column { get; private set; }
    }
}
