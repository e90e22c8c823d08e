using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// HullScriptHost runs JavaScript whatever value is chosen here.
    /// </summary>
    public enum EngineType
    {
        None, VBScript, JScript
    }

    /// <summary>
    /// Interface for dynamically compiled class
    /// </summary>
    public interface ICompiledScript
    {
        void Go();
    }

}
