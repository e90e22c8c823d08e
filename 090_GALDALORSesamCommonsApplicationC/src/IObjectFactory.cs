/*
 * Contract creating named IConcept objects under a parent, by generic or runtime type, listing
 * known object types and registering assemblies.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public interface IObjectFactory
    {
        T CreateObject<T>(IConcept parent, string name) where T : IConcept;

        IConcept CreateObject(Type type, IConcept parent, string name);

        IEnumerable<Type> GetObjectTypes();

        void RegisterAssembly(Assembly assembly);
    }
}
