/*
 * Adds a multi-edit flag and the column's value type to a grid column definition.
 */
using System;
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class LocalColumnDefinition : ColumnDefinition
    {
        public bool IsMultiEditable { get; set; }

        public Type PropertyType { get; set; }
    }
}
