using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
	#region QualitativeSoftwareRecordingProtocol

	public class QualitativeSoftwareRecordingProtocol : SoftwareRecordingProtocol
	{
		#region Properties

		private BusinessObjectCollection<RecordingConcept> possibleRecordingConcepts;
		#endregion

		#region Construction

		/// <summary>
		/// Should only be called from the persistence mechanism
		/// </summary>
		public QualitativeSoftwareRecordingProtocol( Guid anOid, IUnitOfWork unitOfWork ) : base( anOid, unitOfWork )
		{
			possibleRecordingConcepts = new BusinessObjectCollection<RecordingConcept>( new RecordingConcepts( this ) );
		}

		public QualitativeSoftwareRecordingProtocol( string aName, IUnitOfWork unitOfWork ) : base( aName, unitOfWork )
		{
			possibleRecordingConcepts = new BusinessObjectCollection<RecordingConcept>( new RecordingConcepts( this ) );
			possibleRecordingConcepts.MarkLoaded();
		}

		public QualitativeSoftwareRecordingProtocol( string aName, string aCode, string aDescription, IUnitOfWork unitOfWork ) : base( aName, aCode, aDescription, unitOfWork )
		{
			possibleRecordingConcepts = new BusinessObjectCollection<RecordingConcept>( new RecordingConcepts( this ) );
			possibleRecordingConcepts.MarkLoaded();
		}

		public QualitativeSoftwareRecordingProtocol( string aName, string aCode, string aDescription, QualitativeSoftwareRecordingProtocol extends, IUnitOfWork unitOfWork ) : base( aName, aCode, aDescription, extends, unitOfWork )
		{
			possibleRecordingConcepts = new BusinessObjectCollection<RecordingConcept>( new RecordingConcepts( this ) );
			possibleRecordingConcepts.MarkLoaded();
		}
		#endregion

		#region Properties

		public override bool IsValueElement
		{
			get { return true; }
		}

		public BusinessObjectCollection<RecordingConcept> PossibleRecordingConcepts
		{
			get
			{
				Load();
				return possibleRecordingConcepts;
			}
			set
			{
				Load();
				possibleRecordingConcepts = value;
				markDirty();
			}
		}

		//========================== Concept info ===================================

		/// <summary>
		/// This gets the highest possible severity
		/// </summary>
		public double MaxSeverity
		{
			get
			{
				// With no possible concepts this stays negative infinity.
				double maxSeverity = double.NegativeInfinity;
				foreach ( RecordingConcept concept in PossibleRecordingConcepts.Data.Values )
				{
					if ( maxSeverity < concept.Severity )   maxSeverity = concept.Severity;
				}
				return maxSeverity;
			}
		}
		/// <summary>
		/// This returns the lowest possible severity for
		/// this qualitative software recording protocol.
		/// </summary>
		public double MinSeverity
		{
			get
			{
				// With no possible concepts this stays positive infinity.
				double minSeverity = double.PositiveInfinity;
				foreach ( RecordingConcept concept in PossibleRecordingConcepts.Data.Values )
				{
					if ( minSeverity > concept.Severity )   minSeverity = concept.Severity;
				}
				return minSeverity;
			}
		}

		//=================================================

		#endregion

		#region Methods
		public RecordingConcept AddPossibleRecordingConcept( RecordingConcept possible )
		{
			//only an add if the referred doesn't exist
			if ( !HasConcept( possible ) )
				PossibleRecordingConcepts.Add( possible );
			return possible;
		}

		public void RemovePossibleRecordingConcepts()
		{
			// Goes through the setter so the replacement is marked dirty, then marked loaded so it
			// is not fetched.
			PossibleRecordingConcepts = new BusinessObjectCollection<RecordingConcept>( new RecordingConcepts( this ) );
			PossibleRecordingConcepts.MarkLoaded();
		}

		public RecordingConcept GetPossibleConcept( string name )
		{
			foreach ( RecordingConcept rc in PossibleRecordingConcepts.Data.Values )
			{
				// Name matching ignores case.
				if ( String.Compare( rc.Name, name, true ) == 0 )
					return rc;
			}
			return null;
		}

		public bool HasConcept( string name )
		{
			return GetPossibleConcept( name ) != null;
		}

		public bool HasConcept( RecordingConcept concept )
		{
			return PossibleRecordingConcepts.Contains( concept );
		}

		public bool HasSingleConcept()
		{
			return PossibleRecordingConcepts.Data.Count == 1;
		}

		/// <summary>
		/// Reads the first item without checking the count; call after HasSingleConcept.
		/// </summary>
		public RecordingConcept GetSingleConcept()
		{
			return PossibleRecordingConcepts.Data.Items[ 0 ];
		}

		public override bool IsRelevant( List<string> responseGroups )
		{
			// The idea is if we sending this stuff to the iPad and none of the decendent concepts
			// for this recording protocol are marked as "attributes", we do not need to send this down
			// because the iPad will not be able to map those data to the attributes ever, because we will not
			// send down attributes.

			// We use this null check for web-service legacty
			if ( responseGroups == null ) return true;

			// Return true if the response groups contians attributes
			if ( responseGroups.Contains( "Attributes" ) ) return true;

			// For each response group
			foreach ( string group in responseGroups )
			{
				// Get the concept from the name
				RecordingConcept rc = ( UnitOfWork.Finder( "IRecordingConceptFinder" ) as IRecordingConceptFinder ).Find( group );

				// Skip the group if it isn't a concept
				if ( rc == null ) continue;

				// Loop through all our possible concepts
				foreach ( RecordingConcept possibleRc in PossibleRecordingConcepts )
				{
					// Return true if one of our possible concepts is a decendent but not the concept
					// because this means it's an attribute
					if ( possibleRc.HasSuperType( rc ) ) return true;
				}
			}

			// Return false if we make it here
			return false;
		}
		#endregion
	}
	#endregion
}
