/*
 * Software recording protocol whose possible values are a set of item types held in a collection
 * it owns. Listing, name lookup and the relevance check either expand that set into leaf subtypes
 * or walk it directly. Every access goes through PossibleTypes, so Load runs first.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM {
	public class TypeRecordingProtocol : SoftwareRecordingProtocol {
		BusinessObjectCollection<ItemType> possibleTypes;

		/// <summary>
		/// Unlike the name-based constructors, this one does not call MarkLoaded on the new
		/// collection.
		/// </summary>
		public TypeRecordingProtocol(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork) {
			possibleTypes = new BusinessObjectCollection<ItemType>(new BusinessObjectList<ItemType>(this));
		}

		/// <summary>
		/// A newly named protocol starts with an empty collection that is already marked loaded.
		/// </summary>
		public TypeRecordingProtocol(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork) {
			possibleTypes = new BusinessObjectCollection<ItemType>(new BusinessObjectList<ItemType>(this));
			possibleTypes.MarkLoaded();
		}

		public TypeRecordingProtocol(string aName, string aCode, string aDescription, IUnitOfWork unitOfWork) : base(aName, aCode, aDescription, unitOfWork) {
			possibleTypes = new BusinessObjectCollection<ItemType>(new BusinessObjectList<ItemType>(this));
			possibleTypes.MarkLoaded();
		}

        public override bool IsValueElement {
            get { return true; }
        }

		public BusinessObjectCollection<ItemType> PossibleTypes {
			get {
				Load();
				return possibleTypes;
			}
			set {
				Load();
				possibleTypes = value;
				markDirty();
			}
		}

		/// <summary>
		/// Returns a list of all possible types. This implementation builds the list from scratch.
		/// </summary>
		public ItemList<ItemType> GetAllPossibleTypes() {
			// Expands each possible type into its leaf subtypes and sorts the result. For example,
			// A with subtypes A1 and A2 plus B with none gives A1, A2, B before sorting; a leaf
			// reached twice appears twice.
			ItemList<ItemType> allPossibleTypes = new ItemList<ItemType>();
			foreach(ItemType it in PossibleTypes) allPossibleTypes.AddRange(AddTypes(it));
			allPossibleTypes.Sort();
			return allPossibleTypes;
		}

		/// <summary>
		/// Recursive: a type with subtypes contributes only the leaves below it, never itself.
		/// </summary>
		private ItemList<ItemType> AddTypes(ItemType it) {
			ItemList<ItemType> l = new ItemList<ItemType>();
			if (it.HasSubTypes) {
				foreach(ItemType subIt in it.SubTypes) {
					l.AddRange(AddTypes(subIt));
				}
			} else {
				l.Add(it);
			}
			return l;
		}

		/// <summary>
		/// Matches names case-insensitively over leaf types only and rebuilds the full list on each
		/// call; returns null when nothing matches.
		/// </summary>
		public ItemType GetPossibleType(string name) {
			foreach(ItemType t in GetAllPossibleTypes()) {
				if (string.Compare(t.Name, name, true)== 0) return t;
			}
			return null;
		}

		public ItemType GetSingleType() {
			// Returns the first stored possible type without expanding subtypes, so at least one
			// entry is needed.
			return PossibleTypes.Data.Items[0];
			}

		public void AddPossibleType(ItemType possible) {
			PossibleTypes.Add(possible);
		}

		public void RemovePossibleType(ItemType type) {
			PossibleTypes.Remove(type);
		}

		public void RemovePossibleTypes() {
			// Goes through the setter, so the protocol is marked dirty and the fresh empty
			// collection is marked loaded.
			PossibleTypes = new BusinessObjectCollection<ItemType>(new BusinessObjectList<ItemType>(this));
			PossibleTypes.MarkLoaded();
		}
               
		/// <summary>
		/// responseGroups must be non-null, and an empty list returns false. Otherwise the result
		/// is true when any possible type answers HasMainSuperType for itself.
		/// </summary>
		public override bool IsRelevant(List<string> responseGroups) {
			foreach (string rg in responseGroups) {
				foreach (ItemType type in PossibleTypes) { 
					if (type.HasMainSuperType(type)) return true;
				}
			}
			return false;
		}
}}
