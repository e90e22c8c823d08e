/*
 * An abstract recording role that adds a phenomenon type to RecordingRole. Its accessor calls Load
 * before reading or writing the field, and the setter calls markDirty. Constructors that take an
 * oid and a core, or no oid, leave the phenomenon type null.
 */
using System;
using log4net;

namespace GALDALOR.BRIX.BRUM
{
	#region QuantitativeRecording

	public abstract class QuantitativeRecording : RecordingRole
	{
		private PhenomenonType phenomenonType;

		#region Construction

		public QuantitativeRecording( IUnitOfWork unitOfWork ) : base( unitOfWork )
		{}

		public QuantitativeRecording( PhenomenonType phenomenonType, IUnitOfWork unitOfWork ) : base( unitOfWork )
		{
			this.phenomenonType = phenomenonType;
		}

		/// <summary>
		/// Chains to the internal oid-only constructor instead of the base, then stores the
		/// phenomenon type.
		/// </summary>
		public QuantitativeRecording( Guid oid, PhenomenonType phenomenonType, IUnitOfWork unitOfWork ) : this( oid, unitOfWork )
		{
			this.phenomenonType = phenomenonType;
		}

		internal QuantitativeRecording( Guid oid, IUnitOfWork unitOfWork ) : base( oid, unitOfWork )
		{}

		/// <summary>
		/// The phenomenon type stays null here unless it is set later through the property.
		/// </summary>
		public QuantitativeRecording( Guid oid, RecordingCore core, IUnitOfWork unitOfWork ) : base( oid, core, unitOfWork )
		{}

		#endregion

		public PhenomenonType PhenomenonType
		{
			get
			{
				Load();
				return phenomenonType;
			}
			set
			{
				Load();
				phenomenonType = value;
				markDirty();
			}
		}
	}

	#endregion
}
