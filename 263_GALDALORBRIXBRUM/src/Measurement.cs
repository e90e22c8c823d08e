/*
 * A Measurement is a quantitative recording that holds one Quantity for a PhenomenonType.
 * SetQuantity stores the value, then checks it against each phenomenon's applicable range and
 * marks the first matching phenomenon as present on the recording's Core. Invalidate builds a
 * replacement measurement through RecordingFactory that uses the same unit, and then passes it to
 * the inherited Invalidate overload.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	public class Measurement : QuantitativeRecording, IMeasurement
	{
		Quantity quantity;

		//This constructor should only be used from RecordingFactory...
		public Measurement(PhenomenonType phenomenonType, IUnitOfWork unitOfWork) : base(phenomenonType, unitOfWork) {}

		/// <summary>
		/// Chains to the phenomenon-type constructor first, so the quantity is set after base
		/// initialisation.
		/// </summary>
		public Measurement(PhenomenonType phenomenonType, Quantity aQuantity, IUnitOfWork unitOfWork) : this(phenomenonType, unitOfWork)
		{
			this.quantity = aQuantity;
		}

		public Measurement (Guid oid, PhenomenonType phenomenonType, IUnitOfWork unitOfWork) : base(oid, phenomenonType, unitOfWork) {}

		public Measurement (Guid oid, PhenomenonType phenomenonType, Quantity aQuantity, IUnitOfWork unitOfWork) : this(oid, phenomenonType, unitOfWork) 
		{
			this.quantity = aQuantity;
		}
        public Measurement(Guid oid, RecordingCore core, IUnitOfWork unitOfWork) : base(oid, core, unitOfWork) { }

        public Measurement(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

		internal Measurement(Guid oid, IUnitOfWork unitOfWork) : base(oid, unitOfWork) {}

		public Quantity Quantity
		{
			get {Load(); return quantity;}
			set {Load(); quantity = value; markDirty();}
		}


		/// <summary>
		/// The copy gets the given oid and shares this recording's Quantity object and Core; only
		/// the role object is new.
		/// </summary>
		public override RecordingRole  CopyRole(Guid oid)
		{
			Measurement copyRole = new Measurement(this.PhenomenonType, this.Quantity, this.UnitOfWork);
			copyRole.Oid = oid;
			copyRole.Core = this.Core;
			return copyRole;
        }

		/// <summary>
		/// Method that indicates that Some observation indicates that
		/// a a Phenomena is present
		/// </summary>
		public  void SetQuantity(Quantity q) 
		{
			// The quantity is assigned before the range check, so it stays set even when the
			// method throws below.
			this.Quantity = q;
			bool outOfRange = false;

			foreach (Phenomenon aPhenomenon in this.PhenomenonType.Phenomena.Data.Values)
			{
				if (aPhenomenon.ApplicableRange != null)
				{
					// The flag can end up true only if at least one phenomenon has a range and
					// none of those ranges accepts the amount. With no ranged phenomena, nothing
					// is marked and nothing is thrown. Example: with ranges 0–10 and 10–20, an
					// amount of 25 fails both and throws, while 5 marks the first phenomenon.
					outOfRange = true;//assume quantity is out of range.
					if (aPhenomenon.ApplicableRange.Evaluate(q.Amount))
					{
						Core.MakePresence (aPhenomenon);
						outOfRange = false;//Phenomenon confirmed
						// Stops at the first match, so at most one phenomenon is made present per
						// call.
						break;
					}
				}
			}
			if (outOfRange)
				throw new Exception (this.PhenomenonType.Name + " " + q.ToString() + " on " + Item.Name +	" is out of range");
		}

		public override string ToString()
		{
			return this.PhenomenonType.Name + " " + this.Quantity;
		}

		public IMeasurement Invalidate (decimal amount, DateTime validityEndedOn)
		{
            // The new recording keeps this recording's name, item, phenomenon type and unit; only
            // the amount changes.
            IMeasurement newRecording = RecordingFactory.GetInstance().CreateMeasurement(Name, this.Item, this.PhenomenonType, new Quantity(amount, this.Quantity.Unit), this.UnitOfWork);
			// The "as" cast yields null when the current protocol is not a MeasurementProtocol.
			newRecording.RecordingProtocol = this.RecordingProtocol as MeasurementProtocol;
			this.Invalidate (newRecording, validityEndedOn);
			return newRecording;
		}
	}
}
