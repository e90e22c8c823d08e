/*
 * Chooses a column-header template from column metadata, testing color-plottable before
 * profile-plottable, so a column that is both gets the color template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.RuleInprocService.MetaData;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.View
{
    public class ImportHeaderDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ColorPlottableColumnHeader { get; set; }
        public DataTemplate ProfilePlottableColumnHeader { get; set; }
        public DataTemplate NotPlottableColumnHeader { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not IColumnMetaData, including null, throws ArgumentException; for
            // null the type part of the message is empty.
            if(!(item is IColumnMetaData cmd))
                throw new ArgumentException("Expected type is IColumnMetaData, while got " + item?.GetType());

            if (cmd.IsColorPlottable)
                return ColorPlottableColumnHeader;

            if (cmd.IsProfilePlottable)
                return ProfilePlottableColumnHeader;

            return NotPlottableColumnHeader;
        }

    }
}
