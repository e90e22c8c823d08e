/*
 * Shows a parameter's symbol as content. LoadData reads the ParameterDescriptionAttribute of the
 * given property and sets Content to the parsed SymbolData, or to null when the Symbol is empty.
 * In design mode, a Tag change instead shows the tag's text and is kept from the base handling.
 */
using System.ComponentModel;
using System.Windows;
using System.Reflection;

namespace GALDALOR.NMCP.Common.MVVM
{
    public partial class Symbol : FieldBase
    {
        public Symbol()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                if (e.Property == TagProperty)
                {
                    // The template is dropped so the tag's text is shown as plain content.
                    ClearValue(ContentTemplateProperty);

                    Content = Tag.ToString();

                    return;
                }
            }

            base.OnPropertyChanged(e);
        }

        protected override void LoadData(object target, PropertyInfo propertyInfo)
        {
            // With no property, Content keeps whatever it had.
            if (propertyInfo != null)
            {
                ParameterDescriptionAttribute parameterDescription = ReflectionHelper.GetAttribute<ParameterDescriptionAttribute>(propertyInfo);

                // Without the attribute Content is left unchanged; an empty Symbol clears
                // it.
                if (parameterDescription != null)
                {
                    if (!string.IsNullOrEmpty(parameterDescription.Symbol))
                    {
                        this.Content = GenerateSymbol(parameterDescription.Symbol);
                    }
                    else
                    {
                        this.Content = null;
                    }
                }
            }
        }

        private SymbolData GenerateSymbol(string symbolString)
        {
            // The string is parsed on each load.
            return SymbolData.Parse(symbolString);
        }
    }
}
