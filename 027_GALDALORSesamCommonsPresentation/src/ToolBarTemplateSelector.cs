/*
 * Maps a toolbar item view model to one of five settable data templates by testing its type.
 * Anything else falls back to the base selector.
 */
using System.Windows;

using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ToolBarTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ButtonTemplate
        {
            get;
            set;
        }

        public DataTemplate ComboBoxTemplate
        {
            get;
            set;
        }


        public DataTemplate RadioButtonTemplate
        {
            get;
            set;
        }


        public DataTemplate SeparatorTemplate
        {
            get;
            set;
        }


        public DataTemplate ToggleButtonTemplate
        {
            get;
            set;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ToolBarSeparatorViewModel)
                return SeparatorTemplate;

            // Order matters: radio derives from toggle, which derives from button. Reversed, every
            // toggle and radio item would get ButtonTemplate.
            if (item is ToolBarRadioButtonViewModel)
                return RadioButtonTemplate;

            if (item is ToolBarToggleButtonViewModel)
                return ToggleButtonTemplate;

            if (item is ToolBarButtonViewModel)
                return ButtonTemplate;

            if (item is ToolBarComboBoxViewModel)
                return ComboBoxTemplate;

            return base.SelectTemplate(item, container);
        }
    }
}
