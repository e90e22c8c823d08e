namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements
{
    /// <summary>
    /// Named properties (that is - NAMEALT value of some NASTRAN properties) is a standard NASTRAN
    /// feature (not actually Sesam Genie one). There is actually more than one place in the NASTRAN input
    /// where this feature is used - see PropertyType.NameOnCard, but currently we are only supporting the
    /// one where it is handled "by-itself" (that is, by property and material converter). The interface
    /// is to be implemented by all properties that support the feature in a standard manner (like in PropertyType.NameOnCard
    /// </summary>
    public interface INamedProperty
    {
        /// <summary>
        /// The alternate name, when set, travels with the property.
        /// </summary>
        string AdditionalName { get; set; }
    }
}
