using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Options for the execution of a script.
    /// </summary>
    public class ScriptExecutionOptions : IEquatable<ScriptExecutionOptions>
    {
        /// <summary>
        /// If set to true: All Non-static Interrogate and Apply after a script execution won't affect the Undo/Redo.
        /// If set to false: All Non-static Interrogate and Apply after a script execution will 'piggyback' on the Undo/Redo done by the script.
        /// </summary>
        public bool SupportUndo { get; set; }

        /// <summary>
        /// If set to true: The transaction will be comleted even if an exception was thrown by the script.
        /// </summary>
        /// <remarks>The users need to call Redo/Undo to either accept or reject the effect of the script</remarks>
        public bool CompleteTransactionOnException { get; set; }

        /// <summary>
        /// Compare two instances of options.
        /// </summary>
        /// <param name="obj">Object to cmpare to</param>
        /// <returns>Options are equal or not</returns>
        public override bool Equals(object obj) => Equals(obj as ScriptExecutionOptions);

        /// <summary>
        /// Compare two instances of options.
        /// </summary>
        /// <param name="other">Options to to cmpare to</param>
        /// <returns>Options are equal or not</returns>
        public bool Equals(ScriptExecutionOptions other) =>
            other != null &&
            SupportUndo == other.SupportUndo &&
            CompleteTransactionOnException == other.CompleteTransactionOnException;

        /// <summary>
        /// Get the has code for the Options.
        /// This function is a required by overriding Equals.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, and bool.GetHashCode gives 1 for true and 0
            // for false, so the four combinations hash to 0, 1, 397 and 396 (397 ^ 1), all
            // distinct. This uses the same two fields as Equals, so equal options give equal
            // hashes. Both properties are settable, so an instance must not change while it is a
            // dictionary key or set member.
            return SupportUndo.GetHashCode() * 397 ^ CompleteTransactionOnException.GetHashCode();
        }
    }
}
