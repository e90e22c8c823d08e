using System.Xml.Serialization;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
namespace GALDALOR.Sesam.Commons.ExecutionModel
{
    /// <summary>
    /// Context for a Sesam executable task.
    /// </summary>
    public class SesamExecutableContext
    {
        /// <summary>
        /// Gets or sets the name of the executable context.
        /// </summary>
        /// <value>The name of the executable context.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the working directory.
        /// </summary>
        /// <value>The working directory.</value>
        public string WorkingDirectory { get; set; }

        /// <summary>
        /// Gets or sets the arguments.
        /// </summary>
        /// <value>The arguments.</value>
        public string Arguments { get; set; }
    }
}
