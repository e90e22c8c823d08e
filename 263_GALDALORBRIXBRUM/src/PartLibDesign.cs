using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// A design that also records the designs it is a part of, as Wholes.
	/// </summary>
	public class PartLibDesign : Design
	{
		private BusinessObjectCollection<Design> wholes;
		
		/// <summary>
		/// Constructor which creates a new instance of this subclass
		/// given an OID and the unit of work in which state is being
		/// managed.  This should only be called by the persistence layer.
		/// </summary>
		/// <param name="oid">The unique OID of this instance</param>
		/// <param name="unitOfWork">The unit of work in which state is
		/// being managed</param>
		internal PartLibDesign(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork)
		{
			// Left unloaded; Load fills it for persisted instances.
			wholes = new BusinessObjectCollection<Design>(new BusinessObjectList<Design>(this));
		}
		/// <summary>
		/// Regular constructor
		/// </summary>
		public PartLibDesign(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork)
		{
			// New instances have no stored wholes, so the collection is marked loaded at once.
			wholes = new BusinessObjectCollection<Design>(new BusinessObjectList<Design>(this));
			wholes.MarkLoaded();
		}
		public PartLibDesign(string aName, string aShortName, string aNumber, string aDescription, FunctionType aType, IUnitOfWork unitOfWork) : base(aName, aShortName, aNumber, aDescription, aType, unitOfWork)
		{
			wholes = new BusinessObjectCollection<Design>(new BusinessObjectList<Design>(this));
			wholes.MarkLoaded();
		}
		public PartLibDesign(string aName, string aShortName, string aNumber, string aDescription, FunctionType aType, Item aWhole, IUnitOfWork unitOfWork) : base(aName, aShortName, aNumber, aDescription, aType, aWhole, unitOfWork)
		{
			wholes = new BusinessObjectCollection<Design>(new BusinessObjectList<Design>(this));
			wholes.MarkLoaded();
		}
		
		/// <summary>
		/// Wholes
		/// </summary>
		public BusinessObjectCollection<Design> Wholes
		{
			get { Load(); return wholes; }
			set { Load(); wholes = value; }
		}

		
		/// <summary>
		/// Override of inherited method to add a part 
		/// while also setting the reverse association Whole
		/// </summary>
		/// <param name="item">The item to be added</param>
		/// <return>The item added or null if not added </return>
		public override Item AddPart(Item item)
		{
			// Items that are not PartLibDesign are ignored but still returned.
			if (item is PartLibDesign)
			{
				// Adding an existing part again changes nothing, which keeps NumberOfChildren
				// equal to the part count.
				if (!Parts.Contains(item))
				{
					PartLibDesign productCommon = item as PartLibDesign;
					Parts.Add(item);
					productCommon.Wholes.Add(this);
					NumberOfChildren += 1;
					// Mirrors the link on the products when both designs have one.
					if (productCommon.Product != null && this.Product != null)
						this.Product.AddPart(productCommon.Product);
				}
			}
			return item;
		}

		/// <summary>
		/// Override of inherited method to remove a part 
		/// while also removing the reverse association Whole
		/// </summary>
		/// <param name="item">The item to be removed</param>
		public override void RemovePart(Item item)
		{
			// Items that are not PartLibDesign, or are not parts, are ignored.
			if (item is PartLibDesign)
			{
				if (Parts.Contains(item))
				{
					PartLibDesign productCommon = item as PartLibDesign;
					Parts.Remove(item);
					productCommon.Wholes.Remove(this);
					NumberOfChildren -= 1;
					if (productCommon.Product != null && this.Product != null)
						this.Product.RemovePart(productCommon.Product);

				}
			}
		}
	}
}
