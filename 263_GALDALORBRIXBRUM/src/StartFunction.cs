/*
 * A StartFunction is a named business object that points to the Protocol it indicates. An
 * OutcomeFunction adds a target RecordingConcept. Every property loads persisted state before
 * access and marks the object dirty when set, so changes are tracked by the unit of work.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class StartFunction : BusinessObject, INamedObject
	{
		string name;
		Protocol indicates;
        
		// The real Constructor
		internal StartFunction(System.Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {}
		
		public StartFunction(string name, IUnitOfWork unitOfWork) : base(unitOfWork)
		{
			this.name = name;
		}
		
		[Info("Name")]
		public string Name
		{
			get {Load(); return name;}
			set {Load(); name = value; markDirty();}
		}

		public Protocol Indicates 
		{
			get { Load(); return indicates; }
			set { Load(); indicates = value; markDirty(); }
		}

		/// <summary>
		/// Goes through the Name property, so calling ToString also triggers Load.
		/// </summary>
		public override string ToString() { return Name; }
	}

	public class OutcomeFunction : StartFunction
	{
		/// <summary>
		/// The RecordingConcept this outcome refers to. It is loaded and marked dirty the same way
		/// as the inherited fields.
		/// </summary>
		private RecordingConcept target;

		// The real Constructor
		internal OutcomeFunction(System.Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {}
		
		public OutcomeFunction(string name, IUnitOfWork unitOfWork) : base(name, unitOfWork) {}

		public RecordingConcept Target 
		{
			get { Load(); return target; }
			set { Load(); target = value; markDirty(); }
		}

	}
}
