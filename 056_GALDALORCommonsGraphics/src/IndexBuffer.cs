/*
 * Wraps an index-buffer implementor made by the factory; Indices is write-only and hands the list
 * straight to the implementor without keeping it here.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    public class IndexBuffer
    {
        public IndexBuffer(IGraphicsFactory factory)
        {
            this.Implementor = factory.Create<IIndexBufferImplementor>();
        }

        public IIndexBufferImplementor Implementor { get; private set; }

        public IList<int> Indices
        {
            set
            {
                Implementor.Indices = value;
            }
        }
    }
}
