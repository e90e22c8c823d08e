namespace GALDALOR.Commons.Plugin.Model
{
    using GALDALOR.Commons.ModelCore;

    /// <summary>
    ///     ModelBase class for all observable model classes.
    /// </summary>
    public class ObservableModelBase : ScriptableObject
    {
        /// <summary>
        ///     Backing field for name property.
        /// </summary>
        private string name;

        /// <summary>
        ///     Gets or sets the name.
        /// </summary>
        /// <value>
        ///     The name.
        /// </value>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // The property name is passed explicitly instead of being taken from the caller.
                this.SetValue(ref this.name, value, "Name");
            }
        }

        /// <summary>
        ///     Gets the journal service.
        /// </summary>
        /// <returns>
        ///     Returns null.
        /// </returns>
        protected override IJournalService GetJournalService()
        {
            // This type returns null for the journal, script builder and scripting services.
            return null;
        }

        /// <summary>
        ///     Gets the script builder.
        /// </summary>
        /// <returns>
        ///     Returns null.
        /// </returns>
        protected override IScriptBuilder GetScriptBuilder()
        {
            return null;
        }

        /// <summary>
        ///     Gets the script service.
        /// </summary>
        /// <returns>
        ///     Returns null.
        /// </returns>
        protected override IScriptingService GetScriptingService()
        {
            return null;
        }

        /// <summary>
        ///     Gets the name of the variable.
        /// </summary>
        /// <returns>
        ///     Returns the name of the variable.
        /// </returns>
        protected override string GetVariableName()
        {
            // The variable name is Name, so it is null until Name is set.
            return this.Name;
        }
    }
}
