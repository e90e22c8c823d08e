/*
 * Server-side connection details: a connection string and the server root path.
 */
namespace GALDALOR.Commons.Plugin.Storage.Interfaces
{
    public interface IServerAdapter
    {
        string ConnectionString { get; set; }
        string ServerRoot { get; set; }
    }
}
