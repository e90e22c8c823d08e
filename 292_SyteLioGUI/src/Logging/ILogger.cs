using System;

namespace SyteLio.GUI.Logging
{
    /// <summary>
    /// Every caller here passes a format string with {0}-style placeholders that are filled from
    /// inputs.
    /// </summary>
    public interface ILogger
    {
        void Error(String message, params object[] inputs);
        void Warning(String message, params object[] inputs);
        void Info(String message, params object[] inputs);
        void Debug(String message, params object[] inputs);
        void Trace(string message, params object[] inputs);
    }
}
