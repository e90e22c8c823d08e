/*
 * Wraps a concept Type for display in a list, giving its name and an icon from IconProvider. Two
 * wrappers count as equal whenever they hold the same Type, so a newly built wrapper matches one
 * that is already selected.
 */
using System;
using System.Windows.Media;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class ConceptTypeViewModel : IEquatable<ConceptTypeViewModel>
    {
        #region Construction
        public ConceptTypeViewModel(Type t)
        {
            Type = t;
        }
        #endregion

        #region IEquatable<ConceptTypeViewModel>
        /// <summary>
        /// Same if same concept type
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ConceptTypeViewModel;
            // The as-cast yields null for other types and for null, so both compare unequal.
            return other != null && Type == other.Type;
        }

        public bool Equals(ConceptTypeViewModel obj)
        {
            return obj != null && Type == obj.Type;
        }

        /// <summary>
        /// The hash code is derived from the concept type.
        /// </summary>
        public override int GetHashCode()
        {
            // Consistent with Equals: equal wrappers share a Type and therefore a hash code.
            return Type.GetHashCode();
        }
        #endregion
        #region Properties

        public ImageSource Icon
        {
            get { return IconProvider.GetConceptIcon(Type); }
        }

        public string Name
        {
            get { return Type.Name; }
        }

        public Type Type { get; private set; }

        #endregion
    }
}
