namespace GALDALOR.NMCP.Common.MVVM
{
    using System;

    /// <summary>
    /// The caption of the button that runs the marked view model method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandDescriptionAttribute : Attribute
    {
        public CommandDescriptionAttribute(string commandName)
        {
            CommandName = commandName;
        }

        public string CommandName { get; private set; }
    }
}
