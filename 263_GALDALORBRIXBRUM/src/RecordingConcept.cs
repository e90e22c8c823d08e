using System;
using System.ComponentModel;
using System.Collections.Generic;
using GALDALOR.BRIX.BRUM;
using log4net;

namespace GALDALOR.BRIX.BRUM
{
		/// <summary>
		/// This is a classification of any sort of object we care to classify.
		/// Other normal object orientated relationships exist such as subtype
		/// and superType. You have two roles for objects. Either you are a
		/// TypeObject, or you are a thing that has a type, which is not a TypeObject
		/// examples of TypeObject -
		/// "Vehicle for example" which says ywt that it is a type of Road Vehicle
		/// Examples of Typable objects
		/// Foord transit. Here we are saying that our object has a particular casualty type.
		/// Example of non classifiable object - Nothing, whatever that means
		/// </summary>
	public class RecordingConcept : BusinessObject, GALDALOR.BRIX.BRUM.INamedObject, System.IComparable<RecordingConcept>, System.IComparable
	{
		/// <summary>
		/// Named concept in a classification hierarchy with one primary supertype, any number of
		/// other super- and subtypes, a severity and two flags that are pushed down to subtypes.
		/// </summary>
		private string name;
		private string description;
		private bool nc;

		private bool affectsCondition;

		private RecordingConcept superType;

		private BusinessObjectCollection<RecordingConcept> subTypes;
        private BusinessObjectCollection<RecordingConcept> otherSubTypes;
		private BusinessObjectCollection<RecordingConcept> otherSuperTypes;

		private BusinessObjectCollection<GALDALOR.BRIX.BRUM.AssociativeFunction> productAssociativeFunctions;
        private BusinessObjectCollection<GALDALOR.BRIX.BRUM.AssociativeFunction> argumentAssociativeFunctions;
        private BusinessObjectCollection<StartFunction> startFunctions;

        private int severity = 0;

		/// <summary>
		/// Rehydration constructor: collections are created but left unloaded so Load can fill them
		/// from storage.
		/// </summary>
		public RecordingConcept(System.Guid anOid, IUnitOfWork unitOfWork) :
			 base(anOid, unitOfWork)
		{
			subTypes = new BusinessObjectCollection<RecordingConcept>(new GALDALOR.BRIX.BRUM.RecordingConcepts(this));
			otherSubTypes = new BusinessObjectCollection<RecordingConcept>(new GALDALOR.BRIX.BRUM.RecordingConcepts(this));
			otherSuperTypes = new BusinessObjectCollection<RecordingConcept>(new GALDALOR.BRIX.BRUM.RecordingConcepts(this));

			argumentAssociativeFunctions = new BusinessObjectCollection<GALDALOR.BRIX.BRUM.AssociativeFunction>(new GALDALOR.BRIX.BRUM.AssociativeFunctions(this));
			productAssociativeFunctions = new BusinessObjectCollection<GALDALOR.BRIX.BRUM.AssociativeFunction>(new GALDALOR.BRIX.BRUM.AssociativeFunctions(this));
            startFunctions = new BusinessObjectCollection<StartFunction>(new StartFunctions(this));
        }
		
		public RecordingConcept(System.Guid anOid, string aName, string aDescription, IUnitOfWork unitOfWork) : 
            this(anOid, unitOfWork)
		{
			// Names over 200 characters are rejected here and in the Name setter; a null name
			// throws on the Length check.
			if (aName.Length > 200)
				throw (new NotSupportedException("Name can't be longer than 200 " + aName));

			name = aName;
			description = aDescription;
		}
		
