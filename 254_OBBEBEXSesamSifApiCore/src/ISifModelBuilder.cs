/*
 * Builds a model from an ISifModelReader, returning an int, and is disposable with an explicit
 * Close.
 */
namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifModelBuilder : System.IDisposable {
        int CreateModel(ISifModelReader reader);
        void Close();
    }
}
