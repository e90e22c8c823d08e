using System;

using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.Explorer.Services
{
    /// <summary>
    /// Event data for a changed project.
    /// </summary>
    public sealed class ProjectChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectChangedEventArgs"/> class.
        /// </summary>
        /// <param name="project">Project instance</param>
        public ProjectChangedEventArgs(ILightProject project)
        {
            // The project is stored as given; null is not rejected.
            Project = project;
        }

        public ILightProject Project { get; private set; }
    }
}
