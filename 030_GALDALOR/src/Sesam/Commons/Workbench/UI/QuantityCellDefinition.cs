/*
 * A text cell that records the quantity type for its converter.
 */
using System;
using QuantityTypes;
using PropertyTools.Wpf;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class QuantityCellDefinition : TextCellDefinition
    {
        public Type SourceType { get; set; }
    }
}
