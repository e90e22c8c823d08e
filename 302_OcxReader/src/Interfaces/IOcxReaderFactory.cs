namespace OcxReader.Interfaces
{
    public interface IOcxReaderFactory
    {
        /// <summary>
        /// The class constraint means only reference types can be requested.
        /// </summary>
        T Create<T>() where T : class;

        /// <summary>
        /// True when the file holds a vessel to read.
        /// </summary>
        bool HasOcxModel();
    }
}
