// Stand-in for the DynamicGeometry figure library: the attributes by which its property grid shows a figure's or
// a behaviour's properties (visible, name, value range, editor, events, focus) and ties a style to a figure type.
using System;

namespace DynamicGeometry
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public class PropertyGridVisibleAttribute : Attribute
    {
        public PropertyGridVisibleAttribute(bool visible = true) => Visible = visible;

        public bool Visible { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PropertyGridNameAttribute : Attribute
    {
        public PropertyGridNameAttribute(string name) => Name = name;

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyGridFocusAttribute : Attribute
    {
    }

    /// <summary>Handles the named event of the property's editor with the named method.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class PropertyGridEventAttribute : Attribute
    {
        public PropertyGridEventAttribute(string eventName, string handlerName)
        {
            EventName = eventName;
            HandlerName = handlerName;
        }

        public string EventName { get; }

        public string HandlerName { get; }
    }

    /// <summary>The value provider type the property grid edits the property with.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyGridCustomValueProviderAttribute : Attribute
    {
        public PropertyGridCustomValueProviderAttribute(Type providerType) => ProviderType = providerType;

        public Type ProviderType { get; }
    }

    /// <summary>The range a number property takes.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DomainAttribute : Attribute
    {
        public DomainAttribute(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public double Minimum { get; }

        public double Maximum { get; }
    }

    /// <summary>The figure type a style is for.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class StyleForAttribute : Attribute
    {
        public StyleForAttribute(Type figureType) => FigureType = figureType;

        public Type FigureType { get; }
    }
}
