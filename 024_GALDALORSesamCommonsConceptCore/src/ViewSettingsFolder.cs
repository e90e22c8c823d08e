namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A folder for <see cref="ViewSettings"/>
    /// </summary>
    public class ViewSettingsFolder : FilteringLeafFolder
    {
        /// <summary>
        /// Default constructor for serialization
        /// </summary>
        public ViewSettingsFolder()
        {
        }

        /// <summary>
        /// Create a new <see cref="ViewSettingsFolder"/>
        /// </summary>
        /// <param name="parent">The parent of the new folder</param>
        /// <param name="name">The name of the folder</param>
        public ViewSettingsFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
