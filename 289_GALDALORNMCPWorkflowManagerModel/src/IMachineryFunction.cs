/*
 * A tree node for a machinery function, linked to its template definition and parent scope. It
 * holds components and can add a sub-function by long name, short name and icon key.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    public interface IMachineryFunction : ITreeObject
    {
        IMachineryFunctionInTemplate FunctionInTemplate { get; }
        IList<IComponent> Components { get; }
        string DisplayName { get; set; }
        string IconKey { get; set; }
        IScope ParentScope { get; }
        string ShortName { get; set; }
        IMachineryFunction AddSubFunction(string longname, string shortname, string iconkey);
    }
}
