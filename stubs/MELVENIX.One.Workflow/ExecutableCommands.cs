// Stand-in for the workflow command model of MELVENIX.One.Workflow (outside code no part holds): a concept that is
// executed through a command hands that command out; only the members the HydroD analyses call.
namespace MELVENIX.One.Workflow.CommandModel.ExecutableCommands
{
    /// <summary>A command the workflow runs.</summary>
    public interface IExecutableCommand
    {
    }

    /// <summary>Something the workflow executes through the command it returns.</summary>
    public interface IExecutableByCommand
    {
        IExecutableCommand GetCommand();
    }
}
