/*
 * Models a tree of composite concepts from which the user picks a parent. The constructor builds
 * the full tree once into AllChildren. Filter marks each node that can take a given concept type
 * and rebuilds Children so that only branches leading to a valid node remain. FindFirstValidParent
 * then walks that pruned tree depth first.
 */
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
    public class ParentViewModel : ObservableObject, IEquatable<ParentViewModel>
    {
        #region Fields

        private bool isExpanded;
        private bool isValidParent;
        private Concept validParent;

        #endregion

        #region Construction

        public ParentViewModel(CompositeConcept concept, Concept parent = null)
        {
            IsExpanded = true;
            Concept = concept;
            Children = new ObservableCollection<ParentViewModel>();
            // Only composite children become nodes, and every node receives the same parent
            // restriction.
            AllChildren = concept.Children.Where(c => c is CompositeConcept).Select(c => new ParentViewModel((CompositeConcept) c, parent)).ToList();
            validParent = parent;
        }

        #endregion

        #region IEquatable<ParentViewModel>

        public bool Equals(ParentViewModel other)
        {
            // Equality depends only on the wrapped concept.
            return Concept.Equals(other.Concept);
        }

        #endregion

        #region Properties

        public IEnumerable<ParentViewModel> AllChildren { get; private set; }

        public ObservableCollection<ParentViewModel> Children { get; private set; }

        public CompositeConcept Concept { get; private set; }

        public ImageSource Icon
        {
            get { return IconProvider.GetConceptIcon(Concept.GetType()); }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set { SetValue(ref isExpanded, value, () => IsExpanded); }
        }

        public bool IsValidParent
        {
            get { return isValidParent; }
            set { SetValue(ref isValidParent, value, () => IsValidParent); }
        }

        public Concept ValidParent
        {
            get { return validParent; }
            set { SetValue(ref validParent, value, () => ValidParent); }
        }

        #endregion

        #region Methods

        public void Filter(Type type)
        {
            IsValidParent = Concept.CanAdd(type);
            if (ValidParent != null)
            {
                // With a restriction in place, a node is valid only if the restricting concept is
                // among those GetAncestors(true) returns for it.
                IsValidParent = IsValidParent &&
                                Concept.GetAncestors(true).Contains(ValidParent);
            }
            Children.Clear();
            foreach (var child in AllChildren)
            {
                child.Filter(type);
                // A child stays visible if it is valid or still has visible descendants; e.g. an
                // invalid node holding one valid child is kept as the path to it.
                if (child.Children.Count > 0 || child.IsValidParent)
                {
                    Children.Add(child);
                }
            }
        }

        public ParentViewModel FindFirstValidParent()
        {
            // Pre-order search over the filtered Children: the node itself wins over its
            // descendants, and null means no valid parent was found after the last Filter.
            if (IsValidParent)
            {
                return this;
            }
            foreach (var child in Children)
            {
                var x = child.FindFirstValidParent();
                if (x != null)
                {
                    return x;
                }
            }
            return null;
        }

        #endregion
    }
}
