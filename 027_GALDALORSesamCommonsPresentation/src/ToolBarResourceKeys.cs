/*
 * Static set of template keys for toolbar items. Each is a ViewModelTemplateKey built once in the
 * static constructor from a toolbar type, so a resource dictionary can register one data template
 * per item kind.
 */
using System.Windows;


namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ToolBarResourceKeys
    {
        static ToolBarResourceKeys()
        {
            ButtonTemplateKey = new ViewModelTemplateKey(typeof(ToolBarButtonViewModel));
            ComboBoxTemplateKey = new ViewModelTemplateKey(typeof(ToolBarComboBoxViewModel));
            RadioButtonTemplateKey = new ViewModelTemplateKey(typeof(ToolBarRadioButtonViewModel));
            ToggleButtonTemplateKey = new ViewModelTemplateKey(typeof(ToolBarToggleButtonViewModel));
            SeparatorTemplateKey = new ViewModelTemplateKey(typeof(ToolBarSeparatorViewModel));
            // This key is built from the selector type rather than from an item view model type,
            // so it is distinct from the five item keys above.
            ItemTemplateSelectorKey = new ViewModelTemplateKey(typeof(ToolBarTemplateSelector));
        }

        public static ResourceKey ButtonTemplateKey
        {
            get;
            private set;
        }

        public static ResourceKey ComboBoxTemplateKey
        {
            get;
            private set;
        }


        public static ResourceKey ItemTemplateSelectorKey
        {
            get;
            private set;
        }

        public static ResourceKey RadioButtonTemplateKey
        {
            get;
            private set;
        }


        public static ResourceKey SeparatorTemplateKey
        {
            get;
            private set;
        }

        public static ResourceKey ToggleButtonTemplateKey
        {
            get;
            private set;
        }
    }
}
