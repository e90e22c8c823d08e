/*
 * Serves as the base for concepts that hold child concepts, and decides through CanAdd whether a
 * child type may be placed under this node. CanAdd runs its checks in a fixed order: workspace
 * types are refused, folders are accepted, then come per-type instance limits, same-type nesting
 * depth and the parent's single-child rule, and last the valid-child and required-parent
 * attributes. To find the concept whose rules apply, it walks up from this node past folder
 * layers. IsChildValid adds name and attachment checks before delegating to CanAdd, while the
 * interface Add relies on CanAdd alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Represents a concept of a structure hosting other Concepts.
    /// </summary>
    public abstract class CompositeConcept : Concept, ICompositeConcept
    {
        /// <summary>
        /// Folder concept type.
        /// Folder is the to avoid cluttering the top-level of the repository, by organizing Concepts via folders.
        /// </summary>
        protected static readonly Type FolderType = typeof (Folder);

        /// <summary>
        /// FilteringFolder concept type.
        /// FilteringFolder is the to avoid cluttering the top-level of the repository, by organizing Concepts via folders.
        /// </summary>
        protected static readonly Type FilteringFolderType = typeof (FilteringFolder);

        /// <summary>
        /// Any type assignable to this one is refused as a child by CanAdd, so workspaces cannot be
        /// nested under a composite.
        /// </summary>
        protected static readonly Type WorkspaceType = typeof (WorkspaceBase);

        /// <summary>
        /// Backing field for IsExpanded; written only through the setter so that change
        /// notification fires.
        /// </summary>
        private bool isExpanded;

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeConcept"/> class.
        /// </summary>
        protected CompositeConcept()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeConcept"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        protected CompositeConcept(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Keys passed to FormatLocalizedString under the CompositeConcept type to build the
        /// messages of the ConceptException thrown by CanAdd.
        /// </summary>
        private enum LocalizationKeys
        {
            InvalidInstanceCount,
            InvalidParent,
            InvalidCategory,
            InvalidHierarchyLevel,
        }

        /// <summary>
        /// Stays null until Children is first read.
        /// </summary>
        private RelationalList<Concept> children;

        /// <summary>
        /// List of child Concepts.
        /// </summary>
        [Scriptable(true, true)]
        [DataMember]
        [Browsable(false)]
        public RelationalList<Concept> Children
        {
            get
            {
                if (children == null)
                {
                    // The list is given this instance as owner and an expression naming the
                    // Children property.
                    children = new RelationalList<Concept>(this, () => Children);
                }
                return children;
            }
        }

        [DefaultValue(false)]
        [DataMember]
        [Browsable(false)]
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                // Returning early on an equal value means PropertyChanged is raised only for a
                // real change.
                if (isExpanded == value) return;
                isExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        /// <summary>
        /// Checks if the specified child type can be hosted by this Concept.
        /// </summary>
        /// <param name="childType">The child type to check for validity.</param>
        /// <param name="throwException">True to throw exception with attempts to add an invalid child.</param>
        /// <param name="includeMultiplicityCheck">False to leave the number of instances (ConceptMultiplicity) unchecked.</param>
        /// <returns>True if the specified child type can be hosted by this Concept.</returns>
        bool ICompositeConcept.CanAdd(Type childType, bool throwException)
        {
            // Forwards with includeMultiplicityCheck left at its default of true, so interface
            // callers always get the instance-count check.
            return CanAdd(childType, throwException);
        }

        public virtual bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            // A workspace type is rejected before any other rule, and without an exception even
            // when throwException is true.
            if (WorkspaceType.IsAssignableFrom(childType))
            {
                return false;
            }

            // Only the exact Folder type is accepted here; subclasses of Folder go through the
            // remaining checks.
            if (FolderType == childType)
            {
                return true;
            }

            var instanceCountAttribute = childType.GetAttribute<ConceptMultiplicityAttribute>();

            if (instanceCountAttribute != null && includeMultiplicityCheck)
            {
                var firstNonFolderAncestor = GetFirstNonFolderAncestor(true);
                var maximumNumberOfInstances = instanceCountAttribute.Maximum;
                var minimumNumberOfInstances = instanceCountAttribute.Minimum;
                // Counts existing concepts of exactly childType, then adds one for the instance
                // being added. For example, with Minimum 0 and Maximum 1 and one instance already
                // present, the count is 2, which exceeds 1, so the add is rejected.
                var numberOfInstancesAdded = (firstNonFolderAncestor?.FindAll(c => c.GetType() == childType).Count() ?? 0) + 1;
                if (numberOfInstancesAdded < minimumNumberOfInstances || numberOfInstancesAdded > maximumNumberOfInstances)
                {
                    if (throwException)
                    {
                        var exceptionString = this.FormatLocalizedString(typeof (CompositeConcept), LocalizationKeys.InvalidInstanceCount, GetType().Name, minimumNumberOfInstances, maximumNumberOfInstances, childType.Name);
                        throw new ConceptException(exceptionString);
                    }
                    return false;
                }
            }

            // The depth limit is read from this concept's own type, and it applies only when the
            // child is of that same exact type.
            var conceptHierarchyLevelAttribute = GetType().GetAttribute<ConceptHierarchyLevelAttribute>();

            if (conceptHierarchyLevelAttribute != null && GetType() == childType)
            {
                var currentNumberOfAncestors = CountAncestorsOfType(GetType());
                // For example, with Maximum 2 and two ancestors of this type already counted, 2 >=
                // 2 rejects a third level.
                if (currentNumberOfAncestors >= conceptHierarchyLevelAttribute.Maximum)
                {
                    if (throwException)
                    {
                        var exceptionString = this.FormatLocalizedString(typeof(CompositeConcept), LocalizationKeys.InvalidHierarchyLevel, GetType().Name, conceptHierarchyLevelAttribute.Maximum, childType.Name);
                        throw new ConceptException(exceptionString);
                    }
                    return false;
                }
            }

            // The walk starts at this node, so the result is this instance itself unless this is a
            // Folder. Passing false means a workspace is never returned.
            var firstNonFolderParent = GetFirstNonFolderAncestor(false);

            ValidConceptChildTypesAttribute validChildTypes = null;

            if (firstNonFolderParent != null)
            {
                validChildTypes = firstNonFolderParent.GetType().GetAttribute<ValidConceptChildTypesAttribute>();

                var childTypeInstanceCountAttribute = firstNonFolderParent.GetType().GetAttribute<OnlyOneChildOfTypeAttribute>();

                // The limit covers the declared child type and every type assignable to it. Any
                // existing match blocks the add, and the message reports a range of 0 to 1.
                if (childTypeInstanceCountAttribute != null && childTypeInstanceCountAttribute.ChildType.IsAssignableFrom(childType))
                {
                    // This cannot be null here, because firstNonFolderParent was non-null and the
                    // same walk with includeWorkspace true returns the same concept.
                    var firstNonFolderTopParent = GetFirstNonFolderAncestor(true);
                    var numberOfInstancesAdded = firstNonFolderTopParent.FindAll(c => childTypeInstanceCountAttribute.ChildType.IsInstanceOfType(c)).Count();
                    if (numberOfInstancesAdded > 0)
                    {
                        if (throwException)
                        {
                            var exceptionString = this.FormatLocalizedString(typeof(CompositeConcept), LocalizationKeys.InvalidInstanceCount, GetType().Name, 0, 1, childType.Name);
                            throw new ConceptException(exceptionString);
                        }
                        return false;
                    }
                }
            }

            var requiredParentAttribute = childType.GetAttribute<RequiredParentAttribute>();

            // The rules that follow are combined with OR, so passing any one of them allows the
            // child.
            var isOk = false;

            if (validChildTypes != null)
            {
                isOk |= validChildTypes.Types.Any(t => t.IsAssignableFrom(childType));
            }

            if (requiredParentAttribute != null)
            {
                // The required parent is met either by this instance or by the first non-folder
                // ancestor, including a workspace, found through HasAncestorOfType.
                isOk |= requiredParentAttribute.Types.Any(pt => pt.IsInstanceOfType(this));
                isOk |= HasAncestorOfType(requiredParentAttribute.Types);
            }

            if (validChildTypes == null && requiredParentAttribute == null)
            {
                // With neither attribute present, a child is allowed only when this node and all
                // its ancestors up to the workspace or the root are folders.
                isOk |= firstNonFolderParent == null;
            }

            if(!isOk)
            {
                if(throwException)
                {
                    var exceptionString = this.FormatLocalizedString(typeof(CompositeConcept), LocalizationKeys.InvalidParent, Name, childType.Name);
                    throw new ConceptException(exceptionString);
                }
            }

            return isOk;
        }

        /// <summary>
        /// Determines whether the specified concept is a valid child.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="throwException">If if set to <c>true</c> [throw exception].</param>
        /// <returns><c>true</c> if [is child valid] [the specified concept]; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">child</exception>
        /// <exception cref="System.InvalidOperationException">
        /// </exception>
        public bool IsChildValid(Concept child, bool throwException = true)
        {
            if (child == null) throw new ArgumentNullException("child");

            if (child.GetParent() != null)
            {
                if (throwException) throw new InvalidOperationException("The child is already attached to a concept parent.");
            }

            // Names are compared with string equality, which is case-sensitive, so "Item" and
            // "item" may coexist.
            if (Children.FirstOrDefault(c => c.Name == child.Name) != null)
            {
                if(throwException) throw new InvalidOperationException("The name of the child already exists.");
                return false;
            }

            if (Children.Contains(child) || child.GetParent() != null)
            {
                if (throwException) throw new InvalidOperationException("The specified child is already attached to this parent.");
                return false;
            }

            // Delegates the type rules to CanAdd with the same throwException flag, keeping the
            // multiplicity check enabled.
            return CanAdd(child.GetType(), throwException);
        }

        /// <summary>
        /// Suggests the concept name.
        /// </summary>
        /// <param name="childConceptType">Type of the child concept.</param>
        /// <returns>The newlySuggestedName.</returns>
        public string SuggestConceptName(Type childConceptType)
        {
            return GetConceptNameGenerator().GenerateConceptName(this, childConceptType);
        }

        public string SuggestConceptName(string newName)
        {
            return GetConceptNameGenerator().GenerateConceptName(this, newName);
        }

        /// <summary>
        /// Counts only ancestors whose type is exactly the given type; subclasses are not counted.
        /// </summary>
        public int CountAncestorsOfType(Type type)
        {
            return this.GetAncestors(true).Count(p => p.GetType() == type);
        }

        void ICompositeConcept.Add(IConcept concept)
        {
            // Uses CanAdd with throwing enabled, so a disallowed type raises a ConceptException. A
            // workspace type is skipped without an error. The name and attachment checks of
            // IsChildValid are not applied on this path.
            if (CanAdd(concept.GetType(), true))
            {
                Children.Add((Concept) concept);
            }
        }

        /// <summary>
        /// The base runs first, then each child is notified. A child that is itself a
        /// CompositeConcept repeats this for its own children, so the whole subtree is reached.
        /// </summary>
        protected override void OnDeserialized()
        {
            base.OnDeserialized();
            foreach (var child in Children)
            {
                ((IRelationalObject)child).OnDeserialized();
            }

        }

        /// <summary>
        /// A new generator is created on every call; no instance is cached.
        /// </summary>
        private static IConceptNameGenerator GetConceptNameGenerator()
        {
            return new ConceptNameGenerator();
        }
        
        private static bool IsFolder(Concept concept)
        {
            return FolderType.IsInstanceOfType(concept);
        }

        /// <summary>
        /// Climbs from this node through folder parents and stops at the first non-folder concept.
        /// If it reaches a workspace first, that workspace is returned only when includeWorkspace
        /// is true; otherwise the result is null, which also happens at a parentless root.
        /// </summary>
        private Concept GetFirstNonFolderAncestor(bool includeWorkspace)
        {
            CompositeConcept current = this;
            while (current != null && !(current is WorkspaceBase))
            {
                if (!IsFolder(current))
                {
                    return current;
                }
                current = current.GetParent();
            }
            if (includeWorkspace && current is WorkspaceBase)
            {
                return current;
            }
            return null;
        }

        /// <summary>
        /// Checks only the single concept found by GetFirstNonFolderAncestor(true), which may be
        /// this instance, against the given types; it does not scan the full ancestor chain.
        /// </summary>
        private bool HasAncestorOfType(IEnumerable<Type> validAncestorTypes)
        {
            var firstNonFolderAncestor = GetFirstNonFolderAncestor(true);
            var parentType = firstNonFolderAncestor?.GetType();
            return parentType != null && validAncestorTypes.Any(pt => pt.IsAssignableFrom(parentType));
        }
    }
}
