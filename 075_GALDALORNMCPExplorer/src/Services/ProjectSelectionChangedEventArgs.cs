using System;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.Services
{
    /// <summary>
    /// Either project may be null; nothing in this class checks for it.
    /// </summary>
    public sealed class ProjectSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="projectGotFocus">Project instance</param>
        /// <param name="projectLostFocus">Project instance</param>
        public ProjectSelectionChangedEventArgs(ILightProject projectGotFocus, ILightProject projectLostFocus)
        {
            // Neither argument is checked, so both properties can be null.
            ProjectGotFocus = projectGotFocus;
            ProjectLostFocus = projectLostFocus;
        }

        public ILightProject ProjectGotFocus { get; private set; }

        public ILightProject ProjectLostFocus { get; private set; }
    }
}
