/*
 * BindingList of MachineryFunctionTemplate objects with no members of its own.
 */
using System.ComponentModel;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class MachineryFunctionTemplates: BindingList<MachineryFunctionTemplate>
    {
    }
}
