// Stand-in for the PropertyTools library (PropertyTools.Wpf.ItemsBag): the objects of a multiple selection, shown as one
// in a property grid; BiggestType is the most derived type that all of them are.
using System;
using System.Collections;
using System.Linq;

namespace PropertyTools.Wpf
{
    public class ItemsBag
    {
        public ItemsBag(IEnumerable items)
        {
            var list = items.Cast<object>().Where(i => i != null).ToList();
            this.Items = list;
            var types = list.Select(i => i.GetType()).Distinct().ToList();
            var type = types.FirstOrDefault();
            while (type != null && !types.All(type.IsAssignableFrom))
            {
                type = type.BaseType;
            }

            this.BiggestType = type;
        }

        public IList Items { get; private set; }

        public Type BiggestType { get; private set; }
    }
}
