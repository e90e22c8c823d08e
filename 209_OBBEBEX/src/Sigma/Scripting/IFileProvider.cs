using System.IO;

namespace OBBEBEX.Sigma.Scripting
{
    /// <summary>
    /// Gives scripts read access to files.
    /// </summary>
    public interface IFileProvider
    {
        bool Exists(string path);

        Stream OpenRead(string path);
    }
}
