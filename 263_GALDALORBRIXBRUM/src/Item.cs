using System;
using System.Collections.Generic;
using GALDALOR.BRIX.BRUM;
using System.Xml.Serialization;
using System.Linq;
#pragma warning disable  1587 // XML comment is not placed on a valid element
namespace GALDALOR.BRIX.BRUM
{
    /// <summary>
    /// Representation of a physical object, a so called item.
    /// </summary>
    public abstract class Item : BusinessObject, INamedObject, IComparable<Item>
    {
        #region Private Attributes

        /// <summary>
        /// Text fields start empty rather than null because several setters and ToString read
        /// Length without a null check.
        /// </summary>
        private string name = String.Empty;
        private string shortName = String.Empty;
        private string code = String.Empty;
        private string description = String.Empty;
        private string number = String.Empty;
        private string number2 = String.Empty;
        private string content = String.Empty;
        private StatusValue status = StatusValue.OK;
        /// <summary>
        /// Built from an empty string, so the severity starts at 0.
        /// </summary>
        private Condition condition = new Condition(String.Empty);
        private string posX = String.Empty;
        private string posY = String.Empty;
        private string posZ = String.Empty;

        private BoundingBox boundingBox = new BoundingBox();
        private double volume = 0.0;
        private double area = 0.0;
        private string pmodRef = String.Empty;

        private ITask mainTask = null;

        private BusinessObjectCollection<Item> parts;
        /// <summary>
        /// Built lazily by GetParts(ItemType) and reset to null by AddPart and RemovePart, so it is
        /// rebuilt from AllParts on the next lookup.
        /// </summary>
        private Dictionary<ItemType, List<IBusinessObject>> typeIndex;
        private int nChildren = 0;
        private int level = 0;
        private BusinessObjectCollection<ITask> tasks;
        private BusinessObjectCollection<IRecording> primaryrecordings;
        private BusinessObjectCollection<IRecording> recordingsLocatedOn;
        private BusinessObjectCollection<IRecording> nonConformities;
        private BusinessObjectCollection<OperatingScope> operatingScopes;
        private BusinessObjectCollection<OperatingScope> referredOperatingScopes;

        private string propertiesXml = String.Empty;
        private ItemPropertyCollection properties = null;

        #endregion

        /// <summary>
        /// Supported aggregation rules
        /// </summary>
        public enum AggregationRule
        {
            WorstCase_Default,
            Average,
            Average_Weighted_by_area
        }

        /// <summary>
        /// Supported Aggregation Rules
        /// </summary>
        public AggregationRule AggregateRule = AggregationRule.WorstCase_Default;


        /// <summary>
        /// Supported status values.
        /// </summary>
        public enum StatusValue {
            OK,
            NC
        }
        /// <summary>
        /// returns the ItemType of this item
        /// </summary>
        public abstract ItemType Type { get; set; }

        /// <summary>
        /// Gets all item parts for the type with the specified name.
        /// </summary>
        /// <param name="type">name of the type</param>
        /// <returns>List of item parts.</returns>
        public abstract List<IBusinessObject> GetParts(string type);

        /// <summary>
        /// Adds a part of the type with the specified name.
        /// </summary>
        /// <param name="name">name of the part to be added</param>
        /// <param name="type">name of the type of the part</param>
        /// <returns>Item</returns>
        public abstract Item AddPart(string name, string type);

        /// <summary>
        /// Checks if the item is of the given type.
        /// </summary>
        /// <param name="type">name of the type</param>
        /// <returns>True if the item is of the given type.</returns>
        public abstract bool HasType(string type);

        /// <summary>
        /// Checks if the item is of the given type.
        /// </summary>
        /// <param name="type">the type</param>
        /// <returns>True if the item is of the given type.</returns>
        public abstract bool HasType(ItemType type);

        /// <summary>
        /// Checks whether the item has a whole.
        /// </summary>
        /// <returns>True if the item has a whole.</returns>
        public abstract bool HasWhole();

        #region Constructors

        /// <summary>
        /// Empty constructor.
        /// </summary>
        public Item()
        {
        }

