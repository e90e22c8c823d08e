/*
 * Task class for Sestra, whose static constructor sets the application name and the input file
 * name before any instance is built.
 */
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel;

namespace GALDALOR.Sesam.Commons.ExecutionModel.Tasks {
    /// <summary>
    /// Task wrapper of the application <c>SESTRA.</c>
    /// </summary>
    [RequiredLicense("SESTRA", false)]
    public class SestraTask : SesamExecutableTask<SesamExecutableContext>
    {
        public static readonly string ApplicationName;
        public static readonly string InputFileName;

        public SestraTask()
        {
            // The static constructor runs first, so Application receives "Sestra", never null.
            Application = ApplicationName;
        }

        static SestraTask()
        {
            ApplicationName = "Sestra";
            InputFileName = "sestra.inp";
        }
    }
}
