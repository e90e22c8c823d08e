using System.Collections.Generic;


namespace GALDALOR.Commons.ObservableModel.Serialization
{
    /// <summary>
    /// Interface allowing object to write out custom script for their propery setters.
    /// </summary>
    public interface ICustomScriptSerialize
    {
        /// <summary>
        /// Takes the script already generated for the property and returns the script to write in
        /// its place.
        /// </summary>
        string CustomPropertySetterScript(ObservableProperty observableProperty, string script);

        /// <summary>
        /// Supplies the comparer that sets the order in which properties are written.
        /// </summary>
        IComparer<ObservableProperty> GetPropertyComparer();
    }
}
