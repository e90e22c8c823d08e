/*
 * Immutable value pairing a script logger action with its command text; chaining to this() lets
 * the struct's auto-properties be assigned.
 */
using System;

namespace GALDALOR.Commons.ObservableModel.Scripting
{
    public struct ScriptLoggerEventArgs
    {
        public ScriptLoggerEventArgs(ScriptLoggerAction action, String command)
            : this()
        {
            Action = action;
            Command = command;
        }

        public ScriptLoggerAction Action { get; private set; }
        public String Command { get; private set; }
    }
}
