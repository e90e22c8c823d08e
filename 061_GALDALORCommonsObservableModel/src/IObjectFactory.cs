/*
 * Declares a factory that builds ObservableObject instances from a generic argument, a Type or a
 * type name, naming the scriptable ones. It learns its candidate types from registered assemblies
 * or from single registered types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GALDALOR.Commons.ObservableModel
{
    public interface IObjectFactory
    {
        /// <summary>
        /// The constraint requires T to be both an ObservableObject and an IScriptableObject.
        /// </summary>
        T CreateObject<T>(String scriptableName) where T : ObservableObject, Scripting.IScriptableObject;
        ObservableObject CreateObject(Type objectType, String scriptableName);
        ObservableObject CreateObject(String typeName);

        IEnumerable<Type> GetObjectTypes(Predicate<Type> predicate);
        void RegisterAssembly(Assembly assembly);
        void RegisterType(Type type);
    }
}
