/*
 * Bindable list of Project objects, adding no members of its own.
 */
using System.ComponentModel;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.NMCP.WorkflowManager.BRUM
{
    public class Projects : BindingList<Project>
    {
    }
}
