using System;
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// A container for sorting(see below) and iterating through ...
    /// </summary>
    public class Phenomena : BusinessObjectList<Phenomenon>
    {
        public Phenomena(BusinessObject reference) : base(reference) { }

        public Phenomena()
        {
        }

        public void Add(Object aObject)
        {
            Phenomenon property = aObject as Phenomenon;
            if (property == null) throw new ArgumentException("The argument of the Add(Object aOject) method of Phenomena is not a Phenomenon");
            // Keyed by Oid, so duplicate handling follows the base list's Add.
            this.Add(property.Oid, property);
        }
        /// <summary>
        /// Adds each element one by one through the typed Add overload.
        /// </summary>
        public void AddCollection(Phenomena ph){
            foreach(Phenomenon t in ph.Values){
                this.Add(t);
            }
        }
        /// <summary>
        /// An implementation of the IComparer interface; a generic interface for comparing two
        /// objects of any type.
        /// </summary>
        public class SeverityComparer : IComparer
        {
            /// <summary>
            /// Compares the relative Severity of its two Phenomenon parameters.
            /// </summary>
            /// <returns>-1 => Lower(more severe) i.e x before y=> since Severity is stored
            /// as an integer. 0 => equals, +1 => Greater </returns>
            public int Compare(object x, object y) 
            {
                if (x == null && y == null) return 0;				// Here nulls are equal
                // Nulls sort after every phenomenon, so they come last.
                if (x == null) return 1;							// Here we ascribe "nulls" to be larger than an actual object
                if (y == null) return -1;							// const.  We can rationalize this as the poorest grade

                Phenomenon px = x as Phenomenon;
                Phenomenon py = y as Phenomenon;
                // Non-null values that are not Phenomenon objects throw instead of being ordered.
                if ((px == null) || (py == null))
                    throw new Exception ("One of the parameters to the sort function was neither null nor a Phenomenon!");

                // Ascending by the integer Severity, so lower values come first; equal severities
                // return 0.
                return (px.Severity.CompareTo(py.Severity));
            }
        }

        public override BusinessObjectList<Phenomenon> FindAll(IUnitOfWork unitOfWork)
        {
            IPhenomenonFinder finder = unitOfWork.Finder("IPhenomenonFinder") as IPhenomenonFinder;
            // Returns every phenomenon the finder holds, not just those in this list.
            return new BusinessObjectList<Phenomenon>(finder.Find());
        }
        /// <summary>
        /// Calls the "in built" ArrayList algorithm to, sort the content
        /// according to the rules of the SeverityComparer
        /// </summary>
        /// <returns>an ordered list, based on the severity</returns>
        public ArrayList GetListSortedBySeverity()
        {
            // The capacity of 8 is only a starting size; the list grows as needed.
            ArrayList sortedOrder = new ArrayList(8);
            foreach (Phenomenon item in Values)
                sortedOrder.Add(item);
            // ArrayList.Sort is not stable, so phenomena with equal severity may come out in any
            // order.
            sortedOrder.Sort(0, sortedOrder.Count, new SeverityComparer());
            return sortedOrder;
        }
    }
}
