namespace GALDALOR.NMCP.Common.Logger
{
    /// <summary>
    /// Lets an object supply its own log text: ToLog for the full form, ToShortLog for a compact
    /// form such as an id value.
    /// </summary>
    public interface ILoggable
    {
        /// <summary>
        /// Gets Log for the object.
        /// </summary>
        string ToLog();

        /// <summary>
        /// Gets short Log for the object.
        /// For example, for an id it can be the id value.
        /// </summary>
        /// <returns></returns>
        string ToShortLog();
    }
}
