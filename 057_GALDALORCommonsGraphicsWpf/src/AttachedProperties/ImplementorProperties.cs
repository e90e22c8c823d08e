/*
 * Stores a graphics Model on any WPF DependencyObject through an attached property, so visual
 * parts can carry their owning Model. Reading one that was never set returns null, the default
 * value.
 */
using System.Windows;
using GALDALOR.Commons.Graphics;

namespace GALDALOR.Commons.Graphics.Wpf.AttachedProperties
{
    public static class ImplementorProperties
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.RegisterAttached("Model", typeof (Model), typeof (DependencyObject),
                new PropertyMetadata());

        public static Model GetModel(this DependencyObject obj)
        {
            return (Model)obj.GetValue(ModelProperty);
        }

        public static void SetModel(this DependencyObject obj, Model value)
        {
            obj.SetValue(ModelProperty, value);
        }
    }
}
