/*
 * Holds a column's name and description; both properties are settable and start as null.
 */
using System;

namespace GALDALOR.ShipRules.Common
{
    public class ColumnDescriptor
    {
        public String Name { get; set; }
        public String Description { get; set; }
        public ColumnDescriptor() { }
    }
}
