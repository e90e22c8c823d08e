/*
 * Holds a list of items and builds a comma-separated name string from them; FindAll fills a new
 * list only with the items that the Functions list finds.
 */
using System.Collections.Generic;
using System.Text;
using log4net;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Collection of items.
    /// </summary>
    public class Items : BusinessObjectList<Item>
    {
        public Items(BusinessObject reference)
            : base(reference)
        {
        }

        public Items()
            : base()
        {
        }
        public Items(BusinessObjectList<Item> list):base(list)
        {
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // An empty list returns early because there would be no trailing separator to strip.
            if (Count == 0) return "";
            foreach (Item item in Values)
            {
                builder.Append(item.Name);
                builder.Append(" ,");
            }
            // Drops the trailing " ," so names A and B produce "A ,B".
            builder.Remove(builder.Length - 2, 2);
            return builder.ToString();
        }

        public override BusinessObjectList<Item> FindAll(IUnitOfWork unitOfWork)
        {
            Items all = new Items();
            Functions functions = new Functions();
            // Only Function items are gathered, copied into a new Items list.
            foreach (Function item in functions.FindAll(unitOfWork).Values)
            {
                all.Add(item);
            }
            return all;
        }
    }
}