        /// <summary>
        /// Will usually be called from the finders. Do not call this in ordinary cases.
        /// </summary>
        protected Item(Guid oid, IUnitOfWork unitOfWork)
            : base(oid, unitOfWork)
        {
            // Collections are created but not marked loaded, so their contents are fetched on
            // first use for an existing persisted item.
            parts = new BusinessObjectCollection<Item>(new Items(this));
            tasks = new BusinessObjectCollection<ITask>(new Tasks(this));
            primaryrecordings = new BusinessObjectCollection<IRecording>(new Recordings(this));
            nonConformities = new BusinessObjectCollection<IRecording>(new Recordings(this));
            recordingsLocatedOn = new BusinessObjectCollection<IRecording>(new Recordings(this));
            operatingScopes = new BusinessObjectCollection<OperatingScope>(new OperatingScopes(this));
            referredOperatingScopes = new BusinessObjectCollection<OperatingScope>(new OperatingScopes(this));
        }
        /// <summary>
        /// Basic item constructor
        /// </summary>
        public Item(string aName, IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            this.Name = aName;
            this.PmodRef = unitOfWork.PmodRef;

            // A new item has nothing stored yet, so every collection is marked loaded at once;
            // this keeps a load from being attempted for contents that cannot exist.
            parts = new BusinessObjectCollection<Item>(new Items(this));
            tasks = new BusinessObjectCollection<ITask>(new Tasks(this));
            primaryrecordings = new BusinessObjectCollection<IRecording>(new Recordings(this));
            nonConformities = new BusinessObjectCollection<IRecording>(new Recordings(this));
            recordingsLocatedOn = new BusinessObjectCollection<IRecording>(new Recordings(this));
            operatingScopes = new BusinessObjectCollection<OperatingScope>(new OperatingScopes(this));
            referredOperatingScopes = new BusinessObjectCollection<OperatingScope>(new OperatingScopes(this));
            parts.MarkLoaded();
            tasks.MarkLoaded();
            primaryrecordings.MarkLoaded();
            nonConformities.MarkLoaded();
            recordingsLocatedOn.MarkLoaded();
            operatingScopes.MarkLoaded();
            referredOperatingScopes.MarkLoaded();


        }
        /// <summary>
        /// Another constructor
        /// </summary>
        public Item(string aName, string aShortName, string aNumber, string aDescription, IUnitOfWork unitOfWork)
            : this(aName, unitOfWork)
        {
            this.ShortName = aShortName;
            this.Number = aNumber;
            this.Description = aDescription;
        }

        /// <summary>
        /// Another constructor
        /// </summary>
        public Item(string aName, string aShortName, string aNumber, string aDescription, Item aWhole, IUnitOfWork unitOfWork)
            : this(aName, aShortName, aNumber, aDescription, unitOfWork)
        {
            // Runs after the chained constructors, so the whole receives a part whose name, number
            // and description are already set.
            aWhole.AddPart(this);
        }
        #endregion

        #region General properties of an item, generated directly by an selection box in the brix client.

