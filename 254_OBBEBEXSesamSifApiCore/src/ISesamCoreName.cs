/*
 * Exposes a read-only name, and ISesamCoreSerialize builds on this interface.
 */
namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISesamCoreName {
        string Name { get; }
    }
}
