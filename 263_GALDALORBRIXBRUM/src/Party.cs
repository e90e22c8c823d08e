using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace GALDALOR.BRIX.BRUM
{
    /**************************************

      Party is an undividual object within a bussiness.

      Its either a Person i.e. and individual or a part
      of a OrganisatinUnit/Post which has Persons within it

     **************************************/

    public abstract class Party : BusinessObject, INamedObject
    {
        #region Private data member declarations
        /// <summary>
        /// Assigned from the constructor or the Type setter; the (name, unitOfWork) constructor
        /// finds or creates a type named "Default".
        /// </summary>
        private PartyType type;
        private BusinessObjectCollection<Accountability> commisionerFor;
        private BusinessObjectCollection<Accountability> reponsibleFor;
        private BusinessObjectCollection<ITask> proposedtasks;
        private BusinessObjectCollection<ITask> implementedtasks;
        private BusinessObjectCollection<ITask> completedtasks;
        private bool isHistorical = false;
        private string shortName = string.Empty;
        private string number = string.Empty;
        private string name1 = string.Empty;
        private string name2 = string.Empty;
        private string locationName = string.Empty;
        private string region = string.Empty;
        private string country = string.Empty;
        private string countryCode = string.Empty;
        private string district = string.Empty;
        private string address1 = string.Empty;
        private string address2 = string.Empty;
        private SortedList phone = new SortedList();
        private string mail = string.Empty;
        private string fax = string.Empty;
        private string timeZone = string.Empty;
        private string description = string.Empty;
        #endregion

        /// <summary>
        /// Used when the party is loaded by oid: the collections are left unloaded so they can
        /// fetch their contents on first use.
        /// </summary>
        internal Party(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork)
        {
            commisionerFor = new BusinessObjectCollection<Accountability>(new Accountabilities(this));
            reponsibleFor = new BusinessObjectCollection<Accountability>(new Accountabilities(this));
            proposedtasks = new BusinessObjectCollection<ITask>(new Tasks(this));
            implementedtasks = new BusinessObjectCollection<ITask>(new Tasks(this));
            completedtasks = new BusinessObjectCollection<ITask>(new Tasks(this));
        }

        public Party(string name, string shortName, PartyType type, IUnitOfWork unitOfWork) : base(unitOfWork)
        {
            Name = name;
            this.shortName = shortName;
            this.type = type;
            // Each collection is bound to this party, which is the owner its members are looked up
            // against.
            commisionerFor = new BusinessObjectCollection<Accountability>(new Accountabilities(this));
            reponsibleFor = new BusinessObjectCollection<Accountability>(new Accountabilities(this));
            proposedtasks = new BusinessObjectCollection<ITask>(new Tasks(this));
            implementedtasks = new BusinessObjectCollection<ITask>(new Tasks(this));
            completedtasks = new BusinessObjectCollection<ITask>(new Tasks(this));
            // A newly created party has nothing stored yet, so the collections are marked loaded
            // to stop them from trying to fetch.
            commisionerFor.MarkLoaded();
            reponsibleFor.MarkLoaded();
            proposedtasks.MarkLoaded();
            implementedtasks.MarkLoaded();
            completedtasks.MarkLoaded();
        }

        public Party(string name, IUnitOfWork unitOfWork) : this(name, string.Empty, PartyType.GetPartyType("Default", unitOfWork), unitOfWork)
        {
        }

        #region Properties
        /// <summary>
        /// Keys are location codes and values are numbers, kept sorted by key, so Phones lists them
        /// in key order.
        /// </summary>
        public SortedList Phone
        {
            get
            {
                Load();
                return this.phone;
            }
            set
            {
                Load();
                phone = value;
                markDirty();
            }
        }
		
		/// <summary>
		/// SortedList.Add throws on a duplicate location code; to replace an existing number, set
		/// it by key as the Person phone setters do.
		/// </summary>
		public void AddPhone(string number, string locationCode) {
			Phone.Add(locationCode, number);
			markDirty();
		}

        /// <summary>
        /// Gets a string representing all the phone numbers of the party.
        /// Example: "WORK=(123) 456-6789,HOME=123-456-7890".
        /// </summary>
        public string Phones
        {
            get
            {
                // The empty case returns early, so the trailing-comma removal below never runs on
                // an empty builder.
                if (this.Phone.Count > 0)
                {
                    StringBuilder phones = new StringBuilder();
                    for (int ii = 0; ii < this.Phone.Count; ii ++)
                    {
                        // Keys and values are cast to string, so anything else put into the list
                        // through the Phone setter makes this throw.
                        phones.Append((string)this.Phone.GetKey(ii));
                        phones.Append("=");
                        phones.Append((string)this.Phone.GetByIndex(ii));
                        phones.Append(",");
                    }
                    // remove trailing comma
                    phones.Remove(phones.Length - 1, 1);
                    
                    return phones.ToString();
                }
                else
                    return string.Empty;
            }
        }
        public bool IsHistorical
        {
            get
            {
                Load();
                return this.isHistorical;
            }
            set
            {
                Load();
                this.isHistorical = value;
                markDirty();
            }
        }
        public BusinessObjectCollection<ITask> ProposedTasks
        {
            get
            {
                Load();
                return this.proposedtasks;
            }
        }



        /// <summary>
        /// A ghost collection is not loaded yet, so the filter goes to the data source and nothing
        /// is loaded into memory.
        /// </summary>
        public BusinessObjectList<ITask> GetProposedTasks(List<TaskRoleSpec> filter)
        {
            Load();
            if (this.proposedtasks.IsGhost)
                return this.proposedtasks.GetParameterizedData(filter);
            else
            {
                // Otherwise the tasks are already in memory and are filtered here.
                BusinessObjectList<ITask> tmp = new BusinessObjectList<ITask>();
                foreach(ITask task  in this.proposedtasks ) 
                    if (HasRole(filter, task ))
                        tmp.Add(task);
                
                return tmp;
            }
        }

        /// <summary>
        /// A task matches when it has any one of the requested roles; an empty filter matches
        /// nothing.
        /// </summary>
        private bool HasRole(List<TaskRoleSpec> filter, ITask task)
        {
            if (filter.Contains(TaskRoleSpec.ProposedTask) && task.isProposed())
                return true;
            if (filter.Contains(TaskRoleSpec.ImplementedTask) && task.isImplemented())
                return true;
            if (filter.Contains(TaskRoleSpec.Concluded) && task.isConcludedTask())
                return true;
            if (filter.Contains(TaskRoleSpec.Plan) && task.isPlan())
                return true;
            if (filter.Contains(TaskRoleSpec.Abandoned) && task.IsAbandoned())
                return true;
            return false;
        }


        /// <summary>
        /// The back reference is set before the task is added so both sides agree once it is in the
        /// collection.
        /// </summary>
        public void AddProposedTask(IProposedTask proposedTask)
        {
            proposedTask.ProposedBy = this;
            this.ProposedTasks.Add(proposedTask);
        }
        public BusinessObjectCollection<ITask> ImplementedTasks
        {
            get
            {
                Load();
                return this.implementedtasks;
            }
        }

        public void AddImplementedTask(IImplementedTask implementedTask)
        {
            implementedTask.ImplementedBy = this;
            ImplementedTasks.Add(implementedTask);
        }
        public BusinessObjectCollection<ITask> CompletedTasks
        {
            get
            {
                Load();
                return this.completedtasks;
            }
        }

        public void AddCompletedTask(IConcludedTask concludedTask)
        {
            concludedTask.ConcludedBy = this;
            CompletedTasks.Add(concludedTask);
        }

        public BusinessObjectCollection<Accountability> CommisionerFor
        {
            get
            {
                Load();
                return this.commisionerFor;
            }
        }

        public void AddCommisionerFor(Accountability commisioned)
        {
            commisioned.Commisioner = this;
            CommisionerFor.Add(commisioned);
        }

        /// <summary>
        /// Does nothing when the accountability is not in this party's list, so its Commisioner is
        /// never cleared by a party that does not hold it.
        /// </summary>
        public void RemoveCommisionerFor(Accountability commisioned)
        {
            if (CommisionerFor.Data.ContainsValue(commisioned))	{
				commisioned.Commisioner = null;
				CommisionerFor.Remove(commisioned);
			}
        }

        public BusinessObjectCollection<Accountability> ResponsibleFor
        {
            get
            {
                Load();
                return this.reponsibleFor;
            }
        }

        public void AddResponsibleFor(Accountability responsibility)
        {
            responsibility.Responsible = this;
            ResponsibleFor.Add(responsibility);
        }

        /// <summary>
        /// Find all Accountabilities that are responsible for the given Type and the Party
        /// </summary>
        /// <param name="type">The type name used to search for the Accountabilities</param>
        /// <returns>List of Accountabilie</returns>
        public ItemList<Accountability> ResponsibleForType(string type) {
            // The type is found by name through AccountabilityType and compared by reference with
            // each accountability's Type.
            AccountabilityType typeobj = AccountabilityType.GetAccountabilityType(type, this.UnitOfWork);
            ItemList<Accountability> responsibility = new ItemList<Accountability>();                 
            foreach (Accountability responsible in this.ResponsibleFor)
                if (responsible.Type == typeobj)
                    responsibility.Add(responsible);
            return responsibility;
        }

        /// <summary>
        /// Gets a list of all Parties that are commisioners for this party.
        /// </summary>
        public BusinessObjectCollection<Party> Commisioners
        {
            get
            {
                BusinessObjectCollection<Party> tmp = new BusinessObjectCollection<Party>();
                // DeepData is enumerated here, so the subcollections are included.
                foreach (Accountability responsibleFor in this.ResponsibleFor.DeepData.Values)
                    tmp.Add(responsibleFor.Commisioner);
                return tmp;
            }
        }

        /// <summary>
        /// The stored form is split: Name2 carries everything before the last word and Name1 the
        /// last word, and the getter joins them as Name2 then Name1.
        /// </summary>
        public string Name
        {
            get
            {
                return (Name2 +  " " + Name1).Trim();
            }
            set
            {
                // Example: "Anna Maria Berg" gives Name1 "Berg" and Name2 "Anna Maria"; a single
                // word "Berg" sets Name2 and clears Name1.
                string name = value.Trim();
                // Splitting on single spaces means runs of spaces yield empty words, but those
                // still count toward the word total.
                string[] words = name.Split(" ".ToCharArray());
                if( words.Length > 1 ) {
                    Name1 = words[words.Length-1];
                    // The last word is removed by length from the trimmed string, so inner spacing
                    // in Name2 is preserved.
                    Name2 = name.Substring(0, name.Length-Name1.Length).Trim();
                }
                else {
                    Name1 = string.Empty;
                    Name2 = name;
                }
            }
        }

        public string Name1
        {
            get
            {
                Load();
                return this.name1;
            }
            set
            {
                Load();
                this.name1 = value;
                markDirty();
            }
        }

        public string Name2
        {
            get
            {
                Load();
                return this.name2;
            }
            set
            {
                Load();
                this.name2 = value;
                markDirty();
            }
        }

        public string ShortName
        {
            get
            {
                Load();
                return this.shortName;
            }
            set
            {
                Load();
                this.shortName = value;
                markDirty();
            }
        }

        public string Number
        {
            get
            {
                Load();
                return this.number;
            }
            set
            {
                Load();
                // markDirty receives whether the value is unchanged, and the comparison is made
                // before the field is overwritten.
                markDirty(this.number == value);
                this.number = value;
            }
        }

        public PartyType Type
        {
            get
            {
                Load();
                return this.type;
            }
            set
            {
                Load();
                this.type = value;
                markDirty();
            }
        }

        public string LocationName
        {
            get
            {
                Load();
                return this.locationName;
            }
            set
            {
                Load();
                this.locationName = value;
                markDirty();
            }
        }

        public string Region
        {
            get
            {
                Load();
                return this.region;
            }
            set
            {
                Load();
                this.region = value;
                markDirty();
            }
        }

        public string Country
        {
            get
            {
                Load();
                return this.country;
            }
            set
            {
                Load();
                this.country = value;
                markDirty();
            }
        }

        public string CountryCode
        {
            get
            {
                Load();
                return this.countryCode;
            }
            set
            {
                Load();
                this.countryCode = value;
                markDirty();
            }
        }

        public string District
        {
            get
            {
                Load();
                return this.district;
            }
            set
            {
                Load();
                this.district = value;
                markDirty();
            }
        }

        public string Address1
        {
            get
            {
                Load();
                return this.address1;
            }
            set
            {
                Load();
                this.address1 = value;
                markDirty();
            }
        }

        public string Address2
        {
            get
            {
                Load();
                return this.address2;
            }
            set
            {
                Load();
                this.address2 = value;
                markDirty();
            }
        }

        public string Mail
        {
            get
            {
                Load();
                return this.mail;
            }
            set
            {
                Load();
                this.mail = value;
                markDirty();
            }
        }

        public string Fax
        {
            get
            {
                Load();
                return this.fax;
            }
            set
            {
                Load();
                this.fax = value;
                markDirty();
            }
        }

        public string TimeZone
        {
            get
            {
                Load();
                return this.timeZone;
            }
            set
            {
                Load();
                this.timeZone = value;
                markDirty();
            }
        }

        public string Description
        {
            get
            {
                Load();
                return this.description;
            }
            set
            {
                Load();
                // As with Number, the equality test is made against the old value before
                // assignment.
                markDirty(this.description == value);
                this.description = value;
            }
        }
        #endregion

        public override string ToString()
        {
            return Name;			
        }

        /// <summary>
        /// Accountabilities are deleted first; each Delete is expected to take the item out of its
        /// list, since the loops re-read Count and index 0 every pass.
        /// </summary>
        public override void Delete() {
			while (ResponsibleFor.Count>0)
				ResponsibleFor[0].Delete();
			
			while (CommisionerFor.Count>0)
				CommisionerFor[0].Delete();
			base.Delete();
        }
    }

    public class OrganisationUnit : Party
    {
        internal OrganisationUnit(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork)
        {
        }

        public OrganisationUnit(string name, string shortName, PartyType type, IUnitOfWork unitOfWork) : base(name, shortName, type, unitOfWork)
        {
        }

        #region Public static OrganisationUnit methods: FindByShortName
        /// Search the Database for an OrganisationUnit with the shortname. 
        ///
        /// If the Organisationsunit doesnt exits it returns null.
        ///
        /// 
        /// <note type="caution">
        /// 	There may be more then onefind. <see cref="GALDALOR.BRIX.BRUM.Party"/>
        /// </note>		
        public static OrganisationUnit FindByShortName (string shortname, IUnitOfWork unitOfWork) {
			// The finder is looked up by interface name and cast, so a unit of work without this
			// finder fails here.
			IOrganisationUnitFinder finder = (IOrganisationUnitFinder)unitOfWork.Finder("IOrganisationUnitFinder");
			// The "as" cast returns null both when nothing is found and when the match is not an
			// OrganisationUnit.
			return finder.FindByShortName(shortname) as OrganisationUnit;
		}
        #endregion Public static OrganisationUnit methods: FindByShortName
    }

    /**************************************

      Partys is a collection of Party objects

     **************************************/

    public class Partys : BusinessObjectList<Party>
    {
        public Partys(BusinessObject reference) : base(reference)
        {
        }

        public Partys()
        {
        }

        #region Public Find method: FindAll
		public override BusinessObjectList<Party> FindAll(IUnitOfWork unitOfWork) {
			IPartyFinder finder = (IPartyFinder)unitOfWork.Finder("IPartyFinder");
			return new BusinessObjectList<Party>(finder.Find());
		}
        #endregion Public Find method: FindAll
    }

    /// <summary>
    /// PartyType is a class of Party where the subtype contains attributes thay specializes Party further.
    /// The reason for this instead of subclassing a variation of the Party base class is to allow most Party
    /// to be proccessed uniformly by the BRUM framework by being basically a Party.
    /// </summary>
    public class PartyType : BusinessObject, INamedObject
    {
        #region Private data member declarations
        private string name;
        private PartyType supertype;
        private BusinessObjectCollection<PartyType> subTypes;
        #endregion

        internal PartyType(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork)
        {
            subTypes = new BusinessObjectCollection<PartyType>(new PartyTypes(this));
        }

        public PartyType(string name, IUnitOfWork unitOfWork) : base(unitOfWork)
        {
            this.name = name;
            subTypes = new BusinessObjectCollection<PartyType>(new PartyTypes(this));
            subTypes.MarkLoaded();
        }

        #region Properties
        [Info("Name", true)]
        public string Name
        {
            get
            {
                Load();
                return this.name;
            }
            set
            {
                Load();
                this.name = value;
                markDirty();
            }
        }

        public PartyType SuperType
        {
            get
            {
                Load();
                return this.supertype;
            }
            set
            {
                Load();
                this.supertype = value;
                markDirty();
            }
        }

        public BusinessObjectCollection<PartyType> SubTypes
        {
            get
            {
                Load();
                return this.subTypes;
            }
        }
        #endregion

        public override string ToString()
        {
            return this.name;
        }

        public void AddSubType(PartyType subType)
        {
            subType.SuperType = this;
            SubTypes.Add(subType);
            markDirty();
        }

        /// <summary>
        /// Is the PartyType Name equal to the given? 
        /// </summary>
        /// <param name="type">The string used to compare to PartyType Name</param>
        /// <returns> true if the string match. False otherwisw</returns>		
        public bool IsType(string type) {
            // string.Compare here is culture-sensitive and case-sensitive.
            if (string.Compare(Name, type) == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Does the PartyType or any of its SuperTypes names equal to the given?
        /// </summary>
        /// <param name="type">The string used to compare to PartyType Name and its SuperTypes names</param>
        /// <returns>true if it match. False otherwisw.</returns>		
        public bool HasSuperType(string type) {
            // Walks the SuperType chain upward; a type that is its own ancestor would recurse
            // without end.
            if(IsType(type))
                return true;
            if (SuperType != null)
                return SuperType.HasSuperType(type);
            return false;
        }

        /// <summary>
        /// Never returns null: an unknown name creates a new PartyType with that name in the unit
        /// of work.
        /// </summary>
        public static PartyType GetPartyType(string name, IUnitOfWork unitOfWork)
        {
            IPartyTypeFinder partyTypeFinder = (IPartyTypeFinder)unitOfWork.Finder("IPartyTypeFinder");
            PartyType type = partyTypeFinder.Find(name);

            if (type == null)
                type = new PartyType(name, unitOfWork);

            return type;
        }	
    }

    /// <summary>
    /// PartyTypesCollection is a Collection containg PartyType objects..
    /// </summary>
    public class PartyTypes : BusinessObjectList<PartyType>
    {
        public PartyTypes(BusinessObject reference) : base(reference)
        {
        }

        public PartyTypes()
        {
        }

        #region Public Find method: FindAll
		public override BusinessObjectList<PartyType> FindAll(IUnitOfWork unitOfWork) {
			IPartyTypeFinder finder = (IPartyTypeFinder)unitOfWork.Finder("IPartyTypeFinder");
			return new BusinessObjectList<PartyType> (finder.Find());
		}
        #endregion Public Find method: FindAll
    }

    /// <summary>
    /// <para>A sub type of a party that represents an indiviual within a Post of an
    /// OrganisationUnit</para>
    /// <para>A Person is a Party so ...
    /// </para><para>A party has a Name, ShortName, PartyType and Description</para>
    /// </summary>
    public class Person : Party
    {
        internal Person(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork)
        {
        }

        public Person(string name, string shortName, PartyType type, IUnitOfWork unitOfWork) : base(name, shortName, type, unitOfWork)
        {
        }

        /// <summary>
        /// Constructor that allows to construct a new person based on
        /// a name and a shortname of the Person.
        /// 
        /// <note type="caution">
        /// The shortname of a person need not to be uniqe within treeview of
        /// an OrgUnit. A person can be represented in several posts
        /// and a person may be instatiated by differn PartyType than default.
        /// </note>
        /// </summary>
        /// <param name ="name">Denotes the name of the Person</param>
        /// <param name ="shortname">Denotes the shortname of the Person</param>
        public Person(string name, string shortname, IUnitOfWork unitOfWork) : this(name, unitOfWork)
        {
            // Runs after the (name, unitOfWork) constructor has already set the Person type.
            ShortName = shortname;
        }

        /// <summary>
        /// Constructor that allows to construct a new person based on
        /// a name of the Person.
        /// 
        /// <note type = "caution">
        /// The shortname is set to be empty only name is set.
        /// The PartyType is set to be "Person"
        /// </note>
        /// </summary>
        /// <param name ="name">Denotes the name of the Person</param>
        public Person(string name, IUnitOfWork unitOfWork) : base(name, unitOfWork)
        {
            // The base chain has already set the name and a "Default" type; both are set again
            // here.
            Name     = name; // Should be the normal name...
            // Replaces the "Default" type with "Person"; a new "Person" type is created when none
            // is found.
            Type = ((IPartyTypeFinder)unitOfWork.Finder("IPartyTypeFinder")).Find("Person");
            if (Type==null)
	            Type = new PartyType("Person", unitOfWork);
        }

        /// <summary>
        /// Gets the home number of the person.
        /// </summary>
        public string HomePhone
        {
            get
            {
                // The SortedList indexer returns null for a missing key, which is read as an empty
                // string here.
                return (Phone["Home"]==null? "": (string)Phone["Home"]);
            }
            set
            {
                // A missing key is added through AddPhone; an existing one is overwritten, since
                // Add would throw on a duplicate.
                if (Phone["Home"]==null)
                    AddPhone(value, "Home");
                else 
                    Phone["Home"] = value;
                markDirty();
            }
        }

        /// <summary>
        /// Gets the mobile number of the person.
        /// </summary>
        public string MobilePhone
        {
            get
            {
                return (Phone["Mobile"]==null? "": (string)Phone["Mobile"]);
            }
            set
            {
                if (Phone["Mobile"]==null)
                    AddPhone(value, "Mobile");
                else 
                    Phone["Mobile"] = value;
                markDirty();
            }
        }

        /// <summary>
        /// Gets the office number of the person.
        /// </summary>
        public string OfficePhone
        {
            get
            {
                return (Phone["Office"]==null? "": (string)Phone["Office"]);
            }
            set
            {
                if (Phone["Office"]==null)
                    AddPhone(value, "Office");
                else 
                    Phone["Office"] = value;
                markDirty();
            }
        }


        /// <summary>
        /// Find a uniqe person baserd on the shortname
        /// </summary>
        public static Person FindByShortName (string shortname, IUnitOfWork unitOfWork) {
            IPersonFinder finder = (IPersonFinder)unitOfWork.Finder("IPersonFinder");
            return finder.FindByShortName(shortname) as Person;
        }
    }

    /// <summary>
    /// <para>A Post instantiates positions or posts within an organisation unit such
    /// as 'Planner', 'Programmer' etc.</para>
    /// <para>Its the opposite to a Person object.</para>
    /// <para>The post is basically a Party type used to define a party as
    /// a "work position" in an organisation.</para>
    /// 
    /// <note type="inline">
    /// A post is something that are held by a person. I.e. a Person is responsible for
    /// a Post which is the responsible for S4 Calculations. <br/>
    /// Note that a Post is detached from the real world. <br/>
    /// A post may stay a post after a person has resigned and some other person holds this
    /// post.<br/>
    /// </note>
    /// </summary>
    public class Post : Party
    {
        internal Post(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork)
        {
        }

        public Post(string name, string shortName, PartyType type, IUnitOfWork unitOfWork) : base(name, shortName, type, unitOfWork)
        {
        }
    }
}
