namespace OBBEBEX.Sesam.SifApi.Core {
    /// <summary>
    /// An index for a datatype can be either empty (no index), single indexed, two indexed, three indexed or unknown (yet)
    /// </summary>
    public enum SifIndexType {
        /// <summary>
        /// UnknownIndex means the index count has not been determined yet.
        /// </summary>
        NoIndex, OneIndex, TwoIndex, ThreeIndex, UnknownIndex
    }
    /// <summary>
    /// An index for a datatype can repeat it self or be unique
    /// </summary>
    public enum SifIndexRepeatCode {
        /// <summary>
        /// Unknown means it is not yet known whether an index repeats.
        /// </summary>
        Unique, Repeated, Unknown
    }
}
