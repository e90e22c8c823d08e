namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System;

    /// <summary>
    /// Describes the keys necessary to identify an external reference type.
    /// </summary>
    public interface IExternalReference
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        string ID { get; set; }
        /// <summary>
        /// Gets or sets the globalidentifier.
        /// </summary>
        /// <value>The globalidentifier.</value>
        Nullable<Guid> GuidID { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }
    }
}
