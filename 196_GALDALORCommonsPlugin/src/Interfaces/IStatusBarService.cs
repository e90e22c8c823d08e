/*
 * Declares showing a progress bar with a message for a given seconds count, and hiding it.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IStatusBarService
    {
        void ShowProgressBar(string message, int numSeconds);
        void HideProgressBar(string message);
    }
}
