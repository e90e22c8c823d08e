using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines the change flags
    /// </summary>
    [System.Flags]
    public enum PropertyChangeFlags
    {
        /// <summary>
        /// No changes
        /// 
        /// </summary>
        None = 0,
        /// <summary>
        /// Changes in the model
        /// </summary>
        AffectsGeometry = 2
    }

    /// <summary>
    /// Arguments for model change
    /// </summary>
    public class UpdateModelArgs
    {
        /// <summary>
        /// List of properties changed
        /// </summary>
        public IList<string> ChangedProperties { get; set; }
        /// <summary>
        /// Changed flags
        /// </summary>
        public PropertyChangeFlags Flags { get; set; }

        /// <summary>
        /// True if any geometrical changes have been made (i.e. the geometry needs to be recalculated)
        /// </summary>
        /// <returns>True if any geometrical changes have been made (i.e. the geometry needs to be recalculated)</returns>
        public bool AffectsGeometry()
        {
            // Tests the single bit, so the result stays correct if more flags are combined with
            // AffectsGeometry.
            return (this.Flags & PropertyChangeFlags.AffectsGeometry) == PropertyChangeFlags.AffectsGeometry;
        }
    }
}
