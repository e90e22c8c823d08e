/*
 * Creates ObservableObject instances from a registry of types, found either by simple type name or
 * by a Type given directly. Types enter the registry one at a time or by scanning a whole
 * assembly. Only public, non-abstract types that are observable or enums are kept, each keyed by
 * its simple name and also passed to the scripting service when one was supplied. Creation by Type
 * and scriptable name runs the new instance through an init bracket and then records its
 * construction with the instance's undo/redo service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.ObservableModel.Scripting;
using GALDALOR.Commons.ObservableModel.UndoRedo;

namespace GALDALOR.Commons.ObservableModel
{
    public class ObjectFactory : IObjectFactory
    {
        private readonly IScriptingService _scriptingService;
        private static readonly Type observableObjectType = typeof(ObservableObject);
        /// <summary>
        /// Keys are Type.Name with no namespace, so two types both named Foo in different
        /// namespaces share one key.
        /// </summary>
        private readonly Dictionary<string, Type> _registeredTypes = new Dictionary<string, Type>();
        private readonly HashSet<Assembly> _registeredAssemblies = new HashSet<Assembly>();

        public ObjectFactory(IScriptingService scriptingService)
        {
            _scriptingService = scriptingService;
        }

        public T CreateObject<T>(string scriptableName) where T : ObservableObject, IScriptableObject
        {
            return CreateObject(typeof(T), scriptableName) as T;
        }

        public ObservableObject CreateObject(Type objectType, string scriptableName)
        {
            // This returns null when the type has no public parameterless constructor. In that
            // case none of the init steps below run, and null is returned.
            var instance = CreateObject(objectType);
            if (instance != null)
            {
                // The scriptable name is set, and Initialize and Validate run, all inside one
                // BeginInit/EndInit bracket.
                instance.BeginInit();

                var scriptableObject = instance as IScriptableObject;
                if (scriptableObject != null)
                {
                    scriptableObject.ScriptableName = scriptableName;
                }

                instance.Initialize();
                instance.Validate();

                instance.EndInit();

                if (instance.UndoRedoService != null)
                {
                    // The undo/redo action is recorded only after EndInit, and it holds the type
                    // and the name, not the instance itself.
                    instance.UndoRedoService.AddUndoRedoAction(new ObjectConstructionUndoRedoAction(objectType, scriptableName));
                }

            }
            return instance;
        }

        /// <summary>
        /// It just delegates to CreateObject.
        /// </summary>
        [Obsolete]
        public ObservableObject CreateUndoableObject(Type objectType, string scriptableName)
        {
            return CreateObject(objectType, scriptableName);
        }

        public virtual ObservableObject CreateObject(string typeName)
        {
            // An unknown name gives null. A known name creates the object without the init bracket
            // and without a scriptable name, and an enum's name throws from the type check.
            return _registeredTypes.ContainsKey(typeName) ? CreateObject(_registeredTypes[typeName]) : null;
        }


        public IEnumerable<Type> GetObjectTypes(Predicate<Type> predicate)
        {
            if (predicate == null)
            {
                throw new NullReferenceException("predicate");
            }
            // Where is lazy, so the predicate runs on each enumeration, against whatever is
            // registered at that moment.
            return _registeredTypes.Values.Where(concept => predicate(concept));
        }

        public void RegisterAssembly(Assembly assembly)
        {
            // Each assembly is scanned at most once, and later calls with it return at once.
            if (_registeredAssemblies.Contains(assembly)) return;
            _registeredAssemblies.Add(assembly);
            foreach (var type in assembly.GetTypes())
            {
                RegisterTypeInternal(type);
            }
        }

        public void RegisterType(Type type)
        {
            RegisterTypeInternal(type);
        }

        private static ObservableObject CreateObject(Type objectType)
        {
            // This check comes before Activator, so a type that isn't observable throws instead of
            // returning null.
            if (!observableObjectType.IsAssignableFrom(objectType))
            {
                throw new ArgumentException("this objectType is not compatible with ObservableObject base type.", "objectType");
            }
            try
            {
                return Activator.CreateInstance(objectType) as ObservableObject;
            }
            catch (MissingMethodException)
            {
                //this can happen when the concept is abstract.
            }
            return null;
        }

        private void RegisterTypeInternal(Type type)
        {
            //do NOT use generics here. line below:
            // observableObjectType.IsAssignableFrom(type) 
            // is NOT equivalent to
            // type is T (with T being an ObservableObject subclass)
            bool isObservableType = observableObjectType.IsAssignableFrom(type);
            if (type.IsPublic && !type.IsAbstract)
            {
                if (isObservableType || type.IsEnum)
                {
                    var typeName = type.Name;
                    // For a name that is already taken, the first type registered keeps it and
                    // later types are skipped without error.
                    if (!_registeredTypes.ContainsKey(typeName))
                    {
                        _registeredTypes.Add(typeName, type);
                        if (_scriptingService != null)
                        {
                            _scriptingService.AddWellKnownType(type);
                        }
                    }
                }
            }
        }
    }
}
