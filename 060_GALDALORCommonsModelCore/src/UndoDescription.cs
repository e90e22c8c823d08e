namespace GALDALOR.Commons.ModelCore
{
    using System;
    using System.Linq.Expressions;

    /// <summary>
    /// Describes a command and the high-level description of the command. This is used in the scripting language to create calls to a specific text command with the given description arguments (such as an add-element call).
    /// </summary>
    public class UndoDescription
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "UndoDescription" /> class.
        /// </summary>
        /// <param name = "command">The command.</param>
        public UndoDescription(string command)
            : this(command, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoDescription"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="description">The description.</param>
        public UndoDescription(string command, string description)
        {
            this.Command = command;
            this.Description = description;
        }

        /// <summary>
        /// Command and Description stay null with this form; the undo service reads
        /// MethodCallExpression first when it is set.
        /// </summary>
        public UndoDescription(Expression<Action> methodCallExpression)
        {
            this.MethodCallExpression = methodCallExpression;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        ///   Gets the command.
        /// </summary>
        public string Command { get; private set; }

        /// <summary>
        ///   Gets the description.
        /// </summary>
        public string Description { get; private set; }

        public Expression<Action> MethodCallExpression { get; private set; }

        #endregion Properties
    }
}
