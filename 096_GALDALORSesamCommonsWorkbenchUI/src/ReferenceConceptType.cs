/*
 * Wraps a concept Type for display, giving its icon from the icon provider and its simple type
 * name. The typed Equals and GetHashCode both go by the wrapped Type.
 */
using System;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class ReferenceConceptType : IEquatable<ReferenceConceptType>
    {
        public ReferenceConceptType(Type type)
        {
            Type = type;
        }

        public System.Windows.Media.ImageSource Icon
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
            // Object-typed equality uses the base behavior; only the typed overload below compares
            // Type.
            return base.Equals(obj);
        }

        public bool Equals(ReferenceConceptType other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return other.Type == this.Type;
        }

        public override int GetHashCode()
        {
            // A null Type hashes to 0.
            return Type != null ? Type.GetHashCode() : 0;
        }
    }
}
