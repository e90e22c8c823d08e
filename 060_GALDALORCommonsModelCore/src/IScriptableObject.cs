namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    ///   Describes the expected members of a type representing an instance in the model.
    /// </summary>
    public interface IScriptableObject
    {
        #region Methods

        /// <summary>
        ///   Gets the name of the variable used to store this instance.
        /// </summary>
        /// <returns></returns>
        string GetVariableName();

        /// <summary>
        /// These services let a scriptable object bind its name and record its changes in the
        /// journal.
        /// </summary>
        IScriptingService GetScriptingService();

        /// <summary>
        /// Builds the script text that records changes made to this object.
        /// </summary>
        IScriptBuilder GetScriptBuilder();

        /// <summary>
        /// Receives the script commands built for this object's changes.
        /// </summary>
        IJournalService GetJournalService();

        #endregion Methods
    }
}
