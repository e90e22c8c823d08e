using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Wrapper class for <see cref="CompositeConcept"/> elements.
    /// </summary>
    public class ParentViewModel : ObservableObject, IEquatable<ParentViewModel>
    {
        private bool isExpanded;
        private bool isValidParent;
        private Concept validParent;

        /// <summary>
        /// Only composite children become nodes; parent is passed down to every node to limit valid
        /// parents to its subtree.
        /// </summary>
        public ParentViewModel(CompositeConcept concept, Concept parent = null)
        {
            this.IsExpanded = true;
            this.Concept = concept;
            this.Children = new ObservableCollection<ParentViewModel>();
            this.AllChildren = concept.Children.Where(c => c is CompositeConcept)
                                  .Select(c => new ParentViewModel((CompositeConcept)c, parent)).ToList();
            this.validParent = parent;
        }

        /// <summary>
        /// Gets a list with all available <see cref="ParentViewModel"/> elements on this tree level.
        /// </summary>
        public IEnumerable<ParentViewModel> AllChildren { get; private set; }

        /// <summary>
        /// Gets the list of <see cref="ParentViewModel"/> elements on the tree level which was filtered by the specified <see cref="Type"/> for valid assignments.
        /// </summary>
        public ObservableCollection<ParentViewModel> Children { get; private set; }

        /// <summary>
        /// Gets the <see cref="CompositeConcept"/> for which the elements will be added.
        /// </summary>
        public CompositeConcept Concept { get; private set; }

        /// <summary>
        /// Gets the icon for the specified <see cref="Concept"/>
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return IconProvider.GetConceptIcon(this.Concept.GetType());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current <see cref="ParentViewModel"/> and it's <see cref="Children"/> are inflated.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            set
            {
                this.SetValue(ref this.isExpanded, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current <see cref="ParentViewModel"/> element is represented by the <see cref="Filter"/> method.
        /// </summary>
        public bool IsValidParent
        {
            get
            {
                return this.isValidParent;
            }

            set
            {
                this.SetValue(ref this.isValidParent, value);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="Concept"/> to which the valid <see cref="Concept"/> element shall be added to.
        /// </summary>
        public Concept ValidParent
        {
            get
            {
                return this.validParent;
            }

            set
            {
                this.SetValue(ref this.validParent, value);
            }
        }

        /// <summary>
        /// Checks if the specified <see cref="ParentViewModel"/> is equal to the current object.
        /// </summary>
        /// <param name="other">Object of type <see cref="ParentViewModel"/> with which the current instance shall be compared.</param>
        /// <returns>True, if both objects are equal. False otherwise. </returns>
        public bool Equals(ParentViewModel other)
        {
            return this.Concept.Equals(other.Concept);
        }

        /// <summary>
        /// Runs a filter over the <see cref="Children"/> to check which elements can hold the specified <see cref="Type"/> and routes it to their own <see cref="Filter"/> method to specify their own validity.
        /// Elements which are invalid, but have valid children will be represented in the tree, but will not be selectable.
        /// </summary>
        public void Filter(Type type)
        {
            // Check if this element is a valid parent:
            this.IsValidParent = this.Concept.CanAdd(type, false, true);
            if (this.ValidParent != null)
            {
                // With a restricting parent, a node is valid only if it is that parent or lies
                // beneath it, assuming GetAncestors(true) includes the node itself.
                this.IsValidParent = this.IsValidParent && this.Concept.GetAncestors(true).Contains(this.ValidParent);
            }

            // Revert back to a valid state:
            this.Children.Clear();

            // Apply the filters to our children and decide if they shall be represented in the tree:
            foreach (var c in this.AllChildren)
            {
                c.Filter(type);
                // A node stays in the tree when it is valid itself or has a visible descendant, so
                // invalid nodes can remain as non-selectable paths.
                if (c.Children.Count > 0 || c.IsValidParent)
                {
                    this.Children.Add(c);
                }
            }
        }

        /// <summary>
        /// Searches for the first available valid parent. This method shall run on an applied <see cref="Filter"/> set.
        /// Searches through the <see cref="Concept"/> tree starting at it's <see cref="Children"/> until it finds a valid node.
        /// </summary>
        /// <returns>A valid node if available. NULL otherwise.</returns>
        public ParentViewModel FindFirstValidParent()
        {
            // Depth-first pre-order over the filtered Children, so a valid node is preferred over
            // its descendants.
            if (this.IsValidParent)
            {
                return this;
            }

            foreach (var child in this.Children)
            {
                var res = child.FindFirstValidParent();
                if (res != null)
                {
                    return res;
                }
            }

            return null;
        }
    }
}
