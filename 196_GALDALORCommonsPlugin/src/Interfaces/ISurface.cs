/*
 * Declares a surface that exposes only a read-only name.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface ISurface
    {
        string Name { get; }
    }
}
