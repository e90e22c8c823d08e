using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.CsisModel.Commands
{
    /// <summary>
    /// The contract for hull commands: check first, then run, and read Error when Execute returns
    /// false.
    /// </summary>
    public interface IHullCommand
    {
        /// <summary>
        /// check whether the mode data if valid to conduct the command. (checks: _xmlmodel correctly assigned etc. It doesn't check variables)
        /// </summary>
        /// <returns></returns>
        bool CanExecute();
        /// <summary>
        /// runs the command and returns true if success.
        /// </summary>
        /// <returns></returns>
        bool Execute();
        /// <summary>
        /// the error message when execution failed.
        /// </summary>
        string Error { get;  }
    }
}
