namespace Weldetec.Mathlib
{
    /// <summary>
    /// Variable binding between a variable and an objective function argument.
    /// </summary>
    public class VariableBinding
    {
        /// <summary>
        /// -1 means unbound; only code in this assembly can assign the index.
        /// </summary>
        private int _varIndex;

        /// <summary>
        /// Type of evaluation method.
        /// </summary>
        public ComputationMethod ComputationMethod;

        public ContextComputation Compute;
        public string VariableId;

        /// <summary>
        /// Compute starts null; ComputationMethod keeps its default enum value until set.
        /// </summary>
        public VariableBinding(string varId)
        {
            Compute = null;
            VariableId = varId;
            _varIndex = -1;
        }

        /// <summary>
        /// Index of the bound variable; -1 when not assigned.
        /// </summary>
        public int VarIndex
        {
            get { return _varIndex; }
            internal set { _varIndex = value; }
        }
    }
}
