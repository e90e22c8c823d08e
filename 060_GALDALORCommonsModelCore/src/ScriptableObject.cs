namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    ///   The base class for objects in a scriptable object model.
    /// </summary>
    public abstract class ScriptableObject : RelationalObject, IScriptableObject
    {
        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "ScriptableObject" /> class.
        /// </summary>
        protected ScriptableObject()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptableObject"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        protected ScriptableObject(ScriptableObject parent, string name)
        {
            // Validation runs before binding, so a subclass that throws here stops the name from
            // being bound in the parent's engine.
            this.ValidateVariableName(parent, name);
            // A root object or an unnamed object gets no script variable.
            if(parent != null && name != null)
            {
                // Perform any variable bindings required
                // this can't realistically fail unless there is a script engine bug
                IScriptingService engine = parent.GetScriptingService();
                if (engine != null)
                {
                    // Binds the new object before the subclass constructor body runs, so the
                    // engine holds a reference to a partly built instance.
                    engine.BindVariable(name, this);
                }
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Explicit interface members forward to the protected abstract members, so derived types
        /// supply them without making them public.
        /// </summary>
        IJournalService IScriptableObject.GetJournalService()
        {
            return GetJournalService();
        }

        IScriptBuilder IScriptableObject.GetScriptBuilder()
        {
            return GetScriptBuilder();
        }

        IScriptingService IScriptableObject.GetScriptingService()
        {
            return GetScriptingService();
        }

        string IScriptableObject.GetVariableName()
        {
            return GetVariableName();
        }

        protected abstract IJournalService GetJournalService();
        protected abstract IScriptBuilder GetScriptBuilder();
        protected abstract IScriptingService GetScriptingService();

        protected abstract string GetVariableName();

        protected virtual void ValidateVariableName(ScriptableObject parent, string newName)
        {
        }

        #endregion Methods
    }
}
