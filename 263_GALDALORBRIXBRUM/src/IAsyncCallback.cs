/*
 * Callback contract that receives an IAsyncResult through OnDataLoaded.
 */
using System;

namespace GALDALOR.BRIX.BRUM {
    public interface IAsyncCallback {
        void OnDataLoaded(IAsyncResult iar);
    }
}
