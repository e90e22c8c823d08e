/*
 * Presents a Concept to selection controls, exposing its icon, name and short path. Two view
 * models are equal when they wrap the very same concept instance, which lets a converted selected
 * value match an entry in a converted items list. Every member handles a null concept.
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
            get
            {
                return this.Concept == null ? null : IconProvider.GetConceptIcon(this.Concept.GetType());
            }
        }

        public string Name
        {
            get
            {
                // A null concept shows as an empty name, while ShortConceptPath returns null.
                if (this.Concept == null)
                {
                    return String.Empty;
                }
                return this.Concept.Name;
            }
        }

        public string ShortConceptPath
        {
            get
            {
                if (this.Concept == null)
                {
                    return null;
                }
                return this.Concept.GetShortConceptPath();
            }
        }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Requires an exact type match, so a subclass instance never equals a
            // ReferenceViewModel through this overload.
            if (other.GetType() != typeof(ReferenceViewModel))
            {
                return false;
            }
            return Equals((ReferenceViewModel)other);
        }

        public bool Equals(ReferenceViewModel other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Uses reference identity, not Concept.Equals; two view models that both have null
            // concepts are equal.
            return ReferenceEquals(other.Concept, this.Concept);
        }

        public override int GetHashCode()
        {
            if (this.Concept == null)
            {
                return 0;
            }
            // The same concept instance always gives the same hash, which agrees with the identity
            // equality above.
            return this.Concept.GetHashCode();
        }

        /// <summary>
        /// Shows the full concept path rather than the short one; with no concept it falls back to
        /// the base implementation.
        /// </summary>
        public override string ToString()
        {
            if (this.Concept != null)
            {
                return this.Concept.GetConceptPath();
            }
            return base.ToString();
        }
    }
}
