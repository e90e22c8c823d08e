// Stand-in for the PropertyTools library (PropertyTools.Wpf.CellDefinition and its kinds): what a data grid's cell shows
// and edits (text, a choice from a list), as the newer grid classes describe their cells.
using System.Windows.Data;

namespace PropertyTools.Wpf
{
    public class CellDefinition
    {
        public IValueConverter Converter { get; set; }
    }

    public class TextCellDefinition : CellDefinition
    {
    }

    public class SelectorCellDefinition : CellDefinition
    {
        public string ItemsSourceProperty { get; set; }

        public string SelectedValuePath { get; set; }
    }
}
