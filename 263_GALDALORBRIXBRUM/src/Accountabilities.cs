/*
 * Holds Accountability records keyed by Oid, loads all of them through a unit-of-work finder, and
 * filters held records by AccountabilityType in memory.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
    public class Accountabilities : BusinessObjectList<Accountability>
    {
        public Accountabilities(BusinessObject reference) : base(reference) { }
        public Accountabilities() : base() { }

        public override BusinessObjectList<Accountability> FindAll(IUnitOfWork unitOfWork)
        {
            IAccountabilityFinder finder = (IAccountabilityFinder)unitOfWork.Finder("IAccountabilityFinder");
            // Returns a new base-typed list and leaves this collection unchanged.
            return new BusinessObjectList<Accountability>(finder.Find());
        }

        public Accountability FindFirst(AccountabilityType type)
        {
            foreach (Accountability obj in this.Values)
            {
                if (obj.Type == type)
                    return obj;
            }
            // Null, not an exception, when nothing matches or the collection is empty.
            return null;
        }
        public Accountabilities Find(AccountabilityType type)
        {
            // Built with no reference, so each Add here neither invalidates a cache nor marks an
            // owner dirty.
            Accountabilities list = new Accountabilities();
            foreach (Accountability obj in this.Values)
            {
                if (obj.Type == type)
                    list.Add(obj);
            }
            return list;
        }

    }
}
