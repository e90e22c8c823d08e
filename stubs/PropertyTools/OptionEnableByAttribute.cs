// Stand-in for the PropertyTools library (PropertyTools.DataAnnotations): OptionEnableBy names the boolean property
// that enables an enum option in a property grid; it only carries that name for the grid to read.
using System;

namespace PropertyTools.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Field)]
    public class OptionEnableByAttribute : Attribute
    {
        public OptionEnableByAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}
