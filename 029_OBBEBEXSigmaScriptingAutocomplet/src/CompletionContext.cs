namespace OBBEBEX.Sigma.Scripting.Autocompletion
{
    /// <summary>
    /// Completion context.
    /// </summary>
    public enum CompletionContext
    {
        /// <summary>
        /// Default, set by Symbol's constructor until the context is determined.
        /// </summary>
        Unknown = 0,
        BeginMember,        // An identifier followed by a dot
        IncompleteMember,   // An identifier followed by a dot then a part of a name
        /// <summary>
        /// A comma may also start an argument; BeginNewArg marks that case separately.
        /// </summary>
        BeginInvoke,        // An open parenthesies, or comma in a parameter list
        BeginNewArg,        // A comma in a parameter list
        EndInvoke,          // A clodes parenthesies
        BeginIndexer,       // An inddexer (open square bracket).
        EndIndexer          // A closed square bracket.
    }
}
