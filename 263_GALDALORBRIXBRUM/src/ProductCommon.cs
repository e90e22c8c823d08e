/*
 * Holds the shared state of products: a product type, an optional product series, a design the
 * product fulfils, and the products it is a part of. AddPart and RemovePart update this product's
 * Parts, the part's Wholes and NumberOfChildren together. They also mirror the same change between
 * the two products' designs when both fulfil one. Property accessors call Load before touching
 * fields, and most setters mark the object dirty. Type names are turned into types through
 * ProductType.GetProductType.
 */
using System;
using System.Collections.Generic;
using log4net.Appender;
using log4net.Layout;
using log4net;
using log4net.Config;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.BRUM
{
    public class ProductCommon : Item
    {
        /// <summary>
        /// The setter keeps the design's Product pointing back at this product once the object is
        /// loaded.
        /// </summary>
        private Design fulfills;
        /// <summary>
        /// Products that list this one among their parts, filled in by their AddPart.
        /// </summary>
        private BusinessObjectCollection<ProductCommon> wholes;

        private ProductSeries productSeriesSuperType;
        private ProductType type;

        /// <summary>
        /// Constructor which creates a new instance of this subclass
        /// given an OID and the unit of work in which state is being
        /// managed.  This should only be called by the persistence layer.
        /// </summary>
        /// <param name="oid">The unique OID of this instance</param>
        /// <param name="unitOfWork">The unit of work in which state is
        /// being managed</param>
        internal ProductCommon(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork)
        {
            // The persistence constructor leaves wholes unloaded and type unset.
            wholes = new BusinessObjectCollection<ProductCommon>(new ProductCommons(this));
        }
        /// <summary>
        /// Regular constructor
        /// </summary>
        public ProductCommon(string aName, IUnitOfWork unitOfWork) : base(aName, "", "", "", unitOfWork)
        {
            // With only a name given, the product gets the type named "Default", which is created
            // when the finder has none, so ProductCommon("Bolt", uow) always has a type.
            IProductTypeFinder productTypeFinder = (IProductTypeFinder)unitOfWork.Finder("IProductTypeFinder");
            ProductType pType = productTypeFinder.Find("Default");
            if (pType == null)
                pType = new ProductType("Default", unitOfWork);
            this.type = pType;
            wholes = new BusinessObjectCollection<ProductCommon>(new ProductCommons(this));
            wholes.MarkLoaded();
        }
        public ProductCommon(string aName, string aShortName, string aNumber, string aDescription, ProductType aType, IUnitOfWork unitOfWork) : base(aName, aShortName, aNumber, aDescription, unitOfWork)
        {
            type = aType;
            wholes = new BusinessObjectCollection<ProductCommon>(new ProductCommons(this));
            wholes.MarkLoaded();
        }
        public ProductCommon(string aName, string aShortName, string aNumber, string aDescription, ProductType aType, Item aWhole, IUnitOfWork unitOfWork) : base(aName, aShortName, aNumber, aDescription, aWhole, unitOfWork)
        {
            type = aType;
            wholes = new BusinessObjectCollection<ProductCommon>(new ProductCommons(this));
            wholes.MarkLoaded();
        }

        /// <summary>
        /// Type is marked as [XmlIgnore] because this causes a compile error when deserializing the object
        /// </summary>
        /// <value>ProductType</value>
        /// <remarks> ArgumentException was unhandled
        /// Type ProductType does not provide a parameterless constructor.</remarks>
        [XmlIgnore]
        public ProductType ProductType
        {
            get { Load(); return type; }
            // Load runs first so that a stored value is not later loaded over the new one.
            set { Load(); markDirty(type == value); type = value; }
        }

        public override ItemType Type
        {
            get
            {
                return ProductType;
            }
            set
            {
                // Values that are not a ProductType are ignored, so assigning a FunctionType
                // leaves ProductType unchanged.
                if (value is ProductType)
                    ProductType = value as ProductType;
            }
        }
        public ProductSeries ProductSeriesSuperType
        {
            get { Load(); return productSeriesSuperType; }
            set { Load(); markDirty(productSeriesSuperType == value); productSeriesSuperType = value; }
        }
        public Design Fulfills
        {
            get { Load(); return fulfills; }
            set 
            { 
                Load(); 
                markDirty(fulfills == value); 
                fulfills = value;
                // When loaded, also points the design's Product back at this product, skipping the
                // assignment when it already does.
                if (IsLoaded && fulfills != null && fulfills.Product != this) fulfills.Product = this;
            }
        }
        public BusinessObjectCollection<ProductCommon> Wholes
        {
            get { Load(); return wholes; }
            set { Load(); wholes = value; }
        }
        public override bool HasType(string type)
        {
            // A product with no type has no type of any name.
            return ((Type != null) && (Type.IsType(type)));
        }
        public override bool HasType(ItemType type)
        {
            // The cast turns any non-ProductType argument into null before IsType is called.
            return ((Type != null) && (Type.IsType(type as ProductType)));
        }
        public override bool HasWhole()
        {
            // Reads Wholes, so Load runs before counting.
            return Wholes.Data.Count > 0;
        }

        public override Item AddPart(Item item)
        {
            // Non-product items and parts already listed are returned unchanged, so the return
            // value does not show whether a link was made.
            if (item is ProductCommon)
            {
                if (!Parts.Contains(item))
                {
                    ProductCommon productCommon = item as ProductCommon;
                    Parts.Add(item);
                    productCommon.Wholes.Add(this);
                    NumberOfChildren += 1;
                    // Mirrors the link between designs only when both products fulfil one: this
                    // product's design gains the part's design as a part.
                    if (productCommon.Fulfills != null && Fulfills != null)
                        Fulfills.AddPart(productCommon.Fulfills);
                }
            }
            return item;
        }
        public override Item AddPart(string name, string type)
        {
            // Resolves or creates the product type by name, then hands off to the overload that
            // takes a name and an ItemType.
            return AddPart(name, ProductType.GetProductType(type,UnitOfWork));
        }
        public override void RemovePart(Item item)
        {
            if (item is ProductCommon)
            {
                // Removal happens only for a listed part, keeping Parts, Wholes and
                // NumberOfChildren consistent with one another.
                if (Parts.Contains(item))
                {
                    ProductCommon productCommon = item as ProductCommon;
                    Parts.Remove(item);
                    productCommon.Wholes.Remove(this);
                    NumberOfChildren -= 1;
                    if (productCommon.Fulfills != null && Fulfills != null)
                        Fulfills.RemovePart(productCommon.Fulfills);
                }
            }
        }
        public override System.Collections.Generic.List<IBusinessObject> GetParts(string type)
        {
            // The type name is resolved, or a new type is created, before delegating to the
            // ItemType overload.
            return GetParts(ProductType.GetProductType(type, UnitOfWork));
        }
    }
}
