namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// Indicate a relation between two <see cref="IRelationalObject"/> instances through a property.
    /// </summary>
    public class PropertyRelation : Relation
    {
        /// <summary>
        /// Initialize an instance of the <see cref="PropertyRelation" /> class.
        /// </summary>
        /// <param name="container">The property.</param>
        public PropertyRelation(IRelationalContainer container) : base(container.GetParent())
        {
            // The target is the owner of the container, not the object held in it, so a value's
            // parent relation points back at the owning object.
            this.PropertyName = container.GetPropertyName();
        }

        /// <summary>
        /// The property name of the property.
        /// </summary>
        public string PropertyName { get; private set; }
    }
}
