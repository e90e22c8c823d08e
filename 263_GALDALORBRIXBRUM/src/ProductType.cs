/*
 * Models product types as a graph in which each type keeps a collection of direct subtypes, a
 * collection of supertypes and a separate single main-supertype link. Lookups walk these links
 * recursively: IsType climbs the supertype collections, HasMainSuperType climbs the main-supertype
 * chain, and GetAllSubTypes descends the subtype collections. AddSuperType and AddSubType update
 * both ends of a link. GetProductType returns a stored type by name or builds a new one, and
 * CreateItem turns a type into a Component.
 */
using System;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.BRUM
{
	public class ProductType : ItemType, INamedObject, IBusinessObject
	{
		protected BusinessObjectCollection<ProductType> subTypes;
		protected BusinessObjectCollection<ProductType> superTypes;
		protected ProductType mainSuperType;

		public ProductType()
		{
			// A new type starts with empty link collections marked loaded; the reload constructor
			// below leaves them unmarked.
			subTypes = new BusinessObjectCollection<ProductType>(
				new BusinessObjectList<ProductType>(this));
			subTypes.MarkLoaded();
			superTypes = new BusinessObjectCollection<ProductType>(
				new BusinessObjectList<ProductType>(this));
			superTypes.MarkLoaded();
		}

		/// <summary>
		/// For reloading only
		/// </summary>
		/// <param name="oid"></param>
		/// <param name="unitOfWork"></param>
		internal ProductType(Guid oid, IUnitOfWork unitOfWork): base(oid, unitOfWork)
		{
			subTypes = new BusinessObjectCollection<ProductType>(
				new BusinessObjectList<ProductType>(this));
			superTypes = new BusinessObjectCollection<ProductType>(
				new BusinessObjectList<ProductType>(this));
		}

		public ProductType(string name, IUnitOfWork unitOfWork): base(name, unitOfWork)
		{
			subTypes = new BusinessObjectCollection<ProductType>(
				new BusinessObjectList<ProductType>(this));
			subTypes.MarkLoaded();

			superTypes = new BusinessObjectCollection<ProductType>(
				new BusinessObjectList<ProductType>(this));
			superTypes.MarkLoaded();
		}

		/// <summary>
		/// Only the main-supertype link is set here; the supertype is not added to SuperTypes, so
		/// IsType does not see it.
		/// </summary>
		public ProductType(string name, ProductType aSuperType, IUnitOfWork unitOfWork): this(name, unitOfWork)
		{
			mainSuperType = aSuperType;
		}

		/// <summary>
		/// Main supertype
		/// </summary>
		public override ItemType MainSuperType
		{
			get
			{
				Load();
				return mainSuperType;
			}
			set
			{
				Load();
				markDirty(mainSuperType == value);
				// A value that is not a ProductType is stored as null.
				mainSuperType = value as ProductType;
			}
		}

		public override bool HasMainSuperType()
		{
			return MainSuperType != null;
		}

		/// <summary>
		/// Follows the main-supertype chain one step per call: if A's main supertype is B and B's
		/// is C, A.HasMainSuperType(C) checks B, then asks B, which matches C.
		/// </summary>
		public override bool HasMainSuperType(ItemType type)
		{
			if(HasMainSuperType() == false) return false;
			if(MainSuperType == type) return true;
			return MainSuperType.HasMainSuperType(type);
		}

		/// <summary>
		/// Flattend collection of all subtypes
		/// </summary>
		public override BusinessObjectCollection<ItemType> SubTypes
		{
			get
			{
				// Holds only the direct subtypes from MainSubTypes, converted to ItemType; deeper
				// levels come from GetAllSubTypes.
				BusinessObjectCollection<ItemType> result = new BusinessObjectCollection<ItemType>();
				foreach(ItemType type in MainSubTypes)
				{
					result.Add(type);
				}
				return result;
			}
		}

		/// <summary>
		/// All supertypes
		/// </summary>
		[XmlIgnore]
		public BusinessObjectCollection<ProductType> SuperTypes
		{
			get
			{
				Load();
				return superTypes;
			}
		}

		/// <summary>
		/// Sub collection only
		/// </summary>
		[XmlIgnore]
		public BusinessObjectCollection<ProductType> MainSubTypes
		{
			get
			{
				Load();
				return subTypes;
			}
		}

		/// <summary>
		/// Collection of all subtypes associated with the current product type
		/// </summary>
		/// <returns></returns>
		public BusinessObjectList<ProductType> GetAllSubTypes()
		{
			BusinessObjectList<ProductType> allSubTypes = new BusinessObjectList<ProductType>();
			// Adds the direct subtypes first, then each subtype's own full list, depth first; the
			// subtype links must not loop back, or the recursion never ends.
			allSubTypes.Add(MainSubTypes.Data);

			foreach(ProductType type in MainSubTypes.Data.Values)
			{
				allSubTypes.Add(type.GetAllSubTypes());
			}

			return allSubTypes;
		}

		public override bool IsType(string type)
		{
			// Matches by name on this type or, recursively, on any type in SuperTypes; the
			// main-supertype link is not consulted.
			if(this.Name == type) return true;

			foreach(ProductType aType in SuperTypes.Data.Values)
			{
				if(aType.IsType(type)) return true;
			}

			return false;
		}

		public override bool IsType(ItemType type)
		{
			if(this == type) return true;

			foreach(ProductType aType in SuperTypes.Data.Values)
			{
				if(aType.IsType(type)) return true;
			}

			return false;
		}

		/// <summary>
		/// Add a supertype for this type
		/// </summary>
		/// <param name="superType"></param>
		public void AddSuperType(ProductType superType)
		{
			// Both sides are updated, so the link shows in the subtype's SuperTypes and in the
			// supertype's MainSubTypes.
			superType.MainSubTypes.Add(this);
			this.SuperTypes.Add(superType);
		}

		/// <summary>
		/// Add a subtype for this type
		/// </summary>
		/// <param name="subType"></param>
		public void AddSubType(ProductType subType)
		{
			subType.SuperTypes.Add(this);
			this.MainSubTypes.Add(subType);
		}

		public override Item CreateItem()
		{
			return CreateItem("");
		}

		public override Item CreateItem(string number)
		{
			// The new Component takes this type's Name and Code, the given number and an empty
			// description.
			return new Component(Name, Code, number, "", this, UnitOfWork);
		}

		/// <summary>
		/// Factory method, both for "old" and "new" product types
		/// </summary>
		/// <param name="name">Name of (new) product type</param>
		/// <param name="unitOfWork">Unit of work</param>
		/// <returns>The one and only product type with the given name</returns>
		public static ProductType GetProductType(string name, IUnitOfWork unitOfWork)
		{
			// Looks up by name first; a new type is built only when the finder returns null, so an
			// existing name yields the stored instance.
			IProductTypeFinder f = (IProductTypeFinder)unitOfWork.Finder("IProductTypeFinder");
			ProductType result = f.Find(name);
			if(result == null) result = new ProductType(name, unitOfWork);
			return result;
		}
	}

	public class ProductTypes : BusinessObjectList<ProductType>
	{
		public ProductTypes(BusinessObject reference) : base(reference) {}
		public ProductTypes() {}

		public override BusinessObjectList<ProductType> FindAll
			(IUnitOfWork unitOfWork)
		{
			IProductTypeFinder finder =
				(IProductTypeFinder)unitOfWork.Finder
				("IProductTypeFinder");
			BusinessObjectList<ProductType> productTypes =
				new BusinessObjectList<ProductType>(finder.Find());
			return productTypes;
		}
	}
}
