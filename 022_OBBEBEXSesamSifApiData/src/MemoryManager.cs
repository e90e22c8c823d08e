/*
 * Create replaces the public Buffer with a new array of the given length whose elements hold
 * default values.
 */
namespace OBBEBEX.Sesam.SifApi.Data
{
    public class MemoryManager<T> where T : new()
    {
        public T[] Buffer;

        public void Create(int lengthOfBuffer)
        {
            Buffer = new T[lengthOfBuffer];
        }
    }
}
