using System;

namespace GALDALOR.BRIX.BRUM
{
	public class CountRecordingProtocol : QualitativeSoftwareRecordingProtocol
	{
		BusinessObjectCollection<ItemType> possibleTypes;
		public CountRecordingProtocol(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork) 
		{
			// Object loaded by oid: the collection is not marked loaded here, so its contents are
			// expected to come from loading.
			possibleTypes = new BusinessObjectCollection<ItemType>(new BusinessObjectList<ItemType>(this));
		}

		/// <summary>
		/// New protocol: it starts with an empty type set marked loaded, so nothing is fetched for
		/// it later.
		/// </summary>
		public CountRecordingProtocol(string aName, IUnitOfWork unitOfWork) : base (aName, unitOfWork)
		{
			possibleTypes = new BusinessObjectCollection<ItemType>(new BusinessObjectList<ItemType>(this));
			possibleTypes.MarkLoaded();
		}
		public CountRecordingProtocol(string aName, string aCode, string aDescription, IUnitOfWork unitOfWork) : base(aName, aCode, aDescription, unitOfWork)
		{
			possibleTypes = new BusinessObjectCollection<ItemType>(new BusinessObjectList<ItemType>(this));
			possibleTypes.MarkLoaded();
		}

		/// <summary>
		/// The set of Item Types that are relevant to this protocol
		/// </summary>
		public BusinessObjectCollection<ItemType> PossibleTypes
		{
			get
			{
				// Load runs before both read and write so a lazy load cannot later overwrite the
				// field.
				Load();
				return this.possibleTypes;
			}
			set
			{
				Load();
				this.possibleTypes= value;
				this.markDirty();
			}
		}
		/// <summary>
		/// Returns the Possible Type with the specified name
		/// </summary>
		public ItemType GetPossibleType(string name)
		{
			foreach(ItemType possible in PossibleTypes.Data.Values)
				if (string.Compare(possible.Name, name, true) == 0)
					return possible;
			return null;
		}

		/// <summary>
		/// Returns true when the given Item Type is a Possible Type
		/// </summary>
		public bool HasPossibleType(ItemType possible)
		{
			return PossibleTypes.Contains(possible);
		}

		/// <summary>
		/// Returns the first Possible Type, an exception is generated if there are no Possible Types
		/// </summary>
		public ItemType GetSingleType()
		{
			// Takes index 0 with no count check; throws when there are no possible types.
			return PossibleTypes.Data.Items[0];
		}

		/// <summary>
		/// Adds an new Possible Type to the set of Possible Types
		/// </summary>
		public void AddPossibleType(ItemType possible)
		{
			// The membership check keeps the set free of duplicates.
			if (!HasPossibleType(possible))
				PossibleTypes.Add(possible);
		}
		/// <summary>
		/// Removes a Possible Type from the set of Possible Types
		/// </summary>
		public void RemovePossibleType(ItemType type)
		{
			PossibleTypes.Remove(type);
		}
		/// <summary>
		/// Removes all Possible Type from the set of Possible Types
		/// </summary>
		public void RemovePossibleTypes()
		{
			// Goes through the property setter so the protocol is marked dirty; the new empty
			// collection is marked loaded so it is not refilled.
			PossibleTypes = new BusinessObjectCollection<ItemType>(new BusinessObjectList<ItemType>(this));
			PossibleTypes.MarkLoaded();
		}
		/// <summary>
		/// Returns true when the given Item meets the requirements of this protocol
		/// </summary>
		public bool Predicate(Item item)
		{
			// An empty type set places no restriction, so every item type matches.
			bool type = (PossibleTypes.Data.Count == 0);
			foreach(ItemType possibleType in PossibleTypes.Data.Values)
			{
				// IsType is used instead of equality, so the result follows IsType for the item's
				// type against each possible type.
				if (item.Type.IsType(possibleType))
				{
					type = true;
					break;
				}
			}

			if (!type) return false;

			// Likewise an empty concept set matches every item; otherwise one present concept is
			// enough.
			bool attributes = (PossibleRecordingConcepts.Data.Count == 0);
			foreach(RecordingConcept possibleAspect in PossibleRecordingConcepts.Data.Values)
				if (item.IsPresent(possibleAspect))
				{
					attributes = true;
					break;
				}
			return ((type) && (attributes));
		}
	}
}
