/*
 * Models function types as a hierarchy in which each type has at most one main supertype, any
 * number of other supertypes, and lists of main and other subtypes. The collections and the main
 * supertype are read through properties that call Load first, so a persisted type is filled in
 * before its links are used. The Add and Remove methods update the links on both types at once.
 * IsType walks upward through every supertype recursively, while GetAllSubTypes walks downward.
 * GetFunctionType looks a type up by name through the unit of work's finder and creates a new one
 * when none is found.
 */
using System;
using System.Collections.Generic;
using log4net;
using System.Xml.Serialization;

namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Summary description for FunctionType.
    /// </summary>
    public class FunctionType : ItemType, System.IComparable<FunctionType>
    {
        /// <summary>
        /// Each collection is mirrored on the other side of a link, for example otherSubTypes here
        /// holds the types whose otherSuperTypes list this type, and the Add and Remove methods
        /// below keep both sides in step.
        /// </summary>
        protected BusinessObjectCollection<FunctionType> mainSubTypes;
        protected BusinessObjectCollection<FunctionType> otherSubTypes;
        protected BusinessObjectCollection<FunctionType> otherSuperTypes;
        /// <summary>
        /// The single main parent; the parent's mainSubTypes lists this type when the link is made
        /// through AddMainSubType.
        /// </summary>
        protected FunctionType mainSuperType;
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public FunctionType()
        {
        }
        
        /// <summary>
        /// Constructor which creates a new instance of this subclass
        /// given an OID and the unit of work in which state is being
        /// managed.  This should only be called by the persistence layer.
        /// </summary>
        /// <param name="oid">The unique OID of this instance</param>
        /// <param name="unitOfWork">The unit of work in which state is
        /// being managed</param>
        internal FunctionType(Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
            // The collections are created but left unloaded here, whereas the name-based
            // constructor below marks each one loaded.
            mainSubTypes = new BusinessObjectCollection<FunctionType>(new FunctionTypes(this));
            otherSubTypes = new BusinessObjectCollection<FunctionType>(new FunctionTypes(this));
            otherSuperTypes = new BusinessObjectCollection<FunctionType>(new FunctionTypes(this));
        }
        
        public FunctionType(string name, IUnitOfWork unitOfWork)
            : base(name, unitOfWork)
        {
            mainSubTypes = new BusinessObjectCollection<FunctionType>(new FunctionTypes(this));
            // A newly named type has no stored links, so each collection is marked loaded straight
            // away.
            mainSubTypes.MarkLoaded();
            otherSubTypes = new BusinessObjectCollection<FunctionType>(new FunctionTypes(this));
            otherSubTypes.MarkLoaded();
            otherSuperTypes = new BusinessObjectCollection<FunctionType>(new FunctionTypes(this));
            otherSuperTypes.MarkLoaded();
        }
        public FunctionType(string name,FunctionType aSuperType,IUnitOfWork unitOfWork)
            :this(name,unitOfWork)
        {
            // Assigning the field directly skips the setter's Load and markDirty and does not add
            // this type to aSuperType.MainSubTypes; AddMainSubType sets both sides.
            this.mainSuperType=aSuperType;
        }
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
                // The cast turns any ItemType that is not a FunctionType into null.
                mainSuperType = value as FunctionType;
            }
        }
        public override bool HasMainSuperType()
        {
            return MainSuperType != null;
        }
        public override bool HasMainSuperType(ItemType type)
        {
            // Follows only the main-supertype chain, recursing upward: for C with main supertype
            // B, and B with main supertype A, C.HasMainSuperType(A) finds B is not A and then asks
            // B, which matches A.
            bool has = HasMainSuperType();
            if (!has) return false;

            has = (MainSuperType == type);
            if (has) return true;

            return MainSuperType.HasMainSuperType(type);
        }

        public override  BusinessObjectCollection<ItemType> SubTypes
        {
            get
            {
                // Returns a fresh list of the main subtypes only; other subtypes are left out, and
                // changing the returned list does not alter this type's links.
                BusinessObjectCollection<ItemType> list = new BusinessObjectCollection<ItemType>();
                foreach (ItemType item in MainSubTypes)
                    list.Add(item);
                return list;
            }
        }
        [XmlIgnore]
        public BusinessObjectCollection<FunctionType> OtherSuperTypes {
            get {
                Load();
                return otherSuperTypes;
            }
        }
        [XmlIgnore]
        public BusinessObjectCollection<FunctionType> MainSubTypes
        {
            get
            {
                Load();
                return mainSubTypes;
            }
        }
        [XmlIgnore]
        public BusinessObjectCollection<FunctionType> OtherSubTypes
        {
            get
            {
                Load();
                return otherSubTypes;
            }
        }
                
        public FunctionTypes AllSuperTypes
        {
            get
            {
                // Other supertypes come first and the main supertype last, in a new list built on
                // each call.
                FunctionTypes allSuperTypes = new FunctionTypes();
                foreach(FunctionType item in OtherSuperTypes)
                    allSuperTypes.Add(item);
                allSuperTypes.Add(MainSuperType as FunctionType);
                return allSuperTypes;
            }
        }
        
        public FunctionTypes AllSubTypes
        {
            get
            {
                // Main subtypes first, then other subtypes, in a new list built on each call.
                FunctionTypes allSubTypes = new FunctionTypes();
                foreach (FunctionType productType in MainSubTypes)
                    allSubTypes.Add(productType);
                foreach (FunctionType productType in OtherSubTypes)
                    allSubTypes.Add(productType);
                return allSubTypes;
            }
        }
        public BusinessObjectList<FunctionType> GetAllSubTypes()
        {
            // Adds the direct subtypes, then each direct subtype's own result, so for A with
            // subtype B and B with subtype C, A gets B and then C.
            BusinessObjectList<FunctionType> subtypes = new BusinessObjectList<FunctionType>();
            subtypes.Add(AllSubTypes);

            foreach (FunctionType type in AllSubTypes.Values)
                subtypes.Add(type.GetAllSubTypes());

            return subtypes;
        }
        public override bool IsType(string type)
        {
            // A name match on this type or on any ancestor counts: a type named "Pump" whose other
            // supertype is named "Device" answers true for "Device".
            if (Name == type)
                return true;

            foreach (FunctionType superType in AllSuperTypes.Values)
                if (superType.IsType(type))
                    return true;

            return false;
        }
        public override  bool IsType(ItemType type)
        {
            // Same walk as the name-based overload, but matches against a type instance.
            if (this == type)
                return true;

            foreach (FunctionType superType in AllSuperTypes.Values)
                if (superType.IsType(type))
                    return true;

            return false;
        }
        public void AddOtherSuperType(FunctionType superType)
        {
            // Links both sides, then marks the supertype dirty rather than this type.
            superType.OtherSubTypes.Add(this);
            OtherSuperTypes.Add(superType);
            superType.markDirty();
        }
        public void RemoveOtherSuperType(FunctionType superType)
        {
            // Does nothing when superType is not listed, so both sides are only changed together.
            if (OtherSuperTypes.Contains(superType))
            {
                superType.OtherSubTypes.Remove(this);
                OtherSuperTypes.Remove(superType);
                superType.markDirty();
            }
        }
        public void AddMainSubType(FunctionType subType)
        {
            // Goes through the MainSuperType setter, so the subtype is loaded and marked dirty; a
            // previous main supertype's MainSubTypes list is not touched by this method.
            subType.MainSuperType = this;
            MainSubTypes.Add(subType);
            markDirty();
        }
        public void RemoveMainSubType(FunctionType subType)
        {
            if (MainSubTypes.Contains(subType))
            {
                // Clearing through the setter also marks the subtype dirty.
                subType.MainSuperType = null;
                MainSubTypes.Remove(subType);
            }
        }
        public void AddOtherSubType(FunctionType subType)
        {
            // Unlike AddOtherSuperType, this marks this type dirty rather than the other one.
            subType.OtherSuperTypes.Add(this);
            OtherSubTypes.Add(subType);
            markDirty();
        }
        public void RemoveOtherSubType(FunctionType subType)
        {
            if (OtherSubTypes.Contains(subType))
            {
                subType.OtherSuperTypes.Remove(this);
                OtherSubTypes.Remove(subType);
                subType.markDirty();
            }
        }
        public override Item CreateItem()
        {
            // An empty string is passed as the number.
            return CreateItem("");
        }
        public override Item CreateItem(string number)
        {
            // The new Function takes its name and code from this type and has this type as its
            // type.
            return new Function(Name, Code, number,"",this, UnitOfWork);
        }
        public static FunctionType GetFunctionType(string name, IUnitOfWork unitOfWork)
        {
            //Use FunctionType finder to find FunctionType already in db by its Name
            IFunctionTypeFinder productTypeFinder = (IFunctionTypeFinder)unitOfWork.Finder("IFunctionTypeFinder");
            // An existing type with this name is reused; otherwise a new one is built with all its
            // collections marked loaded.
            FunctionType productType = productTypeFinder.Find(name);
            if (productType == null)
				productType = new FunctionType(name, unitOfWork);
            return productType;
        }
        #region IComparable<FunctionType> Members

        public int CompareTo(FunctionType other)
        {
            // Orders by Code; a null other throws NullReferenceException when other.Code is read.
            return this.Code.CompareTo(other.Code);
        }

        #endregion
    }
    public class FunctionTypes : BusinessObjectList<FunctionType>
    {
        public FunctionTypes(BusinessObject reference)
            : base(reference)
        {
        }

        public FunctionTypes()
            : base()
        {
        }
        
        /// <summary>
        /// Returns everything the finder's parameterless Find yields, wrapped in a plain
        /// BusinessObjectList rather than a FunctionTypes.
        /// </summary>
        public override BusinessObjectList<FunctionType> FindAll(IUnitOfWork unitOfWork)
        {
            IFunctionTypeFinder finder = (IFunctionTypeFinder)unitOfWork.Finder("IFunctionTypeFinder");
            ItemList<IBusinessObject> coll = finder.Find();

            return new BusinessObjectList<FunctionType>(coll);
        }
    }
}
