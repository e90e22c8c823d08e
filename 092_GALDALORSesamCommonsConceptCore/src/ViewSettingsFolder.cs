using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Adds no members of its own; all filtering and child handling come from FilteringFolder, and
    /// the named constructor only passes parent and name on to it.
    /// </summary>
    public class ViewSettingsFolder : FilteringFolder
    {
        /// <summary>
        /// Constructor of <see cref="ViewSettingsFolder"/>
        /// </summary>
        public ViewSettingsFolder()
        {
        }

        /// <summary>
        /// Constructor of <see cref="ViewSettingsFolder"/>
        /// </summary>
        /// <param name="parent">The parent folder of this folder</param>
        /// <param name="name">The name of this folder</param>
        public ViewSettingsFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
