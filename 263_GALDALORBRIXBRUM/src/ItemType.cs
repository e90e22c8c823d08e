using System;

namespace GALDALOR.BRIX.BRUM
{
    public abstract class ItemType : BusinessObject, INamedObject, IComparable<ItemType>
    {
        /// <summary>
        /// Starts empty, not null, so ToString and CompareTo can read Length before a code is set.
        /// </summary>
        private string code = "";

        private string name;
        
        public ItemType() {}

        protected ItemType(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) { }

        public ItemType(string name, IUnitOfWork unitOfWork): base(unitOfWork)
        {
            this.name=name;
        }

        [Info("Name")]
        public string Name
        {
            get 
            {
                Load();
                return name; 
            }
            set 
            {
                Load();
                name = value;
                markDirty();
            }
        }

        [Info("Code")]
        public string Code
        {
            get 
            {
                Load();
                return code; 
            }
            set 
            {
                Load();
                code = value;
                markDirty();
            }
        }

        /// <summary>
        /// <para>Calls upon the parts library to get sub-types of this type.
        /// </para>
        /// </summary>
        public abstract BusinessObjectCollection<ItemType> SubTypes { get; }

        /// <summary>
        /// <para>Determines whether there are sub-types of this type.
        /// </para>
        /// </summary>
        public virtual bool HasSubTypes
        {
            get { return SubTypes.Count > 0; }
        }

        /// <summary>
        /// Creates an item with this item type.
        /// </summary>
        public abstract Item CreateItem();
        
        /// <summary>
        /// Creates an item with this item type.
        /// </summary>
        public abstract Item CreateItem(string number);
      
        // Should call isType() in other object.
        public abstract bool IsType(string type);
        
        // Should call isType() in other object.
        public abstract bool IsType(ItemType type);

        public abstract bool HasMainSuperType();
        public abstract bool HasMainSuperType(ItemType type);

        public abstract ItemType MainSuperType { get; set; }

        public override string ToString()
        {
            // Without a code only the name is shown; with one, for example code "3" and name
            // "Hull" give "3 - Hull".
            return Code.Length>0 ? String.Format("{0} - {1}", Code, Name) : Name;
        }

        #region IComparable<ItemType> Members

        public int CompareTo(ItemType other)
        {
            // Codes decide the order only when both sides have one; otherwise names are compared.
            // Mixing the two can make the ordering inconsistent across a list.
            if (Code.Length > 0 && other.Code.Length > 0)
                return Code.CompareTo(other.Code);
            else
                return Name.CompareTo(other.Name);
        }

        #endregion

    }
}
