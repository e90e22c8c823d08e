/*
 * Wraps a Type and exposes its name and the icon that IconProvider gives for it. The typed Equals
 * and GetHashCode both follow the wrapped Type, so two wrappers of the same Type count as equal.
 */
using System;
using System.Windows.Media;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class ReferenceConceptType : IEquatable<ReferenceConceptType>
    {
        public ReferenceConceptType(Type type)
        {
            Type = type;
        }

        public ImageSource Icon
        {
            get { return IconProvider.GetConceptIcon(Type); }
        }

        public string Name
        {
            get { return Type.Name; }
        }

        public Type Type { get; private set; }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public bool Equals(ReferenceConceptType other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two wrappers of the same Type are equal, including when both wrap null.
            return other.Type == Type;
        }

        public override int GetHashCode()
        {
            // A null Type hashes to 0, which matches the typed Equals treating two null Types as
            // equal.
            if (Type == null)
            {
                return 0;
            }

            return Type.GetHashCode();
        }
    }
}
