/*
 * A quantitative recording that holds an integer amount next to the phenomenon type it inherits.
 * Each property access calls Load first, and the setter also calls markDirty so the change is
 * recorded in the unit of work.
 */
using System;

namespace GALDALOR.BRIX.BRUM
{
	#region Count

	public class Count : QuantitativeRecording
	{
		#region Fields

		private int amount;

		#endregion

		#region Construction

		public Count( PhenomenonType phenomenonType, IUnitOfWork unitOfWork ) : base( phenomenonType, unitOfWork )
		{}

		public Count( Guid oid, PhenomenonType phenomenonType, IUnitOfWork unitOfWork ) : base( oid, phenomenonType, unitOfWork )
		{}

		#endregion

		#region Properties

		public int Amount
		{
			get
			{
				Load();
				return amount;
			}
			set
			{
				Load();
				amount = value;
				markDirty();
			}
		}

		#endregion

		#region Implementation of RecordingRole

		/// <summary>
		/// Builds a fresh Count with the same phenomenon type and unit of work, then assigns the
		/// given oid. Amount is copied through the property, so the copy is marked dirty.
		/// </summary>
		public override RecordingRole CopyRole( Guid oid )
		{
			Count second = new Count( PhenomenonType, UnitOfWork );
			second.Oid = oid;
			second.Amount = Amount;
			return second;
		}

		#endregion
	}

	#endregion
}
