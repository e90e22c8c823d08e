namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;

    /// <summary>
    /// Runs an action and reports its exception instead of letting it through; true when it ran
    /// without one.
    /// </summary>
    public interface IExceptionHandler
    {
        bool HandleException(Action action);

        bool HandleFileException(string fileName, Action action);
    }
}