		/// <summary>
		/// Constructor for a new, unsaved concept; its collections are marked loaded at once
		/// because there is nothing stored to fetch.
		/// </summary>
		public RecordingConcept(string aName, IUnitOfWork unitOfWork) 
			: base(unitOfWork)
		{
			if (aName.Length > 200)
				throw (new NotSupportedException("Name can't be longer than 200 " + aName));

			name = aName;
			description = "";

			subTypes = new BusinessObjectCollection<RecordingConcept>(new GALDALOR.BRIX.BRUM.RecordingConcepts(this));
			otherSubTypes = new BusinessObjectCollection<RecordingConcept>(new GALDALOR.BRIX.BRUM.RecordingConcepts(this));
			otherSuperTypes = new BusinessObjectCollection<RecordingConcept>(new GALDALOR.BRIX.BRUM.RecordingConcepts(this));

			argumentAssociativeFunctions = new BusinessObjectCollection<GALDALOR.BRIX.BRUM.AssociativeFunction>(new GALDALOR.BRIX.BRUM.AssociativeFunctions(this));
			productAssociativeFunctions = new BusinessObjectCollection<GALDALOR.BRIX.BRUM.AssociativeFunction>(new GALDALOR.BRIX.BRUM.AssociativeFunctions(this));

            startFunctions = new BusinessObjectCollection<StartFunction>(new StartFunctions(this));

            // Marking loaded stops a later Load from treating these empty collections as still to
            // be read.
            subTypes.MarkLoaded();
			otherSubTypes.MarkLoaded();
			otherSuperTypes.MarkLoaded();
			argumentAssociativeFunctions.MarkLoaded();
			productAssociativeFunctions.MarkLoaded();
            startFunctions.MarkLoaded();
        }

		public RecordingConcept(string aName, string aDescription, IUnitOfWork unitOfWork) : 
            this(aName, unitOfWork)
        {
			description = aDescription;
		}
		
		/// <summary>
		/// Registers with the given supertype first, so HasNC can already see the supertype's flag
		/// when NC is set.
		/// </summary>
		public RecordingConcept(string aName, string aDescription, RecordingConcept superType, IUnitOfWork unitOfWork) : 
            this(aName, aDescription, unitOfWork)
		{
			superType.AddSubType(this);
			// Inherits NC from the supertype chain; a null superType throws on AddSubType.
			NC = superType.HasNC();
		}
		
        public RecordingConcept(string name, int severity, IUnitOfWork unitOfWork)
            : this(name, unitOfWork)
        {
            this.severity = severity;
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

                if (value.Length > 200)
					throw (new NotSupportedException("Name can't be longer than 200 " + value));

				name = value;

				markDirty();
			}
		}

		[Info("Description", true)]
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
                description = value;

