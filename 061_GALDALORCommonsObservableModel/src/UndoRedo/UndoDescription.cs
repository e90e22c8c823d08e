using System;
using System.Linq.Expressions;

namespace GALDALOR.Commons.ObservableModel.UndoRedo
{
    /// <summary>
    /// Describes an undoable operation by its script command and description, or by the method call it wraps.
    /// </summary>
    public class UndoDescription
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UndoDescription"/> class.
        /// </summary>
        /// <param name="methodCallExpression">The method call the operation wraps.</param>
        public UndoDescription(Expression<Action> methodCallExpression)
        {
            // Command and Description stay null on this path; consumers check MethodCallExpression
            // first.
            MethodCallExpression = methodCallExpression;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoDescription"/> class.
        /// </summary>
        /// <param name="command">The script command.</param>
        public UndoDescription(string command)
            : this(command, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoDescription"/> class.
        /// </summary>
        /// <param name="command">The script command.</param>
        /// <param name="description">The description of the operation.</param>
        public UndoDescription(string command, string description)
        {
            Command = command;
            Description = description;
        }

        /// <summary>
        /// Gets the method call the operation wraps.
        /// </summary>
        public Expression<Action> MethodCallExpression { get; private set; }

        /// <summary>
        /// Gets the script command.
        /// </summary>
        public string Command { get; private set; }

        /// <summary>
        /// Gets the description of the operation.
        /// </summary>
        public string Description { get; private set; }
    }
}
