using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using GALDALOR.Commons.ModelCore;

    /// <summary>
    ///     Simple implementation of the <see cref="IObjectFactory"/> interface.
    /// </summary>
    public class ObjectFactory : IObjectFactory
    {
        private readonly List<Type> knownTypes = new List<Type>();

        private readonly HashSet<string> activeFeatures = new HashSet<string>();

        /// <summary>
        ///     Determines whether a type is creatable or not.
        /// </summary>
        /// <param name="type">Type to be checked.</param>
        /// <returns>Returns <c>true</c> if creatable, otherwise <c>false</c>.</returns>
        public bool CanCreate(Type type)
        {
            // Only attributes declared on the type itself count, because inherit is false.
            var featureAttributes = type.GetCustomAttributes(typeof(FeatureAttribute), false).ToArray();
            if (!featureAttributes.Any())
            {
                // Types without a feature attribute can always be created.
                return true;
            }

            // One active feature among the type's attributes is enough.
            return featureAttributes.Cast<FeatureAttribute>().Any(f => this.activeFeatures.Contains(f.Name));
        }

        public T CreateObject<T>(IConcept parent, string name) where T : IConcept
        {
            return (T)this.CreateObject(typeof(T), parent, name);
        }

        public virtual IConcept CreateObject(Type type, IConcept parent, string name)
        {
            if (!this.CanCreate(type))
            {
                throw new NotSupportedException("Type " + type.Name +" can not be created.");
            }

            IConcept result;
            try
            {
                // Requires a constructor that takes the parent and the name.
                result = (IConcept)Activator.CreateInstance(type, parent, name);
            }
            catch (TargetInvocationException tex)
            {
                // Rethrows the constructor's own exception; its original stack trace is lost.
                throw tex.InnerException;
            }

            var validatableObject = result as ValidatableObject;
            if (validatableObject != null)
            {
                // Validated right away so a new object starts in a consistent state.
                validatableObject.Validate();
            }
            
            return result;
        }

        /// <summary>
        ///     Gets the types that can be created in the current model context.
        /// </summary>
        /// <returns>An enumeration of concepts types supported by the current model context.</returns>
        public IEnumerable<Type> GetObjectTypes()
        {
            // Filtered lazily, so the result changes as features are activated or deactivated.
            return this.knownTypes.Where(this.CanCreate);
        }

        /// <summary>
        ///     Registers all public not abstract types deriving from <see cref="IConcept"/> in the
        ///     specified assembly.
        /// </summary>
        /// <param name="assembly">Assembly for which types should be registered.</param>
        public void RegisterAssembly(Assembly assembly)
        {
            // GetTypes throws ReflectionTypeLoadException if any type in the assembly fails to
            // load.
            foreach (var type in assembly.GetTypes().Where(type => typeof(IConcept).IsAssignableFrom(type)))
            {
                // Skips abstract and non-public types, and duplicates, so a repeated registration
                // is harmless.
                if (!(type.IsAbstract || !type.IsPublic || this.knownTypes.Contains(type)))
                {
                    this.knownTypes.Add(type);
                }
            }
        }

        public void ActivateFeature(string featureName)
        {
            if (!this.activeFeatures.Contains(featureName))
            {
                this.activeFeatures.Add(featureName);
            }
        }

        public void DeactivateFeature(string featureName)
        {
            if (this.activeFeatures.Contains(featureName))
            {
                this.activeFeatures.Remove(featureName);
            }
        }

        public IEnumerable<string> GetActiveFeatures()
        {
            // Returns the live set, so later activations show up through this enumeration.
            return this.activeFeatures;
        }
    }
}
