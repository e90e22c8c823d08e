/*
 * Gives composite concepts a common abstract base that adds nothing to LoadableCompositeConcept
 * except two constructors and a protected set of message keys that derived classes can use for
 * copy, load, reload and error messages.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// A composite concept that is linked to a file
    /// </summary>
    public abstract class CompositeFileModel : LoadableCompositeConcept
    {
        /// <summary>
        /// Being protected, these keys are reachable only from this class and its derived classes.
        /// </summary>
        protected enum LocalizationKeys
        {
            CopyingFiles,
            LoadingFromFile,
            LoadedFromFile,
            FileNotFound,
            AutoReloading,
            LoadingException
        }

        // For serialization
#pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
        protected CompositeFileModel()
#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
        {
        }

        /// <summary>
        /// Passes parent and name straight to the base concept, while the parameterless constructor
        /// above is kept for serialization and leaves fields unset.
        /// </summary>
        protected CompositeFileModel(CompositeConcept parent, string name)
         : base(parent, name)
        {
        }

   }
}
