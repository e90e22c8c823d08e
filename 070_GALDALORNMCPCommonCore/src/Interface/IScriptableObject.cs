namespace GALDALOR.NMCP.Common.Core.Interface
{
    public interface IScriptableObject
    {
        /// <summary>
        /// Get a string which can be used instead of the variable name in a generated script.
        /// </summary>
        string ScriptableName { get; }
    }
}
