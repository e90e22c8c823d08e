using System;
using System.Collections.Generic;
using System.Xml.Serialization;
#pragma warning disable 1587 // XML header comment is not placed on valid element

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// ODM product on location level.
    /// </summary>
    public class Component : Item
    {
        #region Member Variables

        private Component whole;

        private ProductType type;

        private Product componentClassifier;

        private BusinessObjectCollection<Function> fulfills;
        #endregion
        #region Constructors

        /// <summary>
        /// Should be called from the finder only.
        /// </summary>
        internal Component(Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
            // Created without marking loaded, so the functions are fetched on first use.
            this.fulfills = new BusinessObjectCollection<Function>(new Functions());
        }

        /// <summary>
        /// Basic component constructor.
        /// </summary>
        public Component(string aName, IUnitOfWork unitOfWork)
            : base(aName, "", "", "", unitOfWork)
        {
            // A new component gets the type named "Default", created when none exists yet.
            IProductTypeFinder pf = (IProductTypeFinder)unitOfWork.Finder("IProductTypeFinder");
            ProductType defaultType = pf.Find("Default");

            if (defaultType == null)
                defaultType = new ProductType("Default", unitOfWork);

            this.type = defaultType;

            fulfills = new BusinessObjectCollection<Function>(new Functions());
            // A new component has no stored functions, so the collection is marked loaded.
            fulfills.MarkLoaded();
        }


        /// <summary>
        /// Component constructor.
        /// </summary>
        public Component(string aName, string aShortName, string aNumber, string aDescription, ProductType aType, IUnitOfWork unitOfWork)
            : base(aName, aShortName, aNumber, aDescription, unitOfWork)
        {
            this.type = aType;

            fulfills = new BusinessObjectCollection<Function>(new Functions());
            fulfills.MarkLoaded();
        }

        /// <summary>
        /// Constructor for component with reference to a whole component.
        /// </summary>
        public Component(string aName, string aShortName, string aNumber, string aDescription, ProductType aType, Component aWhole, IUnitOfWork unitOfWork)
            : base(aName, aShortName, aNumber, aDescription, aWhole, unitOfWork)
        {
            this.type = aType;

            fulfills = new BusinessObjectCollection<Function>(new Functions());
            fulfills.MarkLoaded();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Reference to the whole to which a component belongs to.
        /// </summary>
        public Component Whole
        {
            get
            {
                Load();
                return whole;
            }
            set
            {
                Load();
                // Setting a non-null whole increments its child count and puts this component one
                // level below it, for example a whole at level 2 gives level 3.
                whole = value;
                if (whole != null)
                {
                    whole.NumberOfChildren += 1;
                    Level = whole.Level + 1;
                }
                markDirty();
            }
        }

        /// <summary>
        /// Product type.
        /// </summary>
        [XmlIgnore]
        public ProductType ProductType
        {
            get
            {
                Load();
                return type;
            }
            set
            {
                Load();
                type = value;
                markDirty();
            }
        }

        /// <summary>
        /// Item Type property to get the product type of a component either from brix or smartplant.
        /// </summary>
        public override ItemType Type
        {
            get
            {
                return ProductType;
            }
            set
            {
                // Values that are not a ProductType are ignored without error.
                if (value is ProductType)
                    ProductType = value as ProductType;
            }
        }

        /// <summary>
        /// Component classifier property
        /// </summary>
        public Product ComponentClassifier
        {
            get
            {
                Load();
                return componentClassifier;
            }
            set
            {
                Load();
                componentClassifier = value;
                markDirty();
            }
        }

        /// <summary>
        /// List of all parts of a component or its classifier.
        /// </summary>
        public override BusinessObjectCollection<Item> AllParts
        {
            get
            {
                // With a classifier, a new collection of this component's parts followed by the
                // classifier's parts is built on every call; changes to it do not reach Parts.
                if (HasClassifer)
                {
                    BusinessObjectCollection<Item> allParts = new BusinessObjectCollection<Item>();
                    foreach (Item item in Parts)
                    {
                        allParts.Add(item);
                    }
                    foreach (Item item in ComponentClassifier.AllParts)
                    {
                        allParts.Add(item);
                    }
                    return allParts;
                }
                else
                    return Parts;
            }
        }

        /// <summary>
        /// Has Classifier property to check if the component has the property.
        /// </summary>
        public bool HasClassifer
        {
            get
            {
                return ComponentClassifier != null;
            }
        }

        /// <summary>
        /// Property to fetch a collection of functions.
        /// </summary>
        public BusinessObjectCollection<Function> Fulfills
        {
            get
            {
                Load();
                return fulfills;
            }
            set
            {
                Load();
                fulfills = value;
            }
        }
        #endregion

        /// <summary>
        /// Adds a list of item parts
        /// </summary>
        /// <param name="item">Item to be added.</param>
        /// <returns>Item added.</returns>
        public override Item AddPart(Item item)
        {
            // Only components can be parts; any other item is not added and null is returned.
            if (item is Component)
            {
                Parts.Add(item);
                (item as Component).Whole = this;
                return item;
            }
            else
                return null;
        }

        /// <summary>
        /// Adds a product of a certain to the item parts
        /// </summary>
        /// <param name="name">Name of the part to be added.</param>
        /// <param name="type">type of the item for the parts.</param>
        /// <returns>AddPart method, generating the part of an item.</returns>
        public override Item AddPart(string name, string type)
        {
            return AddPart(name, ProductType.GetProductType(type, UnitOfWork));
        }

        /// <summary>
        /// Removes the item part
        /// </summary>
        /// <param name="item">Item to be removed.</param>
        public override void RemovePart(Item item)
        {
            if (item is Component)
            {
                // Removing an item that is not a part does nothing.
                if (Parts.Contains(item))
                {
                    Parts.Remove(item);
                    (item as Component).Whole = null;
                    NumberOfChildren -= 1;
                }
            }
        }

        /// <summary>
        /// Gets the itempart according to its type.
        /// </summary>
        /// <param name="type">type of the component</param>
        /// <returns>List</returns>
        public override List<IBusinessObject> GetParts(ItemType type)
        {
            // Product types use the base type-index lookup.
            if (type is ProductType)
                return base.GetParts(type);

            if (!(type is FunctionType))
                throw new ArgumentException(String.Format("Don't know how to getparts for {0}s", type.GetType().ToString()));

            List<IBusinessObject> result = new List<IBusinessObject>();
            var compList = AllParts.Data.Items;
            // Every entry of AllParts must be a Component, or the cast throws.
            foreach (Component comp in compList)
            {
                foreach (Function func in comp.Fulfills)
                {
                    if (func.HasType(type))
                        result.Add(func);
                }
            }

            return result;
        }
        /// <summary>
        /// Gets the itempart according to its type.
        /// </summary>
        /// <param name="type">type of the component</param>
        /// <returns>List</returns>
        public override List<IBusinessObject> GetParts(string type)
        {
            return GetParts(ProductType.GetProductType(type, UnitOfWork));
        }

        /// <summary>
        /// Adds Function to this component.
        /// </summary>
        /// <param name="f">Function fulfilled by this component.</param>
        public void AddFulfillsFunction(Function f)
        {
            // The back reference is set before adding, so the function points to this component
            // once listed.
            f.FulfilledBy = this;
            Fulfills.Add(f);
        }
        /// <summary>
        /// Checks if the product is of the given type.
        /// </summary>
        /// <param name="type">String specifying the type.</param>
        /// <returns>True if the product is of the given type.</returns>
        public override bool HasType(string type)
        {
            return Type.IsType(type);
        }

        /// <summary>
        /// Checks if the product extends the given type.
        /// </summary>
        /// <param name="type">ItemType</param>
        /// <returns>True if the product extends the given type, else false.</returns>
        public override bool HasType(ItemType type)
        {
            // A type that is not a ProductType is passed on as null.
            return Type.IsType(type as ProductType);
        }
        /// <summary>
        /// Checks whether object has a whole
        /// </summary>
        /// <returns>True if object has one whole.</returns>
        public override bool HasWhole()
        {
            return Whole != null;
        }
    }

    /// <summary>
    /// Composite of components
    /// </summary>
    public class Components : BusinessObjectList<Component>
    {
        /// <summary>
        /// Constructor for components.
        /// </summary>
        /// <param name="reference">Owner of the list.</param>
        public Components(BusinessObject reference) : base(reference) { }

        /// <summary>
        /// Used to get the list of all Component objects in the scope.
        /// </summary>
        public Components() { }
    }
}
