/*
 * Wraps a concept Type for display in a list, exposing its icon from IconProvider and its short
 * Name, and compares wrappers by the wrapped Type so that separately created instances for the
 * same Type count as equal.
 */
using System;
using System.Windows.Media;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class ConceptTypeViewModel : IEquatable<ConceptTypeViewModel>
    {
        public ConceptTypeViewModel(Type t)
        {
            this.Type = t;
        }

        public ImageSource Icon
        {
            get
            {
                return IconProvider.GetConceptIcon(this.Type);
            }
        }

        public string Name
        {
            get
            {
                return this.Type.Name;
            }
        }

        public Type Type { get; private set; }

        public override bool Equals(object obj)
        {
            var type = obj as ConceptTypeViewModel;
            // The as cast gives null for null or for any other class, and both cases yield false.
            return type != null && this.Type == type.Type;
        }

        public bool Equals(ConceptTypeViewModel obj)
        {
            return this.Type == obj.Type;
        }

        public override int GetHashCode()
        {
            return this.Type.GetHashCode();
        }
    }
}
