namespace OcxReader.Interfaces
{
    /// <summary>
    /// Marks the import's converters, which report through the import's OCX logger.
    /// </summary>
    public interface ILoggable
    {
    }
}