				markDirty();
			}
		}

        public bool NC
		{
			get 
			{ 
                Load();

                return nc;
            }
		
			// Setting NC recomputes every direct subtype, and each of those recomputes its own
			// subtypes, so the change ripples down the whole tree.
			set
			{
                Load();
                nc = value;

				markDirty();

				// Propagation only runs once the object is loaded, so values restored during
				// loading do not trigger cascades.
				if (IsLoaded)
				{
					foreach (RecordingConcept recordingConcept in AllSubTypes.Values)
					{
						// A subtype keeps true if it or any other supertype still has NC, so
						// clearing NC here does not clear it below.
						recordingConcept.NC = recordingConcept.HasNC();
					}
				}
			}
		}

        //checks if this recording concept or any of its super types have an nc=true setting
		public bool HasNC()
		{
			bool foundOne = false;

			if (NC)
				return true;

			foreach (RecordingConcept recordingConcept in SuperTypes.Values)
			{
				foundOne = recordingConcept.HasNC();

				if (foundOne)
					return foundOne;
			}
			return false;
		}

        public int Severity
		{
			get 
			{ 
                Load();

                return severity;
            }
		
			set
			{
                Load();
                // Dirty state is passed whether the value is unchanged, and is decided before the
                // field is overwritten.
                markDirty(severity == value);
                severity = value;
            }
        }

        /// <summary>
        /// Uses the severity of the nearest supertype phenomenon of type "Severity" when one
        /// exists, otherwise this concept's own.
        /// </summary>
        public int GetSeverity()
        {
            RecordingConcept superSeverity = GetSuperType("Severity");

            if (superSeverity != null)
                return superSeverity.Severity;

            return Severity;
        }


        /// <summary>
        /// From the linked "Severity" phenomenon's type, returns the lowest severity of any
        /// phenomenon not named "Undefined"; for example severities 0 (Undefined), 2 and 5 give 2.
        /// </summary>
        public int GetBestSeverity()
        {
            //Find the actual asscoiated phenomenon ie if traverse was attached to obstruction it would return "Obstructed"
            Phenomenon superSeverity = GetSuperType("Severity");

            if (superSeverity != null)//could be just type severity
            {
                ItemList<Phenomenon> usable = superSeverity.PhenomenonType.Phenomena.Data.Items.Sort("Severity", System.ComponentModel.ListSortDirection.Ascending);

                foreach (Phenomenon phenomenon in usable)
                {
                    if (String.Compare(phenomenon.Name, "Undefined") != 0)
                        return phenomenon.Severity;
                }
            }

            // Also reached when every phenomenon in that type is "Undefined".
            return Severity;
        }
		
		/// <summary>
		/// This should ofcourse be affectsTrafficFlow
		/// </summary>
		public bool AffectsCondition
		{
			get 
			{
                Load();

                return affectsCondition;
            }
		
			set
			{
                Load();

                // Only an actual change cascades down, and every subtype takes exactly this value,
                // unlike NC which is recomputed per subtype.
                if (affectsCondition != value)
				{
					affectsCondition = value;

					if (IsLoaded)
					{
						foreach (RecordingConcept recordingConcept in AllSubTypes.Values)
						{
							recordingConcept.AffectsCondition = affectsCondition;
						}
					}
				}

				// Marked dirty even when the value did not change.
				markDirty();
			}
		}
		
		public RecordingConcept SuperType
		{
			get 
			{
                Load();

                return superType;
            }
		
			set
			{
                Load();
                markDirty(superType == value);
                superType = value;
            }
        }
		
		/// <summary>
		/// SubTypes are many, in addition to that some subtypes
		/// have many different supertypes. O.K. not "a fairy" so 
		/// much as some concepts make sense as more than one thing
		/// try splitting them into more that one concept? like "Play fairy"
		/// "Fairy Dress", or "fairyland"
		/// </summary>
		public BusinessObjectCollection<RecordingConcept> SubTypes
		{
			get 
			{
                Load();
                return subTypes;
            }
        }

        public BusinessObjectCollection<RecordingConcept> OtherSubTypes
        {
            get
            {
                Load();
                return otherSubTypes;
            }
        }
		
		/// <summary>
		/// Builds a new list on each call: the subtypes first, then the other subtypes.
		/// </summary>
		public RecordingConcepts AllSubTypes
		{
			get 
			{
				RecordingConcepts recordingConcepts = new RecordingConcepts();

				recordingConcepts.Add(SubTypes.Data);
				recordingConcepts.Add(OtherSubTypes.Data);
					 
				return recordingConcepts;
			}
		}

		public BusinessObjectCollection<RecordingConcept> OtherSuperTypes
		{
			get 
			{
                Load();
                return otherSuperTypes;
            }
        }
		
		/// <summary>
		/// Builds a new list on each call: the primary SuperType first, if set, then the other
		/// supertypes.
		/// </summary>
		public RecordingConcepts SuperTypes
		{
			get
			{
				RecordingConcepts recordingConcepts = new RecordingConcepts();

				if (SuperType != null)
					recordingConcepts.Add(SuperType);

				recordingConcepts.Add(OtherSuperTypes.Data);

				return recordingConcepts;
			}
		}

		
		public BusinessObjectCollection<GALDALOR.BRIX.BRUM.AssociativeFunction> ProductAssociativeFunctions
		{
			get 
			{
                Load();
                return productAssociativeFunctions;
            }
        }

        public BusinessObjectCollection<GALDALOR.BRIX.BRUM.AssociativeFunction> ArgumentAssociativeFunctions
		{
			get 
			{
                Load();
                return argumentAssociativeFunctions;
            }
        }

        public BusinessObjectCollection<StartFunction> StartFunctions
        {
            get
            {
                Load();
                return startFunctions;
            }
        }

        public bool HasSuperType()
        {
            return SuperType != null;
        }

        /// <summary>
        /// True when test is this concept or any ancestor through primary or other supertypes; a
        /// concept counts as its own supertype.
        /// </summary>
        public bool HasSuperType(RecordingConcept test)
        {
            bool hasSubType = false;

            if (this == test)
                return true;


            foreach (RecordingConcept superTypes in SuperTypes.Values)
            {
                if(superTypes.HasSuperType(test))
                    return true;
            }

            return hasSubType;
        }

        //this overriden in phenomenon 
        public virtual Phenomenon HasSuperType(PhenomenonType phenomenonType)
		{
			Phenomenon phenomenon = null;

			foreach(RecordingConcept rc in SuperTypes.Values)
			{
				phenomenon = rc.HasSuperType(phenomenonType);

				if (phenomenon != null)
					return phenomenon;
			}

			return phenomenon;
		}

        //overriden in phenomenon
        public virtual Phenomenon HasSuperType(string phenomenonType)
		{
			Phenomenon phenomenon = null;

			foreach(RecordingConcept rc in SuperTypes.Values)
			{
				phenomenon = rc.HasSuperType(phenomenonType);

				if (phenomenon != null)
					return phenomenon;
			}

			return phenomenon;
        }

        public bool IsType(RecordingConcept test)
        {
            return HasSuperType(test);
        }

        /// <summary>
        /// Matches on an exact, case-sensitive name, or on ancestry with the concept of that name.
        /// </summary>
        public bool IsType(string test)
        {
            // GetRecordingConcept creates a new concept when the name is not found, so an unknown
            // name can register a new object with the unit of work.
            if (String.Compare(Name, test) == 0 || HasSuperType(GetRecordingConcept(test, UnitOfWork)))
                return true;

            return false;
        }

        public RecordingConcept GetTopSuperType()
		{
			if (SuperType == null)
				return this;

			return SuperType.GetTopSuperType();
		}

        public override string ToString()
        {
            return Name;
        }

        public void AddStartFunction(StartFunction sf)
        {
            StartFunctions.Add(sf);
        }

		/// <summary>
		///A RecordingConcept adds a parent by setting the parent value
		///and by making it be a member of the Parents collection
		/// </summary>
		public RecordingConcept AddSubType(RecordingConcept asubType)
		{
			asubType.SuperType = this;
			SubTypes.Add(asubType);

			return asubType;
		}

		//If present removes the subtype and clears its supertype.
		public void RemoveSubType(RecordingConcept subtype)
		{
			if (SubTypes.Contains(subtype))
			{
				SubTypes.Remove(subtype);

				subtype.SuperType = null;
			}
		}

		/// <summary>
		/// Skipped when the concept is already a primary subtype here, so it is not linked twice;
		/// both sides of the link are updated.
		/// </summary>
		public void AddOtherSubType(RecordingConcept asubType)
		{
			if (!SubTypes.Data.ContainsValue(asubType))
			{
				asubType.OtherSuperTypes.Add(this);
				OtherSubTypes.Add(asubType);
			}
		}
		
		//If present removes the other subtype from both sides.
		public void RemoveOtherSubType(RecordingConcept subtype)
		{
			if (OtherSubTypes.Contains(subtype))
			{
				OtherSubTypes.Remove(subtype);
				subtype.OtherSuperTypes.Remove(this);
			}
		}

		/// <summary>
		/// Skipped when this concept already has it as a primary or other supertype.
		/// </summary>
		public void AddOtherSuperType(RecordingConcept asuperType)
		{
			if (!SuperTypes.ContainsValue(asuperType))
			{
				asuperType.OtherSubTypes.Add(this);
				OtherSuperTypes.Add(asuperType);
			}
		}
		
		//If present removes the other supertype from both sides.
		public void RemoveOtherSuperType(RecordingConcept supertype)
		{
			if (OtherSuperTypes.Contains(supertype))
			{
				OtherSuperTypes.Remove(supertype);
				supertype.OtherSubTypes.Remove(this);
			}
		}

		/// <summary>
		/// Checks to see if a particular item is present in a given Item
		/// Presence is Defined as being present in the CasualityInstance
		/// or present at any mentioned locations. This should really recurse
		/// down into all the locations and find any locations of presence
		/// but nevermind.
		/// </summary>
		public bool IsPresent(Item location)
		{
			foreach (IRecording recording in location.RecordingsLocatedOn.Data.Values)
			{
				if (recording.IsPresence() && recording.IsValid())
				{
					if (recording.Presence.RecordingConcept.IsType(this))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same test as above, but over the item's own recordings, limited to those whose
		/// LocationName1 equals locationName.
		/// </summary>
		public bool IsPresent(Item item, string locationName)
		{
			foreach (IRecording recording in item.Recordings.Data.Values)
			{
				if (recording.IsPresence() && recording.IsValid() && recording.LocationName1 == locationName)
				{
					if (recording.Presence.RecordingConcept.IsType(this))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The check runs the other way round to IsPresent: an absence recorded for this concept or
		/// any of its ancestors makes this concept absent.
		/// </summary>
		public bool IsAbsent(Item location)
		{
			foreach (IRecording recording in location.RecordingsLocatedOn.Data.Values)
			{
				if (recording.IsAbsence() && recording.IsValid())
				{
					if (IsType(recording.Absence.RecordingConcept))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// This routine does the traversal up the hierarchy, and yields the first Phenomenon of a given phenomenon type
		/// </summary>
		public Phenomenon GetSuperType(BRUM.PhenomenonType pt)
		{
			foreach (RecordingConcept s in SuperTypes.Values)
			{
				if (s is Phenomenon)
				{
					if ((s as Phenomenon).PhenomenonType == pt)
						return s as Phenomenon;
				}
				else
				{
					Phenomenon found = s.GetSuperType(pt);

					if (found != null)
						return found;
				}
			}
			return null;
		}

		/// <summary>
		/// This routine does the traversal up the hierarchy, and yields the first Phenomenon of a given phenomenon type
		/// </summary>
		public Phenomenon GetSuperType(string phenomenontype)
		{
			// Type names are compared case-sensitively here, unlike the Phenomenon override of
			// HasSuperType.
			foreach (RecordingConcept s in SuperTypes.Values)
			{
				if (s is Phenomenon)
				{
					if (String.Compare((s as Phenomenon).PhenomenonType.Name, phenomenontype) == 0)
						return s as Phenomenon;
				}
				else
				{
					Phenomenon found = s.GetSuperType(phenomenontype);

					if (found != null)
						return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Sets and returns the highest severity of the root ancestors reached through all
		/// supertypes; with no supertypes it keeps its own value.
		/// </summary>
		public int EvaluateSeverity()
		{				
			// int.MinValue means no supertype gave a value.
			int maxSeverity = int.MinValue;

			foreach(RecordingConcept recordingConcept in SuperTypes.Values)
			{
				int s = recordingConcept.EvaluateSeverity();

				if (s > maxSeverity)
					maxSeverity = s;
			}

			if (maxSeverity == int.MinValue)
				maxSeverity = Severity;

			Severity = maxSeverity;

			return maxSeverity;
		}
		
		/// <summary>
		/// Finds a concept by name, or creates and returns a new unsaved concept with that name.
		/// </summary>
		public static RecordingConcept GetRecordingConcept(string name, IUnitOfWork unitOfWork)
		{
			IRecordingConceptFinder finder = (IRecordingConceptFinder)unitOfWork.Finder("IRecordingConceptFinder");

			RecordingConcept recordingConcept = finder.Find(name);

			if (recordingConcept == null)
				recordingConcept = new RecordingConcept(name, unitOfWork);

           return recordingConcept;
        }

        /// <summary>
        /// Orders by Severity only, so concepts with equal severity compare as equal; other is not
        /// checked for null.
        /// </summary>
        public int CompareTo(RecordingConcept other)
        {
            return Severity.CompareTo(other.Severity);
        }
    
        /// <summary>
        /// Non-RecordingConcept arguments, including null, compare as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if(obj is RecordingConcept)
                return CompareTo(obj as RecordingConcept);

            return 0;
        }
    }
}
