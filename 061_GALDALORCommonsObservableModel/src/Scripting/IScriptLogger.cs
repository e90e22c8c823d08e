/*
 * Declares a log of script commands that can be appended to, removed from and saved to a stream.
 * It announces edits through ScriptChanged, and ScriptLoggerAction names the two kinds of edit.
 */
#region
using System.IO;
#endregion

namespace GALDALOR.Commons.ObservableModel.Scripting
{
    public delegate void ScriptLoggerEventHandler(object sender, ScriptLoggerEventArgs args);

    public enum ScriptLoggerAction
    {
        Remove,
        Append
    }

    public interface IScriptLogger
    {
        event ScriptLoggerEventHandler ScriptChanged;

        void Append(string command);
        void Remove(string command);
        void Save(Stream stream);
    }
}
