/*
 * Exposes a readable and writable Rules value, typed only as object.
 */
namespace GALDALOR.BRIX.Rules.Runtime {
    public interface IRuleBinder {
        object Rules {get; set;}
    }
}
