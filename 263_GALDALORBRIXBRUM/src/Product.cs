using System;
using System.Collections.Generic;
using log4net;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Summary description for Product.
    /// </summary>
    public class Product : ProductCommon
    {
        /// <summary>
        /// Components that are instances of this product.
        /// </summary>
        private BusinessObjectCollection<Component> instances;
        
        /// <summary>
        /// Constructor which creates a new instance of this subclass
        /// given an OID and the unit of work in which state is being
        /// managed.  This should only be called by the persistence layer.
        /// </summary>
        /// <param name="oid">The unique OID of this instance</param>
        /// <param name="unitOfWork">The unit of work in which state is
        /// being managed</param>
        internal Product(Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
            instances = new BusinessObjectCollection<Component>(new Components(this));
        }
        /// <summary>
        /// Constructor that takes a name, and unitOfWork. Enforces only the required data on a Product is the name.
        /// As part of the persistence routine we should set the OID on the new instance of this class.
        /// </summary>
        public Product(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork)
        {
            instances = new BusinessObjectCollection<Component>(new Components(this));
            instances.MarkLoaded();
        }
        public Product(string aName, string aShortName, string aNumber, string aDescription, ProductType aType, IUnitOfWork unitOfWork) : base(aName, aShortName, aNumber, aDescription, aType, unitOfWork)
        {
            instances = new BusinessObjectCollection<Component>(new Components(this));
            instances.MarkLoaded();
        }
        public Product(string aName, string aShortName, string aNumber, string aDescription, ProductType aType, Item aWhole, IUnitOfWork unitOfWork) : base(aName, aShortName, aNumber, aDescription, aType, aWhole, unitOfWork)
        {
            instances = new BusinessObjectCollection<Component>(new Components(this));
            instances.MarkLoaded();
        }
        

        public BusinessObjectCollection<Component> Instances
        {
            get { Load(); return instances; }
            set { 
                Load(); 
                instances = value;
                markDirty();
            }
        }
        /// <summary>
        /// Product types are handled by the base; for a function type, the designs fulfilled by all
        /// parts are returned when their type matches. Any other type throws.
        /// </summary>
        public override List<IBusinessObject> GetParts(ItemType type)
        {
            if (type is ProductType)
                return base.GetParts(type);
            if (!(type is FunctionType)) 
                throw new ArgumentException(string.Format("Don't know how to getparts for {0}s",type.GetType().ToString()));
            
            List<IBusinessObject> items = new List<IBusinessObject>();
            ItemList<Item> parts = AllParts.Data.Items;
            // Every entry in AllParts is cast to Product, so a part of another class throws here.
            foreach (Product i in parts)
            {
                if (i.Fulfills != null && i.Fulfills.HasType(type))
                    items.Add(i.Fulfills);
            }
            return items;
        }
    }

    public class ProductCommons : BusinessObjectList<ProductCommon>
    {
        public ProductCommons(BusinessObject reference)
            : base(reference)
        {
        }

        public ProductCommons()
            : base()
        {
        }
    }
    public class Products : ProductCommons
    {
        public Products(BusinessObject reference)
            : base(reference)
        {
        }

        public Products()
            : base()
        {
        }
    }
}
