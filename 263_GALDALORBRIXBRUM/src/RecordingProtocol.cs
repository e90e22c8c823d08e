using System;
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
	#region RecordingProtocol

	public abstract class RecordingProtocol : BusinessObject, INamedObject, IProtocol, IComparable, IComparable<IProtocol>
	{
		#region Fields

		private string name;

		private string code;

		private string description;

		/// <summary>
		/// Used to keep track of occurrence counts
		/// </summary>
		private Protocol.Occurrence occurrence;

		private RecordingProtocol extendsProtocol = null;

		/// <summary>
		/// these are recording protocols, but we're not
		/// subtyping them because there doesn't seem to be much value in that
		/// </summary>
		private BusinessObjectCollection<RecordingProtocol> steps;

		private BusinessObjectCollection<RecordingProtocol> referredRecordingProtocols;

		/// <summary>
		/// Protocols are either software or recording or activities etc.
		/// they are intended to be specializations of IProtocol, and
		/// they may define which particular subtypes of IProtocol they inter-operate with
		/// (i.e. protocol steps that are not RecordingProtocols)
		/// </summary>
		private BusinessObjectCollection<Protocol> referredProtocols;
		private BusinessObjectCollection<Protocol> protocolSteps;

		/// <summary>
		/// The relevant party types
		/// </summary>
		private BusinessObjectCollection<PartyType> relevantPartyTypes;

		#endregion

		#region Construction

		/// <summary>
		/// Should only be called from the persistence mechanism
		/// </summary>
		public RecordingProtocol( Guid anOid, IUnitOfWork unitOfWork ) : base( anOid, unitOfWork )
		{
			referredProtocols = new BusinessObjectCollection<Protocol>( new Protocols( this ) );
			protocolSteps = new BusinessObjectCollection<Protocol>( new Protocols( this ) );

			steps = new BusinessObjectCollection<RecordingProtocol>( new RecordingProtocols( this ) );
			referredRecordingProtocols = new BusinessObjectCollection<RecordingProtocol>( new RecordingProtocols( this ) );
			relevantPartyTypes = new BusinessObjectCollection<PartyType>( new PartyTypes( this ) );
		}

		public RecordingProtocol( string aName, IUnitOfWork unitOfWork ) : base( unitOfWork )
		{
			name = aName;

			//applicable to top level recording protocol
			code        = "";
			description = "";

			referredProtocols = new BusinessObjectCollection<Protocol>( new Protocols( this ) );
			protocolSteps = new BusinessObjectCollection<Protocol>( new Protocols( this ) );

			steps = new BusinessObjectCollection<RecordingProtocol>( new RecordingProtocols( this ) );
			referredRecordingProtocols = new BusinessObjectCollection<RecordingProtocol>( new RecordingProtocols( this ) );

			relevantPartyTypes = new BusinessObjectCollection<PartyType>( new PartyTypes( this ) );

			//note that steps needs to be initialized or the following call
			//will result in the recursive calls til doom
			steps.MarkLoaded();
			protocolSteps.MarkLoaded();
			referredRecordingProtocols.MarkLoaded();
			referredProtocols.MarkLoaded();
			relevantPartyTypes.MarkLoaded();

			// Created last, after all collections exist, since the occurrence is built from this
			// protocol.
			occurrence = new Protocol.Occurrence( this );
		}

		public RecordingProtocol( string aName, string aCode, string aDescription, IUnitOfWork unitOfWork ) : this( aName, unitOfWork )
		{
			code        = aCode;
			description = aDescription;
		}

		#endregion

		#region Properties

		[Info( "Name" )]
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

		[Info( "Code" )]
		public string Code
		{
			set
			{
				Load();
				code = value;
				markDirty();
			}
			get
			{
				Load();
				return code;
			}
		}

		[Info( "Description", true )]
		public string Description
		{
			get
			{
				Load();
				return description;
			}
			set
			{
				Load();
				description = value;
				markDirty();
			}
		}

		public virtual IProtocol Extends
		{
			get
			{
				Load();
				return extendsProtocol;
			}
			set
			{
				Load();

				// Self-extension is rejected; the log message still reads value.Oid, so a null
				// value reaching here would throw.
				if ( this == value )
				{
					log.WarnFormat( "Can't extend itself, recordingprotocol oid:{0}; extends oid{1}", Oid, value.Oid );
					return;
				}

				// Rejects the assignment when value already derives from this protocol, which
				// would close an extends cycle.
				if ( value != null && value.ExtendsProtocol( this ) )
				{
					log.WarnFormat( "Can't extend itself, recordingprotocol oid:{0}; extends oid{1}", Oid, value.Oid );
					return;
				}
				// markDirty receives whether the value is unchanged, matching the other setters
				// that pass an equality test.
				markDirty( extendsProtocol == value );

				// A non-RecordingProtocol value becomes null through the as cast.
				extendsProtocol = value as RecordingProtocol;
			}
		}

		public bool IsTopProtocol
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// true if this protocol is sractly derived from the protocol argument
		/// </summary>
		public bool ExtendsProtocol( IProtocol protocol )
		{
			IProtocol tmp = Extends;

			// Guard counter: a chain deeper than 100 is treated as a cycle and reported as not
			// extending.
			int lp = 0;

			while ( tmp != null )
			{
				if ( tmp == protocol ) return true;
				tmp = tmp.Extends;

				// This should never go over 100
				if ( ++lp > 100 )
				{
					log.WarnFormat( "Infinite extends found for protocol oid {0}", Oid );
					return false;
				}
			}
			return false;
		}

		public bool HasSteps
		{
			get
			{
				return Steps.Count > 0;
			}
		}

		public RecordingProtocols Steps
		{
			get
			{
				Load();
				return ( RecordingProtocols ) steps.Data;
			}
		}
		public BusinessObjectCollection<RecordingProtocol> StepList
		{
			get
			{
				Load();
				return steps;
			}
		}

		/// <summary>
		/// Gets all the steps including steps within soft hierarchies
		/// </summary>
		public virtual System.Collections.Generic.List<IProtocol> AllSteps
		{
			// Recording steps come first, then plain protocol steps; callers that search in order
			// see that precedence.
			get
			{
				List<IProtocol> protocols = new List<IProtocol>();

				// Softwarerecordings and stuff
				foreach ( IProtocol child in StepList )
				{
					protocols.Add( child );
				}

				// And normal protocols
				foreach ( IProtocol child in ProtocolStepsList )
				{
					protocols.Add( child );
				}

				return protocols;
			}
		}

		/// <summary>
		/// This is a way to find descendant protocols
		/// </summary>
		public IProtocol GetStep( string protocolName )
		{
			return GetStep( protocolName, new Stack() );
		}

		/// <summary>
		/// The stack holds the current path so a step already on it is skipped, preventing endless
		/// recursion through cyclic step graphs.
		/// </summary>
		public IProtocol GetStep( string protocolName, Stack protocolStack )
		{
			// Initialize our return value
			IProtocol protocol = null;

			// Loop through each step for the recording protocol we are verifying
			foreach ( IProtocol step in AllSteps )
			{
				// If we are already in the stack, skip the step
				if ( protocolStack.Contains( step ) ) continue;
				// Push the step onto the stack
				protocolStack.Push( step );
				// If the step name is equal to the protocol naem, set the return value
				if ( String.Compare( step.Name, protocolName ) == 0 ) protocol = step;
				// Otherwise keep digging until we find it
				else protocol = step.GetStep( protocolName, protocolStack );

				// If we found our step, return it.
				if ( protocol != null ) return protocol;
				// Otherwise pop the returned step off of the stack and return null to the caller
				protocolStack.Pop();
			}
			// If we make it to here, the step is not defined so return null
			return protocol;
		}

		public RecordingProtocol FirstReferredRecordingProtocol
		{
			get
			{
				// Initialized our return value and loop through all referred recording protocols
				RecordingProtocol recordingProtocol = null;
				// Keeps overwriting, so the result is the last value enumerated, or null when
				// there are none.
				foreach ( RecordingProtocol referredRecordingProtocol in ReferredRecordingProtocols.Values )
				{
					recordingProtocol = referredRecordingProtocol;
				}
				return recordingProtocol;
			}
		}

		public RecordingProtocols ReferredRecordingProtocols
		{
			get
			{
				Load();
				return ( RecordingProtocols ) referredRecordingProtocols.Data;
			}
		}
		public BusinessObjectCollection<RecordingProtocol> ReferredRecordingProtocolsList
		{
			get
			{
				Load();
				return referredRecordingProtocols;
			}
		}

		public Protocols ReferredProtocols
		{
			get
			{
				Load();
				return ( Protocols ) referredProtocols.Data;
			}
		}
		public BusinessObjectCollection<Protocol> ReferredProtocolsList
		{
			get
			{
				Load();
				return referredProtocols;
			}
		}

		public Protocols ProtocolSteps
		{
			get
			{
				Load();
				return ( Protocols ) protocolSteps.Data;
			}
		}
		public BusinessObjectCollection<Protocol> ProtocolStepsList
		{
			get
			{
				Load();
				return protocolSteps;
			}
		}

		public BusinessObjectCollection<PartyType> RelevantPartyTypes
		{
			get
			{
				Load();
				return relevantPartyTypes;
			}
		}

		/// <summary>
		/// Informational tag
		/// </summary>
		public Protocol.Occurrence ProtocolOccurrence
		{
			get
			{
				Load();
				return occurrence;
			}
			set
			{
				Load();
				markDirty( occurrence == value );
				occurrence = value;
			}
		}

		public void MarkRelevantPartyTypesLoading()
		{
			MarkLoading();
			relevantPartyTypes.MarkLoading();
		}
		public void MarkRelevantPartyTypesLoaded()
		{
			relevantPartyTypes.MarkLoaded();
		}
		public void MarkReferredLoading()
		{
			MarkLoading();
			referredRecordingProtocols.MarkLoading();
		}
		public void MarkReferredLoaded()
		{
			referredRecordingProtocols.MarkLoaded();
		}

		public void MarkReferredProtocolsLoading()
		{
			MarkLoading();
			referredProtocols.MarkLoading();
		}
		public void MarkReferredProtocolsLoaded()
		{
			referredProtocols.MarkLoaded();
		}

		public void MarkStepsLoading()
		{
			MarkLoading();
			steps.MarkLoading();
		}
		public void MarkStepsLoaded()
		{
			steps.MarkLoaded();
		}

		public bool HasReferredProtocols()
		{
			return ReferredRecordingProtocols.Count > 0;
		}

		public bool HasReferredProtocol( Protocol test )
		{
			// Loop through the protocols
			foreach ( Protocol referredProtocol in ReferredProtocols.Values )
			{
				// If the referred protocol refers to the test protocol, return true
				if ( referredProtocol.HasReferredProtocol( test ) ) return true;
			}
			return false;
		}

		/// <summary>
		/// True for this itself, otherwise searches upward through the referring protocols
		/// recursively.
		/// </summary>
		public bool HasReferredProtocol( RecordingProtocol test )
		{
			// Same protocol so we have found our test, return true
			if ( this == test ) return true;

			// Loop through all our parents
			foreach ( RecordingProtocol referredRecordingProtocol in ReferredRecordingProtocols.Values )
			{
				// Check to see if the step has a circular reference
				if ( referredRecordingProtocol.HasReferredProtocol( test ) ) return true;
			}
			return false;
		}

		public IProtocol AddStep( IProtocol step )
		{
			if ( step is Protocol ) return AddStep( step as Protocol );
			if ( step is RecordingProtocol ) return AddStep( step as RecordingProtocol );
			return null;
		}
		public IProtocol RemoveStep( IProtocol step )
		{
			if ( step is Protocol ) return RemoveStep( step as Protocol );
			if ( step is RecordingProtocol ) return RemoveStep( step as RecordingProtocol );
			return null;
		}

		/// <summary>
		/// Replaces the step collections rather than clearing them, and does not detach this from
		/// the removed steps' referred lists or mark dirty.
		/// </summary>
		public void RemoveSteps()
		{
			protocolSteps = new BusinessObjectCollection<Protocol>( new Protocols( this ) );
			protocolSteps.MarkLoaded();

			steps = new BusinessObjectCollection<RecordingProtocol>( new RecordingProtocols( this ) );
			steps.MarkLoaded();
		}

		/// <summary>
		/// Keeps both sides linked: the step records this as a referring protocol; a duplicate add
		/// changes nothing.
		/// </summary>
		public RecordingProtocol AddStep( RecordingProtocol step )
		{
			Load();

			// Only an add if the step doesn't exist
			if ( !steps.Data.ContainsValue( step ) )
			{
				steps.Data.Add( step );
				step.ReferredRecordingProtocols.Add( this );
				markDirty();
			}
			return step;
		}

		public RecordingProtocol RemoveStep( RecordingProtocol step )
		{
			// Check for existence
			if ( Steps.ContainsValue( step ) )
			{
				Steps.Remove( step );
				step.ReferredRecordingProtocols.Remove( this );
				markDirty();
			}
			return this;
		}

		public Protocol AddStep( Protocol step )
		{
			// Check for existence
			if ( !ProtocolSteps.ContainsValue( step ) )
			{
				ProtocolSteps.Add( step );
				markDirty();
			}
			return step;
		}

		public RecordingProtocol RemoveStep( Protocol step )
		{
			// Check for existence
			if ( ProtocolSteps.ContainsValue( step ) )
			{
				ProtocolSteps.Remove( step );
				markDirty();
			}
			return this;
		}

		/// <summary>
		/// Implemented from the other side so that both link collections are updated by AddStep.
		/// </summary>
		public void AddReferredRecordingProtocol( RecordingProtocol referred )
		{
			referred.AddStep( this );
		}
		public void RemoveReferredRecordingProtocol( RecordingProtocol step )
		{
			step.RemoveStep( this );
		}
		public void AddReferredProtocol( Protocol referred )
		{
			referred.AddStep( this );
		}
		public void RemoveReferredProtocol( Protocol referred )
		{
			referred.RemoveStep( this );
		}
		public void AddRelevantPartyType( PartyType partyType )
		{
			//only an add if the partyType doesn't exist
			if ( !RelevantPartyTypes.Data.ContainsValue( partyType ) )
			{
				RelevantPartyTypes.Data.Add( partyType );
				markDirty();
			}
		}

		public IProtocol AddDerivedProtocol( IProtocol derivedProtocol )
		{
			if ( derivedProtocol is RecordingProtocol )
			{
				// Set the extends attribute to this
				( derivedProtocol as RecordingProtocol ).Extends = this;
			}

			return derivedProtocol;
		}

		public override string ToString()
		{
			// Code is read without a null check, so a null code would throw here.
			return Code.Length > 0 ? String.Format( "{0} - {1}", Code, Name ) : Name;
		}

		public static RecordingProtocol FindRecordingProtocol( Guid oid, IUnitOfWork unitOfWork )
		{
			IRecordingProtocolFinder protocolStepFinder = ( IRecordingProtocolFinder ) unitOfWork.Finder( "IRecordingProtocolFinder" );
			RecordingProtocol protocol = protocolStepFinder.Find( oid ) as RecordingProtocol;
			return protocol;
		}

		public static RecordingProtocol FindRecordingProtocol( string name, IUnitOfWork unitOfWork )
		{
			IRecordingProtocolFinder protocolStepFinder = ( IRecordingProtocolFinder ) unitOfWork.Finder( "IRecordingProtocolFinder" );
			RecordingProtocol protocol = protocolStepFinder.Find( name );
			return protocol;
		}

		public static RecordingProtocol FindRecordingProtocol( string name, string code, IUnitOfWork unitOfWork )
		{
			IRecordingProtocolFinder protocolStepFinder = ( IRecordingProtocolFinder ) unitOfWork.Finder( "IRecordingProtocolFinder" );
			RecordingProtocol protocol = protocolStepFinder.Find( name, code );
			return protocol;
		}

		
		#region IComparable Members

		public int CompareTo( IProtocol other )
		{
			// loop through the code pieces until we find a difference
			if ( Code.Length > 0 && other.Code.Length > 0 )
			{
				string s1 = Code;
				string s2 = other.Code;
				if ( !s1.Contains( "." ) ) s1 = String.Format( "{0}.0", s1 );
				if ( !s2.Contains( "." ) ) s2 = String.Format( "{0}.0", s2 );

				// Now we need to pad with zeros so the string comparison works like numbers
				string[] p1 = s1.Split( '.' );
				string[] p2 = s2.Split( '.' );
				for ( int i = 0; i < Math.Min( p1.Length, p2.Length ); i++ )
				{
					int ml = Math.Max( p1[i].Length, p2[i].Length );
					int c = p1[i].PadLeft( ml, '0' ).CompareTo( p2[i].PadLeft( ml, '0' ) );
					if ( c != 0 ) return c;
				}
				return p1.Length.CompareTo( p2.Length );
			}
			// Falls back to name order when either code is empty.
			return Name.CompareTo( other.Name );
		}

		public int CompareTo( object obj )
		{
			IProtocol other = obj as IProtocol;
			if ( other != null ) return CompareTo( other );
			// Non-protocol objects compare as equal.
			return 0;
		}
		#endregion
		#endregion
	}
	#endregion
}
