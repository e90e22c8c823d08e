/*
 * Contract for the output text: read, clear, log to a file, activate its view.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public interface IOutputService
    {
        bool ActivateOutputView { set; }

        string Output { get; }

        void Clear();

        void CloseLog();

        void CreateLog(string fileName);
    }
}
