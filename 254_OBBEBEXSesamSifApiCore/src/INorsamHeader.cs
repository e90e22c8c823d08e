namespace OBBEBEX.Sesam.SifApi.Core {
    /// <summary>
    /// The INorsamHeader interface encapsulates the functionality required by a norsam header object.
    /// </summary>
    /// <seealso cref="OBBEBEX.Sesam.SifApi.Core.IBaseHeader" />
    public interface INorsamHeader:IBaseHeader {
        /// <summary>
        /// Extends the base header with the NSPI value, which pointer table readers receive as a
        /// parameter.
        /// </summary>
        int NSPI { get; }
    }
}
