using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A handler of imports on the workspace level.
    /// </summary>
    public class ImportHandler
    {
        /// <summary>
        /// Gets or sets the send/import delegate.
        /// </summary>
        public Action ImportDelegate { get; set; }

        /// <summary>
        /// Tests is import is possible.
        /// </summary>
        /// <returns>False if import is not possible.</returns>
        public virtual bool CanImport()
        {
            // Default allows import always; derived handlers override to add conditions.
            return true;
        }

        /// <summary>
        /// Actual/main import.
        /// </summary>
        public virtual void Import()
        {
            // Throws if no delegate was set.
            ImportDelegate.Invoke();
        }
    }
}
