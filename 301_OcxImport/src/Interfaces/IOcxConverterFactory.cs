namespace OcxImport.Interfaces
{
    using OcxReader.Interfaces;
    using OcxReader.OcxConceptModel;

    public interface IOcxConverterFactory
    {
        /// <summary>
        /// The additional arguments are passed on when building the converter of type T.
        /// </summary>
        T Create<T>(params object[] additionalArguments) where T : class, ILoggable;

        /// <summary>
        /// Sets the vessel the created converters work on.
        /// </summary>
        void SetData(Vessel structures);

        /// <summary>
        /// The logger of the import, which the created converters write to.
        /// </summary>
        IOcxLogger OcxLogger { get; }
    }
}
