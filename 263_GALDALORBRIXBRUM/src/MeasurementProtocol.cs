/*
 * A MeasurementProtocol is a recording protocol tied to one PhenomenonType. Its CreateRecording
 * overloads all go through RecordingFactory to build measurements for an item, optionally with a
 * quantity and a task. The property loads state before access and marks the object dirty on
 * change.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class MeasurementProtocol : RecordingProtocol 
	{
		private PhenomenonType phenomenonType;

		public MeasurementProtocol(Guid anOid, IUnitOfWork unitOfWork) : base(anOid, unitOfWork) {}
		public MeasurementProtocol(string aName, IUnitOfWork unitOfWork) : base(aName, unitOfWork) 
		{
			// The name-only constructor looks up the phenomenon type named "Default" and creates
			// it when the finder returns null.
			this.phenomenonType = ((IPhenomenonTypeFinder)unitOfWork.Finder("IPhenomenonTypeFinder")).Find("Default");
			if (this.phenomenonType == null)
				this.phenomenonType = new PhenomenonType("Default", unitOfWork);
		}
		public MeasurementProtocol(string aName, string aCode, string aDescription, IUnitOfWork unitOfWork) : base(aName, aCode, aDescription, unitOfWork)
		{}

		public MeasurementProtocol(string name, PhenomenonType phenomenonType, IUnitOfWork unitOfWork) : base(name, unitOfWork)
		{
			PhenomenonType = phenomenonType;
		}

		public PhenomenonType PhenomenonType
		{
			get {Load(); return phenomenonType;}
			set
			{
				Load();
				phenomenonType = value;
				markDirty();
			}
		}


        public IRecording CreateRecording(string name, Item location)
		{
            // This overload passes a null quantity to the factory.
            return RecordingFactory.GetInstance().CreateMeasurement(name, location, null, this, this.UnitOfWork);
		}

		public IMeasurement CreateRecording (string name,  Item location, Quantity quantity)
		{
            return RecordingFactory.GetInstance().CreateMeasurement(name, location, quantity, this, this.UnitOfWork);
		}

		public IMeasurement CreateRecording(string name, Item location, ITask task, Quantity quantity)
		{
			// Reuses the quantity overload, then attaches the task to the result.
			IMeasurement recording = CreateRecording (name, location, quantity);
			recording.Task = task;
			return recording;
		}
	}
}
