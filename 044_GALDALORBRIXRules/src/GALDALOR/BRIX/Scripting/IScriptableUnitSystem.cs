/*
 * Exposes a readable and writable current unit system, typed only as object.
 */
namespace GALDALOR.Brix.Scripting
{
    using GALDALOR.BRIX.Rules.Scripting;

    public interface IScriptableUnitSystem
    {
        object CurrentUnitSystem { get; set; }
    }
}
