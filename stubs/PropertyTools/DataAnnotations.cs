// Stand-in for the PropertyTools library (PropertyTools.DataAnnotations): the property-grid attributes the concept core
// puts on its properties; they only carry their values for a property grid to read.
using System;

namespace PropertyTools.DataAnnotations
{
    public enum HeaderPlacement
    {
        Left,
        Above,
        Hidden,
        Collapsed
    }

    [AttributeUsage(AttributeTargets.All)]
    public class BrowsableAttribute : Attribute
    {
        public BrowsableAttribute(bool browsable)
        {
            Browsable = browsable;
        }

        public bool Browsable { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ReadOnlyAttribute : Attribute
    {
        public ReadOnlyAttribute(bool isReadOnly)
        {
            IsReadOnly = isReadOnly;
        }

        public bool IsReadOnly { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ItemsSourcePropertyAttribute : Attribute
    {
        public ItemsSourcePropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SelectedValuePathAttribute : Attribute
    {
        public SelectedValuePathAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class FormatStringAttribute : Attribute
    {
        public FormatStringAttribute(string formatString)
        {
            FormatString = formatString;
        }

        public string FormatString { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class HeaderPlacementAttribute : Attribute
    {
        public HeaderPlacementAttribute(HeaderPlacement headerPlacement)
        {
            HeaderPlacement = headerPlacement;
        }

        public HeaderPlacement HeaderPlacement { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class HeightAttribute : Attribute
    {
        public HeightAttribute(double height)
        {
            Height = height;
        }

        public double Height { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class FillTabAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OptionalAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class InputFilePathAttribute : Attribute
    {
        public InputFilePathAttribute()
        {
        }

        public InputFilePathAttribute(string defaultExtension, string filter)
        {
            DefaultExtension = defaultExtension;
            Filter = filter;
        }

        public string DefaultExtension { get; }

        public string Filter { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OutputFilePathAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ListAttribute : Attribute
    {
        public ListAttribute(bool canAdd, bool canRemove)
        {
            CanAdd = canAdd;
            CanRemove = canRemove;
        }

        public bool CanAdd { get; }

        public bool CanRemove { get; }
    }

    /// <summary>The property's text is written to the source at each keystroke, not when the editor loses focus.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AutoUpdateTextAttribute : Attribute
    {
    }

    /// <summary>The property is shown as a comment (its value as read-only text) in the grid.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CommentAttribute : Attribute
    {
    }

    /// <summary>The value must be larger than or equal to the given limit.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LargerOrEqualToAttribute : System.ComponentModel.DataAnnotations.ValidationAttribute
    {
        public LargerOrEqualToAttribute(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public override bool IsValid(object value)
        {
            return value == null || Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture) >= Value;
        }
    }
}
