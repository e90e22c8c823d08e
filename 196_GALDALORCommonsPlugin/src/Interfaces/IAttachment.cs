namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.IO;

    /// <summary>
    /// Describes a file attachment.
    /// </summary>
    public interface IAttachment
    {
        /// <summary>Gets or sets the name.</summary>
        /// <value>The name.</value>
        string Name { get; set; }

        /// <summary>Gets or sets the type name.</summary>
        /// <value>The name.</value>
        string TypeName { get; }

        /// <summary>Gets or sets the path to stored file.</summary>
        /// <value>Path to stored file.</value>
        string FileName { get; set; }

        /// <summary>Gets or sets a value indicating whether this instance is loaded.</summary>
        /// <value>
        /// <c>true</c> if this instance is loaded; otherwise, <c>false</c>
        /// .</value>
        bool IsLoaded { get; set; }

        /// <summary>
        /// Saves the  the specified stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>True if save successful; otherwise false.</returns>
        bool Save(Stream stream);
    }
}
