/*
 * Wraps an optional Concept for display and exposes its icon, name and short path. With no concept
 * these give a null icon, an empty name and a null path. Equality and hash follow the wrapped
 * concept, so view models of the same concept are equal. ToString shows the concept's full path,
 * or "-" when there is no concept or no path.
 */
using System;
using System.Windows.Media;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class ReferenceViewModel : ObservableObject, IEquatable<ReferenceViewModel>
    {
        public ReferenceViewModel(Concept concept)
        {
            Concept = concept;
        }

        public Concept Concept { get; private set; }

        public ImageSource Icon
        {
            get { return Concept == null ? null : IconProvider.GetConceptIcon(Concept.GetType()); }
        }

        public string Name
        {
            get { return Concept == null ? string.Empty : Concept.Name; }
        }

        public string ShortConceptPath
        {
            get { return Concept == null ? null : Concept.GetShortConceptPath(); }
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Requires the exact type, so an instance of a derived class never equals a
            // ReferenceViewModel.
            if (other.GetType() != typeof(ReferenceViewModel))
            {
                return false;
            }

            return Equals((ReferenceViewModel)other);
        }

        public bool Equals(ReferenceViewModel other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Compares with Concept's == operator; two view models without a concept are equal.
            return other.Concept == Concept;
        }

        public override int GetHashCode()
        {
            // 0 for no concept matches Equals treating all empty view models as equal.
            return Concept == null ? 0 : Concept.GetHashCode();
        }

        public override string ToString()
        {
            // "-" is shown both for a missing concept and for a null path.
            return Concept?.GetConceptPath() ?? "-";
        }
    }
}
