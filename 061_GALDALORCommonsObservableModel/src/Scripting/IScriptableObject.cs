/*
 * An object with a settable script name that also supports batch initialization.
 */
using System.ComponentModel;

namespace GALDALOR.Commons.ObservableModel.Scripting
{
    public interface IScriptableObject : ISupportInitialize
    {
        string ScriptableName { get; set; }
    }
}
