/*
 * Exposes a pending IAsyncResult and an EndRead call that returns the business-object list.
 */
using System;

namespace GALDALOR.BRIX.BRUM {
    public interface IAsyncLoader<T> where T : IBusinessObject {
        IAsyncResult AsyncResult {get;}
        BusinessObjectList<T> EndRead();
    }
}
