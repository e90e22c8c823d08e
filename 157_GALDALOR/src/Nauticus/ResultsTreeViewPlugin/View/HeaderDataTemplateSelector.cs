/*
 * Chooses a column header template from the column metadata: colour-plottable columns get
 * ColorPlottableColumnHeader even if also profile-plottable, then profile-plottable ones get
 * ProfilePlottableColumnHeader, and the rest NotPlottableColumnHeader.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.View
{
    public class HeaderDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ColorPlottableColumnHeader { get; set; }
        public DataTemplate ProfilePlottableColumnHeader { get; set; }
        public DataTemplate NotPlottableColumnHeader { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var type = item as IColumnMetaData;
            // Any item that is not IColumnMetaData, null included, throws instead of falling back
            // to a default template.
            if (type == null)
                throw new ArgumentException("Expected type is IColumnMetaData, while got " + item?.GetType());

            if (type.IsColorPlottable)
                return ColorPlottableColumnHeader;
            return type.IsProfilePlottable ? ProfilePlottableColumnHeader : NotPlottableColumnHeader;
        }
    }
}
