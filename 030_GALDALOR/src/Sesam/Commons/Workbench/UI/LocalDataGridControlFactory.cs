/*
 * Builds the WPF controls for the data grid cells that LocalDataGridCellDefinitionFactory defines.
 * Reference cells are shown in a ContentControl and edited in a ComboBox, and both use a data
 * template from the application resources. Number format cells are edited through
 * NumberFormatEditor, which receives the injected dialog and localization services. Multi-select
 * cells use MultiSelectComboBox. Text blocks and text boxes produced by the base factory get extra
 * behaviours added to them. Any other definition goes to the base factory.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Media;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Presentation.Controls;
using GALDALOR.Sesam.Commons.PresentationCore;
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class LocalDataGridControlFactory : DataGridControlFactory
    {
        private readonly IDialogService dialogService;
        private readonly ILocalizationService localizationService;
        private DataTemplate conceptSelectorTemplate;

        /// <summary>
        /// The template is looked up in the application resources on first use and then cached.
        /// While the resource is not found, the field stays null and every access tries the lookup
        /// again.
        /// </summary>
        private DataTemplate ConceptSelectorTemplate
        {
            get
            {
                return conceptSelectorTemplate ?? (conceptSelectorTemplate = Application.Current.TryFindResource("ConceptSelectorTemplate") as DataTemplate);
            }
        }

        public LocalDataGridControlFactory(IDialogService dialogService, ILocalizationService localizationService)
        {
            this.dialogService = dialogService;
            this.localizationService = localizationService;
        }

        protected override FrameworkElement CreateDisplayControlOverride(CellDefinition d)
        {
            var reference = d as ReferenceCellDefinition;
            if (reference != null)
            {
                return CreateConceptDisplayControl(reference);
            }

            return base.CreateDisplayControlOverride(d);
        }

        /// <summary>
        /// For a quantity cell, the converter that ApplyProperties set is replaced with a
        /// QuantityConverter for the cell's source type. The method does not return at that point,
        /// so a QuantityCellDefinition, being a text cell, still reaches the base factory, which
        /// builds the text box through CreateTextBox below.
        /// </summary>
        protected override FrameworkElement CreateEditControlOverride(CellDefinition d)
        {
            var quantity = d as QuantityCellDefinition;
            if (quantity != null)
            {
                quantity.Converter = new QuantityConverter { SourceType = quantity.SourceType };
            }

            var reference = d as ReferenceCellDefinition;
            if (reference != null)
            {
                return CreateConceptSelector(reference);
            }

            var numberFormat = d as NumberFormatCellDefinition;
            if (numberFormat != null)
            {
                return CreateNumberFormatEditor(numberFormat);
            }

            var multiSelect = d as MultiSelectCellDefinition;
            if (multiSelect != null)
            {
                return CreateMultipleSelectionComboBox(multiSelect);
            }

            return base.CreateEditControlOverride(d);
        }

        /// <summary>
        /// Both overloads pass the base control through CustomizeTextBlock. If the base returns
        /// something other than a TextBlock, the cast gives null and no customisation is applied.
        /// </summary>
        protected override FrameworkElement CreateTextBlockControl(CellDefinition d)
        {
            var control = base.CreateTextBlockControl(d);
            CustomizeTextBlock(d, control as TextBlock);
            return control;
        }

        protected override FrameworkElement CreateTextBlockControl(SelectorCellDefinition d)
        {
            var control = base.CreateTextBlockControl(d);
            CustomizeTextBlock(d, control as TextBlock);
            return control;
        }

        /// <summary>
        /// Each editing text box gets a key-down behaviour, and its own undo stack is turned off.
        /// </summary>
        protected override FrameworkElement CreateTextBox(TextCellDefinition d)
        {
            var textBox = (TextBox)base.CreateTextBox(d);
            Interaction.GetBehaviors(textBox).Add(new TextBoxKeyDownBehavior());
            textBox.IsUndoEnabled = false;
            return textBox;
        }

        private FrameworkElement CreateConceptDisplayControl(ReferenceCellDefinition rd)
        {
            var cc = new ContentControl
                     {
                         ContentTemplate = ConceptSelectorTemplate,
                         Margin = new Thickness(4, 0, 4, 0)
                     };
            cc.SetBinding(ContentControl.ContentProperty, CreateBinding(rd));
            return cc;
        }

        private void CustomizeTextBlock(CellDefinition d, TextBlock textBlock)
        {
            // Read-only values are shown in royal blue. Every text block, editable or not, gets
            // the mouse-enter behaviour.
            if (d.IsReadOnly && textBlock != null)
            {
                textBlock.Foreground = Brushes.RoyalBlue;
            }

            if (textBlock != null)
            {
                Interaction.GetBehaviors(textBlock).Add(new TextBlockMouseEnterBehavior());
            }
        }

        private FrameworkElement CreateConceptSelector(SelectorCellDefinition d)
        {
            var comboBox = new ComboBox { ItemTemplate = ConceptSelectorTemplate };
            // The cell's own converter, which is the reference converter for reference cells, is
            // wrapped so that it converts each item of the source list. The items are bound only
            // when an items-source property name was set from ItemsSourcePropertyAttribute.
            // Without one, the combo box has no items binding.
            var listConverter = new ListConverter<ReferenceViewModel>(d.Converter);
            if (d.ItemsSourceProperty != null)
            {
                comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(d.ItemsSourceProperty) { Converter = listConverter });
            }

            comboBox.SetBinding(Selector.SelectedItemProperty, CreateBinding(d));
            return comboBox;
        }

        private FrameworkElement CreateNumberFormatEditor(CellDefinition d)
        {
            var editor = new NumberFormatEditor(dialogService, localizationService);
            editor.SetBinding(NumberFormatEditor.TextProperty, CreateBinding(d));
            return editor;
        }

        private FrameworkElement CreateMultipleSelectionComboBox(MultiSelectCellDefinition d)
        {
            // ItemsSource is first set from the definition. If a property name is given, the
            // binding then replaces it. The selected items are bound two-way to the cell's path
            // with no converter.
            var comboBox = new MultiSelectComboBox { ItemsSource = d.ItemsSource };
            if (d.ItemsSourceProperty != null)
            {
                comboBox.SetBinding(MultiSelectComboBox.ItemsSourceProperty, new Binding(d.ItemsSourceProperty));
            }

            comboBox.SetBinding(MultiSelectComboBox.SelectedItemsProperty, new Binding(d.BindingPath) { Mode = BindingMode.TwoWay });
            return comboBox;
        }
    }
}
