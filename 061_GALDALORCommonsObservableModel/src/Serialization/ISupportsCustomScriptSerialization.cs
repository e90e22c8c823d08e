/*
 * Lets an object rewrite the setter script produced for one of its properties and supply a
 * comparer for ordering its properties.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.ObservableModel.Serialization
{
    public interface ISupportsCustomScriptSerialization
    {
        string CustomPropertySetterScript(ObservableProperty observableProperty, string script);
        IComparer<ObservableProperty> GetPropertyComparer();
    }
}
