using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Defines possible result values of parsing the command line.
    /// </summary>
    public class CommandLineResult
    {
        /// <summary>
        /// Every string defaults to empty and Licenses to an empty sequence, so callers never see
        /// null even when Parse returns early for help.
        /// </summary>
        public CommandLineResult()
        {
            WorkspaceFolder = string.Empty;
            WorkspaceName = string.Empty;
            CommandInputFile = string.Empty;
            ExitAfterRunning = false;
            TemplateName = string.Empty;
            IsNewWorkspace = false;
            IsOpenWorkspace = false;
            Licenses = Enumerable.Empty<string>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CommandLineResult" /> is requested to show help.
        /// </summary>
        public bool ShowHelp { get; set; }

        /// <summary>
        /// Gets or sets the name of the Command input file.
        /// </summary>
        /// <value>
        /// The name of the Command input file.
        /// </value>
        public string CommandInputFile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to [exit after running].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [exit after running]; otherwise, <c>false</c>.
        /// </value>
        public bool ExitAfterRunning { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is new workspace.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is new workspace; otherwise, <c>false</c>.
        /// </value>
        public bool IsNewWorkspace { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CommandLineResult"/> is open workspace.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is open workspace; otherwise, <c>false</c>.
        /// </value>
        public bool IsOpenWorkspace { get; set; }

        /// <summary>
        /// Gets or sets the name of the template.
        /// </summary>
        /// <value>
        /// The name of the template.
        /// </value>
        public string TemplateName { get; set; }

        /// <summary>
        /// Gets or sets the name of the workspace folder.
        /// </summary>
        /// <value>
        /// The name of the workspace folder.
        /// </value>
        public string WorkspaceFolder { get; set; }

        /// <summary>
        /// Gets or sets the name of the workspace.
        /// </summary>
        /// <value>
        /// The name of the workspace.
        /// </value>
        public string WorkspaceName { get; set; }

        /// <summary>
        /// Gets or sets a list of licence names, which are required.
        /// </summary>
        /// <value>
        /// The between { Wadam, Wasim, Stability }.
        /// </value>
        public IEnumerable<string> Licenses { get; set; }
    }
}
