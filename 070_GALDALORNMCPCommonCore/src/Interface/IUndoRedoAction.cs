namespace GALDALOR.NMCP.Common.Core.Interface
{
    public interface IUndoRedoAction
    {
        /// <summary>
        /// Undo operation should be implemented in this method
        /// </summary>
        void Undo();

        /// <summary>
        /// Redo operation should be implmented in this method
        /// </summary>
        void Redo();

        /// <summary>
        /// Generate the script based on reflection. Reserved for future use.
        /// </summary>
        /// <returns>Summary Info about this action</returns>
        string Script();

        /// <summary>
        /// Generate variable binding scripts under every instance of IScriptableObject. Reserved for future use.
        /// </summary>
        void GenerateScript();

        /// <summary>
        /// If GenerateScript has been called previously, the script will be stored in some of
        /// fields. This method will return that generated script. Reserved for future use.
        /// </summary>
        /// <returns></returns>
        string GetGeneratedScript();
    }
}
