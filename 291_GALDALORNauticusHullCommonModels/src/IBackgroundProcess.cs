using System.ComponentModel;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    /// <summary>
    /// Work that runs on a BackgroundWorker with its event arguments.
    /// </summary>
    public interface IBackgroundProcess
    {
        void DoWork(BackgroundWorker worker, DoWorkEventArgs e);
    }
}
