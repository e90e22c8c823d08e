/*
 * An abstract recording protocol for software elements that adds get/set expressions, an
 * activation rule, nesting and attribute flags, and a data type code. It also holds simple
 * properties, which are kept in two forms: a persisted XML string and a PropertyCollection cache
 * rebuilt from it on demand. Writers go through SimpleProperties, which serializes back to XML, so
 * both forms stay in step. AllSteps merges the inherited steps with these properties, and
 * subclasses decide relevance for a response request.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM
{
	#region SoftwareRecordingProtocol

	public abstract class SoftwareRecordingProtocol : RecordingProtocol, ISoftwareProtocol
	{
		#region Fields

		protected bool isAttribute = true;

		/// <summary>
		/// simplePropertiesXml is the stored form; simpleProperties is only a cache and starts null
		/// so the first read deserializes it.
		/// </summary>
		private string simplePropertiesXml = string.Empty;
		private PropertyCollection simpleProperties = null;

		private string _recordingType = string.Empty;

		private string setExpression;
		private string getExpression;
		private string activationRule;

		private bool nestChildren;

		#endregion

		#region Construction

		/// <summary>
		/// Should only be called from the persistence mechanism
		/// </summary>
		public SoftwareRecordingProtocol( Guid anOid, IUnitOfWork unitOfWork ) : base( anOid, unitOfWork )
		{ }

		public SoftwareRecordingProtocol( string aName, IUnitOfWork unitOfWork ) : base( aName, unitOfWork )
		{}

		/// <summary>
		/// Calls the name-only base constructor, then assigns Code and Description through the
		/// properties, so both go through Load and markDirty.
		/// </summary>
		public SoftwareRecordingProtocol( string aName, string aCode, string aDescription, IUnitOfWork unitOfWork ) : base( aName, unitOfWork )
		{
			Code        = aCode;
			Description = aDescription;
		}

		public SoftwareRecordingProtocol( string aName, string aCode, string aDescription, SoftwareRecordingProtocol extends, IUnitOfWork unitOfWork ) : this( aName, aCode, aDescription, unitOfWork )
		{
			Extends = extends;
		}
		#endregion

		#region Properties

		public override IProtocol Extends
		{
			get	{ return base.Extends; }
			set
			{
				// Extends is read after the base setter runs. If the base declines the value,
				// IsNested is cleared on the protocol that was already extended.
				base.Extends = value;
				if ( Extends is SoftwareRecordingProtocol )
					( Extends as SoftwareRecordingProtocol ).IsNested = false;
			}
		}

		public virtual bool IsValueElement
		{
			get { return false; }
		}

		public PropertyCollection SimpleProperties
		{
			get
			{
				// The collection is built lazily from SimplePropertiesXml on first access. Later
				// reads return the same instance until the XML setter resets it.
				if ( simpleProperties == null )
				{
					simpleProperties = new PropertyCollection( this );
					simpleProperties.Deserialize( SimplePropertiesXml );
					return simpleProperties;
				}
				return simpleProperties;
			}
			set
			{
				// The XML is written first because that setter nulls the cache when loaded.
				// Assigning the field afterwards keeps the given collection cached.
				SimplePropertiesXml   = value.Serialize();
				simpleProperties      = value;
			}
		}
		public string SimplePropertiesXml
		{
			get
			{
				Load();
				return simplePropertiesXml;
			}
			set
			{
				// Reset our simple properties object
				if ( IsLoaded ) simpleProperties = null;
				Load();

				markDirty( simplePropertiesXml == value );
				simplePropertiesXml = value;
			}
		}

		/// <summary>
		/// Gets all the steps including steps within soft hierarchies
		/// </summary>
		public override System.Collections.Generic.List<IProtocol> AllSteps
		{
			// Property objects are appended after the inherited steps and protocol steps, so step
			// searches also walk simple properties.
			get
			{
				// Get all the softwareprotocol steps
				List<IProtocol> protocols = new List<IProtocol>( base.AllSteps );

				// And the Simple Properties
				foreach ( Property property in SimpleProperties.Properties )
				{
					protocols.Add( property );
				}

				return protocols;
			}
		}

		public string SetExpression
		{
			get
			{
				Load();
				return setExpression;
			}
			set
			{
				Load();
				markDirty( setExpression == value );
				setExpression = value;
			}
		}
		public string GetExpression
		{
			get
			{
				Load();
				return getExpression;
			}
			set
			{
				Load();
				markDirty( getExpression == value );
				getExpression = value;
			}
		}
		public string ActivationRule
		{
			get
			{
				Load();
				return activationRule;
			}
			set
			{
				Load();
				markDirty( activationRule == value );
				activationRule = value;
			}
		}

		public bool IsNested
		{
			get
			{
				Load();
				return nestChildren;
			}
			set
			{
				Load();
				markDirty( nestChildren == value );
				nestChildren = value;
			}
		}

		public bool IsAttribute
		{
			get { Load(); return isAttribute; }
			set { Load(); markDirty( isAttribute == value ); isAttribute = value; }
		}

		public bool AllowsGet
		{
			get
			{
				// Only null counts as "no expression"; an empty string still allows get, and
				// AllowsSet follows the same rule.
				return GetExpression != null;
			}
		}

		public bool AllowsSet
		{
			get
			{
				return SetExpression != null;
			}
		}

		public Type RecordDataType
		{
			get
			{
				// Any code other than "int" or "double" maps to string. For example, setting
				// typeof(long) stores "string" and reads back as typeof(string).
				return GetSimpleTypeFromTypeCode( _recordingType );
			}
			set
			{
				_recordingType = GetTypeCodeFromSimpleType( value );
			}
		}

		/// <summary>
		/// Reads and writes the raw code with no Load, validation or markDirty, unlike the other
		/// properties.
		/// </summary>
		public string RecordDataTypeName
		{
			get
			{
				return _recordingType;
			}
			set
			{
				_recordingType = value;
			}
		}

		public static Type GetSimpleTypeFromTypeCode( string typeName )
		{
			if ( typeName == "int" )
				return typeof( int );
			else if ( typeName == "double" )
				return typeof( double );
			else
				return typeof( string );
		}

		public static string GetTypeCodeFromSimpleType( Type t )
		{
			if ( t == typeof( int ) )
				return "int";
			else if ( t == typeof( double ) )
				return "double";
			else
				return "string";
		}

		public Property AddSimpleProperty( string name, string getexpression, string setexpression, ExecuteMethod executemethod )
		{
			Property dp = new Property( name, getexpression, setexpression, true, this );
			dp.Execute  = executemethod;
			AddSimpleProperty( dp );
			return dp;
		}

		public Property AddSimpleProperty( string name, string getexpression, ExecuteMethod executemethod )
		{
			// This overload passes an empty set expression to the Property.
			Property dp = new Property( name, getexpression, string.Empty, true, this );
			dp.Execute  = executemethod;
			return AddSimpleProperty( dp );
		}

		/// <summary>
		/// Points the property at this protocol and drops any existing one with the same name
		/// before adding it. Reassigning SimpleProperties at the end re-serializes the collection
		/// to XML.
		/// </summary>
		public Property AddSimpleProperty( Property property )
		{
			property.Reference    = this;
			PropertyCollection pc = SimpleProperties;
			if ( pc.HasProperty( property.Name )  )
				pc.Remove( property );
			pc.Add( property );
                
			SimpleProperties      = pc;
                
			return property;
		}
		#endregion
        
		#region Methods
		/// <remarks>
		/// This method determines the relevant SoftwareElements
		/// to return with a Protocol request. When hydrating a protocol
		/// with your own classes, this method should return true if the
		/// RecordingProtocol is relevant to the client based upon
		/// the data the client would like.
		/// </remarks>
		public abstract bool IsRelevant( List<string> responseGroups );

		/// <summary>
		/// An alias for IsNested, so it loads and marks dirty the same way.
		/// </summary>
		public bool NestViewElements
		{
			get
			{
				return IsNested;
			}
			set
			{
				IsNested = value;
			}
		}

		/// <summary>
		/// The default accepts every item; subclasses may narrow it.
		/// </summary>
		public virtual bool AppliesTo( IRecordable item )
		{
			return true;
		}

		public void AddElement( ISoftwareProtocol childElement )
		{
			// SoftwareProtocol is tested first. An element of neither type is ignored, and
			// RemoveElement follows the same rule.
			if ( childElement is SoftwareProtocol )
			{
				SoftwareProtocol childProtocol = childElement as SoftwareProtocol;
				AddStep( childProtocol );
			}
			else if ( childElement is SoftwareRecordingProtocol )
			{
				SoftwareRecordingProtocol childProtocol = childElement as SoftwareRecordingProtocol;
				AddStep( childProtocol );
			}
		}

		public void RemoveElement( ISoftwareProtocol childElement )
		{
			if ( childElement is SoftwareProtocol )
			{
				RemoveStep( childElement as SoftwareProtocol );
			}
			else if ( childElement is SoftwareRecordingProtocol )
			{
				RemoveStep( childElement as SoftwareRecordingProtocol );
			}
		}
		#endregion
	}
	#endregion
}
