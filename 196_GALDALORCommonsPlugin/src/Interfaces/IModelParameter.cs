/*
 * Declares a relational model parameter that also exposes a read-only ScriptableName.
 */
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IModelParameter : IRelationalObject
    {
        string ScriptableName { get; }
    }
}
