namespace GALDALOR.Commons.ModelCore
{
    /// <summary>
    /// The IRelationalContainer interface is used to describe a container object that holds a collection of relational objects. Additionally, the IRelationalContainer
    /// interface is used by serializable objects that contain collections of data that is bound to a parent serializable object before a view model parent is created.
    /// </summary>
    public interface IRelationalContainer
    {
        /// <summary>
        /// Gets the parent for this container.
        /// </summary>
        /// <returns>The parent for this container.</returns>
        IRelationalObject GetParent();

        /// <summary>
        /// Gets the name of the property relating the container and it's parent.
        /// </summary>
        /// <returns>The name of the container property.</returns>
        string GetPropertyName();
    }
}
