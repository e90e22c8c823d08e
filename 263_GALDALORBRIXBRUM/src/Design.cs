using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// <para>
    /// A design object consists of descriptive and structural information 
    /// regarding the design of a system.
    /// This includes ship types, platform types, etc.
    /// </para>
    /// <para>
    /// A design's type is a function type.
    /// </para>
    /// </summary>
    public class Design : Item
    {
        private FunctionType type;

        /// <summary>
        /// <para>
        /// The instances of this design in function trees.
        /// </para>
        /// </summary>
        private BusinessObjectCollection<Function> instances;

        /// <summary>
        /// <para>
        /// A reference to the whole design classifier.
        /// </para>
        /// <para>
        /// Relation: Is referenced by
        /// * Parts (reverse)
        /// </para>
        /// </summary>
        private Design whole;

        /// <summary>
        /// <para>
        /// A reference to the product classifier that this design fulfills.
        /// </para>
        /// <para>
        /// A product classifier, such as a bracket, fulfills a design
        /// classifier, such as a hull structure.
        /// </para>
        /// <para>
        /// Things can occur in many different places, not only in function 
        /// instances of classifers, but also in the parts library, in the 
        /// model browser and in finite element models. When a thing occurs 
        /// in the model browser or parts library the set of related 
        /// conditions should be the same regardless of the location. An 
        /// example is a speed log which may occur in many different 
        /// locations of the bridge, with the same computer files used to 
        /// generate the FEM mesh. These instances should share all their 
        /// conditions, even when they are checked into different projects. 
        /// The reason for this is that that the condition should follow the 
        /// thing, not the location as such.
        /// </para>
        /// <para>
        /// It should be logically possible to perform condition handling 
        /// based on the model browser structure and the parts library, but 
        /// it must be possible to see the conditions of a thing in the 
        /// location where it is (regardless of i the location is a function 
        /// instance, a model browser item or a parts library item).
        /// </para>
        /// <para>
        /// Relation: Is referenced by
        /// * FulfilledDesigns (reverse)
        /// </para>
        /// </summary>
        private ProductCommon product;

        private string location = String.Empty;

        public Design()
        {
        }

        internal Design(Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
            // Identifier-based construction leaves the instance list unloaded. Only constructors
            // that create a new design call MarkLoaded, because a brand-new design has no stored
            // instances to fetch.
            instances = new BusinessObjectCollection<Function>(new Functions(this));
        }

        public Design(string aName, IUnitOfWork unitOfWork)
            : base(aName, unitOfWork)
        {
            // A design built from a name alone gets the function type named "Default". If the
            // finder does not return one, a new type with that name is created in the same unit of
            // work.
            IFunctionTypeFinder ft = (IFunctionTypeFinder)unitOfWork.Finder("IFunctionTypeFinder");
            FunctionType t = ft.Find("Default");
            if (t == null)
                t = new FunctionType("Default", unitOfWork);

            this.type = t;
            this.instances = new BusinessObjectCollection<Function>(new Functions(this));
            this.instances.MarkLoaded();
        }

        public Design(string aName, FunctionType functionType, IUnitOfWork unitOfWork)
            : base(aName, unitOfWork)
        {
            this.type = functionType;
            this.instances = new BusinessObjectCollection<Function>(new Functions(this));
            this.instances.MarkLoaded();
        }

        public Design(string aName, string aShortName, string aNumber, string aDescription, FunctionType aType, IUnitOfWork unitOfWork)
            : base(aName, aShortName, aNumber, aDescription, unitOfWork)
        {
            this.type = aType;
            this.instances = new BusinessObjectCollection<Function>(new Functions(this));
            this.instances.MarkLoaded();
        }

        public Design(string aName, string aShortName, string aNumber, string aDescription, FunctionType aType, Item aWhole, IUnitOfWork unitOfWork)
            : base(aName, aShortName, aNumber, aDescription, aWhole, unitOfWork)
        {
            this.type = aType;
            this.instances = new BusinessObjectCollection<Function>(new Functions(this));
            this.instances.MarkLoaded();
        }

        public string Location
        {
            get 
            {
                Load();
                return location;
            }
            set 
            {
                Load();
                // markDirty receives whether the value is unchanged, not whether it changed. Every
                // setter in these files passes it the same way.
                markDirty(location == value);
                location = value;
            }
        }

        public ProductCommon Product
        {
            get 
            {
                Load();
                return product; 
            }
            set 
            {
                Load();
                markDirty(product == value);
                product = value;
                // Keeps the two-way link with the product consistent. The check against this stops
                // the product's own setter from calling back here without end. The link is only
                // maintained once the object is loaded, so loading from storage does not rewrite
                // references.
                if (IsLoaded&& product!=null && product.Fulfills!=this)
                {
                    product.Fulfills=this;
                }
            }
        }

        /// <summary>
        /// <para>
        /// A reference to the function type of this design.
        /// </para>
        /// <para>
        /// Relation: Can reference
        /// * FunctionType 1
        /// </para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public FunctionType FunctionType
        {
            get 
            {
                Load();
                return type;
            }
            set 
            {
                Load();
                markDirty(type == value);
                type = value;
            }
        }

        /// <summary>
        /// <para>
        /// Returns the reference to the function type of this design.
        /// </para>
        /// </summary>
        public override ItemType Type
        {
            get { return this.FunctionType; }
            set 
            {
                if (value is FunctionType)
                    this.FunctionType = value as FunctionType;
            }
        }

        /// <summary>
        /// <para>
        /// A reference to the whole design classifier.
        /// </para>
        /// <para>
        /// Relation: Is referenced by
        /// * Parts (reverse)
        /// </para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Design Whole
        {
            get 
            {
                Load();
                return whole;
            }
            set 
            {
                Load();
                // The flag is true when the new whole equals the current one. Child counts and
                // levels are adjusted only in that case, the opposite of Function.Whole, which
                // adjusts them when the value changes.
                bool markedDirty = whole == value;
                markDirty(markedDirty);
                if (IsLoaded && markedDirty)
                {
                    if (value != null)
                    {
                        value.NumberOfChildren++;
                        // Parent level plus one is pushed down the subtree. For example, a parent
                        // at level 2 puts this design at 3 and its children at 4.
                        SetLevel(value.Level + 1);
                    }								
                    else
                        SetLevel(0);
                    if (whole != null)
                        whole.NumberOfChildren--;
                }
                // The old whole is read for the decrement above before it is replaced here, so
                // this assignment must stay last.
                whole = value; 
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public BusinessObjectCollection<Design> PartLibParts
        {
            get 
            {
                Load();
                // This collection is rebuilt on every read from the product's parts. Adding to it
                // never changes the design.
                BusinessObjectCollection<Design> _PartLibParts = new BusinessObjectCollection<Design>();
                if (this.Product!=null)
                {
                    foreach (ProductCommon subd in this.Product.Parts)
                    {
                        // Product parts that fulfil no design are skipped.
                        if (subd.Fulfills!=null)
                            _PartLibParts.Add(subd.Fulfills);
                    }
                }

                return _PartLibParts; }
        }

        public override BusinessObjectCollection<Item> AllParts
        {
            get
            {
                BusinessObjectCollection<Item> all = new BusinessObjectCollection<Item>();

                // Direct parts come first, then designs reached through the product's parts
                // library. A design found both ways is added twice unless the collection rejects
                // duplicates.
                foreach (Design subd in Parts.Data.Values)
                {
                    all.Add(subd);
                }
                foreach (Design subd in PartLibParts.Data.Values)
                {
                    all.Add(subd);
                }
                return all;
            }
        }

        /// <summary>
        /// <para>
        /// References to the instances of this design classifier.
        /// </para>
        /// <para>
        /// Relation: Can reference
        /// * Instances 0..*
        /// </para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public BusinessObjectCollection<Function> Instances
        {
            get 
            {
                Load();
                return instances; 
            }
            set 
            {
                Load();
                instances = value; 
                markDirty();
            }
        }

        public override Item AddPart(Item item)
        {
            if (item is Design)
            {
                // A design already in Parts is ignored, so adding it again does not move its whole
                // or its product link. Items that are not designs are returned unchanged and are
                // not attached.
                if (!Parts.Contains(item))
                {
                    Design d = item as Design;
                    Parts.Add(item);
                    // The product tree is mirrored only when both sides have a product.
                    d.Whole = this;
                    if (d.Product!=null && this.Product!=null)
                        this.Product.AddPart(d.Product);

                }
            }
            return item;
        }

        public override Item AddPart(string name, string type)
        {
            return AddPart(name,GALDALOR.BRIX.BRUM.FunctionType.GetFunctionType(type,this.UnitOfWork));
        }

        private void SetLevel(int p)
        {
            // Stops recursion once a subtree already has the expected level. This avoids rewalking
            // unchanged branches.
            if (Level == p)
                return;
            Level = p;
            foreach (Design child in Parts.Data.Values)
            {
                child.SetLevel(p + 1);
            }
        }

        public override void RemovePart(Item item)
        {
            if (item is Design)
            {
                if (Parts.Contains(item))
                {
                    Design d = item as Design;
                    Parts.Remove(item);
                    // Whole is cleared after removal from Parts, which resets this design's level
                    // to 0 through the Whole setter.
                    d.Whole = null;
                    if (d.Product != null && this.Product != null)
                        this.Product.RemovePart(d.Product);
                }
            }
        }
        
        public override List<IBusinessObject> GetParts(ItemType type)
        {
            if (type is FunctionType)
            {
                return base.GetParts(type);
            }
            else if (type is ProductType)
            {
                List<IBusinessObject> ret = new List<IBusinessObject>();
                if (this.Product != null && this.Product.HasType(type))
                    ret.Add(this.Product);
                return ret;
            }
            // Only function and product types are supported. Any other ItemType throws, and a null
            // type would fail here when GetType is read.
            throw new ArgumentException(String.Format("Don't know how to getparts for {0}s", type.GetType().ToString()));
        }
        
        public override List<IBusinessObject> GetParts(string type)
        {
            return GetParts(GALDALOR.BRIX.BRUM.FunctionType.GetFunctionType(type,this.UnitOfWork));
        }


        /// <summary>
        /// The instance number is overwritten with id after the whole subtree has been built. Only
        /// the root gets it; children keep their design numbers.
        /// </summary>
        public Function Instantiate(string pmodref, string id)
        {
            Function f=Instantiate(pmodref, id, true);
            f.Number = id;
            return f;
        }
        public virtual Function Instantiate(string name, string id, bool includeParts)
        {
			// Progress is sized by direct children, but the recursive calls below re-initialise it
			// for each subtree.
			UnitOfWork.Log.InitProgress(Parts.Data.Count);
            Function newfunc;
            newfunc = new Function(name, this.ShortName, this.Number, this.Description, this.FunctionType, this.UnitOfWork);
            newfunc.FunctionClassifier = this;
            newfunc.BoundingBox = this.BoundingBox;
            // Every instance in the subtree receives the same id as PmodRef, while names come from
            // each child design.
            newfunc.PmodRef = id;
            if (includeParts)
            {
                foreach (Design child in Parts.Data.Values)
                {
                    UnitOfWork.Log.IncrementProgress();
                    // Each child design is instantiated recursively, so the depth of the instance
                    // tree mirrors the design tree.
                    newfunc.AddPart(child.Instantiate(child.Name, id, true));
                }
            }
            return newfunc;
        }
        
        public override bool HasType(string type)
        {
            return FunctionType.IsType(type);
        }
        
        public override bool HasType(ItemType type)
        {
            // The as-cast turns a non-function ItemType into null before it is passed to IsType.
            return FunctionType.IsType(type as FunctionType);
        }
        
        public override bool HasWhole()
        {
            return Whole != null;
        }
    }

    /// <summary>
    /// <para>
    /// A design aspect specializes a referenced design.
    /// </para>
    /// </summary>
    public class DesignAspect : Design
    {
        /// <summary>
        /// The design this aspect specialises. It is stored apart from Whole and plays no part in
        /// the level or child bookkeeping.
        /// </summary>
        private Design reference;

        internal DesignAspect(Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
        }

        public DesignAspect(string aName, string aShortName, string aNumber, string aDescription, Design aReference, FunctionType aType, IUnitOfWork unitOfWork)
            : base(aName, aShortName, aNumber, aDescription, aType, unitOfWork)
        {
            // The reference is set directly, without marking dirty, because the object is new.
            this.reference = aReference;
        }
        
        public DesignAspect(string aName, string aShortName, string aNumber, string aDescription, Design aReference, FunctionType aType, Item aWhole, IUnitOfWork unitOfWork)
            : base(aName, aShortName, aNumber, aDescription, aType, aWhole, unitOfWork)
        {
            this.reference = aReference;
        }

        /// <summary>
        /// <para>
        /// A reference to the design that this design is an aspect of.
        /// </para>
        /// </summary>
        public Design Reference
        {
            get
            {
                Load();
                return reference;
            }
            set
            {
                Load();
                reference = value;
                markDirty();
            }
        }
    }

    /// <summary>
    /// <para>
    /// A collection of design objects.
    /// </para>
    /// </summary>
    public class Designs : BusinessObjectList<Design>
    {
        public Designs(BusinessObject reference):base(reference){}
		public Designs():base() {}
    }

    public class DesignAspects : Designs
    {
        public DesignAspects(BusinessObject reference):base(reference){}
		public DesignAspects():base() {}
    }
}
