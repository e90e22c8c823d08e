/*
 * Builds one browser tree node per concept and keeps it in step with the workspace through three
 * event aggregator subscriptions. A property change for its own concept refreshes Name and is
 * passed to every extender; an added concept is inserted among the child nodes at its index in the
 * model; a detaching object is deselected, cleaned up and removed. Child nodes are created through
 * the browser's factory only when Children is first read. The browser and the scripting
 * environment come from the root WorkspaceViewModel, reached by walking Parent. Removed nodes need
 * Cleanup, which drops the subscriptions of the node and of every node below it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Media;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// A node of the browser tree: a concept with its child nodes, selection, expansion, rename mode and the
    /// extenders registered for its type.
    /// </summary>
    public class ConceptViewModel : ObservableObject
    {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Tokens returned by Subscribe, kept so that Cleanup can hand each one back to
        /// Unsubscribe.
        /// </summary>
        private readonly List<SubscriptionToken> subscriptions = new List<SubscriptionToken>();
        /// <summary>
        /// Null until Children is first read; the message handlers test for null so that no nodes
        /// are built for parts of the tree nobody has asked for.
        /// </summary>
        private ObservableCollection<ConceptViewModel> children;
        /// <summary>
        /// An empty array until SetExtenders runs, so HandlePropertyChanged loops over nothing
        /// before then.
        /// </summary>
        private IList<ConceptViewModelExtender> extenders = new ConceptViewModelExtender[0];
        private bool isExpanded;
        private bool isInRenameMode;
        private bool isSelected;
        private bool isVisible = true;

        public ConceptViewModel(Concept concept, IEventAggregator eventAggregator)
            : this(null, concept, eventAggregator)
        {
        }

        public ConceptViewModel(ConceptViewModel parent, Concept concept, IEventAggregator eventAggregator)
        {
            Parent = parent;
            Concept = concept;
            this.eventAggregator = eventAggregator;
            // With no aggregator nothing is subscribed; subscriptions stays empty, so Cleanup
            // never calls the null aggregator.
            if (eventAggregator != null)
            {
                subscriptions.Add(eventAggregator.Subscribe<PropertyChangedMessage>(HandlePropertyChanged));
                subscriptions.Add(eventAggregator.Subscribe<ConceptAddedMessage>(HandleConceptAdded));
                subscriptions.Add(eventAggregator.Subscribe<WorkspaceObjectDetachingMessage>(HandleDetaching));
            }
        }

        public Concept Concept { get; private set; }

        public ConceptViewModel Parent { get; private set; }

        /// <summary>Gets the browser that shows this node (through the root node).</summary>
        public virtual BrowserViewModel BrowserViewModel
        {
            // Non-root nodes ask their parent, recursively; WorkspaceViewModel overrides this to
            // return its own browser, and a chain that never reaches one yields null.
            get { return Parent == null ? null : Parent.BrowserViewModel; }
        }

        /// <summary>Gets the child nodes; they are made by the browser's factory when first asked for.</summary>
        public ObservableCollection<ConceptViewModel> Children
        {
            get
            {
                // Built once; after that the collection changes only through HandleConceptAdded
                // and HandleDetaching.
                if (children == null)
                {
                    children = new ObservableCollection<ConceptViewModel>();
                    var composite = Concept as CompositeConcept;
                    // If the browser is null on the first read, the empty collection is still
                    // cached and is not filled later.
                    if (composite != null && BrowserViewModel != null)
                    {
                        foreach (var child in composite.Children)
                        {
                            children.Add(BrowserViewModel.BrowserViewFactory.CreateConceptViewModel(this, child));
                        }
                    }
                }

                return children;
            }
        }

        public IEnumerable<ConceptViewModelExtender> Extenders
        {
            get { return extenders; }
        }

        public ImageSource Icon
        {
            // Looked up by the concept's runtime type, so subclasses can have icons of their own.
            get { return IconProvider.GetConceptIcon(Concept.GetType()); }
        }

        public string Name
        {
            get { return Concept.Name; }
            set
            {
                // Rename mode ends even when the value is unchanged.
                IsInRenameMode = false;
                if (value != Concept.Name)
                {
                    // The rename goes through the root's scripting environment; the Name
                    // notification is not raised here but when a "Name" PropertyChangedMessage
                    // arrives for this concept.
                    Root.ScriptingEnvironment.Rename(Concept, value);
                }
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set { SetValue(ref isExpanded, value, () => IsExpanded); }
        }

        public bool IsInRenameMode
        {
            get { return isInRenameMode; }
            set { SetValue(ref isInRenameMode, value, () => IsInRenameMode); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The browser is told only when SetValue returns true, so setting the same value
                // twice reports one change.
                if (SetValue(ref isSelected, value, () => IsSelected) && BrowserViewModel != null)
                {
                    BrowserViewModel.SelectionChanged();
                }
            }
        }

        /// <summary>Gets a value telling whether the node passes the browser's filter.</summary>
        public bool IsVisible
        {
            get { return isVisible; }
            private set { SetValue(ref isVisible, value, () => IsVisible); }
        }

        public bool HasPhysicalDirectory
        {
            // Directory.Exists returns false for a null path as well as for a missing directory.
            get { return Directory.Exists(PhysicalDirectory); }
        }

        public string PhysicalDirectory
        {
            get { return Concept.GetPhysicalPath(); }
        }

        private WorkspaceViewModel Root
        {
            // A node is its own root only when it is a WorkspaceViewModel; every other node takes
            // its parent's root.
            get { return this as WorkspaceViewModel ?? Parent.Root; }
        }

        public bool CanAdd(Type type)
        {
            var composite = Concept as CompositeConcept;
            return composite != null && composite.CanAdd(type);
        }

        public bool CanRename()
        {
            return !IsInRenameMode && Concept.CanRename();
        }

        public void Rename()
        {
            IsInRenameMode = true;
        }

        /// <summary>Expands every ancestor, so that this node shows in the tree.</summary>
        public void ExpandParents()
        {
            // Starts at Parent, so the node itself keeps its expansion state.
            for (var parent = Parent; parent != null; parent = parent.Parent)
            {
                parent.IsExpanded = true;
            }
        }

        /// <summary>Enumerates the nodes below this one, depth first, with this node first when asked.</summary>
        public IEnumerable<ConceptViewModel> EnumerateChildren(bool includeSelf = false)
        {
            if (includeSelf)
            {
                yield return this;
            }

            // Reading Children builds each child's nodes, so enumerating from the root creates the
            // whole tree.
            foreach (var child in Children)
            {
                foreach (var node in child.EnumerateChildren(true))
                {
                    yield return node;
                }
            }
        }

        /// <summary>Finds this node or the first node below it that matches.</summary>
        public ConceptViewModel Find(Func<ConceptViewModel, bool> predicate)
        {
            // Returns null when nothing matches; the first match in depth-first order wins, the
            // parent before its children.
            return EnumerateChildren(true).FirstOrDefault(predicate);
        }

        public void SetExtenders(IEnumerable<ConceptViewModelExtender> conceptViewModelExtenders)
        {
            // ToList takes a copy, so later changes to the passed sequence don't reach this node.
            extenders = conceptViewModelExtenders.ToList();
            RaisePropertyChanged(() => Extenders);
        }

        /// <summary>Stops listening to the workspace, for this node and all below it.</summary>
        public void Cleanup()
        {
            if (children != null)
            {
                // Children go first; only nodes that were built have subscriptions to drop.
                children.ForEach(c => c.Cleanup());
            }

            subscriptions.ForEach(s => eventAggregator.Unsubscribe(s));
            // Clearing makes a second Cleanup call do nothing.
            subscriptions.Clear();
        }

        /// <summary>Shows the node when its name holds the filter text or a node below it does; returns whether it shows.</summary>
        internal bool ApplyFilter(string filter)
        {
            var anyChildVisible = false;
            foreach (var child in Children)
            {
                // Using |= rather than || makes every child run ApplyFilter, so the visibility of
                // the whole subtree is refreshed.
                anyChildVisible |= child.ApplyFilter(filter);
            }

            // Example: with the filter "ab", a node named "Slab" matches at index 2 and shows. Its
            // ancestors show too, through anyChildVisible. A null name counts as empty, and the
            // empty filter is already handled by the first test.
            IsVisible = string.IsNullOrEmpty(filter) || anyChildVisible
                        || (Concept.Name ?? string.Empty).IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;
            return IsVisible;
        }

        private void HandlePropertyChanged(PropertyChangedMessage message)
        {
            // Every node receives every message, so each node keeps only those whose source is its
            // own concept, compared by reference.
            if (message.Source != Concept)
            {
                return;
            }

            if (message.Arguments.PropertyName == "Name")
            {
                RaisePropertyChanged(() => Name);
            }

            foreach (var extender in extenders)
            {
                extender.HandleConceptPropertyChanged(message);
            }
        }

        private void HandleConceptAdded(ConceptAddedMessage message)
        {
            var concept = message.Concept as Concept;
            // Skipped when the child nodes are not built yet (they are read from the model when
            // they are), when the parent is another concept, or when a node for the concept
            // already exists, which prevents duplicates.
            if (children == null || concept == null || concept.GetParent() != Concept || children.Any(c => c.Concept == concept))
            {
                return;
            }

            var index = ((CompositeConcept)Concept).Children.IndexOf(concept);
            var node = BrowserViewModel.BrowserViewFactory.CreateConceptViewModel(this, concept);
            // The model index is clamped into range: -1 gives 0, and an index of 5 with 3 nodes
            // gives 3, the end.
            children.Insert(Math.Min(Math.Max(index, 0), children.Count), node);
        }

        private void HandleDetaching(WorkspaceObjectDetachingMessage message)
        {
            // Only direct children are searched; deeper nodes are removed by their own parent
            // node, which has its own subscription.
            var node = children == null ? null : children.FirstOrDefault(c => c.Concept == message.WorkspaceObject);
            if (node != null)
            {
                // Deselected first, while the node still has its parent, so the browser is told of
                // the selection change before the node leaves the tree.
                node.IsSelected = false;
                node.Cleanup();
                children.Remove(node);
            }
        }
    }
}
