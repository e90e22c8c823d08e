/*
 * Adds indices under a data type name, and is disposable with an explicit Close.
 */
using System;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifBucketHandler : IDisposable {
        void Add(string dataTypeName, ISifIndex sifIndex);
        void Close();
    }
}