        /// <summary>
        /// Name of the item, equals to the Name property of the object that it is linked to in 3D.
        /// </summary>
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
                // Names longer than 80 characters are cut to 79, for example a 100-character name
                // keeps its first 79.
                if (name.Length > 80)
                    name = name.Substring(0, 79);
                markDirty();
            }
        }

        /// <summary>
        /// Short description of the item.
        /// </summary>
        [Info("ShortName")]
        public string ShortName
        {
            get
            {
                Load();
                return shortName;
            }
            set
            {
                Load();
                markDirty(shortName, value);
                shortName = value;
            }
        }

        /// <summary>
        /// Code of the item 
        /// </summary>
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
                markDirty(code, value);
                code = value;
            }
        }

        /// <summary>
        /// Description of the item.
        /// </summary>
        [Info("Description")]
        public string Description
        {
            get
            {
                Load();
                return description;
            }
            set
            {
                Load();
                markDirty(description, value);
                description = value;
                // Descriptions longer than 100 characters are cut to 99.
                if (description.Length > 100)
                    description = description.Substring(0, 99);
            }
        }

        /// <summary>
        /// Number of this item, same as the code in 3D.
        /// </summary>
        [Info("Number")]
        public string Number
        {
            get
            {
                Load();
                return number;
            }
            set
            {
                Load();
                markDirty(number, value);
                // Values over 10 characters keep their first 7 plus "..", so "ABCDEFGHIJK" (11)
                // becomes "ABCDEFG.." (9 characters); values of 10 or fewer are kept whole.
                number = (value.Length > 10) ? value.Substring(0, 7) + ".." : value;
            }
        }

        /// <summary>
        /// Same as the Number property, but returns an int.
        /// </summary>
        public int NumberInt
        {
            get
            {
                int result = 0;
                // Text that does not parse as an int, including the truncated ".." form, yields 0.
                int.TryParse(Number, out result);
                return result;
            }
            set
            {
                Number = value.ToString();
            }
        }

        /// <summary>
        /// Number2 property of this item.
        /// </summary>
        public string Number2
        {
            get
            {
                Load();
                return number2;
            }
            set
            {
                Load();
                markDirty(number, value);
                // Same truncation rule as Number: more than 10 characters keeps 7 plus "..".
                number2 = (value.Length > 10) ? value.Substring(0, 7) + ".." : value;
                markDirty();
            }
        }

        /// <summary>
        /// Content of this item.
        /// </summary>
        public string Content
        {
            get
            {
                Load();
                return content;
            }
            set
            {
                Load();
                markDirty(content, value);
                content = value;
            }
        }

        /// <summary>
        /// Takes status OK or NC.
        /// </summary>
        public StatusValue Status
        {
            get
            {
                Load();
                return status;
            }
            set
            {
                Load();
                markDirty(status == value);
                status = value;
            }
        }

        /// <summary>
        /// Represents a 'Condition' class. Encapsulates the severity property.
        /// </summary>
        public Condition Condition
        {
            get
            {
                Load();
                return condition;
            }
            set
            {
                Load();
                markDirty(condition.Severity == value.Severity);
                condition = value;
            }
        }

        /// <summary>
        /// Position of the item in X-axis.
        /// </summary>
        public string PosX
        {
            get
            {
                Load();
                return posX;
            }
            set
            {
                Load();
                markDirty(posX, value);
                posX = value;
            }
        }

        /// <summary>
        /// Position of the item in Y-axis.
        /// </summary>
        public string PosY
        {
            get
            {
                Load();
                return posY;
            }
            set
            {
                Load();
                markDirty(posY, value);
                posY = value;
            }
        }

        /// <summary>
        /// Position of the item in Z-axis.
        /// </summary>
        public string PosZ
        {
            get
            {
                Load();
                return posZ;
            }
            set
            {
                Load();
                markDirty(posZ, value);
                posZ = value;
            }
        }

        /// <summary>
        /// Represents the bounding box.
        /// </summary>
        public BoundingBox BoundingBox
        {
            get
            {
                Load();
                return boundingBox;
            }
            set
            {
                Load();
                markDirty(boundingBox == value);
                boundingBox = value;
            }
        }

        /// <summary>
        /// Volume of the item.
        /// </summary>
        public double Volume
        {
            get
            {
                Load();
                return volume;
            }
            set
            {
                Load();
                markDirty(volume == value);
                volume = value;
            }
        }

        /// <summary>
        /// Area of the item.
        /// </summary>
        public double Area
        {
            get
            {
                Load();
                return area;
            }
            set
            {
                Load();
                markDirty(area == value);
                area = value;
            }
        }

        /// <summary>
        /// Item property referring to the Pmod item.
        /// </summary>
        public string PmodRef
        {
            get
            {
                Load();
                return pmodRef;
            }
            set
            {
                Load();
                markDirty(pmodRef == value);
                // Unlike Number, this keeps exactly the first 10 characters with no marker.
                if (value.Length > 10)
                    pmodRef = value.Substring(0, 10);
                else
                    pmodRef = value;
            }
        }

        /// <summary>
        /// Used in 3D, denotes the level.
        /// </summary>
        public int Level
        {
            get
            {
                Load();
                return level;
            }
            set
            {
                Load();
                markDirty(level == value);
                level = value;
            }
        }

        /// <summary>
        /// Number of children in 3D.
        /// </summary>
        public int NumberOfChildren
        {
            get
            {
                Load();
                return nChildren;
            }
            set
            {
                Load();
                markDirty(nChildren == value);
                nChildren = value;
            }
        }

        /// <summary>
        /// Returns the name of the Type.
        /// </summary>
        public string TypeName
        {
            get
            {
                // Depends on the subclass's Type; a null Type throws here.
                return this.Type.Name;
            }
        }

        /// <summary>
        /// Represents the main task
        /// </summary>
        [XmlIgnore]
        public ITask MainTask
        {
            get
            {
                Load();
                return mainTask;
            }
            set
            {
                Load();
                markDirty(mainTask == value);
                mainTask = value;
            }
        }

        /// <summary>
        /// Property for containing a list of item parts.
        /// </summary>
        [XmlIgnore]
        public BusinessObjectCollection<Item> Parts
        {
            get
            {
                Load();
                return parts;
            }
            set
            {
                Load();
                parts = value;
            }
        }
        /// <summary>
        /// Property representing a list of all item parts.
        /// </summary>
        public virtual BusinessObjectCollection<Item> AllParts
        {
            // Skips Load, unlike Parts; subclasses override this to add parts from other sources.
            get
            {
                return parts;
            }
        }

        /// <summary>
        /// Checks whether the item has the part with the name specified.
        /// </summary>
        /// <param name="name">Name of the item</param>
        /// <returns> Boolean value</returns>
        public bool HasPart(string name)
        {
            // Matching is exact and case-sensitive; the first part with an equal name wins.
            foreach (Item item in Parts.Data.Values)
            {
                if (String.Compare(item.Name, name, StringComparison.InvariantCulture) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the item part with the specified name.
        /// </summary>
        /// <param name="name">Name of the item.</param>
        /// <returns> Item</returns>
        public Item GetPart(string name)
        {
            foreach (Item item in Parts.Data.Values)
            {
                if (String.Compare(item.Name, name, StringComparison.InvariantCulture) == 0)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Gets the item part for the specified path.
        /// </summary>
        /// <param name="path">The path of the item in string.</param>
        /// <param name="deliminators">The delimiters for the path.</param>
        /// <returns>Item</returns>
        public Item GetPart(string path, string[] deliminators)
        {
            // Empty segments are dropped, so repeated delimiters act as one; an empty or
            // delimiter-only path returns null.
            string[] parsed = path.Split(deliminators, StringSplitOptions.RemoveEmptyEntries);
            if (parsed.Length == 0) return null;

            Item child = GetPart(parsed[0]);
            if (child != null && parsed.Length > 1)
                return child.GetPart(String.Join(deliminators[0], parsed, 1, parsed.Length - 1), deliminators);
            return child;
        }

        /// <summary>
        /// Groups parts by their exact type; subtype matches are gathered at lookup time.
        /// </summary>
        private void AddPartToTypeIndex(Item part)
        {
            if (!typeIndex.ContainsKey(part.Type))
                typeIndex.Add(part.Type, new List<IBusinessObject>());
            typeIndex[part.Type].Add(part);
        }

        private void AddResultFromTypeIndex(ItemType type, List<IBusinessObject> result)
        {
            if (typeIndex.ContainsKey(type))
                result.AddRange(typeIndex[type]);
            // Walks the subtype tree recursively, so a query for a type also returns parts of
            // every type derived from it.
            foreach (ItemType subtype in type.SubTypes)
            {
                AddResultFromTypeIndex(subtype, result);
            }
        }

        /// <summary>
        /// Gets all item parts for the specified type
        /// </summary>
        /// <param name="type">type that the parts must fulfill</param>
        /// <returns>List of item parts.</returns>
        public virtual List<IBusinessObject> GetParts(ItemType type)
        {
            // The index is built once from AllParts and reused until a part is added or removed.
            if (typeIndex == null)
            {
                typeIndex = new Dictionary<ItemType, List<IBusinessObject>>();
                var partsList = AllParts.Data.Items;
                foreach (Item part in partsList)
                {
                    AddPartToTypeIndex(part);
                }
            }

            var result = new List<IBusinessObject>();
            AddResultFromTypeIndex(type, result);

            return result;
        }

        /// <summary>
        /// Gets all item parts that satisfy the specified criteria.
        /// </summary>
        /// <param name="predicate">the criteria to use.</param>
        /// <returns>list of item parts matching the critera.</returns>
        public List<IBusinessObject> GetParts(Predicate<Item> predicate)
        {
            var result = new List<IBusinessObject>();
            foreach (Item item in AllParts.Data.Values)
            {
                if (predicate(item))
                    result.Add(item);
            }
            return result;
        }
        #endregion

        #region Item Parts


        /// <summary>
        /// Adds an item part
        /// </summary>
        /// <param name="item">Item to be added.</param>
        /// <returns>Item</returns>
        public virtual Item AddPart(Item item)
        {
            // Only invalidates the type index; subclasses override this to store the part and must
            // keep the reset by calling base or clearing the index.
            typeIndex = null;
            return item;
        }

        /// <summary>
        /// Adds item parts of the specified number
        /// </summary>
        /// <param name="numberofparts"> Number of the part to be added</param>
        /// <param name="type">Type of the part to be added</param>
        /// <returns>Instance of the list containing the various parts </returns>
        public List<Item> AddPartsOfType(int numberofparts, ItemType type)
        {
            List<Item> result = new List<Item>();
            for (int nPart = 0; nPart < numberofparts; nPart++)
            {
                // Parts are named "1" to numberofparts in order; zero or a negative count adds
                // nothing.
                result.Add(AddPart(type.CreateItem((nPart + 1).ToString())));
            }
            return result;
        }

        /// <summary>
        /// Adds another part
        /// </summary>
        /// <param name="name"> name of the part to be added</param>
        /// <param name="type">type of the part to be added</param>
        /// <returns>Item</returns>
        public Item AddPart(string name, ItemType type)
        {
            // Name is set after AddPart, so the part is already in the collection when it gets its
            // name.
            Item item = AddPart(type.CreateItem());
            item.Name = name;
            return item;
        }

        /// <summary>
        /// Removes an item part from the parts collection.
        /// </summary>
        /// <param name="item">Item to be removed</param>
        public virtual void RemovePart(Item item)
        {
            // Base version only invalidates the type index; removal itself is done by overrides.
            typeIndex = null;
        }
        /// <summary>
        /// Removes an item part and deletes it from BRIXFS.
        /// </summary>
        /// <param name="item">Item to be removed/deleted</param>
        public virtual void DeletePart(Item item)
        {
            if (item == null)
                return;
            Log.DebugFormat("Deleting part, oid {0}", item.Oid);
            // Detaches the part from this item before deleting it, so the parts collection no
            // longer holds a deleted object.
            RemovePart(item);
            item.Delete();
        }

        #endregion

        #region Tasks

        /// <summary>
        /// Property for containing the list of tasks.
        /// </summary>
        [XmlIgnore]
        public BusinessObjectCollection<ITask> Tasks
        {
            get
            {
                Load();
                return tasks;
            }
            set
            {
                Load();
                tasks = value;
                markDirty();
            }
        }

        /// <summary>
        /// Adds a task
        /// </summary>
        /// <param name="task">Task to be added.</param>
        public void AddTask(ITask task)
        {
            tasks.Data.Add(task);
            // Sets the back reference after adding, so the task points to this item.
            task.Item = this;
        }
        #endregion

        #region Recordings

        /// <summary>
        /// Property for containing the list of non conformities.
        /// </summary>
        [XmlIgnore]
        public BusinessObjectCollection<IRecording> NonConformities
        {
            get
            {
                Load();
                return nonConformities;
            }
            set
            {
                Load();
                nonConformities = value;
            }
        }

        /// <summary>
        /// Property for containing the list of Primary recordings
        /// </summary>
        [XmlIgnore]
        public BusinessObjectCollection<IRecording> PrimaryRecordings
        {
            get
            {
                Load();
                return primaryrecordings;
            }
            set
            {
                Load();
                primaryrecordings = value;
            }
        }

        /// <summary>
        /// Property for containing a list of recordings located on this item
        /// </summary>
        [XmlIgnore]
        public BusinessObjectCollection<IRecording> RecordingsLocatedOn
        {
            get
            {
                Load();
                return recordingsLocatedOn;
            }
            set
            {
                Load();
                recordingsLocatedOn = value;
            }
        }

        /// <summary>
        /// Property for getting the list of operating scopes
        /// </summary>
        [XmlIgnore]
        public BusinessObjectCollection<OperatingScope> OperatingScopes
        {
            get
            {
                Load();
                return operatingScopes;
            }
            set
            {
                Load();
                operatingScopes = value;
            }
        }

        internal void AddOperatingScope(OperatingScope operatingScope)
        {
            OperatingScopes.Add(operatingScope);
        }

        internal void RemoveOperatingScope(OperatingScope operatingScope)
        {
            OperatingScopes.Remove(operatingScope);
        }

        /// <summary>
        /// Property for getting the list of operating scopes this locator is part of
        /// </summary>
        [XmlIgnore]
        public BusinessObjectCollection<OperatingScope> ReferredOperatingScopes
        {
            get
            {
                Load();
                return referredOperatingScopes;
            }
            set
            {
                Load();
                referredOperatingScopes = value;
            }
        }

        internal void AddReferredOperatingScope(OperatingScope referredOperatingScope)
        {
            ReferredOperatingScopes.Add(referredOperatingScope);
        }

        internal void RemoveReferredOperatingScope(OperatingScope referredOperatingScope)
        {
            ReferredOperatingScopes.Remove(referredOperatingScope);
        }
        #endregion
        #region Generic item properties

        /// <summary>
        /// Returns a collection of Properties
        /// </summary>
        public ItemPropertyCollection Properties
        {
            get
            {
                // The collection is parsed from PropertiesXml on first access and cached; later
                // changes must be written back through PropertiesXml to persist.
                if (properties != null) return properties;
                else
                {
                    properties = new ItemPropertyCollection(this);
                    properties.Deserialize(this.PropertiesXml);
                    return properties;
                }
            }
            set
            {
                properties = value;
                // Keeps the XML in step with the assigned collection; a null value throws here.
                PropertiesXml = value.Serialize();
            }
        }

        /// <summary>
        /// Property used to return all the properties
        /// </summary>
        public virtual ItemPropertyCollection AllProperties
        {
            get
            {
                return Properties;
            }
        }

        /// <summary>
        /// Function used to return all the properties in the Properties collection in XML format.
        /// </summary>
        public string PropertiesXml
        {
            get
            {
                Load();
                return propertiesXml;
            }
            set
            {
                // Drops the cached collection so the next read of Properties parses the new XML;
                // before loading there is no cache tied to stored data.
                if (IsLoaded) properties = null;
                Load();
                markDirty(propertiesXml == value);
                propertiesXml = value;
            }
        }

        /// <summary>
        /// Function used to get the value of the property.
        /// </summary>
        public override string GetPropertyValue(string property)
        {
            // Named properties of the object take priority; free-form item properties are
            // consulted only when the base returns null.
            string value = base.GetPropertyValue(property);
            if (value == null)
            {
                ItemProperty existingProperty = GetItemProperty(property);
                if (existingProperty != null)
                {
                    return existingProperty.Value;
                }
            }
            return value;
        }

        /// <summary>
        /// Function used to set the value of a property.
        /// </summary>
        public override bool SetPropertyValue(string property, object value)
        {
            // When the base cannot set the property, a free-form property with that name is
            // created or updated.
            bool isdone = base.SetPropertyValue(property, value);
            if (!isdone)
            {
                ItemProperty existingProperty = GetItemProperty(property);
                if (existingProperty == null)
                {
                    existingProperty = new SimpleProperty(this);
                    existingProperty.Name = property;
                    Properties.Add(existingProperty);
                }
                // Stored as text, so value must be non-null.
                existingProperty.Value = value.ToString();
                // Re-serializes so the stored XML matches the cached collection.
                PropertiesXml = Properties.Serialize();
                return true;
            }
            else
                return isdone;
        }
 
        /// <summary>
        /// Returns true if this Item have property which is equal to the parameter given
        /// </summary>
        public override bool HasProperty(string property)
        {
            // Checks only free-form properties, by exact case-sensitive name.
            foreach (ItemProperty it in Properties)
            {
                if (String.Compare(it.Name, property, StringComparison.InvariantCulture) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Returns an ItemProperty where the Name is equal to the given parameter
        /// </summary>
        public ItemProperty GetItemProperty(string property)
        {
            foreach (ItemProperty item in Properties)
            {
                if (String.Compare(item.Name, property, StringComparison.InvariantCulture) == 0)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns quantity with specified phenomenon type.
        /// </summary>
        /// <param name="phenomenonType">phenomenon type to filter quantities on.</param>
        /// <returns>quantity with specified phenomenon type, null if not found.</returns>
        public override Quantity GetQuantity(PhenomenonType phenomenonType)
        {
            // The first measurement property whose phenomenon code matches, ignoring case, is
            // used; otherwise the base answer is returned.
            foreach (ItemProperty it in AllProperties)
            {
                if (it is MeasurementProperty)
                {
                    MeasurementProperty q = it as MeasurementProperty;
                    if (String.Compare(phenomenonType.Code, q.PhenomenonTypeCode, true) == 0)
                        return new Quantity(q.Amount, q.UnitSymbol, UnitOfWork);
                }
            }
            return base.GetQuantity(phenomenonType);
        }

        /// <summary>
        /// Returns true if the specified phenomenon type is present.
        /// </summary>
        /// <param name="rc">the type of phenomenon in question</param>
        /// <returns>true if present, false if not.</returns>
        public override bool IsPresent(RecordingConcept rc)
        {
            foreach (ItemProperty it in AllProperties)
            {
                if (it is PresenceProperty)
                {
                    PresenceProperty q = it as PresenceProperty;
                    // Names are compared ignoring case.
                    if (String.Compare(rc.Name, q.Name, true) == 0)
                        return true;
                }
            }
            return base.IsPresent(rc);
        }
        /// <summary>
        /// Creates a Presence Relationship to an Finding Concept.  
        /// Parts of his Concept will automatically be checked as well,
        /// eg iscrack will implie ismarine, isoil and isgas.
        /// </summary>
        /// <param name="name">Name as it will appear in the description.</param>
        /// <param name="concept">The RecordingConcept witch reports on this phenomenon.</param>
        /// <returns>The presence relationship</returns>
        public override IPresence SetPresence(string name, RecordingConcept concept)
        {
            if (concept == null)
                return null;
            // Only phenomena are recorded as free-form presence properties; other concepts go
            // straight to the base.
            if (concept is Phenomenon)
            {
                bool found = false;
                Phenomenon p = concept as Phenomenon;
                foreach (ItemProperty it in Properties)
                {
                    if (it is PresenceProperty)
                    {
                        PresenceProperty pp = it as PresenceProperty;
                        // A presence property naming any phenomenon of the same phenomenon type is
                        // replaced by the new concept, so one type keeps one presence entry; every
                        // such property is updated, not just the first.
                        foreach (Phenomenon pe in p.PhenomenonType.Phenomena)
                        {
                            if (String.Compare(pe.Name, pp.Concept, true) == 0)
                            {
                                pp.Concept = concept.Name;
                                pp.Name = name;
                                found = true;
                                break;
                            }
                        }
                    }
                }
                // No entry for this phenomenon type exists yet, so a new one is added.
                if (!found)
                {
                    PresenceProperty pp = new PresenceProperty(this);
                    pp.Concept = concept.Name;
                    pp.Name = name;
                    Properties.Add(pp);
                }
                // Writes the changes back to the stored XML.
                PropertiesXml = Properties.Serialize();

            }
            return base.SetPresence(name, concept);
        }
        /// <summary>
        /// Used to provide the groupname and Number of the item.
        /// </summary>
        public override string ToString()
        {
            if (Number.Length > 0)
                return string.Format("{0} / {1} : {2}", Name, Number, GetType());
            else
                return string.Format("{0} : {1}", Name, GetType());
        }

        /// <summary>
        /// Deletes the Object.
        /// </summary>
        public override void Delete()
        {
            // Parts are deleted first, recursively through their own Delete.
            foreach (Item item in Parts.Data.Values)
            {
                item.Delete();
            }
            // Each loop runs until its collection is empty, so every pass must take the first
            // element out of the collection, or the loop never ends.
            while (OperatingScopes.Count > 0)
            {
                OperatingScopes[0].Delete();
                RemoveOperatingScope(OperatingScopes[0]);
            }
            while (ReferredOperatingScopes.Count > 0)
            {
                // Removing this item from the scope is expected to drop the scope from this
                // collection.
                ReferredOperatingScopes[0].RemoveItem(this);
            }
            while (Tasks.Count > 0)
            {
                Tasks[0].Delete();
            }
            while (Recordings.Count > 0)
            {
                Recordings[0].Delete();
            }
            // The base deletion runs last, after all dependants are gone.
            base.Delete();
        }

        int IComparable<Item>.CompareTo(Item other)
        {
            // Items order by Code, using the culture-sensitive string comparison; a null other
            // throws.
            return Code.CompareTo(other.Code);
        }
    }
}
