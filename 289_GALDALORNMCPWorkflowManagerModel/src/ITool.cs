/*
 * A tool identified by a Guid, with a name and a version string.
 */
using System;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface ITool
    {
        Guid ToolID { get; set; }
        string Name { get; set; }
        string ToolVersion { get; set; }
    }
}
