/*
 * Task class for the Postresp application, whose static constructor fills the application name,
 * file names and command-line arguments before any instance exists. The instance constructor then
 * copies ApplicationName into Application.
 */
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;

namespace GALDALOR.Sesam.Commons.ExecutionModel.Tasks {
    /// <summary>
    /// Task wrapper of the application Postresp.
    /// </summary>
    [RequiredLicense("POSTRESP", false)]
    public class PostrespTask : SesamExecutableTask<SesamExecutableContext>
    {
        public static readonly string ApplicationName;
        public static readonly string DatabaseFileName;
        public static readonly string JournalFileName;
        public static readonly string ArgumentNewDatabase;
        public static readonly string ArgumentOldDatabase;
        public static readonly string ResultFileName;

        public PostrespTask()
        {
            // The static constructor has already run here, so Application gets "Postresp" rather
            // than null.
            Application = ApplicationName;
        }

        static PostrespTask()
        {
            ApplicationName = "Postresp";
            DatabaseFileName = "POSTRESP.MOD";
            JournalFileName = "postresp_start.jnl";
            // Names the command postresp_start, which matches JournalFileName without its .jnl
            // extension.
            ArgumentNewDatabase = "/status=new /command=postresp_start";
            // Used instead of ArgumentNewDatabase when POSTRESP.MOD is reopened.
            ArgumentOldDatabase = "/status=old";
            ResultFileName = "G1";
        }
    }
}
