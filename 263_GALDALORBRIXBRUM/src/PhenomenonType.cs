using System;
using log4net;
using System.Collections.Generic;
using GALDALOR.BRIX.BRUM;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// So what exactly is a phenomenonType? A phenomenonType defines a group of 
	/// phenomenon which have something in common. There really is no rule as 
	/// to what phenomenonTypes are, other than that they are a grouping of 
	/// related phenomenons. Usually this grouping will be on some form of
	/// quantitative scale, ie weather or ice could conceivably both be 
	/// phenomenon types, and the phenomenons could include
	/// 
	/// PhenomenonType 1 = "Traffic Flow"
	///		Phenomenon 1 = "Normal Traffic Flow"
	///		Phenomenon 2 = "Busy"
	///		Phenomenon 3 = "Congested"
	///		Phenomenon 4 = "Blocked"
	///		
	///		PhenomenonType 2 = "Ice" or "Generic precipitation" (not likely)
	///		Phenomenon 1 = "No Ice"
	///		Phenomenon 2 = "Patchy Ice"
	///		Phenomenon 3 = "Solid Blanket of Ice"
	///		
	///		PhenomenonType 3 = "Weather" Or "Generic Conditions"
	///		Phenomenon 1 = "Neccesary for Travel"
	///		Phenomenon 2 = "Snow"
	///		Phenomenon 3 = "Rain"
	///		Phenomenon 4 = "Sleet"
	///		Phenomenon 5 = "Hail"
	///		Phenomenon 6 = "Fire"
	///		Phenomenon 7 = "Blizzard"
	///		Phenomenon 8 = "Windblown snow"
	///		Phenomenon 9 = "Cleared"
	///		Phenomenon 10 = "Ice"
	///		Phenomenon 12 = "Unnecesary for Travel"
	///		
	///	And / or
	///	
	///	PhenomenonType 4 = "Severity"
	///	Phenomenon 1 = "Closed"
	///	Phenomenon 2 = "Passable"
	///	Phenomenon 3 = "Do not drink the wrong kind of plumbing fluid"
	///	
	/// So what happens when your Satellite camera   shows that twenty cars in a row are staying at 60 kmh. Is that congested or blocked?
	///	Conversely, what happens when your human observer has decided that any stretch of road where he has driven at over 60 for more
	///	than 20 seconds is the normal speed of travel?
	///	Both, well if this model hasn't been confused by the idiot that specifies the requirements.. the cars you see will both be 
	///	translated into "Traffic Flow" phenomenons and once stored in the databse, the "Hierarchy" of information will be sufficient to
	///	resolve that the car actually is congested because its activity is stored as being 20 cars in a row at 60kmh, and somehow the 
	///	Vero framework should be able to transduce this in order to allow the "super" emphasis request to be transformed into a traffic 
	///	flow phenomenon. In fact . having parsed this specification, this model will be able to reason that in fact it has just observed
	///	a "Super" value of traffic cause for congestion which when traversed upwards yields that this is a condition that causes congestion,
	///	and so the value "Just Noticed" by the satellite can be interpreted as a "congestion". Now this value which has happened to have
	///	been noticed by the satellite, can then be "mixed in" with twenty years, or whatever amount of years worth of the historical data
	///	by which people have found "Super" traffic flow conditions to be congested.
	///	
	/// Why is this so good? Well, effectively, it's a classification problem. There is no natural mapping of what version of reality
	/// is more accurate for having been evaluated by either the satellite, the camera or the historical log. Each version of reality
	/// actually tells us soemthing about the other version of reality. Think about it from a traffic historian point of view.
	/// If your history of the events said that in 1956 something unusual happened, you'd be pretty interested in finding out what
	/// happened and when incorporating that into your classification. This is exactly what this model is trying to allow, whilst
	/// more atomically reasoning about the classification problem in an effort to resolve if it really was unusual.
	/// 
	/// You see, the thing is, in a continuous model of traffic flow, such as a cellular model, there are simply no properties which
	/// can be made up of collections of cells that can have anything but beliefs asserted about them. Clearly, the whole advantage of
	/// having a model of the roads is to reduce the amount of belief in the operational models, but not to eliminate belief altogether.
	/// Our model will help itself to decide which parts of itself can have belief, and which parts of itself must have knowledge transferred
	/// into it.Now the Cellular model people out there will ask the same question about this model - "Well how can it link the belief
	/// that it gets in one place to the belief that it gets at another place?" Well the thing is, you can't just rely on this sort of
	/// thing to decide what is and what isn't belief, in fact it has nothing to do with it, you must actually perform the reasoning
	/// and relate your approach to what it is you know! Already this model has the capacity to tell you what you know and where
	/// you know it, rather than having to infer it. This is plainly a superior  situation [if in doubt fire the design team I've certainly
	/// given more than enough information to make a sensible decision].
	/// </summary>
	public class PhenomenonType : BusinessObject , INamedObject
	{
        private BusinessObjectCollection<Phenomenon> phenomena;

        private string name;

		private string code;

		private Unit unit;
	
		public PhenomenonType(Guid anOid, IUnitOfWork unitOfWork) : 
            base(anOid, unitOfWork)
		{
			phenomena = new BusinessObjectCollection<Phenomenon>(new Phenomena(this));
		}
		
		/// <summary>
		/// Collection is not marked loaded, so it is read on first access.
		/// </summary>
		public PhenomenonType(Guid anOid, string aName, IUnitOfWork unitOfWork) : 
            base(anOid, unitOfWork)
		{
			name = aName;
			phenomena = new BusinessObjectCollection<Phenomenon>(new Phenomena(this));
		}
		
		public PhenomenonType(string aName, IUnitOfWork unitOfWork) 
			: base(unitOfWork)
		{
			name = aName;
			phenomena = new BusinessObjectCollection<Phenomenon>(new Phenomena(this));

			phenomena.MarkLoaded();
		}

		public PhenomenonType(string aName, Unit defaultUnit, IUnitOfWork unitOfWork) 
            : base(unitOfWork)
		{
			name = aName;
			unit = defaultUnit;
			phenomena = new BusinessObjectCollection<Phenomenon>(new Phenomena(this));
           
			phenomena.MarkLoaded();
		}
		
		/// <summary>
		/// Get a value of type RequiredString - the name of the entity
		/// </summary>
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

		/// <summary>
		/// Get a value of type String - Code is public so that it is compatible
		/// with Javascript clients
		/// </summary>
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

                // Dirty state is passed whether the value is unchanged, and is decided before the
                // field is overwritten.
                markDirty(code == value);
                code = value;
            }
		}

		/// <summary>
		/// The default Unit for this phenomenon type
		/// </summary>
		public Unit Unit
		{
			get 
			{ 
                Load();
                return unit;
            }
		
			set
			{
                Load();
                unit = value;

				markDirty();
			}
		}

		/// <summary>
		/// A BusinessObjectCollection containing zero or more Phenomenon instances.
		/// </summary>
		public BusinessObjectCollection<Phenomenon> Phenomena
		{
			get 
			{ 
                Load();

                return phenomena;
            }
		}
		
		/// <summary>
		/// Uses collection order; throws when the type has no phenomena.
		/// </summary>
		public Phenomenon FirstPhenomenon
		{
			get
			{
				return Phenomena.Data.Items[0];
			}
		}

		public Phenomenon LastPhenomenon
		{
			get
			{
				return Phenomena.Data.Items[Phenomena.Data.Count - 1];
			}
		}

		/// <summary>
		/// Returns the first phenomenon with that severity, or null; with duplicate severities the
		/// choice depends on collection order.
		/// </summary>
		public Phenomenon GetPhenomenon(int severity)
		{
			foreach (Phenomenon p in Phenomena.Data.Values)
			{
				if (p.Severity == severity)					
					return p;
			}
				
			return null;
		}

		public Phenomenon GetPhenomenon(string phenomenonname)
		{
			foreach (Phenomenon p in Phenomena.Data.Values)
			{
				// Name matching is exact and case-sensitive.
				if (p.Name == phenomenonname)
					return p;
			}

			return null;
		}

		public bool HasPhenomenon(string phenomenonname)
		{
			return (GetPhenomenon(phenomenonname) != null);
		}

		/// <summary>
		/// Column 1 holds the lower bound and column 0 the upper, so these getters pick the
		/// opposite indexes to their names.
		/// </summary>
		public decimal FirstLowerBound
		{
			get
			{
				return Ranges[0, 1];
			}
		}

		public decimal FirstUpperBound
		{
			get
			{
				return Ranges[0, 0];
			}
		}

		public decimal LastUpperBound
		{
			get
			{
				return Ranges[Phenomena.Data.Count - 1, 0];
			}
		}

		/// <summary>
		/// This will get you an array of decimals ranges. Each element in
		/// the array is a decimal range, upper bound first. Phenomenons
		/// which do not have decimal ranges get zero entries.
		/// </summary>
		public decimal[,] Ranges
		{
			get
			{
				decimal[,] ranges = new decimal[Phenomena.Data.Count, 2];

				int arrayPosition = 0;
				
				foreach (Phenomenon thisPhenomenon in Phenomena.Data.Values)
				{
					if (thisPhenomenon.ApplicableRange is Phenomenon.RealRange)
					{
						ranges[arrayPosition, 0] = ((thisPhenomenon.ApplicableRange as Phenomenon.RealRange).UpperBound);
						ranges[arrayPosition, 1] = ((thisPhenomenon.ApplicableRange as Phenomenon.RealRange).LowerBound);
					}
					else
					{
						ranges[arrayPosition, 0] = ranges[arrayPosition, 1] = 0;
					}
					arrayPosition++;
				}
				
				return ranges;
			}
		}

		/// <summary>
		/// Adds a phenomenon to this PhenomenonType's collection of Phenomenons.
		/// </summary>
		public Phenomenon AddPhenomenon(Phenomenon phenomenon)
		{
			phenomenon.PhenomenonType = this;
			Phenomena.Data.Add(phenomenon);

			return phenomenon;
		}

		/// <summary>
		/// Existing names are returned unchanged, so repeated calls do not create duplicates.
		/// </summary>
		public Phenomenon AddNewPhenomenon(string name)
		{
			if (HasPhenomenon(name))
				return GetPhenomenon(name);
			else
				return AddPhenomenon(new Phenomenon(name, UnitOfWork));
		}

		public void RemovePhenomenon(Phenomenon phenomenon)
		{
			if (Phenomena.Contains(phenomenon))
				Phenomena.Remove(phenomenon);

			// Reassigns the phenomenon to "Default" even if it was not in this type's collection.
			phenomenon.PhenomenonType = GetPhenomenonType("Default", UnitOfWork);
		}

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Finds a type by name, or creates a new unsaved one when none exists.
        /// </summary>
        public static PhenomenonType GetPhenomenonType(string name, IUnitOfWork unitOfWork)
        {
            IPhenomenonTypeFinder finder = (IPhenomenonTypeFinder)unitOfWork.Finder("IPhenomenonTypeFinder");

            PhenomenonType phenomenonType = finder.Find(name);

            if (phenomenonType == null)
                phenomenonType = new PhenomenonType(name, unitOfWork);

            return phenomenonType;
        }

        /// <summary>
        /// Same lookup as GetPhenomenonType for "Severity".
        /// </summary>
        public static PhenomenonType GetSeverity(IUnitOfWork unitOfWork)
        {
            IPhenomenonTypeFinder finder = (IPhenomenonTypeFinder)unitOfWork.Finder("IPhenomenonTypeFinder");

            PhenomenonType severity = finder.Find("Severity");

            if (severity == null)
                severity = new PhenomenonType("Severity", unitOfWork);

            return severity;
        }
	}
}
