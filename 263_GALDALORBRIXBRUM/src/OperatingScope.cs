namespace GALDALOR.BRIX.BRUM {
	using System;
	using System.Collections.Generic;	
	using System.Xml.Serialization;		// Used for [XmlIgnore]
	using GALDALOR.BRIX.BRUM;				// Using the BRUM namespace.

	/// <summary>
	/// The OperatingScope saves links between an item and for example an accountability. 
	/// This is an abstract class for general OperatingScopes like ResourceProvisions, ImprovementScopes, and MaintenanceScopes.
	/// Spesif OperatingScope classes marks a relationship of specific kind of operating scopes.
	/// </summary>
	[Serializable]
	public abstract class OperatingScope : BusinessObject, INamedObject {
		private String name = String.Empty;
		private string rights = String.Empty;
		private DateTime? startedOn= null;
		private DateTime? endedOn = null;
		private int weight = 0;

		// Declare a variable that contain the item that are accountable?
		private Item item;

		// Declare a variable that contain the accountability links?
		private Accountability accountability;

		// Declare a variable of the OperatingScopes class. 
		private BusinessObjectCollection<Item> items;
		
		/// <summary>
		/// Standard constructor.
		/// </summary>
		public OperatingScope() {
		}
        
		/// <summary>
		/// Constructor that takes an unit of work and an oid. Class' constructor calls a constructor in BusinessObjest wich load this instance from the database.
		/// </summary>
		/// <param name="oid">The ID to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public OperatingScope(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {
			// Only the base constructor loads this instance; the items collection starts as a
			// ghost and loads through its own loader on first access.
			items = new BusinessObjectCollection<Item>(new Items(this));
		}
       
		
		/// <summary>
		/// Constructor that takes a name, an associated item and the link to the unit of work. Initializes this instance with load and save-to-database flag enabled.
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The associated entity.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		internal OperatingScope(string aName, Item item, IUnitOfWork unitOfWork) : base(unitOfWork) {
			name = aName;
			this.item = item;
			
			// A new scope has nothing to load, so the items collection is marked loaded to keep it
			// from ever querying the database.
			items = new BusinessObjectCollection<Item>(new Items(this));
			items.MarkLoaded();
		}

		/// <summary>
		/// Constructor that takes a name, an associated item, an accountability and the link to the unit of work.
		/// Initializes this instance with load and save-to-database flag enabled
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="item">The item to be assigned to this instance.</param>
		/// <param name="anAccountability">The accountability to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public OperatingScope(string aName, Item item, Accountability anAccountability, IUnitOfWork unitOfWork) : base(unitOfWork) {
			name = aName;
			// The accountability is linked before the item field is set, so AddOperatingScope sees
			// this scope with its item still unset.
			anAccountability.AddOperatingScope(this);
			this.item = item;
			
			items = new BusinessObjectCollection<Item>(new Items(this));
			items.MarkLoaded();
		}

		/// <summary>
		/// Constructor that takes a name and the link to the unit of work. 
		/// Initializes this instance with load and save-to-database flag enabled
		/// </summary>
		/// <param name="aName">The name to be assigned to this instance.</param>
		/// <param name="unitOfWork">The unit of work.</param>
		public OperatingScope(string aName, IUnitOfWork unitOfWork) : base(unitOfWork) {
			name = aName;
			
			items = new BusinessObjectCollection<Item>(new Items(this));
            items.MarkLoaded();

		}

		/// <summary>
		/// Gets and sets the name.
		/// </summary>
		[Info("Name")]
		public String Name {
			get {
				Load();
				return name;
			}
			set {
				Load();
				// markDirty receives whether the value is unchanged; its handling of that flag
				// lies in BusinessObject.
				markDirty(name == value);
				name = value;
			}
		}

		/// <summary>
		/// Gets and sets the rights.
		/// </summary>
		[Info("Rights")]
		public string Rights {
			get {
				Load();
				return rights;
			}
			set {
				Load();
				markDirty(rights == value);
				rights = value;
			}
		}

		/// <summary>
		/// Gets and sets the weight.
		/// </summary>
		public int Weight {
			get {
				Load();
				return weight;
			}
			set {
				Load();
				markDirty(weight == value);
				weight = value;
			}
		}

		/// <summary>
		/// Gets and sets the item that are accountable.
		/// </summary>
		[XmlIgnore]
		public Item Item {
			get {
				Load();
				return item;
			}
			set {
				Load();
				markDirty(item == value);

				// The back-links and item list are rebuilt only when a loaded instance gets a
				// different item; while loading, the field is just assigned.
				if (IsLoaded && item != value) {
					if (item != null)
						item.RemoveOperatingScope(this);
					if (value != null)
						value.AddOperatingScope(this);
					// The old list is kept so its entries can be mapped onto the new item before
					// the collection is replaced.
					ItemList<Item> list = Items.Data.Items;
					items = new BusinessObjectCollection<Item>(new Items(this));
					items.MarkLoaded();
					// Moving to a Design keeps only the function classifiers of the old Function
					// entries; all other entries are dropped.
					if (value is Design) {
						foreach (Item i in list) {
							if (i is Function && ((Function)i).FunctionClassifier != null) {
								items.Add(((Function)i).FunctionClassifier);
							}
						}
					}
					// Moving to a Function maps each old Design entry to the part of that function
					// that has it; designs with no such part are dropped.
					if (value is Function) {
						foreach (Item i in list) {
							if (i is Design) {
								Item i2 = ((Function) value).GetPartThatHas((Design) i);
								if (i2 != null)
									items.Add(i2);
							}
						}
					}
				}
				// The field is set last, so the code above can still read the old item.
				item = value;
			}
		}

		/// <summary>
		/// Gets the associated accountability.
		/// </summary>
		[XmlIgnore]
		public Accountability Accountability {
			get {
				Load();
				return accountability;
			}
			set {
				Load();
				markDirty(accountability == value);
				accountability = value;
			}
		}

		/// <summary>
		/// Gets the BusinessObjectCollection of items
		/// </summary>
		[XmlIgnore]
		public BusinessObjectCollection<Item> Items {
			get {
                Load(); 
				return items;
			}
            set
            {
                Load();
                items = value;
                markDirty();
            }
		}


		/// <summary>
		/// Adding is idempotent: a duplicate is ignored and the item's back-reference is added only
		/// once.
		/// </summary>
		public Item AddItem(Item i) {
			if (!this.Items.Contains(i)) {
				this.Items.Add(i);
				i.AddReferredOperatingScope(this);
			}

			return i;
		}

		/// <summary>
		/// Removing an item that is not in the list does nothing.
		/// </summary>
		public void RemoveItem(Item i) {
			if (this.Items.Contains(i)) {
				this.Items.Remove(i);
				i.RemoveReferredOperatingScope(this);
			}
		}

		/// <summary>
		/// Returns the name of this instance.
		/// </summary>
		/// <returns>A string containing the name of the instance.</returns>
		public override string ToString() {
			return Name;
		}
		#region Populated and Discontinued data setting
		[Info("StartedOn")]
		public DateTime? StartedOn {
			get {
				Load();
				return startedOn;
			}
			set {
				Load();
				markDirty(startedOn == value);
				startedOn = value;
			}
		}
		[Info("EndedOn")]
		public DateTime? EndedOn {
			get {
				Load();
				return endedOn;
			}
			set {
				Load();
				markDirty(endedOn == value);
				endedOn = value;
			}
		}
		#endregion

		/// <summary>
		/// Removes this instance from its accountability and item before deleting it.
		/// </summary>
		public override void Delete() {
			// The scope is unlinked from its accountability and item before the base delete, so
			// neither keeps a reference to a deleted scope.
			if (Accountability != null)
				Accountability.OperatingScopes.Remove(this);
			if (Item != null)
				Item.OperatingScopes.Remove(this);
			base.Delete();
		}
	}
}
