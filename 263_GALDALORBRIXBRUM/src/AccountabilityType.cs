/*
 * Defines named accountability types, each with the party types allowed as responsibles and as
 * commissioners. An optional super type forms a hierarchy that both IsType overloads walk upward,
 * so a type also counts as each of its ancestors. GetAccountabilityType looks a type up by name
 * through the unit of work's finder and creates a new one when none exists. AccountabilityTypes
 * loads every type through the same finder.
 */
using System; 
using System.Xml.Serialization;

namespace GALDALOR.BRIX.BRUM {
	public class AccountabilityType : BusinessObject, INamedObject {
		// Fields:
		BusinessObjectCollection<PartyType> responsibles;
		BusinessObjectCollection<PartyType> commisioners;
		string name;
		AccountabilityType superType;

		// Constructors:
		internal AccountabilityType(Guid oid, IUnitOfWork unitOfWork)
			: base(oid, unitOfWork) {
			responsibles = new BusinessObjectCollection<PartyType>(new PartyTypes(this));
			commisioners = new BusinessObjectCollection<PartyType>(new PartyTypes(this));
		}
		public AccountabilityType(string name, IUnitOfWork unitOfWork) : base(unitOfWork) {
			this.name = name;
			responsibles = new BusinessObjectCollection<PartyType>(new PartyTypes(this));
			commisioners = new BusinessObjectCollection<PartyType>(new PartyTypes(this));
			// A new type has no stored party types, so its collections are marked loaded right
			// away.
			responsibles.MarkLoaded();
			commisioners.MarkLoaded();
		}


		// Properties
		public string Name {
			get {
				Load();
				return name;
			}
			set {
				Load();
				markDirty(name == value);
				name = value;
			}
		}
		public BusinessObjectCollection<PartyType> Responsibles {
			get {
				Load();
				return responsibles;
			}
			set {
				Load();
				markDirty(responsibles == value);
				responsibles = value;
			}
		}
		public BusinessObjectCollection<PartyType> Commisioners {
			get {
				Load();
				return commisioners;
			}
			set {
				Load();
				markDirty(commisioners == value);
				commisioners = value;
			}
		}
		public AccountabilityType SuperType {
			get {
				Load();
				return superType;
			}
			set {
				Load();
				markDirty(superType == value);
				superType = value;
			}
		}

		public bool IsType(string type) {
			// Matches by a case-sensitive name comparison, then recurses into the super type. For
			// example, a type "Audit" whose super type is "Review" gives true for "Review". A
			// cycle in the super-type chain would recurse without end.
			if (string.Compare(Name, type) == 0)
				return true;
			if (SuperType != null)
				return SuperType.IsType(type);
			return false;
		}
		public bool IsType(AccountabilityType test) {
			// Matches this exact type or any ancestor reached through SuperType.
			if (this == test)
				return true;
			if (SuperType != null)
				return SuperType.IsType(test);
			return false;
		}

		// Methods:
		public override string ToString() {
			return Name;
		}

		public static AccountabilityType GetAccountabilityType(string name, IUnitOfWork unitOfWork) {
			IAccountabilityTypeFinder finder = (IAccountabilityTypeFinder)unitOfWork.Finder("IAccountabilityTypeFinder");
			AccountabilityType type = finder.Find(name);
			// The finder is tried first, so repeated calls with a stored name return that type
			// rather than a new one.
			if (type == null)
				type = new AccountabilityType(name, unitOfWork);
			return type;
		}
	}
	public class AccountabilityTypes : BusinessObjectList<AccountabilityType> {
		public AccountabilityTypes(BusinessObject reference) : base(reference) { }
		public AccountabilityTypes() : base() { }

		public override BusinessObjectList<AccountabilityType> FindAll(IUnitOfWork unitOfWork) {
			IAccountabilityTypeFinder finder = (IAccountabilityTypeFinder)unitOfWork.Finder("IAccountabilityTypeFinder");
			return new BusinessObjectList<AccountabilityType>(finder.Find());
		}
	}
}
