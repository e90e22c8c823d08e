/*
 * Task class for Xtract: the static constructor sets the application, command, log and result file
 * names, and each instance copies ApplicationName into Application.
 */
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;

namespace GALDALOR.Sesam.Commons.ExecutionModel.Tasks {
    /// <summary>
    /// Task wrapper of the application Xtract.
    /// </summary>
    [RequiredLicense("XTRACT", false)]
    public class XtractTask : SesamExecutableTask<SesamExecutableContext>
    {
        public static readonly string ApplicationName;
        public static readonly string CommandFileName;
        public static readonly string LogFileName;
        public static readonly string ResultFileName;

        public XtractTask()
        {
            Application = ApplicationName;
        }

        static XtractTask()
        {
            ApplicationName = "Xtract";
            CommandFileName = "xtract_start.jnl";
            // Both the command file and this log use .jnl, but under different names.
            LogFileName = "xtract.jnl";
            // Same result name as PostrespTask uses.
            ResultFileName = "G1";
        }
    }
}
