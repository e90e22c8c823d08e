using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using System.Xml;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation
{
	/// <summary>
	/// Represents a group of menus and tools in the menu system.
	/// </summary>
	[XmlRoot( Namespace = NamespaceDefinitions.NamespaceDefinition, IsNullable = false )]
	[DesignerCategory( "code" )]
	[XmlType( Namespace=NamespaceDefinitions.NamespaceDefinition, TypeName= "menuGroup" )]
	[Serializable]
	public class MenuGroup
	{
		string _alias = "";
		string _description = "";
		EnvironmentEnum _environment = EnvironmentEnum.Unknown;
		string _infrastructureAlias = "";
		string _name = "";
		byte[] _timeStamp = null;
		ToolCollection _tools;
		MenuVariableCollection _variables;
		MenuCollection _menus;

		/// <summary>
		/// Initialize a new instance of the <see cref="MenuGroup"/> class.
		/// </summary>
		public MenuGroup()
		{
			_tools = new ToolCollection( this );
			_variables = new MenuVariableCollection( this );
			_menus = new MenuCollection( this );
		}

		/// <summary>
		/// Returns a string in the form 'MenuGroup[alias]'.
		/// </summary>
		public string GetNameInPath()
		{
			// A null alias is shown as "(null)", so building a path for an error message never
			// fails, even before validation.
			return string.Format( "MenuGroup[\"{0}\"]", (Alias == null) ? "(null)" : Alias );
		}

		/// <summary>
		/// Returns a string in the form 'MenuGroup[alias]' (the same string that is
		/// returned by <see cref="GetNameInPath"/> since this class has no parent).
		/// </summary>
		/// <returns></returns>
		public string GetPath()
		{
			return GetNameInPath();
		}

		/// <summary>
		/// Returns the xml schema document as a string.
		/// </summary>
		/// <returns></returns>
		public static string GetXmlSchema()
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			// The resource name must match the embedded schema's namespace plus file name,
			// otherwise the stream is null and the StreamReader constructor throws.
			Stream stream = assembly.GetManifestResourceStream( "GALDALOR.BRIX.Navigation.NavigationSchema.xsd" );
			StreamReader reader = new StreamReader( stream );
			string schema = reader.ReadToEnd();
			reader.Close();
			return schema;
		}

		/// <summary>
		/// Returns the MenuGroup as an XML document (as a string).
		/// </summary>
		public string GetXml()
		{
			XmlSerializer serializer = new XmlSerializer( typeof( MenuGroup ) );
			StringWriter writer = new StringWriter();
			serializer.Serialize( writer, this );
			writer.Close();
			// The text is taken from the StringBuilder after the writer is closed; closing a
			// StringWriter leaves its builder readable.
			return writer.GetStringBuilder().ToString();
		}
		
		/// <summary>
		/// Saves this menu group to an XML file.
		/// </summary>
		public void WriteToFile( string fileName )
		{
			StreamWriter writer = new StreamWriter( fileName );
			// Serializes directly to the underlying stream, bypassing the writer's own buffer;
			// Close then flushes and closes that stream.
			WriteToStream( writer.BaseStream );
			writer.Close();
		}

		/// <summary>
		/// Saves this menu group in XML format to a stream.
		/// </summary>
		public void WriteToStream( Stream stream )
		{
			XmlSerializer serializer = new XmlSerializer( typeof( MenuGroup ) );
			serializer.Serialize( stream, this );
		}

		/// <summary>
		/// Constructs a <see cref="MenuGroup"/> from the given XML file.
		/// </summary>
		/// <param name="fileName">The XML file containing a serialized (and
		/// optionally valid) <see cref="MenuGroup"/>.</param>
		/// <returns>The deserialized <see cref="MenuGroup"/>.</returns>
		/// <exception cref="ValidationException">If the deserialized <see cref="MenuGroup"/>
		/// isn't valid, the exception contains a <see cref="ValidationError"/>.
		/// </exception>
		public static MenuGroup ReadFromFile( string fileName )
		{
			MenuGroup menuGroup = null;
			using ( StreamReader reader = new StreamReader( fileName ) )
			{
				menuGroup = ReadFromStream( reader.BaseStream );
			}
			return menuGroup;
		}

		/// <summary>
		/// Constructs a <see cref="MenuGroup"/> from the given stream.
		/// </summary>
		/// <param name="stream">The stream containing a serialized (and
		/// optionally valid) <see cref="MenuGroup"/>.</param>
		/// <returns>The deserialized <see cref="MenuGroup"/>.</returns>
		/// <exception cref="ValidationException">If the deserialized <see cref="MenuGroup"/>
		/// isn't valid, the exception contains a <see cref="ValidationError"/>.
		/// </exception>
		public static MenuGroup ReadFromStream ( Stream stream )
		{
			BxAssert.ArgNotNull( stream, "stream" );
			XmlSerializer serializer = new XmlSerializer( typeof( MenuGroup ) );
			// Deserialization fills the collections through their Add overrides, so the back-links
			// are already set when validation runs on the next lines.
			MenuGroup menuGroup = (MenuGroup)serializer.Deserialize( stream );
			ValidationError error;
			bool valid = Validation.Validate( menuGroup, out error );
			// Only the first error found is reported, because each Validate step returns as soon
			// as something fails.
			if ( !valid ) throw new ValidationException( menuGroup.Alias, error );
			return menuGroup;
		}

		/// <summary>
		/// <c>alias</c> is a unique key for the MenuGroup in the Navigation database. It may not have the
		/// same value as any other <see cref="MenuGroup"/> in the same Navigation database even if it is on
		/// a different environment. (Ie. it is always unique for the infrastructure).
		/// </summary>
		/// <remarks>
		/// 	This property is a mandatory part (identifier) of the menuGroup object.
		/// 
		/// The <c>alias</c> can be between 1 and 20 characters,
		/// and must match the regular expression <c>^[A-Za-z][A-Za-z0-9_]*$</c>
		/// 
		/// The <c>alias</c> is used when MenuGroups are referenced from other menu elements.
		/// 
		/// Mapped to column C_ALIAS in table EP_CMENU_GROUP
		/// </remarks>
		[XmlElement(ElementName="alias")]
		public string Alias
		{
			get { return _alias; }
			set { _alias = value; }
		}
		/// <summary>
		/// A longer explanation of the purpose of this MenuGroup.
		/// </summary>
		/// <remarks>
		/// 	This property is an optional part of the menuGroup object.
		/// 
		/// The <c>description</c> can be up to 255 characters.
		/// 
		/// Mapped to column C_DESCRIPTION in table EP_CMENU_GROUP
		/// </remarks>
		[XmlElement(ElementName="description")]
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}
		/// <summary>
		/// The environment in which this MenuGroup is allowed to exist.
		/// </summary>
		/// <remarks>
		/// 	This property is a mandatory part of the menuGroup object.
		/// 
		/// Mapped to column C_ENVIRONMENT in table EP_CMENU_GROUP
		/// </remarks>
		[XmlElement(ElementName="environment")]
		public EnvironmentEnum Environment
		{
			get { return _environment; }
			set { _environment = value; }
		}
		/// <summary>
		/// The accronym of the APM infrastructure in which this MenuGroup resides.
		/// </summary>
		/// <remarks>
		/// 	This property is an optional part of the menuGroup object.
		/// 
		/// The <c>infrastructureAlias</c> can be up to 20 characters.
		/// 
		/// Mapped to column C_INFRASTRUCTURE_ALIAS in table EP_CMENU_GROUP
		/// </remarks>
		[XmlElement(ElementName="infrastructureAlias")]
		public string InfrastructureAlias
		{
			get { return _infrastructureAlias; }
			set { _infrastructureAlias = value; }
		}
		/// <summary>
		/// The defined name of this MenuGroup. This name will be used in menus where
		/// the MenuGroup is references as a tooltip.
		/// </summary>
		/// <remarks>
		/// 	This property is a mandatory part of the menuGroup object.
		/// 
		/// The <c>name</c> can be up to 60 characters.
		/// 
		/// Mapped to column C_NAME in table EP_CMENU_GROUP
		/// </remarks>
		[XmlElement(ElementName="name")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// Timestamp. The system handles this internally.
		/// </summary>
		/// <remarks>
		/// 	This property is an optional part of the menuGroup object.
		/// 
		/// Mapped to column C_TSTAMP in table EP_CMENU_GROUP
		/// </remarks>
		[XmlElement(ElementName="timeStamp", DataType="base64Binary")]
		public byte[] TimeStamp
		{
			get { return _timeStamp; }
			set { _timeStamp = value; }
		}

		/// <summary>
		/// This collection contains all <see cref="Tool"/> objects belonging to this
		/// MenuGroup.
		/// </summary>
		[XmlArray( ElementName="tools" )]
		[XmlArrayItem( ElementName="tool" )]
		public ToolCollection Tools
		{
			get { return _tools; }
		}

		/// <summary>
		/// This collection contains all <see cref="MenuVariable"/> objects belonging to this
		/// MenuGroup.
		/// </summary>
		[XmlArrayItem( ElementName="menuVariable" )]
		[XmlArray( ElementName="variables" )]
		public MenuVariableCollection Variables
		{
			get { return _variables; }
		}

		/// <summary>
		/// This collection contains all <see cref="Menu"/> objects belonging to this
		/// MenuGroup.
		/// </summary>
		[XmlArray( ElementName="menus" )]
		[XmlArrayItem( ElementName="menu" )]
		public MenuCollection Menus
		{
			get { return _menus; }
		}

		internal bool Validate( out ValidationError error )
		{
			// Checks run in order: attributes, then tools, then variables, then menus, and the
			// first failure stops everything. Each child gets its own map, so aliases only have to
			// be unique within their own kind.
			string path = GetPath();

			// Attributes
			if ( !ValidateAttributes( path, out error ) ) return false;

			// Tools
			if ( Tools == null )
			{
				error = new ValidationError( this, "Tools", ValidationErrorType.NullChildCollection, string.Format( "{0}.Tools is null.", path ) );
				return false;
			}
			// The child's Validate fills this map, which is how it detects duplicate aliases among
			// its siblings.
			SortedDictionary<string,Tool> toolsMap = new SortedDictionary<string,Tool>();
			foreach ( Tool tool in Tools )
			{
				if ( tool == null ) 
				{
					error = new ValidationError( this, "Tool", ValidationErrorType.NullChild, string.Format( "{0}.Tool is null.", path ) );
					return false;
				}
				if ( !tool.Validate( this, toolsMap, path, out error ) ) return false;
			}

			// Variables
			if ( Variables == null ) 
			{
				error = new ValidationError( this, "Variables", ValidationErrorType.NullChildCollection, string.Format( "{0}.Variables is null.", path ) );
				return false;
			}
			SortedDictionary<string,MenuVariable> variablesMap = new SortedDictionary<string,MenuVariable>();
			foreach ( MenuVariable variable in Variables )
			{
				if ( variable == null ) 
				{
					error = new ValidationError( this, "Variable", ValidationErrorType.NullChild, string.Format( "{0}.Variable is null.", path ) );
					return false;
				}
				if ( !variable.Validate( this, variablesMap, path, out error ) ) return false;
			}

			// Menus
			if ( Menus == null )
			{
				error = new ValidationError( this, "Menus", ValidationErrorType.NullChildCollection, string.Format( "{0}.Menus is null.", path ) );
				return false;
			}
			SortedDictionary<string, Menu> menusMap = new SortedDictionary<string,Menu>();
			foreach ( Menu menu in Menus )
			{
				if ( menu == null )
				{
					error = new ValidationError( this, "Menu", ValidationErrorType.NullChild, string.Format( "{0}.Menu is null.", path ) );
					return false;
				}
				if ( !menu.Validate( this, menusMap, path, out error ) ) return false;
			}
			return true;
		}

		private bool ValidateAttributes( string path, out ValidationError error )
		{
			// Alias
			if ( !Validation.ValidateString( this, path, "Alias", Alias, 1, 20, "^[A-Za-z][A-Za-z0-9_]*$", out error ) ) return false;

			// Description
			if ( !Validation.ValidateString( this, path, "Description", Description, 0, 255, null, out error ) ) return false;

			// Environment
			if ( !Validation.ValidateEnum( this, path, "Environment", Environment, typeof( EnvironmentEnum ), out error ) ) return false;

			// InfrastructureAlias
			if ( !Validation.ValidateString( this, path, "InfrastructureAlias", InfrastructureAlias, 0, 20, null, out error ) ) return false;

			// Name
			if ( !Validation.ValidateString( this, path, "Name", Name, 1, 60, null, out error ) ) return false;

			return true;
		}

		internal string GetPrefixedAlias()
		{
			// A group alias is stored without any prefix; child rows put this value in front of
			// their own aliases.
			return Alias;
		}

		internal static string StripPrefixFromAlias( string rowAlias )
		{
			return rowAlias;
		}

		private void UpdateRowAttributes( DSNavigation.CMenuGroup menuGroupRow )
		{
			if ( String.Compare( menuGroupRow.mDescription, Description ) != 0 ) menuGroupRow.mDescription = Description;
			if ( menuGroupRow.mEnvironment != (int)Environment ) menuGroupRow.mEnvironment = (int)Environment;
			if ( String.Compare( menuGroupRow.mInfrastructureAlias, InfrastructureAlias ) != 0 ) menuGroupRow.mInfrastructureAlias = InfrastructureAlias;
			if ( String.Compare( menuGroupRow.mName, Name ) != 0 ) menuGroupRow.mName = Name;
			// A row with no timestamp always takes the object's value. Otherwise the row is only
			// overwritten when the object carries a timestamp that differs, so a null TimeStamp
			// never clears an existing one.
			if ( menuGroupRow.IsC_TSTAMPNull() || ( TimeStamp != null && !NavigationDSF.CompareTimeStamps( menuGroupRow.C_TSTAMP, TimeStamp ) ) ) menuGroupRow.C_TSTAMP = TimeStamp;
		}

		internal void UpdateMenuGroupRow( DSNavigation ds, bool createIfNotFound )
		{
			BxAssert.ArgNotNull( ds, "ds" );
			string alias = GetPrefixedAlias();

			// Find the current row and update it
			DSNavigation.CMenuGroup row = null;
			// The dataset may hold at most one group, and its alias must match this one ignoring
			// case; anything else throws rather than updating the wrong row.
			if ( ds.CMenuGroupTable.Count == 1 )
			{
				row = ds.CMenuGroupTable[0];
				if ( String.Compare( row.mAlias, alias, true ) != 0 ) throw new ApplicationException( string.Format( "A menu group with a mismatching alias exists in the dataset, expected='{0}', actual='{1}'.", alias, row.mAlias ) );
			}
			else if ( ds.CMenuGroupTable.Count > 1 ) throw new ApplicationException( "There are more than one menu group in the dataset." );
			if ( row == null )
			{
				if ( createIfNotFound ) row = MenuGroupDSF.Create( ds, alias );
				else throw new ApplicationException( string.Format( "The menu group '{0}' does not exist in the data set and createIfNotFound==false.", alias ) );
			}
			// The group row must exist before tools, variables and menus are written, since their
			// rows are attached to it.
			UpdateRowAttributes( row );

			// Update all of the elements under MenuGroup
			foreach ( Tool tool in Tools ) tool.UpdateToolRow( row );
			foreach ( MenuVariable variable in Variables ) variable.UpdateMenuVariableRow( row );
			foreach ( Menu menu in Menus ) menu.UpdateMenuRow( row ); 

			// Find and remove any stale menu rows from the data set
			DSNavigation.CMenu[] menuRows = row.rCMenuSet();
			string stripAlias;
			foreach ( DSNavigation.CMenu cmenuRow in menuRows ) 
			{
				stripAlias = Menu.StripPrefixFromAlias( cmenuRow.mAlias );
				// FindByAlias compares case-sensitively, so a row whose stored alias differs from
				// the item's alias only in case is deleted here.
				if ( Menus.FindByAlias( stripAlias ) == null ) MenuDSF.Delete( cmenuRow );
			}

			// Find and remove any stale variable rows from the data set
			DSNavigation.CMenuVariable[] variableRows = row.rCVariableSet();
			foreach ( DSNavigation.CMenuVariable cvariableRow in variableRows )
			{
				stripAlias = MenuVariable.StripPrefixFromAlias( cvariableRow.mAlias );
				if ( Variables.FindByAlias( stripAlias ) == null ) MenuVariableDSF.Delete( cvariableRow );
			}

			// Find and remove any stale tool rows from the data set
			DSNavigation.CTool[] toolRows = row.rCToolSet();
			foreach ( DSNavigation.CTool ctoolRow in toolRows )
			{
				stripAlias = Tool.StripPrefixFromAlias( ctoolRow.mAlias );
				if ( Tools.FindByAlias( stripAlias ) == null ) ToolDSF.Delete( ctoolRow );
			}
		}

		private void UpdateClassAttributes( DSNavigation.CMenuGroup menuGroupRow )
		{
			Alias = StripPrefixFromAlias( menuGroupRow.mAlias );
			Description = menuGroupRow.mDescription;
			Environment = (EnvironmentEnum)menuGroupRow.mEnvironment;
			InfrastructureAlias = menuGroupRow.mInfrastructureAlias;
			Name = menuGroupRow.mName;
			// A null timestamp column leaves TimeStamp as it is instead of overwriting it with
			// null.
			if ( !menuGroupRow.IsC_TSTAMPNull() ) TimeStamp = menuGroupRow.C_TSTAMP;
		}

		internal static MenuGroup CreateClass( DSNavigation ds, string menuGroupAlias )
		{
			BxAssert.ArgNotNull( ds, "ds" );
			BxAssert.ArgStringLength( menuGroupAlias, 1, "Argument menuGroupAlias must be specified." );
			DSNavigation.CMenuGroup menuGroupRow = MenuGroupDSF.FindByAlias( ds.CMenuGroupTable, menuGroupAlias );
			if ( menuGroupRow == null ) throw new ApplicationException( string.Format( "No menu group with the alias {0} exists in the given data set.", menuGroupAlias ) );
			return

				CreateClass( menuGroupRow );
		}

		internal static MenuGroup CreateClass( DSNavigation.CMenuGroup menuGroupRow )
		{
			BxAssert.ArgNotNull( menuGroupRow, "menuGroupRow" );
			MenuGroup menuGroup = new MenuGroup();

			// Update attributes
			menuGroup.UpdateClassAttributes( menuGroupRow );

			// Tools
			DSNavigation.CTool[] toolRows = menuGroupRow.rCToolSet();
			for ( int i = 0; i < toolRows.Length; ++i ) Tool.CreateClass( menuGroup, toolRows[i] );

			// Variables
			DSNavigation.CMenuVariable[] variableRows = menuGroupRow.rCVariableSet();
			for ( int j = 0; j < variableRows.Length; ++j ) MenuVariable.CreateClass( menuGroup, variableRows[j] );

			// Menus
			DSNavigation.CMenu[] menuRows = menuGroupRow.rCMenuSet();
			for ( int k = 0; k < menuRows.Length; ++k ) Menu.CreateClass( menuGroup, menuRows[k] );

			return menuGroup;
		}
	}
}
