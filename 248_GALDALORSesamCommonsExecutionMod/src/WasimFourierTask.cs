/*
 * Runs wasim_fourier.exe through the base task, with no progress reading or extra exit checks.
 */
namespace GALDALOR.Sesam.Commons.ExecutionModel
{
    public class WasimFourierTask : SesamExecutableTask<SesamExecutableContext>
    {
        public WasimFourierTask()
        {
            Application = "Wasim";
            DefaultExecutableName = "wasim_fourier.exe";
        }
    }
}
