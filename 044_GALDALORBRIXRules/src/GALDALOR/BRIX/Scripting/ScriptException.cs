using System;

namespace GALDALOR.BRIX.Scripting
{
    /// <summary>
    /// An error in a script, with the one-based line where it was found (0 when unknown).
    /// </summary>
    public class ScriptException : ApplicationException
    {
        public ScriptException(string msg) : base(msg)
        {
        }

        public ScriptException(string msg, int line, int col) : base(msg)
        {
            Line = line;
        }

        public ScriptException(string msg, int line, int col, Exception inner) : base(msg, inner)
        {
            Line = line;
        }

        public int Line { get; private set; }
    }
}
