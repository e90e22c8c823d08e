// Stand-in for the DynamicGeometry figure library: the values its property grid shows (a property of a figure or a
// behaviour, read and set through reflection), the editors and editor factories that edit them, and the value
// providers that a property names through PropertyGridCustomValueProvider.
using System;
using System.Reflection;

namespace DynamicGeometry
{
    /// <summary>A value shown in the property grid.</summary>
    public interface IValueProvider
    {
        Type Type { get; }
        string DisplayName { get; }
        bool CanSetValue { get; }
        object Parent { get; }
        event Action ValueChanged;
        T GetValue<T>();
        void SetValue(object value);
        T GetAttribute<T>() where T : Attribute;
    }

    /// <summary>An editor of one value.</summary>
    public interface IValueEditor
    {
        IValueProvider Value { get; set; }
    }

    public class ValidationResult
    {
        public bool IsValid { get; set; }

        public object Value { get; set; }
    }

    /// <summary>A property of an object (its Parent), read and set through reflection.</summary>
    public class PropertyValue : IValueProvider
    {
        public PropertyValue()
        {
        }

        /// <summary>The property of that name of the object.</summary>
        public PropertyValue(string propertyName, object parent)
        {
            Parent = parent;
            Property = parent.GetType().GetProperty(propertyName);
        }

        public PropertyInfo Property { get; set; }

        public object Parent { get; set; }

        public string ScriptId => Property?.Name;

        public Type Type => Property?.PropertyType;

        public string DisplayName => GetAttribute<PropertyGridNameAttribute>()?.Name ?? Property?.Name;

        public bool CanSetValue => Property != null && Property.CanWrite;

        public event Action ValueChanged;

        public T GetValue<T>() => Property?.GetValue(Parent) is T value ? value : default(T);

        public void SetValue(object value)
        {
            Property.SetValue(Parent, value);
            ValueChanged?.Invoke();
        }

        public T GetAttribute<T>() where T : Attribute => Property?.GetCustomAttribute<T>();

        /// <summary>What tells values apart that one editor can edit together.</summary>
        public virtual string GetSignature() => ScriptId + CanSetValue + Type;
    }

    /// <summary>The value of a figure's style: values of the same style kind are edited together.</summary>
    public class StylePropertyValueProvider : PropertyValue
    {
        public override string GetSignature() => base.GetSignature() + (Parent != null ? StyleManager.GetStyleType(Parent.GetType())?.Name : null);
    }

    /// <summary>Makes editors of type TEditor for the values it supports.</summary>
    public class BaseValueEditorFactory<TEditor> where TEditor : IValueEditor, new()
    {
        public virtual bool SupportsValue(IValueProvider value) => value != null;

        public IValueEditor CreateEditor(IValueProvider value) => new TEditor { Value = value };
    }
}
