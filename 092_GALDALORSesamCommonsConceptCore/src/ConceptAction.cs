/*
 * Keeps a process-wide registry of named actions per concept type, each with an optional
 * canExecute check. The Register overloads wrap delegates in ConceptAction<TOwner> and add them to
 * a set kept per owner type. GetConceptActions walks a concept type's base classes up to Concept
 * and returns the registered actions from the root type downward. Equality uses only Name and
 * OwnerType, so registering the same key twice for one type keeps the first action.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public abstract class ConceptAction : IEquatable<ConceptAction>
    {
        /// <summary>
        /// Shared by all registrations and lookups; each owner type maps to a set whose equality
        /// comes from Name and OwnerType.
        /// </summary>
        private static readonly Dictionary<Type, HashSet<ConceptAction>> RegisteredConceptActions = new Dictionary<Type, HashSet<ConceptAction>>();

        /// <summary>
        /// Derived classes supply typed delegates; the base keeps them as Delegate so actions of
        /// different owner types fit in one collection.
        /// </summary>
        protected ConceptAction(string name, Type ownerType, Delegate action, Delegate canExecute, string group = "", bool showIcon = false, bool applyToMultipleConcepts = true, Type localizationType = null)
        {
            Name = name;
            OwnerType = ownerType;
            LocalizationType = localizationType;
            Action = action;
            CanExecute = canExecute;
            Group = group;
            ShowIcon = showIcon;
            ApplyToMultipleConcepts = applyToMultipleConcepts;
        }

        public Delegate Action { get; private set; }

        public Delegate CanExecute { get; private set; }

        public string Name { get; private set; }

        public Type LocalizationType { get; set; }

        public Type OwnerType { get; private set; }

        public string Group { get; private set; }

        public bool ShowIcon { get; private set; }

        public bool ApplyToMultipleConcepts { get; private set; }

        /// <summary>
        /// For Concept &lt;- A &lt;- B, the stack holds B, A and Concept, and they are returned in
        /// the order Concept, A, B. A type outside the Concept hierarchy yields nothing.
        /// </summary>
        public static IEnumerable<ConceptAction> GetConceptActions(Type conceptType)
        {
            // Get all base classes starting from the Concept level.
            var type = conceptType;
            var conceptRootType = typeof (Concept);
            var types = new Stack<Type>();
            // The walk stops at the first base type not assignable to Concept, such as object.
            while (type != null && conceptRootType.IsAssignableFrom(type))
            {
                types.Push(type);
                type = type.BaseType;
            }

            // Get all concept actions for types in the type hierarchy.
            return types
                .Where(t => RegisteredConceptActions.ContainsKey(t))
                .SelectMany(t => RegisteredConceptActions[t]);
        }

        public static void Register<TOwner>(object localizationKey, Action<TOwner> action, Func<TOwner, bool> canExecuteAction = null, bool applyToMultipleConcepts = true, object groupLocalizationKey = null, bool showIcon = true)
            where TOwner : Concept
        {
            // The owner type doubles as the localization type for this overload.
            Register(typeof(TOwner), localizationKey, action, canExecuteAction, applyToMultipleConcepts, groupLocalizationKey, showIcon);
        }

        /// <summary>
        /// Registers an action that is given the selected concepts with the one it runs on. The view runs it (and
        /// asks canExecute) for each selected concept, with that concept as the selection.
        /// </summary>
        public static void Register<TOwner>(object localizationKey, Action<TOwner, IEnumerable<Concept>> action, Func<TOwner, IEnumerable<Concept>, bool> canExecute = null, bool applyToMultipleConcepts = true, object groupLocalizationKey = null, bool showIcon = true, bool skipUndo = false, bool multipleSelection = false)
            where TOwner : Concept
        {
            // The action runs with a one-element selection holding the concept itself. A null
            // canExecute stays null, so no check delegate is stored.
            Register<TOwner>(
                localizationKey,
                x => action(x, new Concept[] { x }),
                canExecute == null ? null : x => canExecute(x, new Concept[] { x }),
                applyToMultipleConcepts,
                groupLocalizationKey,
                showIcon);
        }

        /// <summary>
        /// Gets or creates the action set for TOwner; a key present with a null set is given a new
        /// set.
        /// </summary>
        public static void Register<TOwner>(Type localizationType, object localizationKey, Action<TOwner> action, Func<TOwner, bool> canExecuteAction = null, bool applyToMultipleConcepts = true, object groupLocalizationKey = null, bool showIcon = true)
            where TOwner : Concept
        {
            var ownerType = typeof(TOwner);
            HashSet<ConceptAction> actions;
            if (RegisteredConceptActions.ContainsKey(ownerType))
            {
                actions = RegisteredConceptActions[ownerType];

                if (actions == null)
                {
                    actions = new HashSet<ConceptAction>();
                    RegisteredConceptActions[ownerType] = actions;
                }
            }
            else
            {
                actions = new HashSet<ConceptAction>();
                RegisteredConceptActions.Add(ownerType, actions);
            }

            // A null localizationKey throws here. A blank key adds nothing, though the empty set
            // for the type has already been created.
            var key = localizationKey.ToString();
            var group = groupLocalizationKey == null ? string.Empty : groupLocalizationKey.ToString();
            if (!string.IsNullOrWhiteSpace(key))
            {
                // HashSet.Add ignores an action whose name and owner type are already present, so
                // the first registration stays.
                actions.Add(new ConceptAction<TOwner>(key, action, canExecuteAction, group, showIcon, applyToMultipleConcepts, localizationType));
            }
        }

        public bool Equals(ConceptAction other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The delegates, group and flags are not compared, so two actions differing only in
            // those are equal.
            return other.Name == Name && other.OwnerType == OwnerType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The runtime types must match exactly before the name and owner comparison is
            // reached.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ConceptAction)obj);
        }

        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares, keeping hash codes consistent
            // with equality.
            return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (OwnerType != null ? OwnerType.GetHashCode() : 0);
        }
    }

    /// <summary>
    /// Fixes OwnerType to TOwner and types the action as Action&lt;TOwner&gt; and the check as
    /// Func&lt;TOwner, bool&gt;.
    /// </summary>
    public class ConceptAction<TOwner> : ConceptAction
    {
        public ConceptAction(string name, Action<TOwner> action, Func<TOwner, bool> canExecute, string group = "", bool showIcon = true, bool applyToMultipleConcepts = true, Type localizationType = null) : 
            base(name, typeof(TOwner), action, canExecute, group, showIcon, applyToMultipleConcepts, localizationType)
        {
        }
    }
}
