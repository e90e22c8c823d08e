using System;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Whether a path property may be edited along the path's first and second axis.
    /// </summary>
    public enum Constraint
    {
        Disabled,
        Enabled
    }

    /// <summary>
    /// The unit an offset length property of a path is given in.
    /// </summary>
    public enum AttributeLengthIs
    {
        Meters,
        Millimeters
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PathConstraintAttribute : Attribute
    {
        public PathConstraintAttribute(Constraint first, Constraint second)
        {
            First = first;
            Second = second;
        }

        public Constraint First { get; }

        public Constraint Second { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OffsetPathLengthAttrAttribute : Attribute
    {
        public OffsetPathLengthAttrAttribute(AttributeLengthIs unit)
        {
            Unit = unit;
        }

        public AttributeLengthIs Unit { get; }
    }

    /// <summary>
    /// The value a path property has in a new path.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DefaultAttribute : Attribute
    {
        public DefaultAttribute(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
