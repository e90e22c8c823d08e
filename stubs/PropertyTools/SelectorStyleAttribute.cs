// Stand-in for the PropertyTools library (PropertyTools.DataAnnotations): how a property grid shows an enum or list
// selection; the attribute only carries the style for a property grid to read.
using System;

namespace PropertyTools.DataAnnotations
{
    public enum SelectorStyle
    {
        Auto,
        RadioButtons,
        ComboBox,
        ListBox
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Enum)]
    public class SelectorStyleAttribute : Attribute
    {
        public SelectorStyleAttribute(SelectorStyle selectorStyle)
        {
            SelectorStyle = selectorStyle;
        }

        public SelectorStyle SelectorStyle { get; }
    }
}
