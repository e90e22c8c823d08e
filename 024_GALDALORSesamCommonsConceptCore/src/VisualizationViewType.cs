using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Defines a way to visualize a concept.
    /// </summary>
    public class VisualizationViewType
    {
        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the type of the view model.
        /// </summary>
        public Type ViewModelType { get; set; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        public override string ToString()
        {
            // The description doubles as the display text, so a null description shows as an empty
            // entry in any list bound to these view types.
            return Description;
        }
    }
}
