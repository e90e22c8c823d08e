/*
 * Named rule whose arguments are recording concepts, with a product concept and a nonconformity
 * flag. Evaluate tells whether a set of recordings covers every argument concept. Properties load
 * lazily before each access, and their setters mark the object dirty.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for AssociativeFunction.
	/// </summary>
	public class AssociativeFunction : BusinessObject, INamedObject
	{
		private BusinessObjectCollection<RecordingConcept> arguments;
		private RecordingConcept product;
		private string name;
		private bool nonConformity = false;

		public AssociativeFunction(System.Guid anOid, IUnitOfWork unitOfWork)
			: base(anOid, unitOfWork)
		{
			arguments = new BusinessObjectCollection<RecordingConcept>(new RecordingConcepts(this));
		}

		public AssociativeFunction(System.Guid anOid, string aName, string aDescription, IUnitOfWork unitOfWork)
			: base(anOid, unitOfWork)
		{
			arguments = new BusinessObjectCollection<RecordingConcept>(new RecordingConcepts(this));
			// Names longer than 80 characters keep only their first 80; a null name throws on the
			// Length check.
			name = aName.Length > 80 ? aName.Substring(0, 80) : aName;
		}

		public AssociativeFunction(string aName, IUnitOfWork unitOfWork)
			: base(unitOfWork)
		{
			name = aName.Length > 80 ? aName.Substring(0, 80) : aName;
			arguments = new BusinessObjectCollection<RecordingConcept>(new RecordingConcepts(this));
			// A new function has no stored arguments to fetch, so the collection is marked loaded.
			arguments.MarkLoaded();
		}

		public void AddArgument(RecordingConcept arg)
		{
			arguments.Data.Add(arg);
		}

		#region properties

		public BusinessObjectCollection<RecordingConcept> Arguments
		{
			get
			{
				Load();
				return arguments;
			}
		}

		[Info("Product")]
		public RecordingConcept Product
		{
			get
			{
				Load();
				return product;
			}
			set
			{
				Load();
				product = value;
				markDirty();
			}
		}

		[Info("NC")]
		public bool NonConformity
		{
			get
			{
				Load();
				return nonConformity;
			}
			set
			{
				Load();
				nonConformity = value;
				markDirty();
			}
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
				name = value.Length > 80 ? value.Substring(0, 80) : value;
				markDirty();
			}
		}

		#endregion

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Returns true only when every argument concept appears among the concepts of the
		/// qualitative recordings. Non-qualitative recordings are ignored, and a function with no
		/// arguments always evaluates true. Arguments {A, B} give true against recordings of A, B
		/// and C, and false against A alone.
		/// </summary>
		public bool Evaluate(Recordings recordings)
		{
			bool result = true;
			RecordingConcepts concepts = new RecordingConcepts();

			foreach (IRecording recording in recordings.Values)
			{
				if (recording.IsQualitativeRecording())
					concepts.Add(recording.QualitativeRecording.RecordingConcept);
			}

			foreach (RecordingConcept argument in Arguments.Data.Values)
			{
				if (!concepts.ContainsValue(argument))
					result = false;
			}
			return result;
		}
	}
}
