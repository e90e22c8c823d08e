/*
 * Hosts one editor field in WPF and feeds it a property of its DataContext whose name is given in
 * Tag. The static constructor registers attached properties, two of which inherit down the element
 * tree, and gives the control a default margin of 2 with no keyboard focus of its own. When
 * DataContext or Tag changes, the named property is found by reflection and handed to the virtual
 * LoadData, either at once or on the next Loaded event. GetUnitName asks the inherited
 * CalculationContext first and falls back to the property type's input unit.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.NMCP.Common.MVVM
{
    public class FieldBase : UserControl
    {
        public static readonly DependencyProperty CalculationContextProperty;
        internal static readonly DependencyProperty ScopeNameProperty;
        public static readonly DependencyProperty ValidationScopeProperty;

        static FieldBase()
        {
            // The Inherits option lets one value set on a container reach every FieldBase below
            // it, so fields do not each need their own context or scope.
            CalculationContextProperty = DependencyProperty.RegisterAttached("CalculationContext", typeof(CalculationContext), 
                typeof(FieldBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
            // Not registered with Inherits, so it applies only to the element it is set on.
            ScopeNameProperty = DependencyProperty.RegisterAttached("ScopeName", typeof(string), typeof(FieldBase), new FrameworkPropertyMetadata(null));
            ValidationScopeProperty = DependencyProperty.RegisterAttached("ValidationScope", typeof(ValidationScope), 
                typeof(FieldBase), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
            MarginProperty.OverrideMetadata(typeof(FieldBase), new FrameworkPropertyMetadata(new Thickness(2)));
            FocusableProperty.OverrideMetadata(typeof(FieldBase), new FrameworkPropertyMetadata(false));
        }
 
        internal CalculationContext CalculationContext
        {
            get { return (CalculationContext)GetValue(CalculationContextProperty); }
            set { SetValue(CalculationContextProperty, value); }
        }

        internal ValidationScope ValidationScope
        {
            get { return (ValidationScope)GetValue(ValidationScopeProperty); }
            set { SetValue(ValidationScopeProperty, value); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // In the designer no binding runs, so Tag is shown as the content in place of the
            // field.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                Content = Tag;
                return;
            }
            if (e.Property==DataContextProperty||e.Property==TagProperty)
            {
                object target = DataContext;
                string p = Tag as string;
                // A null DataContext does nothing, and a field loaded earlier keeps what it
                // showed.
                if (target != null)
                {
                    PropertyInfo pi = null;
                    if (!string.IsNullOrEmpty(p))
                    {
                        // pi stays null when Tag is empty or not a string, and GetProperty gives
                        // null when the type has no public property of that name, so LoadData must
                        // accept a null PropertyInfo.
                        pi = target.GetType().GetProperty(p);
                    }
                    if (IsLoaded)
                    {
                        LoadData(target, pi);
                    }
                    else
                    {
                        // The one-shot handler keeps the target and pi from the time of the
                        // change. Each change before loading queues its own handler, so a
                        // DataContext change and a Tag change both lead to LoadData on Loaded.
                        RoutedEventHandler eh = null;
                        eh = (s, a) =>
                        {
                            LoadData(target, pi);
                            Loaded -= eh;
                        };
                        Loaded += eh;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing here; subclasses build their editor from target and propertyInfo.
        /// </summary>
        protected virtual void LoadData(object target, PropertyInfo propertyInfo)
        {
        }

        /// <summary>
        /// Returns an empty string when there is no context and the type has no input unit.
        /// </summary>
        protected string GetUnitName(Type propertyType)
        {
            if (CalculationContext != null)
            {
                return CalculationContext.GetUnitName(propertyType);
            }
            Brix.Units.Quantity quantity = ReflectionHelper.GetInputUnit(propertyType);
            if (quantity != null)
            {
                return quantity.GetDisplayUnitName(); 
            }
            return String.Empty;
        }
    }
}
