/*
 * Reports whether any user-specified data types exist and whether a given name is one of them.
 */
namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IUserDataTypes {
        bool HasUserSpecifiedDataTypes { get; }
        bool IsUserSpecifiedDataType(string name);
    }
}
